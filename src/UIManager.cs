using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The page switcher of a scene: each UI_PAGES_ID has a page object registered with it; showing a page
/// activates its object and makes it the current page, hiding it deactivates it and the page opened
/// before it (if still open) becomes current again.
/// </summary>
public class UIManager : MonoBehaviour
{
    [Serializable]
    public class PageEntry
    {
        public UI_PAGES_ID id;
        public GameObject page;
    }

    private static UIManager instance;
    private static readonly List<UI_PAGES_ID> openPages = new List<UI_PAGES_ID>();

    public static UI_PAGES_ID CurrentPage = UI_PAGES_ID.NONE;
    /// <summary>Set while the app is in the background; a server time check follows on return.</summary>
    public static bool Pause;
    /// <summary>True while a page covers the scene, so touches do not reach the map or store.</summary>
    public static bool isUIActive;
    public static bool disableHud;

    public List<PageEntry> pages = new List<PageEntry>();
    public Text GameMode;
    public GameObject playButton;
    public GameObject playButtonHighlight;

    public static UIManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<UIManager>();
                if (instance == null)
                {
                    instance = new GameObject("UIManager").AddComponent<UIManager>();
                }
            }
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
        openPages.Clear();
        CurrentPage = UI_PAGES_ID.NONE;
        isUIActive = false;
    }


    /// <summary>
    /// The back key closes the open pages, as OK does on David's and Mike's pages; with none open on the map
    /// it offers to exit the game.
    /// </summary>
    void Update()
    {
        if (!Input.GetKeyDown(KeyCode.Escape))
        {
            return;
        }
        if (openPages.Count > 0)
        {
            if (openPages.Contains(UI_PAGES_ID.DAVID_POPUP))
            {
                GetPage(UI_PAGES_ID.DAVID_POPUP).GetComponent<DavidPopupHandler>().Ok();
            }
            if (openPages.Contains(UI_PAGES_ID.MIKE_POPUP))
            {
                FindObjectOfType<MapDemandGenerationUnit>().CloseMikeHelp();
            }
            customOnBackPressed();
        }
        else if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME))
        {
            NativePopUpHandler.openExitDialogue();
        }
    }

    /// <summary>Registers (or replaces) the page object shown for id; it starts hidden.</summary>
    public void RegisterPage(UI_PAGES_ID id, GameObject page)
    {
        pages.RemoveAll(e => e.id == id);
        pages.Add(new PageEntry { id = id, page = page });
        if (page != null)
        {
            page.SetActive(false);
        }
    }

    public GameObject GetPage(UI_PAGES_ID id)
    {
        PageEntry entry = pages.Find(e => e.id == id);
        return entry == null ? null : entry.page;
    }

    public static void ShowPage(UI_PAGES_ID id)
    {
        if (id == UI_PAGES_ID.NONE)
        {
            return;
        }
        GameObject page = Instance.GetPage(id);
        openPages.Remove(id);
        openPages.Add(id);
        CurrentPage = id;
        isUIActive = true;
        if (page != null)
        {
            page.SetActive(true);
        }
    }

    public static void HidePage(UI_PAGES_ID id)
    {
        openPages.Remove(id);
        GameObject page = Instance.GetPage(id);
        if (page != null)
        {
            page.SetActive(false);
        }
        if (CurrentPage == id || !openPages.Contains(CurrentPage))
        {
            CurrentPage = openPages.Count > 0 ? openPages[openPages.Count - 1] : UI_PAGES_ID.NONE;
        }
        isUIActive = openPages.Count > 0;
    }

    /// <summary>Shows the play button again; highlight also marks it (after the opening camera glide).</summary>
    public static void enablePlayButton(bool highlight = false)
    {
        if (Instance.playButton != null)
        {
            Instance.playButton.SetActive(true);
        }
        if (Instance.playButtonHighlight != null)
        {
            Instance.playButtonHighlight.SetActive(highlight);
        }
    }

    /// <summary>Closes every open page, as the back key does (and as a restart does first).</summary>
    public void customOnBackPressed()
    {
        while (openPages.Count > 0)
        {
            HidePage(openPages[openPages.Count - 1]);
        }
        CurrentPage = UI_PAGES_ID.NONE;
    }

    /// <summary>True while an ads page (the advertisements list or the rewarded video offer) is open.</summary>
    public bool shownAdsPopup()
    {
        return openPages.Contains(UI_PAGES_ID.Advertisements) || openPages.Contains(UI_PAGES_ID.RewardedAdPopUP);
    }

    /// <summary>How many town map buildings have goods waiting to be collected (the map button's badge).</summary>
    public int getFactoryManpCount()
    {
        int count = 0;
        foreach (MapItem item in MapInfo.Instance.ItemsOnMap)
        {
            if (item.ProductToCollect.Count > 0
                || (item.QueueForProduction.Count > 0 && item.QueueForProduction[0].Job != null && item.QueueForProduction[0].Job.IsFinished))
            {
                count++;
            }
        }
        return count;
    }

    public void openCoinsPage()
    {
        openShop(ShopScreen.TAB_COINS);
    }

    public void openGemsPage()
    {
        openShop(ShopScreen.TAB_GEMS);
    }

    private void openShop(int tab)
    {
        if (ShopScreen.Instance != null)
        {
            ShopScreen.Instance.setData(tab);
        }
        ShowPage(UI_PAGES_ID.SHOP_SCREEN);
    }
}
