using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>Job 22: the UI effects change the real vertex list of a graphic, and the raycast filter lets clicks through.</summary>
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

        Assert.Equal(6, verts.Count);
        Assert.Contains(verts, v => v.color.Equals((Color32)Color.red));
        Assert.Contains(verts, v => v.color.Equals((Color32)Color.blue));
        UIVertex top = verts.Find(v => v.color.Equals((Color32)Color.red));
        UIVertex bottom = verts.Find(v => v.color.Equals((Color32)Color.blue));
        Assert.True(top.position.y > bottom.position.y);
    }

    [Fact]
    public void BestFitOutlineScalesItsFourCopiesWithTheBestFitSize()
    {
        World.Fresh();
        Text text = MakeText("AB");
        BestFitOutline outline = text.gameObject.AddComponent<BestFitOutline>();
        outline.effectDistance = new Vector2(2, -2);
        List<UIVertex> verts = new List<UIVertex>();
        text.RebuildMesh().GetUIVertexStream(verts);
        int glyphVerts = verts.Count;

        List<UIVertex> plain = new List<UIVertex>(verts);
        outline.ModifyVertices(plain);
        Assert.Equal(glyphVerts * 5, plain.Count);
        Assert.Equal(verts[0].position.x + 2, plain[0].position.x, 3);

        text.resizeTextForBestFit = true;
        text.resizeTextMaxSize = 41;
        float scale = text.cachedTextGenerator.fontSizeUsedForBestFit / 40f;
        List<UIVertex> fitted = new List<UIVertex>(verts);
        outline.ModifyVertices(fitted);
        Assert.Equal(verts[0].position.x + 2 * scale, fitted[0].position.x, 3);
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
        PointerEventData pointer = new PointerEventData(events) { position = front.rectTransform.position };
        List<RaycastResult> hits = new List<RaycastResult>();

        events.RaycastAll(pointer, hits);
        Assert.Equal(front.gameObject, hits[0].gameObject);

        front.gameObject.AddComponent<GraphicIgnoreRaycast>();
        hits.Clear();
        events.RaycastAll(pointer, hits);
        Assert.Equal(back.gameObject, hits[0].gameObject);
    }
}
