using TheNextFlow.UnityPlugins;
using UnityEngine;
using Xunit;

/// <summary>Job 21 from the start: the back key closes the open pages, and with none open on the map asks before the game exits.</summary>
public class PopUpTests
{
    static void Back()
    {
        Input.PressKey(KeyCode.Escape);
        EngineLoop.Step();
    }

    [Fact]
    public void BackOnTheMapClosesThePagesThenOffersTheExitDialogWhichQuitsOnlyOnYes()
    {
        GameServerStandIn.GameServer server = World.StartToMap();
        try
        {
            MapEngine.Instance.socialButtonObject.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            Back();
            Assert.Equal(UI_PAGES_ID.NONE, UIManager.CurrentPage);
            Assert.Null(MobileNativePopups.OpenDialog);

            Back();
            Assert.Equal(SupermallConstants.Exit_Supermall_City, MobileNativePopups.OpenDialog.Title);
            MobileNativePopups.Press(1);
            Assert.Equal(0, Application.QuitCount);

            Back();
            MobileNativePopups.Press(0);
            Assert.Equal(1, Application.QuitCount);
            Assert.Empty(EngineLoop.Exceptions);
        }
        finally
        {
            server.Stop();
        }
    }
}
