/*
 * Rebuilds a Graphic's mesh through RebuildMesh and reads its vertex stream to see what each mesh
 * effect adds. Separately, it raycasts through an EventSystem to see how GraphicIgnoreRaycast
 * changes the hit order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>The UI effects of the scenes' texts reach their meshes; the gradient colours by height and the raycast filter lets clicks through.</summary>
public class EffectsTests
{
    static Text MakeText(string s)
    {
        Text text = World.Make<Text>("label");
        text.rectTransform.sizeDelta = new Vector2(200, 40);
        text.fontSize = 20;
        text.text = s;
        return text;
    }

    [Fact]
    public void TextGradientColoursTopWithFirstColourAndBottomWithSecond()
    {
        World.Fresh();
        Text text = MakeText("A");
        UITextGradient gradient = text.gameObject.AddComponent<UITextGradient>();
        gradient.m_color1 = Color.red;
        gradient.m_color2 = Color.blue;

        List<UIVertex> verts = new List<UIVertex>();
        text.RebuildMesh().GetUIVertexStream(verts);

        // The single character gives two triangles, so the stream holds 6 vertices.
        Assert.Equal(6, verts.Count);
        Assert.Contains(verts, v => v.color.Equals((Color32)Color.red));
        Assert.Contains(verts, v => v.color.Equals((Color32)Color.blue));
        UIVertex top = verts.Find(v => v.color.Equals((Color32)Color.red));
        UIVertex bottom = verts.Find(v => v.color.Equals((Color32)Color.blue));
        // Red vertices sit above blue ones, so the first colour marks the top of the glyph and the
        // second the bottom.
        Assert.True(top.position.y > bottom.position.y);
    }

    static List<UIVertex> Mesh(Graphic graphic)
    {
        List<UIVertex> verts = new List<UIVertex>();
        graphic.RebuildMesh().GetUIVertexStream(verts);
        return verts;
    }

    [Fact]
    public void TheDailyRewardsTitleGetsItsFourOutlineCopiesAndItsMessageItsBevel()
    {
        GameServerStandIn.GameServer server = World.StartToMap();
        try
        {
            UIManager.ShowPage(UI_PAGES_ID.DailyRewards);
            DayRewardsUiHandler page = Object.FindObjectOfType<DayRewardsUiHandler>();
            BestFitOutline outline = page.title.GetComponent<BestFitOutline>();
            Bevel bevel = page.messege.GetComponent<Bevel>();
            // Both effects are switched off first so the plain vertex counts can be measured for
            // comparison.
            outline.enabled = bevel.enabled = false;
            List<UIVertex> title = Mesh(page.title);
            int message = Mesh(page.messege).Count;
            outline.enabled = bevel.enabled = true;

            List<UIVertex> outlined = Mesh(page.title);
            // The outline adds four shifted copies to the original, so the count grows fivefold.
            // The first vertex is a copy moved by effectDistance.x, which puts the copies before
            // the original in the stream.
            Assert.Equal(title.Count * 5, outlined.Count);
            Assert.Equal(title[0].position.x + outline.effectDistance.x, outlined[0].position.x, 3);
            // The bevel adds two copies, tripling the message's vertex count.
            Assert.Equal(message * 3, Mesh(page.messege).Count);
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void GraphicIgnoreRaycastLetsTheClickReachTheGraphicBehind()
    {
        World.Fresh();
        EventSystem events = World.Make<EventSystem>();
        Image back = World.Make<Image>("back");
        back.rectTransform.sizeDelta = new Vector2(100, 100);
        Image front = World.Make<Image>("front");
        front.rectTransform.sizeDelta = new Vector2(100, 100);
        // Both images have the same size and position, so a pointer at the front image's position
        // is over both of them.
        PointerEventData pointer = new PointerEventData(events) { position = front.rectTransform.position };
        List<RaycastResult> hits = new List<RaycastResult>();

        events.RaycastAll(pointer, hits);
        // Without the filter, the image made last is the first hit.
        Assert.Equal(front.gameObject, hits[0].gameObject);

        front.gameObject.AddComponent<GraphicIgnoreRaycast>();
        hits.Clear();
        events.RaycastAll(pointer, hits);
        // With the filter, the front image refuses the point, so the image behind becomes the
        // first hit.
        Assert.Equal(back.gameObject, hits[0].gameObject);
    }
}
