using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Job 20: the rewarded video grants its reward only when an ad was there and was watched to the end.</summary>
public class AdsTests : System.IDisposable
{
    public void Dispose() => Hud.Clean();

    static WatchVideoSocialUI offer;
    static RewardedVideoAdsUnit popup;

    static AdsManager Scene(bool fill)
    {
        World.Fresh();
        RewardBasedVideoAd.TestReset();
        MobileAds.TestFill = fill;
        AdsManager.COINS_REWARD = 50;
        AdsManager.maxAdsWithinDay = 5;
        AdsManager.maxAdsWithinDayCoins = 50;
        XP.Coins = 100;
        Hud.Make();
        AdsManager ads = World.Make<AdsManager>();
        UIManager ui = World.Make<UIManager>();
        GameObject social = new GameObject("SocialPage");
        social.SetActive(false);
        offer = World.Fill(social.AddComponent<WatchVideoSocialUI>());
        ui.RegisterPage(UI_PAGES_ID.SocialUi, social);
        popup = World.Make<RewardedVideoAdsUnit>("RewardedAdPopUp");
        ui.RegisterPage(UI_PAGES_ID.RewardedAdPopUP, popup.gameObject);
        EngineLoop.Run(15);
        UIManager.ShowPage(UI_PAGES_ID.SocialUi);
        return ads;
    }

    static string Notice(Component on)
    {
        Text t = on.transform.childCount > 0 ? on.transform.GetChild(on.transform.childCount - 1).GetComponent<Text>() : null;
        return t == null ? null : t.text;
    }

    [Fact]
    public void WithNoFillTheVideoGrantsNothingAndSaysSo()
    {
        AdsManager ads = Scene(false);
        Assert.Equal(SupermallConstants.Watch_Video, offer.title.text);
        Assert.False(ads.isAdLoaded());
        Assert.Equal(10, ads.FailedCount);

        offer.watchVideo();
        Assert.Equal(UI_PAGES_ID.RewardedAdPopUP, UIManager.CurrentPage);
        popup.watchVideo((int)ADS_REWARD.Coins);
        Assert.Equal("No video available right now", Notice(popup));
        EngineLoop.Run(60);

        Assert.Equal(100f, XP.Coins);
        Assert.Equal("100", Hud.Coins.text);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void AFilledVideoWatchedToTheEndGrantsItsCoinsAndTheNextOneIsLoaded()
    {
        AdsManager ads = Scene(true);
        Assert.True(ads.isAdLoaded());

        offer.watchVideo();
        popup.watchVideo((int)ADS_REWARD.Coins);

        Assert.Equal(150f, XP.Coins);
        Assert.False(popup.gameObject.activeSelf);
        Assert.False(ads.isAdLoaded());
        Assert.True(EngineLoop.RunUntil(Hud.Landed, 3000));
        Assert.Equal("150", Hud.Coins.text);
        Assert.True(ads.isAdLoaded());
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void EachVideoCountsAgainstItsDailyQuotaAndTheOfferIsRefusedUntilADayHasPassed()
    {
        AdsManager ads = Scene(true);
        AdsManager.maxAdsWithinDay = 0;
        AdsManager.maxAdsWithinDayCoins = 1;

        popup.watchVideo((int)ADS_REWARD.GEM);
        Assert.Equal("No video available right now", Notice(popup));
        offer.watchVideo();
        popup.watchVideo((int)ADS_REWARD.Coins);
        Assert.Equal(150f, XP.Coins);
        Assert.Equal(1, PlayerPrefs.GetInt("AdsCoinsShownCount"));
        EngineLoop.Run(10);
        UIManager.ShowPage(UI_PAGES_ID.SocialUi);

        offer.watchVideo();
        Assert.Equal(UI_PAGES_ID.SocialUi, UIManager.CurrentPage);
        Assert.Equal("No video available right now", Notice(offer));
        popup.watchVideo((int)ADS_REWARD.Coins);
        Assert.Equal(150f, XP.Coins);

        PlayerPrefs.SetString("LastVideoAdsShownTimeCoins", (Util.getCurrentMillis(true) - 86400000L).ToString());
        offer.watchVideo();
        Assert.Equal(UI_PAGES_ID.RewardedAdPopUP, UIManager.CurrentPage);
        popup.watchVideo((int)ADS_REWARD.Coins);
        Assert.Equal(200f, XP.Coins);
        Assert.Empty(EngineLoop.Exceptions);
    }
}
