using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using System.Threading;
using Firebase.Messaging;
using Firebase.Sample.Messaging;
using GameServerStandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Job 18: received gifts, push messages and the friend's market name.</summary>
public class SocialTests : IDisposable
{
    GameServer server;

    public void Dispose()
    {
        server?.Stop();
        Hud.Clean();
    }

    /// <summary>A fresh game signed in as the server stand-in's seeded user "1".</summary>
    void SignIn(bool withServer = true)
    {
        World.Fresh();
        Hud.Clean();
        if (withServer)
        {
            server = World.Server();
        }
        AdsManager.FilePath = Application.persistentDataPath + "/";
        PlayerProfile.getInstance().UserID = "1";
    }

    JsonNode Post(string state, string body) => World.Post(server, state, body);

    static void Push(NOTIFICATION_TYPE type, string sentFor, string from = "1000", string name = "Anna")
    {
        string data = "{\"NotificationType\":" + (int)type + ",\"sentFor\":\"" + sentFor + "\",\"userId\":\"" + from
            + "\",\"userName\":\"" + name + "\",\"xpLvl\":\"4\",\"AvtarId\":1,\"gameAvatar\":" + (int)Game_Avatar.PLAYER + "}";
        FirebaseMessaging.TestRaiseMessage(new Dictionary<string, string> { { "additionalData", data } });
    }

    static void StartMessaging()
    {
        World.Make<LocalNotificationManager>();
        World.Make<FCMHandler>();
        EngineLoop.Step();
        Assert.True(SpinWait.SpinUntil(() => FirebaseMessaging.TestHasMessageHandler && FirebaseMessaging.TestIsSubscribed("TestTopic"), 5000));
    }

    [Fact]
    public void PushedGiftIsFetchedAndAcceptingItAddsItsProductAndGemsAndConsumesIt()
    {
        SignIn();
        string friend = (string)Post("WELCOME_API", "{\"device\":\"friend-phone\"}")["Data"]["Profile"]["Data"]["userId"];
        Post("UPDATE_PROFILE", "{\"uid\":\"" + friend + "\",\"profile\":{\"userName\":\"Anna\"}}");
        Post("SEND_GIFT_API", "{\"uid\":\"" + friend + "\",\"target\":\"1\",\"gift\":{\"productId\":" + (int)PRODUCT_IDS.MILK + ",\"gems\":2}}");
        XP.Gems = 10;
        PlayerProfile.GiftFromFriendsList.Clear();
        PlayerProfile.RemoveGiftAutoId = null;
        Hud.Make();
        ProductInfo milk = Inventory.GetProduct(PRODUCT_IDS.MILK);
        int before = milk.OrganicCount;
        StartMessaging();

        Push(NOTIFICATION_TYPE.NOTIFICATION_GIFT_RECIVED, "1");
        Assert.True(EngineLoop.RunUntil(() => PlayerProfile.GiftFromFriendsList.Count == 1, 300));

        GiftRecieved row = World.Fill(World.Make<GiftRecieved>());
        row.setData(PlayerProfile.GiftFromFriendsList[0]);
        Assert.Equal("Anna", row.userName.text);
        Assert.Equal(SupermallConstants.NotificationGift_tittle, row.title.text);
        Assert.Equal("milk_o", row.giftIcon.sprite.name);
        World.Make<UIManager>().RegisterPage(UI_PAGES_ID.SocialUi, new GameObject("SocialPage"));
        UIManager.ShowPage(UI_PAGES_ID.SocialUi);

        row.approveFriend();

        Assert.Equal(before + 1, milk.OrganicCount);
        Assert.Equal(12, XP.Gems);
        Assert.Empty(PlayerProfile.GiftFromFriendsList);
        EngineLoop.Run(10);
        Assert.NotEqual(UI_PAGES_ID.SocialUi, UIManager.CurrentPage);
        Assert.True(EngineLoop.RunUntil(() => Post("RECEIVE_GIFT_API", "{\"uid\":\"1\"}")["gifts"].AsArray().Count == 0, 300));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void FriendRequestPushShowsAnInGameNoticeAndTheAcceptedOneMakesAFriend()
    {
        SignIn(false);
        GameEngine.activeScenename = SupermallConstants.GAMEPLAY_SCENE_NAME;
        PlayerProfile.Friends.Clear();
        PlayerProfile.UnApporvedFriends.Clear();
        Hud.Assets();
        InGamePushNotifierHandler notices = World.Fill(World.Make<InGamePushNotifierHandler>());
        StartMessaging();

        Push(NOTIFICATION_TYPE.NOTIFICATION_FRIEND_REQUEST, "77");
        Assert.False(notices.banner.activeSelf);
        Assert.Empty(PlayerProfile.UnApporvedFriends);

        Push(NOTIFICATION_TYPE.NOTIFICATION_FRIEND_REQUEST, "1");
        Assert.True(notices.banner.activeSelf);
        Assert.Equal("Anna", notices.nameText.text);
        Assert.Equal(SupermallConstants.Friend_request_Recieved, notices.messegeText.text);
        Assert.Same(LoadAllAssets.getAvatarImage(Game_Avatar.PLAYER, AVTAR_ID.GIRL), notices.userImage.sprite);
        Assert.Equal("1000", Assert.Single(PlayerProfile.UnApporvedFriends).UserID);

        Push(NOTIFICATION_TYPE.NOTIFICATION_FRIEND_REQUEST_ACCEPTED, "1");
        Assert.Empty(PlayerProfile.UnApporvedFriends);
        Assert.Equal("Anna", Assert.Single(PlayerProfile.Friends).UserName);

        GameEngine.activeScenename = SupermallConstants.StoryBoard_SCENE_NAME;
        Push(NOTIFICATION_TYPE.NOTIFICATION_FRIEND_REQUEST, "1", "1001", "Ben");
        Assert.Empty(PlayerProfile.UnApporvedFriends);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void FriendsMarketShowsTheFriendsNameAndPicture()
    {
        World.Fresh();
        Hud.Assets();
        PlayerProfile.SelectedFriend = new FriendsProfile { UserID = "5", UserName = "Anna", AvtarId = AVTAR_ID.GIRL };
        FriendsNameUIHandler title = null;
        EngineLoop.Build(() =>
        {
            title = World.Fill(World.Make<FriendsNameUIHandler>());
        });
        EngineLoop.Step();

        Assert.Equal("Anna's Market", title.text.text);
        Assert.Same(LoadAllAssets.DefaultProfileImageGirl, title.uiImage.sprite);
    }
}
