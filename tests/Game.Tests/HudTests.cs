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

/// <summary>Job 10: reward icons fly to the HUD counters and refresh them on arrival; XP pop-ups come from a pool.</summary>
public class HudTests : System.IDisposable
{
    public void Dispose() => Hud.Clean();

    [Fact]
    public void CoinsAndGemsFlyToTheirCountersAndShowTheNewAmountsOnArrival()
    {
        World.Fresh();
        XP.Coins = 100;
        XP.Gems = 4;
        HudEffect hud = Hud.Make();
        Assert.Equal("100", Hud.Coins.text);

        XP.Coins += 50;
        XP.Gems += 3;
        hud.Effect(new Vector3(100, 100, 0), EFFECT_TYPE.COINS, "50");
        hud.Effect(new Vector3(120, 100, 0), EFFECT_TYPE.GEMS, "3");
        EngineLoop.Run(3);

        Transform coin = hud.transform.GetChild(0);
        Assert.Equal("+50", coin.GetChild(1).GetComponent<Text>().text);
        Assert.Same(LoadAllAssets.Coins, coin.GetChild(0).GetComponent<Image>().sprite);
        Assert.True(coin.position.x > 100 && coin.position.x < 600);
        Assert.Equal("100", Hud.Coins.text);
        Assert.Equal("4", Hud.Gems.text);

        Assert.True(EngineLoop.RunUntil(Hud.Landed, 3000));
        Assert.Equal("150", Hud.Coins.text);
        Assert.Equal("7", Hud.Gems.text);
        Assert.True(hud.AnimCoin.IsTriggerSet(SupermallConstants.Zoom));
        Assert.True(hud.AnimGems.IsTriggerSet(SupermallConstants.Zoom));
        Assert.False(hud.AnimXp.IsTriggerSet(SupermallConstants.Zoom));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void XpPopupAddsItsPointsFliesToTheLevelBarAndGoesBackToThePoolForReuse()
    {
        World.Fresh();
        XP.CurrentXP = 1;
        XP.CurrentSubXP = 0;
        HudEffect hud = Hud.Make();
        GameObjectPooling pool = World.Make<GameObjectPooling>();
        pool.effect = EngineLoop.Prefab(() =>
        {
            Text label = new GameObject("Label").AddComponent<Text>();
            label.transform.SetParent(new GameObject("XpPopup").transform, false);
            label.transform.parent.gameObject.AddComponent<XPEffect>().text = label;
            return label.transform.parent.gameObject;
        }).GetComponent<XPEffect>();

        hud.addXpEffect(new Vector3(50, 50, 0), 4);
        EngineLoop.Step();
        XPEffect first = pool.GetComponentInChildren<XPEffect>(true);
        Assert.True(first.gameObject.activeSelf);
        Assert.Equal("4" + SupermallConstants.XP, first.text.text);
        Assert.Equal(4f, XP.CurrentSubXP);

        first.DestroyEffect();
        first.DestroyEffect();
        EngineLoop.Run(55);
        Assert.True(first.gameObject.activeSelf);
        EngineLoop.Run(10);
        Assert.False(first.gameObject.activeSelf);
        Assert.Equal("+4", hud.transform.GetChild(0).GetChild(1).GetComponent<Text>().text);
        Assert.Equal(1, hud.transform.childCount);
        Assert.True(EngineLoop.RunUntil(Hud.Landed, 3000));
        Assert.Equal(0.4f, Hud.Level.GetComponent<UpdateXP>().progressBar.fillAmount, 3);

        hud.addXpEffect(Vector3.zero, 2);
        EngineLoop.Step();
        Assert.Single(pool.GetComponentsInChildren<XPEffect>(true));
        Assert.True(first.gameObject.activeSelf);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void BarnAnimationRunsUntilTheLastCropInFlightHasLanded()
    {
        World.Fresh();
        HudEffect hud = Hud.Make();
        hud.Effect(new Vector3(100, 100, 0), EFFECT_TYPE.BARN, "1", null);
        Assert.Equal(1, hud.AnimBarn.GetInteger(SupermallConstants.State));
        EngineLoop.Run(15);
        Assert.Equal(new Vector3(100, 100, 0), hud.transform.GetChild(0).position);
        hud.Effect(new Vector3(100, 400, 0), EFFECT_TYPE.BARN, "1", null);
        Assert.Equal(2, ShowInputUI.cropsCount);

        Assert.True(EngineLoop.RunUntil(() => hud.transform.childCount == 1, 3000));
        Assert.Equal(1, hud.AnimBarn.GetInteger(SupermallConstants.State));
        Assert.True(EngineLoop.RunUntil(Hud.Landed, 3000));
        Assert.Equal(0, ShowInputUI.cropsCount);
        Assert.Equal(0, hud.AnimBarn.GetInteger(SupermallConstants.State));
        Assert.Empty(EngineLoop.Exceptions);
    }
}
