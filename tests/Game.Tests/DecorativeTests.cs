/*
 * Opens the store scene at the decorations unlock level and buys the extra basket through its
 * button. After each press it checks coins, basket count and the active basket objects. Presses
 * made without enough coins must leave coins untouched and open the shop on its coins tab.
 */
using UnityEngine;
using Xunit;
using Analytics;

/// <summary>The store's decorations page sells an extra basket for coins up to the stand's limit; without coins it opens the coins shop.</summary>
public class DecorativeTests
{
    [Fact]
    public void TheDecorationsPageSellsAnExtraBasketForCoinsAndOpensTheCoinsShopWithoutThem()
    {
        GameServerStandIn.GameServer server = World.StartToMap();
        try
        {
            XP.CurrentDAY = 3;
            XP.CurrentXP = InGameDecorationsHandler.InGameDecorationsUnlcokLevel;
            StoreScene.Visit();
            int price = InGameDecoratives.GetDecorative(INGAME_DECORATIVE_TYPE.INGAME_DECORATIVE_ADDITIONAL_BASKET).PricePerDecorative;
            // Price plus 10 pays for exactly one basket. After it 10 coins remain, fewer than the
            // price, so the second press below is refused.
            XP.Coins = price + 10;
            Assert.True(StoreScene.Hud.ingameDecorationsButton.activeSelf);
            StoreScene.Press(StoreScene.Hud.ingameDecorationsButton);
            InGameDecorativeshandler.DecorativeObject basket = Singleton<InGameDecorativeshandler>.Instance.decoratives[0];
            Assert.Equal(price.ToString(), basket.coinsText.text);

            StoreScene.Press(basket.btn.gameObject);
            Assert.Equal(10, XP.Coins);
            // One purchase raises the available baskets from MAX_BUCKET to MAX_BUCKET + 1, and
            // that many basket objects are active.
            Assert.Equal(SupermallDesigner.MAX_BUCKET + 1, InBucketStandController.Instance.BucketsAvailable);
            Assert.Equal(SupermallDesigner.MAX_BUCKET + 1, System.Array.FindAll(InBucketStandController.Instance.baskets, b => b.activeSelf).Length);
            StoreScene.Press(basket.btn.gameObject);
            Assert.Equal(10, XP.Coins);
            Assert.Equal(UI_PAGES_ID.SHOP_SCREEN, UIManager.CurrentPage);
            ShopScreen shop = Assert.Single(Object.FindObjectsOfType<ShopScreen>());
            // The refused press opens a single shop page on its coins tab, with the gems panel
            // hidden and the coins panel shown.
            Assert.Equal((ShopScreen.TAB_COINS, false, true), (shop.SelectedTab, shop.gemsPanel.activeSelf, shop.coinsPanel.activeSelf));

            XP.Coins = 4 * price; // three more reach the stand's limit, a fourth is refused
            // The back key leaves the shop page so the decorations page can be opened again.
            Input.PressKey(KeyCode.Escape); EngineLoop.Step();
            StoreScene.Press(StoreScene.Hud.ingameDecorationsButton);
            for (int i = 0; i < 4; i++) World.Press(basket.btn.name, basket.btn);
            // Three of the four presses are paid, leaving 4 × price − 3 × price = price; the
            // fourth is refused.
            Assert.Equal(price, XP.Coins);
            Assert.Equal(2 * SupermallDesigner.MAX_BUCKET, InBucketStandController.Instance.BucketsAvailable);
            // Repeat purchases of the same basket keep a single entry in the purchased list.
            Assert.Single(InGameDecoratives.Instance.alreadyPurchasedDecoratives);
            Assert.Empty(EngineLoop.Exceptions);
        }
        finally
        {
            server.Stop();
        }
    }
}
