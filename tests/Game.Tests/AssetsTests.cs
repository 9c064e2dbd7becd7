using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Job 23: icons are looked up by id and name in the lists a scene fills in.</summary>
public class AssetsTests
{
    static readonly Sprite Milk = Sprite.Placeholder("Milk"), MilkSam = Sprite.Placeholder("Milk_sam"),
        MilkO = Sprite.Placeholder("Milk_o"), Apple = Sprite.Placeholder("Apple"), Farm = Sprite.Placeholder("farm"),
        Bakery = Sprite.Placeholder("bakery");

    static void Set(LoadAllAssets assets, string field, object value)
    {
        typeof(LoadAllAssets).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(assets, value);
    }

    static void Scene()
    {
        World.Fresh();
        LoadAllAssets.Instance = null;
        EngineLoop.Build(() =>
        {
            LoadAllAssets assets = World.Make<LoadAllAssets>();
            Set(assets, "ProductIcons", new List<Sprite> { Apple, Milk });
            Set(assets, "ProductIconsSam", new List<Sprite> { MilkSam });
            Set(assets, "ProductIconsO", new List<Sprite> { Apple, MilkO });
            Set(assets, "factoryIcons", new List<FactoryIconData>
            {
                new FactoryIconData { type = FACTORY_TYPE.FARM, sp = Farm },
                new FactoryIconData { type = FACTORY_TYPE.BAKERY, sp = Bakery }
            });
        });
    }

    [Fact]
    public void IconsAreFoundByTheirIds()
    {
        Scene();

        Assert.Same(Bakery, LoadAllAssets.GetFactoryIcon(FACTORY_TYPE.BAKERY));
        Assert.Null(LoadAllAssets.GetFactoryIcon(FACTORY_TYPE.COWSHED));
        Assert.Same(MilkO, LoadAllAssets.GetProductIcon(PRODUCT_IDS.MILK));
    }

    [Fact]
    public void TheSellersIconWinsUnlessTheStoresOwnIsAskedFirst()
    {
        Scene();

        Assert.Same(MilkSam, LoadAllAssets.GetProductIcon("Milk"));
        Assert.Same(Milk, LoadAllAssets.GetProductIcon("Milk", true, false));
        Assert.Same(Milk, LoadAllAssets.GetProductIcon("Milk", false));
        Assert.Same(Apple, LoadAllAssets.GetProductIcon("Apple"));
        Assert.Null(LoadAllAssets.GetProductIcon("milk"));
    }
}
