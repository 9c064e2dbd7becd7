/*
 * Starts the game to the map, changes progress, and uses EngineLoop.Pause and Quit with
 * World.Launch to check what is written and read back. A pause saves, a quit straight after a
 * pause does not save again, and a quit after a resume does. When the local file is overwritten
 * with unreadable bytes, the next start loads the server's data, which includes the upgrade spent
 * after the last save. The last test gives XP for two levels at once.
 */
using System.IO;
using Analytics;
using Game;
using UnityEngine;
using Xunit;

/// <summary>A pause or a quit writes every store to its file, and the next start reads the progress back, or the server's copy when the file is unreadable.</summary>
public class SaveTests
{
    [Fact]
    public void PausingSavesProgressAndTheNextStartLoadsItBack()
    {
        GameServerStandIn.GameServer server = World.StartToMap();
        try
        {
            XP.Coins = 1234;
            XP.Gems = 17;
            Inventory.GetProduct(PRODUCT_IDS.MILK).AddCount(6, true, false);
            // The organic count after this add is the value that must come back after the restart.
            int milk = Inventory.GetProduct(PRODUCT_IDS.MILK).OrganicCount;
            int items = MapInfo.Instance.ItemsOnMap.Count;

            EngineLoop.Pause(true);
            World.Launch();

            Assert.True(EngineLoop.RunUntil(World.OnMap, 600));
            Assert.Equal(1234f, XP.Coins);
            Assert.Equal(17, XP.Gems);
            Assert.Equal(milk, Inventory.GetProduct(PRODUCT_IDS.MILK).OrganicCount);
            Assert.Equal(items, MapInfo.Instance.ItemsOnMap.Count);
            Assert.Empty(EngineLoop.Exceptions);
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void QuittingRightAfterAPauseDoesNotSaveAgainButQuittingAfterAResumeDoes()
    {
        GameServerStandIn.GameServer server = World.StartToMap();
        try
        {
            XP.Coins = 100;
            EngineLoop.Pause(true);
            // This change comes after the pause's save and the quit does not write it, so 100
            // comes back.
            XP.Coins = 555;
            EngineLoop.Quit();
            World.Launch();
            Assert.True(EngineLoop.RunUntil(World.OnMap, 600));
            Assert.Equal(100f, XP.Coins);

            XP.Coins = 700;
            EngineLoop.Pause(true);
            // After a resume the quit saves again, so 700 is loaded.
            EngineLoop.Pause(false);
            EngineLoop.Quit();
            World.Launch();
            Assert.True(EngineLoop.RunUntil(World.OnMap, 600));
            Assert.Equal(700f, XP.Coins);
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void AfterAnUnreadableSaveTheNextStartLoadsTheServersCopyOfTheLastSpend()
    {
        GameServerStandIn.GameServer server = World.StartToMap();
        try
        {
            XP.Coins = 5000;
            EngineLoop.Pause(true);
            EngineLoop.Pause(false);
            // The upgrade's cost is spent after the last local save.
            Assert.True(UnityEngine.Object.FindObjectOfType<MallUpgrader>().Upgrade());
            EngineLoop.Run(5);
            // Three bytes overwrite the save file so it cannot be read at the next start.
            File.WriteAllBytes(AdsManager.FilePath + GameData.CurrentfilePath, new byte[] { 1, 2, 3 });

            World.Launch();

            Assert.True(EngineLoop.RunUntil(World.OnMap, 600));
            Assert.False(GameData.isLocalDataFailed);
            // The expected coins are 5000 minus the level-0 upgrade cost, the spend held by the
            // server copy.
            Assert.Equal(5000f - MallUpgrader.getUpgradeCost(0), XP.Coins);
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void EnoughPointsRaiseSeveralLevelsKeepTheRestAndStockTheNewProducts()
    {
        GameServerStandIn.GameServer server = World.StartToMap();
        try
        {
            XP.CurrentXP = 1;
            // Sub-XP covers levels 1 and 2 in full plus 5; for example, 100 and 150 would give
            // 255, which raises level 1 to 3 with 5 left over.
            XP.CurrentSubXP = XP.Instance.SubXpForLevel(1) + XP.Instance.SubXpForLevel(2) + 5;

            XP.Instance.UpgradeXP();

            Assert.Empty(EngineLoop.Exceptions);
            Assert.Equal(3, XP.CurrentXP);
            Assert.Equal(5f, XP.CurrentSubXP);
            Assert.Equal(3, GameEngine.xpDetails.Level);
            ProductInfo bagel = Inventory.GetProduct(PRODUCT_IDS.BAGEL);
            // Reaching level 3 unlocks bagels with NEW_PRODUCT_QTY non-organic stock, while the
            // strawberry roll stays locked.
            Assert.False(bagel.Locked);
            Assert.Equal(Inventory.NEW_PRODUCT_QTY, bagel.NonOrganic);
            Assert.True(Inventory.GetProduct(PRODUCT_IDS.STRAWBERRY_ROLL).Locked);
        }
        finally
        {
            server.Stop();
        }
    }
}
