/*
 * Starts the game up to the map, then checks that the asset table answers each lookup with the
 * sprite of the expected name. Lookups are made by enum id, by name, by organic-icon name and by
 * shelf type. The server is stopped in a finally block so a failed assertion still shuts it down.
 */
using Xunit;

/// <summary>The started game's asset table finds each icon by the id or name the game asks with.</summary>
public class AssetsTests
{
    [Fact]
    public void EveryKindOfIconIsFoundByItsIdOrName()
    {
        GameServerStandIn.GameServer server = World.StartToMap();
        try
        {
            Assert.Equal("milk_o", LoadAllAssets.GetProductIcon(PRODUCT_IDS.MILK).name);
            Assert.Equal("frozen_yogurt_o", LoadAllAssets.GetProductIcon(PRODUCT_IDS.FROZEN_YOGURT).name);
            Assert.Equal("frozon_yogurt_o", LoadAllAssets.GetProductIconO(Inventory.GetProduct(PRODUCT_IDS.FROZEN_YOGURT).OrganincProductIconName).name);
            // An id cast from a bare number gets that number in its icon name, so 1 gives "1_o",
            // the same "<name>_o" pattern that MILK follows with "milk_o".
            Assert.Equal("1_o", LoadAllAssets.GetProductIcon((PRODUCT_IDS)1).name);
            Assert.Equal("BAKERY", LoadAllAssets.GetFactoryIcon(FACTORY_TYPE.BAKERY).name);
            Assert.Equal("FENCE_3", LoadAllAssets.GetDecorativeIcon(Decorative_type.FENCE_3).name);
            Assert.Equal("TYPE_SKATE", LoadAllAssets.getPowerIcon(POWERUP_TYPE.TYPE_SKATE).name);
            Assert.Equal("FACEBOOK", LoadAllAssets.getAvatarImage(Game_Avatar.FACEBOOK).name);
            Assert.NotNull(LoadAllAssets.GetIngameDecorativeIcon(INGAME_DECORATIVE_TYPE.INGAME_DECORATIVE_ADDITIONAL_BASKET));
            // Shelf type 0 yields an array of two sprites, and its second entry must be present.
            Assert.Equal(2, LoadAllAssets.GetShelfByType(0).Length);
            Assert.NotNull(LoadAllAssets.GetShelfByType(0)[1]);
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void TheSellersIconWinsUnlessTheStoresOwnIsAskedFirst()
    {
        GameServerStandIn.GameServer server = World.StartToMap();
        try
        {
            // With no flags the name resolves to the seller's variant "Milk_sam"; either flag
            // setting below returns the store's own "Milk" instead.
            Assert.Equal("Milk_sam", LoadAllAssets.GetProductIcon("Milk").name);
            Assert.Equal("Milk", LoadAllAssets.GetProductIcon("Milk", true, false).name);
            Assert.Equal("Milk", LoadAllAssets.GetProductIcon("Milk", false).name);
            // The lookup is case-sensitive: lowercase "milk" finds nothing and returns null.
            Assert.Null(LoadAllAssets.GetProductIcon("milk"));
        }
        finally
        {
            server.Stop();
        }
    }
}
