using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>From the start: the avatar picker of the social page saves the avatar chosen with Use and sends it to the server; closing drops the choice.</summary>
public class AvatarTests : System.IDisposable
{
    GameServerStandIn.GameServer server;

    public void Dispose()
    {
        server?.Stop();
    }

    int ServersAvatar()
    {
        string me = PlayerProfile.getInstance().UserID;
        // Five frames let the save request sent on Use reach the server before it is queried.
        EngineLoop.Run(5);
        // Visiting oneself, with uid and target both the player's own ID, returns the player's
        // profile, whose Data.gameAvatar holds the saved choice as an int.
        return (int)World.Post(server, "GET_VISIT_FIRENDS_PROFILE", "{\"uid\":\"" + me + "\",\"target\":\"" + me + "\"}")["Data"]["gameAvatar"];
    }

    [Fact]
    public void TheAvatarChosenOnTheSocialPageIsSavedAndSentToTheServer()
    {
        server = World.StartToMap();
        MapEngine.Instance.socialButtonObject.GetComponent<Button>().onClick.Invoke();
        SocialManager social = Object.FindObjectOfType<SocialManager>();
        World.Press("Avatar", social);
        GameAvatarSelectionManager picker = Object.FindObjectOfType<GameAvatarSelectionManager>();
        Assert.True(picker.avatarItems[(int)Game_Avatar.NONE].selecttionImage.enabled);

        World.Press("SelectFACEBOOK", picker.avatarItems[(int)Game_Avatar.FACEBOOK]);
        World.Press("Use", picker);
        Assert.False(picker.gameObject.activeSelf);
        Assert.Equal((int)Game_Avatar.FACEBOOK, ServersAvatar());

        World.Press("Avatar", social);
        World.Press("SelectPLAYER", picker.avatarItems[(int)Game_Avatar.PLAYER]);
        // Selecting another avatar clears the earlier highlight, so only one item is marked at a
        // time.
        Assert.False(picker.avatarItems[(int)Game_Avatar.FACEBOOK].selecttionImage.enabled);
        Assert.Same(LoadAllAssets.getAvatarImage(Game_Avatar.PLAYER), picker.finalAvatrSelected.icon.sprite);
        World.Press("Use", picker);
        Assert.Same(LoadAllAssets.getAvatarImage(Game_Avatar.PLAYER, PlayerProfile.getInstance().AvtarId), social.profileImage.sprite);
        Assert.Equal((int)Game_Avatar.PLAYER, ServersAvatar());
        World.Press("Avatar", social);
        World.Press("SelectNONE", picker.avatarItems[(int)Game_Avatar.NONE]);
        // NONE is picked here but the page is closed with Close, so the saved avatar must stay
        // PLAYER.
        World.Press("Close", picker);
        Assert.Empty(EngineLoop.Exceptions);

        // Pausing saves the game, and Launch starts it again from that data.
        EngineLoop.Pause(true);
        World.Launch();
        Assert.Equal(Game_Avatar.PLAYER, PlayerProfile.getInstance().GameAvatar);
    }
}
