using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The HUD and art a scene gives the tests of jobs 10, 12, 14, 17, 18 and 20.</summary>
public static class Hud
{
    public static HudEffect Effects;
    public static Text Coins, Gems, Level;
    const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

    public static HudEffect Make(string scene = SupermallConstants.GAMEPLAY_SCENE_NAME)
    {
        GameEngine.activeScenename = scene;
        Assets();
        Game.GameData d = Game.GameData.Instance;
        World.Analytics();
        GameObject icon = EngineLoop.Prefab(() =>
        {
            GameObject go = new GameObject("HudIcon");
            new GameObject("Icon").AddComponent<Image>().transform.SetParent(go.transform, false);
            new GameObject("Amount").AddComponent<Text>().transform.SetParent(go.transform, false);
            return go;
        });
        Effects = World.Make<HudEffect>();
        Effects.HudEffectObj = icon.transform;
        Effects.speed = 5f;
        Effects.destroyDis = 2f;
        Effects.CoinsDestination = Spot(600, 700);
        Effects.GemsDestination = Spot(900, 700);
        Effects.XpDestination = Spot(300, 700);
        Effects.BarnDestination = Spot(1100, 80);
        Effects.AnimCoin = World.Make<Animator>();
        Effects.AnimGems = World.Make<Animator>();
        Effects.AnimXp = World.Make<Animator>();
        Effects.AnimBarn = World.Make<Animator>();
        (Coins = World.Make<Text>()).gameObject.AddComponent<UpdateCoins>();
        (Gems = World.Make<Text>()).gameObject.AddComponent<UpdateGems>();
        (Level = World.Make<Text>()).gameObject.AddComponent<UpdateXP>().progressBar = World.Make<Image>();
        EngineLoop.Step();
        return Effects;
    }

    static Transform Spot(float x, float y)
    {
        Transform t = new GameObject("Spot").transform;
        t.position = new Vector3(x, y, 0);
        return t;
    }

    /// <summary>The scene's asset table with placeholder art (LoadAllAssets keeps the first Instance otherwise).</summary>
    public static void Assets()
    {
        LoadAllAssets a = World.NoArt();
        a.coins = Sprite.Placeholder("coins", 8, 8);
        a.gems = Sprite.Placeholder("gems", 8, 8);
        a.xp = Sprite.Placeholder("xp", 8, 8);
        a.defaultProfileBoy = Sprite.Placeholder("boy", 8, 8);
        a.defaultProfileGirl = Sprite.Placeholder("girl", 8, 8);
        List<GAME_AVATAR_DATA> avatars = new List<GAME_AVATAR_DATA>();
        foreach (Game_Avatar g in System.Enum.GetValues(typeof(Game_Avatar)))
            avatars.Add(new GAME_AVATAR_DATA { type = g, sp = Sprite.Placeholder("avatar" + g, 8, 8) });
        typeof(LoadAllAssets).GetField("gameAvatars", Any).SetValue(a, avatars);
        typeof(LoadAllAssets).GetField("ProductIconsO", Any).SetValue(a, new List<Sprite> { Sprite.Placeholder("milk_o", 8, 8) });
    }

    public static bool Landed() => Effects.transform.childCount == 0;

    /// <summary>Puts back the static state these tests change, so later tests start as a fresh game would.</summary>
    public static void Clean()
    {
        PlayerProfile.setNull();
        PlayerProfile.SelectedFriend = null;
        LoadAllAssets.Instance = null;
        HudEffect.Insatnce = null;
        GameEngine.activeScenename = SupermallConstants.StoryBoard_SCENE_NAME;
        GoogleMobileAds.Api.MobileAds.TestFill = false;
        GoogleMobileAds.Api.RewardBasedVideoAd.TestReset();
        ((List<DayRewards>)typeof(DayRewardsUiHandler).GetField("rewards", Any).GetValue(null)).Clear();
        DayRewardsUiHandler.alreadyShownDailyRewards = false;
        ShowInputUI.cropsCount = 0;
    }
}

/// <summary>Job 10: the HUD counters show a spend at once, and coins and XP earned when their icon has flown to the counter.</summary>
public class HudTests
{
    static Text Counter<T>() where T : Component => Object.FindObjectOfType<T>().GetComponentInChildren<Text>();

    [Fact]
    public void SpentCoinsShowAtOnceAndEarnedCoinsAndXpWhenTheirIconLands()
    {
        GameServerStandIn.GameServer server = TownMap.Start(4, 300, () => XP.CurrentSubXP = 69);
        try
        {
            Assert.Equal("300", Counter<UpdateCoins>().text);
            TownMap.Place(FACTORY_TYPE.DECORATIVE, Decorative_type.FENCE);
            EngineLoop.Step();
            Assert.Equal("290", Counter<UpdateCoins>().text);

            XP.Coins += 50;
            HudEffect.Insatnce.Effect(new Vector3(100, 100, 0), EFFECT_TYPE.COINS, "50");
            EngineLoop.Run(3);
            Assert.Equal("290", Counter<UpdateCoins>().text);
            Assert.True(EngineLoop.RunUntil(() => Counter<UpdateCoins>().text == "340", 600));
            Assert.True(Object.FindObjectOfType<UpdateCoins>().GetComponent<Animator>().IsTriggerSet(SupermallConstants.Zoom));
            Assert.True(EngineLoop.RunUntil(() => XP.CurrentXP == 5, 600));
            Assert.Equal("5", Counter<UpdateXP>().text);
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
            Assert.Equal("4" + SupermallConstants.XP, popup.text.text);
            Assert.Equal(4f, XP.CurrentSubXP);

            popup.DestroyEffect();
            popup.DestroyEffect();
            EngineLoop.Run(55);
            Assert.True(popup.gameObject.activeSelf);
            EngineLoop.Run(10);
            Assert.False(popup.gameObject.activeSelf);
            Assert.True(EngineLoop.RunUntil(() => Object.FindObjectOfType<UpdateXP>().progressBar.fillAmount > 0, 600));
            Assert.Empty(EngineLoop.Exceptions);
        }
        finally
        {
            TownMap.Stop(server);
        }
    }
}
