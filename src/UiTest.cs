/*
 * Drives the in-store HUD: the start/play flow, the market and factory exits, restart, pause and
 * resume, the decorations entry and a complete-level button that Start shows only when debug is
 * on. Play checks stock and shelves before calling startGame, which resets the per-day counters
 * and advances XP.CurrentDAY. AssignedProductFinish then switches the engine into STATE_PLAY.
 * completeThisLevel settles every generated order at once and ends the day through endDay, the
 * same finish path a played day reaches. The methods share static game state (XP,
 * SupermallEngine.State, ObjectiveHandler totals, Time.timeScale), so Pause must be paired with
 * Resume, which RestartGame also calls.
 */
using Assets.SimpleLocalization;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiTest : Singleton<UiTest> {
    public GameObject infoBUtton;
    public Text startADayText, dayText;
    public UI_PAGES_ID PageId;
    /// <summary>
    /// Pointer hand over the start button, switched by greyStartButton and blinked by the
    /// enableHand loop.
    /// </summary>
    public GameObject handObject;
    public Text dayCount;
    public GameObject hudCustomers;
    public Text marketCountUI;
    public Text mapCount;
    public GameObject pauseButton;
    public GameObject StartButton;
    public GameObject popularitybar;
    public GameObject mainMenuMapButton;
    public GameObject ingameDecorationsButton;
    public GameObject CompleteThisLevelButton;
    public GameObject letsPlayBubble;
    public GameObject exlaimationIngameDecoratives;
    /// <summary>
    /// Driven through the integer parameter SupermallConstants.State: 1 highlights the decorations
    /// button, 0 clears it.
    /// </summary>
    public Animator ingameDecorativeHighlighter;

    void Awake() {
    }

    /// <summary>
    /// Reads the Button component on each call; completeThisLevel uses it as the sign that the day
    /// has not begun yet.
    /// </summary>
    public bool isStartButtonInteractable() {
        return StartButton.GetComponent<Button>().interactable;
    }

    /// <summary>
    /// Passing true disables the button and hides the hand. Passing false re-enables it and picks
    /// the hand mode: steady while CurrentDAY is below 3, blinking while CurrentXP is below 5,
    /// hidden otherwise. For example, day 4 with XP 3 starts the blink.
    /// </summary>
    public void greyStartButton(bool enablGrey) {
        if(enablGrey) {
            StartButton.GetComponent<Button>().interactable = false;
            handObject.SetActive(false);
        } else {
            StartButton.GetComponent<Button>().interactable = true;
            if(XP.CurrentDAY<3) {
                handObject.SetActive(true);
            } else if(XP.CurrentXP<5) {
                enableHand();
            } else {
                handObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The blink only runs in ASSIGN_SHELF with an interactable button, so leaving that state or
    /// greying the button ends the loop at its next check.
    /// </summary>
    void enableHand() {
        if(SupermallEngine.state==SupermallEngine.STATE.ASSIGN_SHELF && StartButton.GetComponent<Button>().interactable) {
            handObject.SetActive(true);
            StartCoroutine(enableHandActivateDeActiave());
        }
    }


    /// <summary>
    /// One cycle shows the hand for 1.5 seconds and hides it, then re-enters enableHand 4 seconds
    /// later, a period of 5.5 seconds. Invoke finds the method by its string name, so renaming
    /// enableHand breaks the loop without a compile error. Both waits use scaled time and stall
    /// while Time.timeScale is 0.
    /// </summary>
    private System.Collections.IEnumerator enableHandActivateDeActiave() {
        yield return new WaitForSeconds(1.5f);
        handObject.SetActive(false);
        Invoke("enableHand", 4);
    }

    /// <summary>
    /// Ends the day without customers, settling each order in CustomerGenerationLogic's list
    /// directly. Coins are (removed[0] + removed[1]) * SellingCost truncated, plus the mall's
    /// profit percentage with integer division. Example: 3 + 2 units at cost 4 give 20, and 15
    /// percent adds 20 * 15 / 100 = 3, so 23.
    /// </summary>
    public void completeThisLevel() {
        if(Singleton<UiTest>.Instance.isStartButtonInteractable()) {
            // The objective is generated from the order list before any served counts are written
            // for this pass.
            ObjectiveHandler.getInstance().generateCurrentObjective(CustomerGenerationLogic.Instance.categoryOrderDetails);
            List<CategoryOrderDetails> orderDetails = CustomerGenerationLogic.Instance.categoryOrderDetails;
            ObjectiveHandler.getInstance().CustomersServed = orderDetails.Count;
            int totalCoins = 0;
            foreach(CategoryOrderDetails details in orderDetails) {
                foreach(Order order in details.order) {
                    ProductInfo product = Inventory.GetProduct(order.ProductID);
                    int[] removed = product.RemoveCount(order.Qty);
                    int soldCount = removed[0] + removed[1];
                    int productSellCoin = (int)((removed[0] + removed[1]) * product.SellingCost);
                    productSellCoin += productSellCoin * MallUpgrader.getProfitPercentage(Singleton<FtueManager>.Instance.SupermMallIndex) / 100;
                    totalCoins += productSellCoin;
                    ProductsCountMaintainer.getInstance().addSoldProductsCount(soldCount,(PRODUCT_IDS)product.Id);
                    int organicCount = removed[0];
                    // Stays -1 when the order removed no units counted in removed[0], and that -1
                    // is what skips the XP award below. When the product has no map entry,
                    // TryGetValue sets the out value to 0, so the summing branch stores
                    // organicCount. Either way the map ends up holding the running total for the
                    // product.
                    int organicServed = -1;
                    if(organicCount!=0) {
                        ObjectiveHandler.getInstance().OrganicItemsServedDetails.TryGetValue((PRODUCT_IDS)order.ProductID, out organicServed);
                        if(organicServed==-1) {
                            organicServed = organicCount;
                            ObjectiveHandler.getInstance().OrganicItemsServedDetails.Add((PRODUCT_IDS)order.ProductID, organicServed);
                        } else {
                            organicServed += organicCount;
                            ObjectiveHandler.getInstance().OrganicItemsServedDetails.Remove((PRODUCT_IDS)order.ProductID);
                            ObjectiveHandler.getInstance().OrganicItemsServedDetails.Add((PRODUCT_IDS)order.ProductID, organicServed);
                        }
                    }
                    // XP scales with the running organic total, not only this order's units.
                    // Example: a total of 6, ProductionUnit 4 and 2 XP per unit give 1.5 * 2 = 3.
                    // Category 3 is fixed at 1 XP per unit, and any organic sale earns at least 1.
                    int xpGain = 0;
                    if(organicServed!=-1) {
                        int xpPerUnit = Util.CalculateXp(product.Time);
                        if(product.Category==3) {
                            xpPerUnit = 1;
                        }
                        float ratio = (float)organicServed /(float)product.ProductionUnit;
                        xpGain = (int)(ratio * xpPerUnit);
                        if(xpGain<1) {
                            xpGain = 1;
                        }
                    }
                    XP.CurrentSubXP += xpGain;
                    
                    // Counts the quantity ordered, not the units RemoveCount actually took. The
                    // map entry is replaced by removing and re-adding it with the new sum.
                    int qty = order.Qty;
                    int served = -1;
                    ObjectiveHandler.getInstance().ItemsServedDetails.TryGetValue((PRODUCT_IDS)order.ProductID, out served);
                    if(served==-1) {
                        ObjectiveHandler.getInstance().ItemsServedDetails.Add((PRODUCT_IDS)order.ProductID, qty);
                    } else {
                        served += qty;
                        ObjectiveHandler.getInstance().ItemsServedDetails.Remove((PRODUCT_IDS)order.ProductID);
                        ObjectiveHandler.getInstance().ItemsServedDetails.Add((PRODUCT_IDS)order.ProductID, served);
                    }
                }
                // The customer reward is added once per order group, on top of the per-product XP.
                XP.CurrentSubXP += details.XP_RewardFor_Customer;
            }
            // An instantly completed day ends at popularity 90. startGame and RestartGame both
            // reset it to 100.
            CustomerGenerationDetails.CurrentPopularityForLevel = 90;
            ObjectiveHandler.totalCoinsEarned += totalCoins;
            XP.Coins += totalCoins;
            HudEffect.Insatnce.Effect(StartButton.transform.position, EFFECT_TYPE.COINS, totalCoins.ToString(),LoadAllAssets.Coins,false);
            // The day is advanced before the rating check in endDay, so the prompt is offered on the
            // fifth, eighth or tenth day counted after this increment.
            XP.CurrentDAY++;
            endDay();
        }
    }

    /// <summary>
    /// The day's end, for a day played out (SupermallEngine.FinishDay) as for one ended at once
    /// by completeThisLevel: the powers stop, the rating prompt or an interstitial may be offered
    /// and the finish page is shown.
    /// </summary>
    public void endDay() {
        // The state goes to finish before the prompts, so play-state checks elsewhere stop
        // treating the day as running.
        SupermallEngine.State = SupermallEngine.STATE.STATE_FINISH;
        PowerUpHandler.Instance.DisablePowers();
        bool isRateUsPopupShown = false;
        if (XP.CurrentDAY==5|| XP.CurrentDAY == 8 || XP.CurrentDAY == 10) {
            isRateUsPopupShown = NativePopUpHandler.openEnjouingPopUp();
            Debug.Log("rateUsPopupShown " + isRateUsPopupShown);
        } 
        // The interstitial is skipped on any day the rating prompt opened, before the ads day
        // threshold, after an in-app purchase, or when UIManager reports its ads popup. Otherwise
        // it is requested with a delay of 3.
        if (!isRateUsPopupShown && XP.CurrentDAY > AdsManager.Instance.DaysToConsideForInterestials && !SellerManagement.getInstance().HasDoneIAp && !UIManager.Instance.shownAdsPopup()) {
            AdsManager.Instance.ShowAddOnDelay(3);
        }
        
        SoundManager.Play(SOUND.RESULT_SCREEN);
        SoundManager.Play(SOUND.CHEERS);
        UIManager.ShowPage(UI_PAGES_ID.GAME_FINISH);
    }

    /// <summary>
    /// The debug button is shown only when Game.GameData.isDebugOn is set.
    /// </summary>
    private void Start() {
        if(CompleteThisLevelButton!=null) {
            if(Game.GameData.isDebugOn) {
                CompleteThisLevelButton.SetActive(true);
            } else {
                CompleteThisLevelButton.SetActive(false);
            }
        }
        dayCount.transform.parent.gameObject.SetActive(true);
        // For Hindi the two label texts are swapped so the day word comes first. All three labels
        // then take Localise's font.
        if(LocalizationManager.Language.Equals("Hindi")) {
            startADayText.text = SupermallConstants.DAY;
            dayText.text = SupermallConstants.START_A;
        } else {
            startADayText.text = SupermallConstants.START_A;
            dayText.text = SupermallConstants.DAY;
        }
        dayCount.text = Util.GetDayString(XP.CurrentDAY);
        startADayText.font = Localise.getFont();
        dayText.font= Localise.getFont();
        dayCount.font=Localise.getFont();
        setMarketDealCount(0);
        setMapCount();
        pauseButton.SetActive(false);
        if(ingameDecorationsButton!=null) {
            // The decorations button appears once CurrentXP reaches the unlock level. Its
            // exclamation and highlighter stay on until the PlayerPrefs key "ingameDecVisited" has
            // been written, which openInGameDecorations does.
            if(XP.CurrentXP>= InGameDecorationsHandler.InGameDecorationsUnlcokLevel) {
                ingameDecorationsButton.SetActive(true);
                int visited = PlayerPrefs.GetInt("ingameDecVisited", -1);
                if(exlaimationIngameDecoratives!=null) {
                    if(visited==-1) {
                        exlaimationIngameDecoratives.SetActive(true);
                        ingameDecorativeHighlighter.SetInteger(SupermallConstants.State, 1);
                    } else {
                        exlaimationIngameDecoratives.SetActive(false);
                        ingameDecorativeHighlighter.SetInteger(SupermallConstants.State, 0);
                    }
                }
            } else {
                ingameDecorationsButton.SetActive(false);
            }
        } 
        // The bubble is shown on day 1 only.
        if(letsPlayBubble!=null) {
            if(XP.CurrentDAY==1) {
                letsPlayBubble.SetActive(true);
            } else {
                letsPlayBubble.SetActive(false);
            }
        }
    }
    
    /// <summary>
    /// A positive count shows the number on a blue badge. With no count, a collectable achievement
    /// shows "!" on a red badge, and otherwise the badge is hidden. The count takes priority over
    /// the achievement mark.
    /// </summary>
    public void setMapCount() {
        
        int count = UIManager.Instance.getFactoryManpCount();

        if(count>0) {
            mapCount.text = count.ToString();
            mapCount.transform.parent.GetComponent<Image>().color = LoadAllAssets.Instance.BlueLight;
            mapCount.transform.parent.gameObject.SetActive(true);
        }else if (ToDoHandler.getInstance().IsAnyAchivementAvailableToCollect()) {
            mapCount.transform.parent.GetComponent<Image>().color = LoadAllAssets.Instance.RedDark;
            mapCount.text =Util.AppendString( LocalizationManager.getKritidevString("!"));
            mapCount.transform.parent.gameObject.SetActive(true);
        } else {
            mapCount.transform.parent.gameObject.SetActive(false);
        }
    }
    public void setMarketDealCount(int extraCount) {

        if (marketCountUI!=null) {
            int count = Market.getNewSellerUnlockedCount();
            // extraCount is added to the number of newly unlocked sellers so that a caller can show
            // a provisional badge. A total of zero or less hides the badge.
            count += extraCount;
            if (count > 0) {
                if(marketCountUI != null) {
                    marketCountUI.transform.parent.gameObject.SetActive(true);
                    marketCountUI.text = count.ToString();
                }
            } else {
                marketCountUI.transform.parent.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Ignored while the loading shutter is active and on days 1 and 2. The finger, popup and
    /// tutorial hole are cleared before the seller shop opens.
    /// </summary>
    public void openMarket()
    {
        if (Singleton<LoadinShutter>.Instance.isLoadingActive) {
            return;
        }
        if (XP.CurrentDAY <= 2) {
            return;
        }
        Singleton<SupermallEngine>.Instance.pointingFingure.SetActive(false);
        StoreCapacityBarControl.Instance.samPopup.SetActive(false);
        Singleton<SupermallEngine>.Instance.pointingFingure.SetActive(false);
        Singleton<HoleInImage>.Instance.setHoleAt(HOLE_AT.NONE);
        SoundManager.Play(SOUND.BTN_CLICK);
        // On the first market visit from day 3, the job on seller 0's package 1 is finished at
        // once. The flag makes this happen only once.
        if (!Singleton<FtueManager>.Instance.BuyDealInGameShown&&XP.CurrentDAY>=3) {
            if(Market.Sellers[0].Packages[1].Job!=null) {
                Market.Sellers[0].Packages[1].Job.FinishThisTask();
            }
            Singleton<FtueManager>.Instance.BuyDealInGameShown = true;
        }
        UIManager.ShowPage(UI_PAGES_ID.SELLER_SHOP);
        Singleton<SellerShopUI>.Instance.SetData(Market.getSamSeller(),null);
        // A storage save is queued each time the shop opens.
        Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.SAVE_STORAGE_DATA, null, null, null);
    }

    public void startGame()
    {
        // Runs only when the shutter reports the open state, so it cannot fire mid-transition.
        if (Singleton<LoadinShutter>.Instance.getLoadingState() != LoadinShutter.open) {
            return;
        }
      
        // From day 2 on, the listed first-customer, billing and stocking helps are marked shown so
        // that they do not replay.
        if (XP.CurrentDAY > 1)
        {
            Singleton<FtueManager>.Instance.Is_firstCustomerHelpShown = true;
            Singleton<FtueManager>.Instance.Is_Show_BillingHelp = true;
            Singleton<FtueManager>.Instance.Is_Show_StockAll = true;
            Singleton<FtueManager>.Instance.Is_Show_StockCartFromInventory = true;
        }

        Game.GameData.IngameMatchesCountGlobal++;
        Game.GameData.IngameMatchesCount++;
        Singleton<CustomAnalytics>.Instance.logIngameStartedEvent();
        Singleton<HeroController>.Instance.setStateIdle();
        SoundManager.StopAllSound();
        SoundManager.Play(SOUND.SUPERMARKET_BG);
        PowerUpHandler.Instance.StartGameClicked();
        pauseButton.SetActive(true);
        popularitybar.SetActive(true);
        // greyStartButton(false) can turn the hand on for the early days, so the next line hides
        // it again.
        Singleton<UiTest>.Instance.greyStartButton(false);
        handObject.SetActive(false);
        Singleton<HoleInImage>.Instance.setHoleAt(HOLE_AT.NONE);
        Singleton<SupermallEngine>.Instance.pointingFingure.SetActive(false);
        hudCustomers.SetActive(true);
        // The day is advanced when play starts, just as completeThisLevel advances it, so either
        // path moves XP.CurrentDAY by one.
        XP.CurrentDAY++;
        Singleton<SupermallEngine>.Instance.Trolly.SetActive(true);
        Singleton<SupermallEngine>.Instance.mainMenu.SetActive(false);
        Singleton<HeroController>.Instance.PathToFollow.Clear();
       Singleton<HeroController>.Instance.nodesToWalk.Clear();
        Singleton<TickManager>.Instance.RemoveAllTick();
        Singleton<HeroController>.Instance.TrollyFill.fillAmount = 0;
        SupermallEngine.NumberOfCustomerGenerated = 0;
        ObjectiveHandler.getInstance().reset();
        SupermallEngine.itemsServed = 0;
        handObject.SetActive(false);
        ShelvesInfo.pid = 0;
        CustomerGenerationDetails.CurrentPopularityForLevel = 100;
        // The day's timer comes from the current XP details. The state stays as it is;
        // AssignedProductFinish later sets STATE_PLAY.
        SupermallEngine.timeLeft = GameEngine.xpDetails.Time;
        for (int i = 0; i < Singleton<SupermallEngine>.Instance.Shelves.Length; i++)
        {
            ShelfView shelfView = Singleton<SupermallEngine>.Instance.Shelves[i];
            shelfView.Shelf.ShelfBusy = false;
        }
        Singleton<SupermallEngine>.Instance.AssignTargetNodeToAllShelf();
    }

    /// <summary>
    /// Sums Qty over every product in ProductItemAvailableInInvetory. With a total of zero, a
    /// shortage popup opens and CanPlay stays false.
    /// </summary>
    public void Play()
    {
        if (Singleton<LoadinShutter>.Instance.isLoadingActive) {
            return;
        }
        SoundManager.Play(SOUND.BTN_CLICK);
        int availability = 0;
        SupermallEngine.CanPlay = false;
        for (int ia = 0; ia < Singleton<SupermallEngine>.Instance.ProductItemAvailableInInvetory.Count; ia++)
        {
            ProductInfo productInfo = Inventory.GetProduct((PRODUCT_IDS)Singleton<SupermallEngine>.Instance.ProductItemAvailableInInvetory[ia].Id);
            availability += productInfo.Qty;
        }
        if (availability < 1)
        {
            UIManager.ShowPage(UI_PAGES_ID.POP_UP);
            Singleton<PopUp>.Instance.SetData<UiTest>(this, SupermallConstants.Items_shortage, SupermallConstants.You_dont_have_enough_items_to_continue, PopUp.PopUpType.ITEMS_SHORTAGE, PopUp.Type.INFORMATION);
        }
        else
        {
            SupermallEngine.CanPlay = true;
            // With no products in the mall, CanPlay is set but nothing starts.
            if (Singleton<SupermallEngine>.Instance.ProductItemAvailableInMall.Count > 0)
            {
                List<ProductInfo> missingProducts = Singleton<SupermallEngine>.Instance.checkItemsAvailabiltyAndGenerateOrderList();
                if (missingProducts.Count == 0)
                {
                    startGame();
                }
                else
                {
                    // Instead of starting, every shelf that holds a missing product shows its
                    // exclamation icon.
                    List<Shelf> shelves = null;
                    for (int i = 0; i < missingProducts.Count; i++)
                    {
                        shelves = Singleton<SupermallEngine>.Instance.Info.GetShelvesForProductId(missingProducts[i].Id);
                        for (int j = 0; j < shelves.Count; j++)
                        {
						Shelf shelf = shelves [j];
                        shelf.ShelfView.ExlamationIcon.SetActive(true);
                       }
                    }
                }
            }
        }

    }

    /// <summary>
    /// Switches to STATE_PLAY and starts customer generation. Locked shelves are hidden and their
    /// tile nodes made walkable so that paths may cross them.
    /// </summary>
    public void AssignedProductFinish()
    {
        UIManager.Instance.GameMode.text = "GAME PLAY";
        Singleton<SupermallEngine>.Instance.StartGenrateCustomer();

        SupermallEngine.State = SupermallEngine.STATE.STATE_PLAY;
        Singleton<HeroController>.Instance.setStateIdle();
        for (int l = 0; l < Singleton<SupermallEngine>.Instance.Info.Shelves.Count; l++)
        {
            if (Singleton<SupermallEngine>.Instance.Info.Shelves[l].Locked)
            {
                Singleton<SupermallEngine>.Instance.Info.Shelves[l].ShelfView.tile.node.Walkable = true;
                Singleton<SupermallEngine>.Instance.Info.Shelves[l].ShelfView.gameObject.SetActive(false);
            }
        }
        Singleton<CashierHandler>.Instance.setDetails();
       
    }

    /// <summary>
    /// Ignored during play. Otherwise it sets the mode label and the engine state, and AssignShelf
    /// below works the same way.
    /// </summary>
    public void EditMode()
    {
        if (SupermallEngine.State == SupermallEngine.STATE.STATE_PLAY)
        {
            return;
        }
        UIManager.Instance.GameMode.text = "EDIT MODE";
        SupermallEngine.State = SupermallEngine.STATE.EDIT_MODE;
    }

    public void AssignShelf()
    {
        if (SupermallEngine.State == SupermallEngine.STATE.STATE_PLAY)
        {
            return;
        }
        UIManager.Instance.GameMode.text = "ASSIGN SHELF";
        SupermallEngine.State = SupermallEngine.STATE.ASSIGN_SHELF;
    }

    public void RestartGame()
    {
        // Because && binds tighter than ||, this returns when the day is 2 or less and the finish
        // page is not current, or when the game over screen's map hand is visible.
        if (XP.CurrentDAY<=2 && !UIManager.CurrentPage.Equals(UI_PAGES_ID.GAME_FINISH)|| GameOverScreen.Instance!=null&&GameOverScreen.Instance.mapHandObject.activeSelf) {
            return;
        }
        // Coins from unbilled customers are credited and shelf stock goes back to the inventory
        // before the counters are cleared.
        Singleton<SupermallEngine>.Instance.addunBilledCustomerCoins();
        Singleton<SupermallEngine>.Instance.Info.AddShelfProductToInventory();
        Singleton<SupermallEngine>.Instance.StopGenrateCustomer();
        Singleton<FtueManager>.Instance.removeAllArrowObjects();
        // Restores Time.timeScale to 1 and hides the pause page, since a restart can come from a
        // paused game.
        Resume();
        SupermallEngine.NumberOfCustomerServed = 0;
        SupermallEngine.itemsServed = 0;
        ObjectiveHandler.getInstance().reset();
        SupermallEngine.State = SupermallEngine.STATE.ASSIGN_SHELF;
        SupermallEngine.serverRequest = 0;
        Trolley.getInstance().CurrentItemsCount = 0;
        CustomerGenerationDetails.CurrentPopularityForLevel = 100;
        Singleton<SupermallEngine>.Instance.resetAllShelvesQue();
        for (int i = 0; i < Singleton<SupermallEngine>.Instance.Shelves.Length; i++)
        {
            ShelfView shelfView = Singleton<SupermallEngine>.Instance.Shelves[i];
            shelfView.Shelf.ShelfBusy = false;
        }
        // The shutter closes with true here, while Factory passes false.
        Singleton<LoadinShutter>.Instance.closeSupermall(true);
        UIManager.CurrentPage = UI_PAGES_ID.NONE;
    }

    public void Factory()
    {
        if (Singleton<LoadinShutter>.Instance.isLoadingActive) {
            return;
        }
        if (Singleton<LoadinShutter>.Instance.getLoadingState()!=LoadinShutter.open) {
            return;
        }
        // Uses the same early-day rule as RestartGame, but blocks on the game over screen's
        // next-day hand instead.
        if (XP.CurrentDAY <= 2 && !UIManager.CurrentPage.Equals(UI_PAGES_ID.GAME_FINISH)|| GameOverScreen.Instance!=null&&GameOverScreen.Instance.NextDayHandObject.activeSelf) {
            return;
        }

        for (int i = 0; i < Singleton<SupermallEngine>.Instance.ProductItemAvailableInMall.Count; i++)
        {
            ProductInfo productInfo = Inventory.GetProduct((PRODUCT_IDS)Singleton<SupermallEngine>.Instance.ProductItemAvailableInMall[i]);
            Debug.Log("<color=red> inventoryCount" + productInfo.Id + " : " + productInfo.Name + " : " + productInfo.Qty + " nonorganic:" + productInfo.NonOrganic + " Organic" + productInfo.OrganicCount + "</color>");
        }
        // The shelf layout is written in binary to a path ending in the current scene name, so
        // each scene keeps its own file.
        Util.WriteToBinaryFile<ShelvesInfo>(AdsManager.FilePath + Util.getCurrentSceneName(), Singleton<SupermallEngine>.Instance.Info, false);
        ShelvesInfo.pid = 0;
        SupermallEngine.serverRequest = 0;
        ObjectiveHandler.getInstance().reset();
        SupermallEngine.NumberOfCustomerServed = 0;
        SupermallEngine.itemsServed = 0;
        SupermallEngine.State = SupermallEngine.STATE.ASSIGN_SHELF;

        Trolley.getInstance().CurrentItemsCount = 0;
        // The decorations page is hidden only if it is the current page, before the current page
        // is cleared.
        if(UIManager.CurrentPage==UI_PAGES_ID.InGameDecoratives) {
            UIManager.HidePage(UI_PAGES_ID.InGameDecoratives);
        }
        UIManager.CurrentPage = UI_PAGES_ID.NONE;
        CustomerGenerationDetails.CurrentPopularityForLevel = 100;
        Singleton<SupermallEngine>.Instance.StopGenrateCustomer();
        SoundManager.Play(SOUND.BTN_CLICK);
        Singleton<LoadinShutter>.Instance.closeSupermall(false);
    }

    /// <summary>
    /// Acts only outside the map scene, with no UI active and in STATE_PLAY. Time.timeScale 0
    /// freezes scaled-time updates, coroutines and Invoke calls until Resume.
    /// </summary>
    public void Pause()
    {
        if (!(Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME) || UIManager.isUIActive))
        {
            if (SupermallEngine.State.Equals(SupermallEngine.STATE.STATE_PLAY))
            {
                if (Singleton<FtueManager>.Instance.isHelpShowing())
                {
                    Singleton<FtueManager>.Instance.disableAllHelp(true);
                }
                Singleton<FtueManager>.Instance.hideHand();
                SupermallEngine.Pause = true;
                Time.timeScale = 0;
                UIManager.ShowPage(UI_PAGES_ID.Pause);
            }
        }
    }

    public void openInGameDecorations() {
        SoundManager.Play(SOUND.BTN_CLICK);
        int visited = 1;
        // Saved at once so that Start in later loads finds the key and leaves the exclamation off.
        PlayerPrefs.SetInt("ingameDecVisited", visited);
        PlayerPrefs.Save();
        if(exlaimationIngameDecoratives!=null) {
            // visited is always 1 here, so this always takes the branch that hides the
            // exclamation.
            if(visited==-1) {
                exlaimationIngameDecoratives.SetActive(true);
                ingameDecorativeHighlighter.SetInteger(SupermallConstants.State, 1);
            } else {
                exlaimationIngameDecoratives.SetActive(false);
                ingameDecorativeHighlighter.SetInteger(SupermallConstants.State, 0);
            }
        }
        UIManager.ShowPage(UI_PAGES_ID.InGameDecoratives);
    }
    /// <summary>
    /// Skipped in the map and "StoryBoard" scenes. Otherwise it sets timeScale to 1 whatever it was
    /// before, and hides the pause page.
    /// </summary>
    public void Resume()
    {
        if (!(Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME)||Util.getCurrentSceneName().Equals("StoryBoard")))
        {
            if (Singleton<FtueManager>.Instance.isHelpShowing())
            {
                Singleton<FtueManager>.Instance.disableAllHelp(false);
            }

            SupermallEngine.Pause = false;
            Time.timeScale = 1;
            UIManager.HidePage(UI_PAGES_ID.Pause);
            }
    }
}
