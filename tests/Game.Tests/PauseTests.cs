/*
 * Plays store days and checks that the pause page freezes the game and that its buttons lead back
 * or out. The first test shows that pause opens no page before Start. It then pauses a running day
 * and confirms that time scale 0 keeps the timer and hero still, that Resume moves both again, and
 * that Main Menu restores time scale and reaches the map. The second test, on day 1, shows Main
 * Menu disabled and the HUD map button leaving the player in play.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Analytics;

/// <summary>The pause button stops the store day and shows the pause page; Resume goes back, Main Menu goes to the map.</summary>
public class PauseTests
{
    /// <summary>
    /// Finds a pause-page button by object name. Single throws if no button or more than one has
    /// that name.
    /// </summary>
    static Button PageButton(PauseMenuHandler menu, string name) => menu.GetComponentsInChildren<Button>().Single(b => b.name == name);

    [Fact]
    public void PauseStopsTheDayUntilResumeAndMainMenuResumesAndGoesToTheMap()
    {
        GameServerStandIn.GameServer server = StoreScene.Enter(3, PRODUCT_IDS.APPLE);
        try
        {
            UiTest hud = StoreScene.Hud;
            StoreScene.Press(hud.pauseButton);
            Assert.Equal(UI_PAGES_ID.NONE, UIManager.CurrentPage);
            StoreScene.Press(hud.StartButton);
            StoreScene.Tap(StoreScene.Engine.Shelves[0]);
            // Ten frames let the day get going, so the pause has a running timer and hero to
            // freeze.
            EngineLoop.Run(10);

            StoreScene.Press(hud.pauseButton);
            PauseMenuHandler menu = Object.FindObjectOfType<PauseMenuHandler>();
            Assert.Equal(UI_PAGES_ID.Pause, UIManager.CurrentPage);
            Assert.Equal(SupermallConstants.Resume, menu.resumeText.text);
            Assert.True(menu.mainMenuBtn.interactable);
            Assert.Equal(0f, Time.timeScale);
            float left = SupermallEngine.timeLeft;
            Vector3 hero = Singleton<HeroController>.Instance.transform.position;
            EngineLoop.Run(30);
            // The tuple compares timer and hero position together after 30 paused frames.
            Assert.Equal((left, hero), (SupermallEngine.timeLeft, Singleton<HeroController>.Instance.transform.position));

            StoreScene.Press(PageButton(menu, "Resume").gameObject);
            Assert.False(menu.gameObject.activeSelf);
            EngineLoop.Run(30);
            // Strictly less: the timer must have run during the 30 frames after Resume.
            Assert.True(SupermallEngine.timeLeft < left);
            Assert.NotEqual(hero, Singleton<HeroController>.Instance.transform.position);

            StoreScene.Press(hud.pauseButton);
            StoreScene.Press(menu.mainMenuBtn.gameObject);
            // Time scale is back at 1 right after the press, before the map has loaded.
            Assert.Equal(1f, Time.timeScale);
            Assert.True(EngineLoop.RunUntil(World.OnMap, 600));
            Assert.Empty(EngineLoop.Exceptions);
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void OnTheFirstTwoDaysMainMenuIsOffAndTheMapButtonDoesNotLeave()
    {
        GameServerStandIn.GameServer server = StoreScene.Enter(1, PRODUCT_IDS.APPLE);
        try
        {
            StoreScene.Press(StoreScene.Hud.StartButton);
            StoreScene.Press(StoreScene.Hud.pauseButton);
            Assert.False(Object.FindObjectOfType<PauseMenuHandler>().mainMenuBtn.interactable);
            // The pause page is closed through the HUD's Resume before the map button is tried.
            StoreScene.Hud.Resume();
            StoreScene.Press(StoreScene.Hud.mainMenuMapButton);
            EngineLoop.Run(60);
            // After 60 frames the game is still playing in the gameplay scene, so the map button
            // did not leave.
            Assert.Equal(SupermallEngine.STATE.STATE_PLAY, SupermallEngine.State);
            Assert.Equal(SupermallConstants.GAMEPLAY_SCENE_NAME, Util.getCurrentSceneName());
        }
        finally
        {
            server.Stop();
        }
    }
}
