/*
 * Checks the HUD counters against the coin and XP totals, with Counter finding the Text under the
 * first object that carries the given counter component. Spending updates the coins counter in the
 * same frame, while earned amounts wait for their flying icon. The XP popup is taken from the
 * object pool and goes back to it.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The HUD counters show a spend at once, and coins and XP earned when their icon has flown to the counter.</summary>
public class HudTests
{
    static Text Counter<T>() where T : Component => Object.FindObjectOfType<T>().GetComponentInChildren<Text>();

    [Fact]
    public void SpentCoinsShowAtOnceAndEarnedCoinsAndXpWhenTheirIconLands()
    {
        // Sub-XP starts at 69, and the XP earned later in this test takes the level from 4 to 5.
        GameServerStandIn.GameServer server = TownMap.Start(4, 300, () => XP.CurrentSubXP = 69);
        try
        {
            Assert.Equal("300", Counter<UpdateCoins>().text);
            TownMap.Place(FACTORY_TYPE.DECORATIVE, Decorative_type.FENCE);
            EngineLoop.Step();
            Assert.Contains(HudEffect.Insatnce.GetComponentsInChildren<Text>(), t => t.text == "+1");
            // The fence's price comes off the counter at once, 300 − 10 = 290, while its "+1"
            // popup is shown.
            Assert.Equal("290", Counter<UpdateCoins>().text);

            XP.Coins += 50;
            HudEffect.Insatnce.Effect(new Vector3(100, 100, 0), EFFECT_TYPE.COINS, "50");
            EngineLoop.Run(3);
            // Coins are already 340, but three frames into the flight the counter still shows 290.
            // It reads 340 only once the coin icon arrives, and the counter's Zoom trigger is then
            // set.
            Assert.Equal("290", Counter<UpdateCoins>().text);
            Assert.True(EngineLoop.RunUntil(() => Counter<UpdateCoins>().text == "340", 600));
            Assert.True(Object.FindObjectOfType<UpdateCoins>().GetComponent<Animator>().IsTriggerSet(SupermallConstants.Zoom));
            Assert.True(EngineLoop.RunUntil(() => XP.CurrentXP == 5, 600));
            Assert.Equal("5", Counter<UpdateXP>().text);
            // At level 5 the barn counter reads the organic items over that level's barn capacity.
            Assert.Equal(Inventory.Instance.totalItemsOrganic() + "/" + XP.Instance.GetXPDetails(5).BARN_CAPACITY, Counter<UpdateBarn>().text);
            Assert.Empty(EngineLoop.Exceptions);
        }
        finally
        {
            TownMap.Stop(server);
        }
    }

    [Fact]
    public void AnXpPopupAddsItsPointsAndGoesBackToThePoolForTheNextOne()
    {
        GameServerStandIn.GameServer server = TownMap.Start();
        try
        {
            HudEffect.Insatnce.addXpEffect(new Vector3(50, 50, 0), 4);
            EngineLoop.Step();
            XPEffect popup = null;
            foreach (XPEffect e in GameObjectPooling.Instance.GetComponentsInChildren<XPEffect>(true)) if (e.gameObject.activeSelf) popup = e;
            // The popup shows the points with the XP suffix, and the 4 points are added to sub-XP
            // at once.
            Assert.Equal("4" + SupermallConstants.XP, popup.text.text);
            Assert.Equal(4f, XP.CurrentSubXP);

            popup.DestroyEffect();
            // A second DestroyEffect call must do no harm: the popup stays active for 55 frames,
            // is inactive by 65, and no exception is raised.
            popup.DestroyEffect();
            EngineLoop.Run(55);
            Assert.True(popup.gameObject.activeSelf);
            EngineLoop.Run(10);
            Assert.False(popup.gameObject.activeSelf);
            // The XP bar's fill rises above zero once the points are counted.
            Assert.True(EngineLoop.RunUntil(() => Object.FindObjectOfType<UpdateXP>().progressBar.fillAmount > 0, 600));
            Assert.Empty(EngineLoop.Exceptions);
        }
        finally
        {
            TownMap.Stop(server);
        }
    }
}
