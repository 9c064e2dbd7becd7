using UnityEngine;
using Xunit;

/// <summary>Job 16: the store's decorations shop sells an extra basket for coins and locks it once bought; without coins it opens the coins shop.</summary>
public class DecorativeTests
{
    static InGameDecorativeshandler Shop(out InGameDecorativeshandler.DecorativeObject entry)
    {
        World.Fresh();
        World.NoArt();
        XP.CurrentDAY = 3;
        InGameDecoratives.Instance.setJosn(null, 0, null);
        InGameDecorativeshandler shop = null;
        InGameDecorativeshandler.DecorativeObject e = new InGameDecorativeshandler.DecorativeObject { type = INGAME_DECORATIVE_TYPE.INGAME_DECORATIVE_ADDITIONAL_BASKET };
        EngineLoop.Build(() =>
        {
            World.Analytics();
            LoadinShutter shutter = new GameObject("Shutter").AddComponent<LoadinShutter>();
            shutter.loadingAnimator = shutter.gameObject.AddComponent<Animator>();
            shutter.loadingAnimator.SetInteger(SupermallConstants.open, LoadinShutter.open);
            shutter.isLoadingActive = false;
            new GameObject("Baskets").AddComponent<InBucketStandController>().defaultAvailableBaskets = 1;
            new GameObject("UI").AddComponent<UIManager>();
            object boxed = e;
            foreach (System.Reflection.FieldInfo f in typeof(InGameDecorativeshandler.DecorativeObject).GetFields())
            {
                if (typeof(Component).IsAssignableFrom(f.FieldType))
                {
                    f.SetValue(boxed, new GameObject(f.Name, typeof(RectTransform)).AddComponent(f.FieldType));
                }
            }
            e = (InGameDecorativeshandler.DecorativeObject)boxed;
            e.purchaseIcon.transform.SetParent(e.btn.transform);
            shop = World.Fill(new GameObject("Decoratives").AddComponent<InGameDecorativeshandler>());
            shop.decoratives = new[] { e };
        });
        entry = e;
        return shop;
    }

    [Fact]
    public void BuyingTheExtraBasketSpendsItsCoinsAddsABasketAndLocksIt()
    {
        InGameDecorativeshandler shop = Shop(out InGameDecorativeshandler.DecorativeObject basket);
        int price = InGameDecoratives.GetDecorative(INGAME_DECORATIVE_TYPE.INGAME_DECORATIVE_ADDITIONAL_BASKET).PricePerDecorative;
        Assert.Equal(price.ToString(), basket.coinsText.text);
        Assert.True(basket.btn.interactable);
        XP.Coins = price + 10;

        shop.purchaseDecorative((int)INGAME_DECORATIVE_TYPE.INGAME_DECORATIVE_ADDITIONAL_BASKET);

        Assert.Equal(10, XP.Coins);
        Assert.Equal(1, InGameDecoratives.Instance.AdditionalBaskets);
        Assert.Equal(2, InBucketStandController.Instance.BucketsAvailable);
        Assert.True(InGameDecoratives.Instance.isAlreadyPurchsed(INGAME_DECORATIVE_TYPE.INGAME_DECORATIVE_ADDITIONAL_BASKET));
        shop.setData();
        Assert.False(basket.btn.interactable);
        Assert.True(basket.LockTint.gameObject.activeSelf);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void WithoutEnoughCoinsOrBeforeDayThreeTheBasketIsNotSold()
    {
        InGameDecorativeshandler shop = Shop(out _);
        int price = InGameDecoratives.GetDecorative(INGAME_DECORATIVE_TYPE.INGAME_DECORATIVE_ADDITIONAL_BASKET).PricePerDecorative;
        XP.Coins = price;
        XP.CurrentDAY = 2;
        shop.purchaseDecorative((int)INGAME_DECORATIVE_TYPE.INGAME_DECORATIVE_ADDITIONAL_BASKET);
        Assert.Equal(price, XP.Coins);
        Assert.Equal(UI_PAGES_ID.NONE, UIManager.CurrentPage);

        XP.CurrentDAY = 3;
        XP.Coins = price - 1;
        shop.purchaseDecorative((int)INGAME_DECORATIVE_TYPE.INGAME_DECORATIVE_ADDITIONAL_BASKET);

        Assert.Equal(price - 1, XP.Coins);
        Assert.Equal(0, InGameDecoratives.Instance.AdditionalBaskets);
        Assert.Equal(UI_PAGES_ID.SHOP_SCREEN, UIManager.CurrentPage);
        Assert.Empty(EngineLoop.Exceptions);
    }
}
