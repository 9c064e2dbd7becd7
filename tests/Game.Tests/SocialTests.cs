/*
 * Drives the social features end to end against a local GameServer. Other players are made through
 * the same server calls their devices would make. Friend requests and gifts are stored on the
 * server, and their pushes are raised through FirebaseMessaging.TestRaiseMessage so the game
 * handles them as received pushes. The tests use the social page, the friend panel and the gift
 * panel by invoking button clicks. They check both the UI text and what the server stored, read
 * through direct posts. Each test starts its own server through World.StartToMap.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using Firebase.Messaging;
using GameServerStandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Friends, gifts, the friend's town and push messages, from the start.</summary>
public class SocialTests : IDisposable
{
    /// <summary>
    /// Null until a test reaches the map. Dispose uses ?. so a test that fails earlier does not
    /// throw a second time.
    /// </summary>
    GameServer server;

    public void Dispose()
    {
        server?.Stop();
    }

    /// <summary>
    /// Sends a request straight to the server, bypassing the game. It is used to set up other
    /// players or to read stored state.
    /// </summary>
    JsonNode Post(string state, string body) => World.Post(server, state, body);

    /// <summary>Another player, made on the server as their device would: welcome, name, sale slots and coins.</summary>
    string Player(string device, string name, string wallet = "{\"slots\":[]}")
    {
        // The welcome response nests the new player's ID at Data.Profile.Data.userId.
        string id = (string)Post("WELCOME_API", "{\"device\":\"" + device + "\"}")["Data"]["Profile"]["Data"]["userId"];
        // Gives the player 500 coins and the wallet's sale slots. That is why Ann and Ben show 500
        // on the richest list, and why the town test finds Ann's slot in her shop.
        Post("UPDATE_PROFILE", "{\"uid\":\"" + id + "\",\"coins\":500,\"profile\":{\"userName\":\"" + name + "\",\"Wallet\":" + wallet + "}}");
        return id;
    }

    /// <summary>The player's push message about another player, as the server sends it on their request.</summary>
    static void Push(NOTIFICATION_TYPE type, string from, string name)
    {
        // Built by string concatenation, so IDs and names must contain no quotes. sentFor is the
        // current player's ID, so the push is addressed to this device.
        string data = "{\"NotificationType\":" + (int)type + ",\"sentFor\":\"" + PlayerProfile.getInstance().UserID + "\",\"userId\":\"" + from
            + "\",\"userName\":\"" + name + "\",\"xpLvl\":\"4\",\"AvtarId\":1}";
        // The game reads the payload as a JSON string under the "additionalData" key.
        FirebaseMessaging.TestRaiseMessage(new Dictionary<string, string> { { "additionalData", data } });
    }

    /// <summary>Another player sends the player a friend request; its push arrives.</summary>
    void Request(string from, string name)
    {
        // Stores the request on the server first, so the social page's later fetch finds it as
        // well as the push.
        Post("ADD_CUSTOM_FRIEND", "{\"uid\":\"" + from + "\",\"target\":\"" + PlayerProfile.getInstance().UserID + "\"}");
        Push(NOTIFICATION_TYPE.NOTIFICATION_FRIEND_REQUEST, from, name);
    }

    /// <summary>The map's social button opens the social page; its rows list the requests, then the friends.</summary>
    static SocialManager OpenSocialPage()
    {
        // Opens the page as the player would. One step lets the page switch take effect before
        // CurrentPage is checked.
        MapEngine.Instance.socialButtonObject.GetComponent<Button>().onClick.Invoke();
        EngineLoop.Step();
        Assert.Equal(UI_PAGES_ID.SocialUi, UIManager.CurrentPage);
        return SocialManager.Instance;
    }

    /// <summary>
    /// Every Button under friendsContent, in hierarchy order: pending requests first, then friends.
    /// </summary>
    static Button[] Rows(SocialManager page) => page.friendsContent.GetComponentsInChildren<Button>();

    [Fact]
    public void RequestsArriveByPushAndAreAnsweredAndFriendsGetOneGiftEachFromTheSocialPage()
    {
        server = World.StartToMap();
        string me = PlayerProfile.getInstance().UserID;
        string ann = Player("ann-phone", "Ann"), ben = Player("ben-phone", "Ben");
        Request(ann, "Ann");
        // The in-game notifier takes the sender's name from the push's userName as soon as the
        // push is raised.
        Assert.Equal("Ann", UnityEngine.Object.FindObjectOfType<InGamePushNotifierHandler>().nameText.text);
        Request(ben, "Ben");
        SocialManager page = OpenSocialPage();
        // Waits for the list to hold four entries. The loading and no-data markers must then both
        // be hidden.
        Assert.True(EngineLoop.RunUntil(() => page.listContent.childCount == 4, 300));
        Assert.False(page.loadingObject.activeSelf || page.noDataObject.activeSelf);
        World.Press("Richest", page);
        // The richest list is ordered by coins, so Mike's 5200 comes before the two players given
        // 500 by Player.
        Assert.True(EngineLoop.RunUntil(() => page.listContent.GetComponentInChildren<Text>().text == "1. Mike  5200", 300));
        // The [..3] range copies the first three Text components into a new array.
        Assert.Equal(new[] { "1. Mike  5200", "2. Ann  500", "3. Ben  500" }, Array.ConvertAll(page.listContent.GetComponentsInChildren<Text>()[..3], t => t.text));
        Assert.Equal("Ann sent you a friend request", Rows(page)[0].GetComponentInChildren<Text>().text);
        Assert.Equal("Ben sent you a friend request", Rows(page)[1].GetComponentInChildren<Text>().text);

        // Row 0 is Ann's request, the first one received. Approve makes her a friend.
        Rows(page)[0].onClick.Invoke();
        World.Press("Approve", page.friendPanel.transform);
        Assert.True(EngineLoop.RunUntil(() => PlayerProfile.getFriendForUserID(ann) != null, 300));
        // After the approval, row 0 is Ben's request. Remove must empty UnApporvedFriends.
        Rows(page)[0].onClick.Invoke();
        World.Press("Remove", page.friendPanel.transform);
        Assert.True(EngineLoop.RunUntil(() => PlayerProfile.UnApporvedFriends.Count == 0, 300));
        EngineLoop.Step();
        // The server confirms Ann as the only approved friend, with nothing pending.
        JsonNode mine = Post("GET_CUSTOM_FRIENDS", "{\"uid\":\"" + me + "\"}");
        Assert.Equal(ann, (string)Assert.Single(mine["approved"].AsArray())["userId"]);
        Assert.Empty(mine["unapproved"].AsArray());

        Button[] rows = Rows(page);
        // With the requests gone, the rows are friends only: Mike, who was already a friend, then
        // Ann.
        Assert.Equal(new[] { "Mike", "Ann" }, Array.ConvertAll(rows, r => r.GetComponentInChildren<Text>().text));
        // Gifts Ann, then Mike, then Ann again. The third gift is refused with the toast checked
        // below, so each friend gets exactly one gift.
        foreach (int row in new[] { 1, 0, 1 })
        {
            rows[row].onClick.Invoke();
            World.Press("Gift", page.friendPanel.transform);
            World.Press("MILK", page.giftPanel.transform);
            // GiftSelectedIndex returns to -1 when each send ends, whether it was sent or refused.
            // The result is not asserted.
            EngineLoop.RunUntil(() => SocialManager.GiftSelectedIndex == -1, 300);
        }
        EngineLoop.Run(20);
        Assert.Equal("You have already sent this friend a gift today.", UnityEngine.Object.FindObjectOfType<ToastManager>().toastText.text);
        Assert.Equal((int)PRODUCT_IDS.MILK, (int)Assert.Single(Post("RECEIVE_GIFT_API", "{\"uid\":\"" + ann + "\"}")["gifts"].AsArray())["productId"]);
        // Exactly one gift is stored for user "1" as well.
        Assert.Single(Post("RECEIVE_GIFT_API", "{\"uid\":\"1\"}")["gifts"].AsArray());

        // A request arriving while the page is open adds a row above the friends after one step.
        Request(Player("cal-phone", "Cal"), "Cal");
        Assert.True(EngineLoop.RunUntil(() => PlayerProfile.UnApporvedFriends.Count == 1, 300));
        EngineLoop.Step();
        Assert.Equal(new[] { "Cal sent you a friend request", "Mike", "Ann" }, Array.ConvertAll(Rows(page), r => r.GetComponentInChildren<Text>().text));
        // Escape leaves the page. When reopened, the page must show the gift panel closed.
        Input.PressKey(KeyCode.Escape);
        EngineLoop.Step();
        Assert.False(OpenSocialPage().giftPanel.activeSelf);
        World.Press("Close", page);
        Assert.Equal(UI_PAGES_ID.NONE, UIManager.CurrentPage);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void AGiftPushFetchesTheGiftWhoseRowGivesItsProductAndGemsOnce()
    {
        server = World.StartToMap();
        string ann = Player("ann-phone", "Ann");
        // The gift, milk plus 2 gems, is stored on the server before the push that announces it.
        Post("SEND_GIFT_API", "{\"uid\":\"" + ann + "\",\"target\":\"" + PlayerProfile.getInstance().UserID + "\",\"gift\":{\"productId\":" + (int)PRODUCT_IDS.MILK + ",\"gems\":2}}");
        ProductInfo milk = Inventory.GetProduct(PRODUCT_IDS.MILK);
        // Counts taken before, so the checks below show that accepting adds exactly one milk and
        // two gems.
        int milkBefore = milk.OrganicCount, gems = XP.Gems;

        Push(NOTIFICATION_TYPE.NOTIFICATION_GIFT_RECIVED, ann, "Ann");
        // The push makes the game fetch the gift list from the server. One entry is expected.
        Assert.True(EngineLoop.RunUntil(() => PlayerProfile.GiftFromFriendsList.Count == 1, 300));
        GiftRecieved row = OpenSocialPage().giftsContent.GetComponentInChildren<GiftRecieved>();
        Assert.Equal("Ann", row.userName.text);
        // The row's icon is chosen from the gift's product ID.
        Assert.Equal("milk_o", row.giftIcon.sprite.name);
        World.Press("Accept", row.transform);

        Assert.Equal(milkBefore + 1, milk.OrganicCount);
        Assert.Equal(gems + 2, XP.Gems);
        // Accepting the only gift leaves the social page within 30 steps.
        Assert.True(EngineLoop.RunUntil(() => UIManager.CurrentPage != UI_PAGES_ID.SocialUi, 30));
        // The server's gift list for the player empties once the accept is reported, so the same
        // gift cannot be received again.
        Assert.True(EngineLoop.RunUntil(() => Post("RECEIVE_GIFT_API", "{\"uid\":\"" + PlayerProfile.getInstance().UserID + "\"}")["gifts"].AsArray().Count == 0, 300));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void AVisitedFriendsTownIsLikedAndItsShopSellsASlotForCoins()
    {
        server = World.StartToMap();
        string me = PlayerProfile.getInstance().UserID;
        // Ann's wallet holds one sale slot: 2 milk at price 30, none sold.
        string ann = Player("ann-phone", "Ann", "{\"slots\":[{\"pid\":" + (int)PRODUCT_IDS.MILK + ",\"qty\":2,\"prc\":30,\"sld\":0}]}");
        // Waits until the player's own storage is on the server, then copies it to Ann so that her
        // town has storage data.
        Assert.True(EngineLoop.RunUntil(() => Post("GET_STORAGE_DATA", "{\"uid\":\"" + me + "\"}")["Data"] != null, 300));
        Post("SAVE_STORAGE_DATA", "{\"uid\":\"" + ann + "\",\"coins\":500,\"storage\":" + Post("GET_STORAGE_DATA", "{\"uid\":\"" + me + "\"}")["Data"].ToJsonString() + "}");
        // Ann's request makes her row 0 on the page, and that row's panel offers Visit.
        Request(ann, "Ann");
        SocialManager page = OpenSocialPage();
        EngineLoop.Step();
        Rows(page)[0].onClick.Invoke();
        World.Press("Visit", page.friendPanel.transform);
        Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == SupermallConstants.FRIENDS_SCENE_NAME, 300));
        EngineLoop.Run(5);
        Assert.Equal("Ann's Market", FriendsNameUIHandler.Instance.text.text);

        FriendsUIhandler town = UnityEngine.Object.FindObjectOfType<FriendsUIhandler>();
        town.likeButton.onClick.Invoke();
        Assert.True(EngineLoop.RunUntil(() => town.likedMark.activeSelf, 300));
        Assert.False(town.likeButton.interactable);
        // The like is stored on the server: Ann's count is 1.
        Assert.Equal(1, (int)Post("GET_LIKES", "{\"uid\":\"" + ann + "\"}")["Stats"]["count"]);

        float coins = XP.Coins;
        int milk = Inventory.GetProduct(PRODUCT_IDS.MILK).OrganicCount;
        GameObject.Find("ShopButton").GetComponent<Button>().onClick.Invoke();
        // The slot text ends with the quantity and the price from Ann's wallet.
        Assert.EndsWith("x2  30", town.shopUI.slotTexts[0].text);
        // A push carrying the player's own sale slots must leave the slot shown for Ann's shop
        // unchanged.
        FirebaseMessaging.TestRaiseMessage(new Dictionary<string, string> { { "additionalData", "{\"NotificationType\":1,\"userId\":\"" + me + "\",\"sale_slots\":" + PlayerProfile.getInstance().getJson() + "}" } });
        Assert.EndsWith("x2  30", town.shopUI.slotTexts[0].text);
        town.shopUI.slotTexts[0].transform.parent.GetComponent<Button>().onClick.Invoke();
        Assert.True(EngineLoop.RunUntil(() => town.shopUI.soldMarks[0].activeSelf, 300));
        // Buying costs the slot's price of 30 coins and adds both milk to the buyer.
        Assert.Equal(coins - 30, XP.Coins);
        Assert.Equal(milk + 2, Inventory.GetProduct(PRODUCT_IDS.MILK).OrganicCount);
        // Ann's coins on the server become 500 + 30 = 530.
        Assert.Equal(530, (double)Post("GET_LEADER_BOARD_RICHEST", "{\"uid\":\"" + ann + "\"}")["mine"]["coins"]);

        // Raises XP to the roadside shop unlock level before the map's advertisements button is
        // used.
        XP.CurrentXP = FtueManager.ROADS_SIDE_SHOP_UNLOCK;
        World.Press("HomeButton");
        Assert.True(EngineLoop.RunUntil(World.OnMap, 600));
        World.Press("AdvertisementsButton");
        AdvertisementManager ads = UnityEngine.Object.FindObjectOfType<AdvertisementManager>();
        Assert.True(EngineLoop.RunUntil(() => ads.listContent.childCount > 0, 300));
        // Finds Ann's advertisement row by its text. Clicking it must open her town again.
        Array.Find(ads.listContent.GetComponentsInChildren<Button>(), r => r.GetComponent<Text>().text.Contains("Ann")).onClick.Invoke();
        Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == SupermallConstants.FRIENDS_SCENE_NAME, 300));
        EngineLoop.Run(5);
        Assert.Equal("Ann's Market", FriendsNameUIHandler.Instance.text.text);
        Assert.Empty(EngineLoop.Exceptions);
    }
}
