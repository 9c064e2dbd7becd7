/*
 * Starts from the map and checks back-key handling, the items-shortage popup and the rating prompt
 * at the end of day five. Back is an Escape press plus one loop step. The first Back closes the
 * social page, the second opens the exit dialog, where button 1 keeps the game running and button
 * 0 quits. The same run then empties the store's stock to bring up the shortage page, restores the
 * stock and plays day 4 to its end.
 */
using TheNextFlow.UnityPlugins;
using UnityEngine;
using Xunit;

/// <summary>From the start: the back key closes the open pages, and with none open on the map asks before the game exits; the store's items-shortage page closes by its button; the end of the fifth store day offers the rating prompt.</summary>
public class PopUpTests
{
    static void Back()
    {
        Input.PressKey(KeyCode.Escape);
        // The step lets the game read the key press before the test checks the result.
        EngineLoop.Step();
    }

    [Fact]
    public void BackOnTheMapClosesThePagesThenOffersTheExitDialogWhichQuitsOnlyOnYesTheItemsShortagePageClosesByItsButtonAndTheFifthDaysEndOffersTheRatingPrompt()
    {
        GameServerStandIn.GameServer server = World.StartToMap();
        try
        {
            MapEngine.Instance.socialButtonObject.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            Back();
            Assert.Equal(UI_PAGES_ID.NONE, UIManager.CurrentPage);
            // While a page was open, Back only closes it and opens no dialog.
            Assert.Null(MobileNativePopups.OpenDialog);

            Back();
            Assert.Equal(SupermallConstants.Exit_Supermall_City, MobileNativePopups.OpenDialog.Title);
            // Button index 1 declines, so QuitCount stays 0. Index 0 on the next dialog quits
            // once.
            MobileNativePopups.Press(1);
            Assert.Equal(0, Application.QuitCount);

            Back();
            MobileNativePopups.Press(0);
            Assert.Equal(1, Application.QuitCount);

            XP.CurrentDAY = 4;
            StoreScene.Visit();
            // Pairs each store product with its current quantity, so exactly that amount can be
            // removed now and added back later.
            var stock = StoreScene.Engine.ProductItemAvailableInInvetory.ConvertAll(p => (Inventory.GetProduct(p.Id), Inventory.GetProduct(p.Id).Qty));
            stock.ForEach(s => s.Item1.RemoveCount(s.Item2));
            StoreScene.Press(StoreScene.Hud.StartButton);
            Assert.Equal(SupermallConstants.Items_shortage, Object.FindObjectOfType<PopUp>().title.text);
            World.Press("confirmButton", Object.FindObjectOfType<PopUp>());
            Assert.Equal(UI_PAGES_ID.NONE, UIManager.CurrentPage);
            stock.ForEach(s => s.Item1.AddCount(s.Item2, false, false));
            StoreScene.Assign(0, PRODUCT_IDS.APPLE);
            StoreScene.Press(StoreScene.Hud.StartButton);
            StoreScene.Tap(StoreScene.Engine.Shelves[0]);
            Assert.True(EngineLoop.RunUntil(StoreScene.DayOver, 3000));
            // Finishing day 4 moves the game to day 5, the day whose end offers the rating prompt.
            Assert.Equal(5, XP.CurrentDAY);
            Assert.StartsWith("Enjoying", MobileNativePopups.OpenDialog.Title);
            Assert.Empty(EngineLoop.Exceptions);
        }
        finally
        {
            server.Stop();
        }
    }
}
