using UnityEngine;
using Xunit;
using Analytics;

/// <summary>Job 11: the pause button stops the store day and shows the pause page; resume goes back.</summary>
public class PauseTests
{
    static PauseMenuHandler PausePage()
    {
        GameEngine.activeScenename = SupermallConstants.GAMEPLAY_SCENE_NAME;
        SupermallEngine.State = SupermallEngine.STATE.STATE_PLAY;
        SupermallEngine.Pause = false;
        PauseMenuHandler menu = null;
        EngineLoop.Build(() =>
        {
            GameObject page = new GameObject("pausePage");
            page.SetActive(false);
            menu = World.Fill(page.AddComponent<PauseMenuHandler>());
            World.Make<UIManager>().RegisterPage(UI_PAGES_ID.Pause, page);
        });
        return menu;
    }

    [Fact]
    public void PauseShowsThePausePageAndStopsTheDayUntilResume()
    {
        World.Fresh();
        PauseMenuHandler menu = PausePage();
        UiTest ui = StoreTests.Ui();
        XP.CurrentDAY = 5;
        SupermallEngine.timeLeft = 60;
        Singleton<SupermallEngine>.Instance.Shelves = new ShelfView[0];
        EngineLoop.Step();
        float left = SupermallEngine.timeLeft;

        ui.Pause();
        Assert.True(menu.gameObject.activeSelf);
        Assert.Equal(UI_PAGES_ID.Pause, UIManager.CurrentPage);
        Assert.Equal(SupermallConstants.Paused, menu.pausedText.text);
        Assert.Equal(SupermallConstants.Resume, menu.resumeText.text);
        Assert.True(menu.mainMenuBtn.interactable);
        Assert.True(SupermallEngine.Pause);
        Assert.Equal(0f, Time.timeScale);
        EngineLoop.Run(30);
        Assert.Equal(left, SupermallEngine.timeLeft);

        ui.Resume();
        Assert.False(menu.gameObject.activeSelf);
        Assert.Equal(UI_PAGES_ID.NONE, UIManager.CurrentPage);
        Assert.False(SupermallEngine.Pause);
        Assert.Equal(1f, Time.timeScale);
        EngineLoop.Run(30);
        Assert.True(SupermallEngine.timeLeft < left);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void PauseOnlyWorksDuringPlayAndMainMenuOpensAfterDayTwo()
    {
        World.Fresh();
        PauseMenuHandler menu = PausePage();
        UiTest ui = StoreTests.Ui();

        SupermallEngine.State = SupermallEngine.STATE.ASSIGN_SHELF;
        ui.Pause();
        GameEngine.activeScenename = SupermallConstants.MAP_SCENE_NAME;
        SupermallEngine.State = SupermallEngine.STATE.STATE_PLAY;
        ui.Pause();
        Assert.False(menu.gameObject.activeSelf);
        Assert.False(SupermallEngine.Pause);

        GameEngine.activeScenename = SupermallConstants.GAMEPLAY_SCENE_NAME;
        XP.CurrentDAY = 2;
        ui.Pause();
        Assert.True(menu.gameObject.activeSelf);
        Assert.False(menu.mainMenuBtn.interactable);
        ui.Resume();
        Assert.Equal(1f, Time.timeScale);
    }
}
