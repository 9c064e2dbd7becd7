/*
 * Drives one power-up button. OnEnable sets its label and bar and, for the shoe booster, the
 * cooldown display. startPowerUP either does the work at once when time is 0 or starts the
 * disablePowerUP coroutine, which drains the bar over time seconds and then hides the type's UI.
 * doCorrespondingJob carries out the instant effects, such as auto-filling shelves, granting a gem
 * or items, or spawning a VIP customer, then resets the button through stopPowerUP. Update keeps
 * the cooldown bar, timer text and skip-cost object in step with the saved booster start time.
 */
using UnityEngine;
using System.Collections;
using System.Xml.Serialization;
using UnityEngine.UI;
using System.Collections.Generic;

public class powerUP : MonoBehaviour
{
    /// <summary>
    /// Static, so it is shared by all instances; it is set while the speed-shoe help is visible and
    /// cleared when the skate power-up starts.
    /// </summary>
    public static bool speedShoeHelpIsOn = false;

    /// <summary>
    /// Only instances with this set track the shoe booster cooldown, which is measured from
    /// FtueManager.ShoeBosterStartTime.
    /// </summary>
    public bool considerCoolDown = false;
    /// <summary>
    /// Cooldown length in milliseconds: 2 * 60 * 1000 = 120000, two minutes.
    /// </summary>
    public long coolDownTime = (2 * 60) * 1000;
	public Text coolDownTimeText;
	public Text helpText;
	public GameObject helpUi;


    /// <summary>
    /// Reports the private enabled field, which is true while the disablePowerUP countdown runs.
    /// </summary>
    public bool Enabled
    {
        get
        {
            return enabled;
        }
    }

    /// <summary>
    /// This field hides MonoBehaviour.enabled, so setting it does not turn the component on or off;
    /// it only tracks whether a timed power-up is running.
    /// </summary>
    private bool enabled;
    /// <summary>
    /// Multiplier on the drain rate of the progress bar.
    /// </summary>
    private int SPEED_CHANGE = 1;
    public POWERUP_TYPE type;
    public float time;
    public Image ProgressBar;
    public Animator animator;
    public Text powerUpText;
    public Image icon;
    public Image CoolDownProgressBar;
    public GameObject SkipCostObject;
    public Animator highlightAnimator;


    private List<ProductInfo> prodcutToGift;
    public List<ProductInfo> ProductToGift { get { return prodcutToGift; } set { prodcutToGift = value; } }
    /// <summary>
    /// True when the skate power-up was started with a transform; when its countdown ends, the
    /// cooldown is cleared instead of started.
    /// </summary>
    private bool isFrompowerup = false;
    private float timeRequired;
    /// <summary>
    /// Refreshes the visual state whenever the object is enabled; other methods also call it
    /// directly after changing the cooldown.
    /// </summary>
    void OnEnable()
    {



        if(helpText!=null)
        {
            helpText.text = SupermallConstants.Tapheretousespeedshoes;
            helpText.font = Assets.SimpleLocalization.Localise.getFont();
        }
        if (considerCoolDown)
        {

            // Milliseconds since the booster was last started; below coolDownTime, the booster is
            // still cooling down.
            long diff = Util.getCurrentMillis(true) - Singleton<FtueManager>.Instance.ShoeBosterStartTime;

            if (diff < coolDownTime)
            {
                // This equals diff, so the bar fills with elapsed time: 30000 ms into a 120000 ms
                // cooldown gives 25 percent and a fill of 0.25.
                float elapsedTime=(coolDownTime-(coolDownTime-diff));
                float percentage = (100.0f * elapsedTime) / coolDownTime;
				Debug.Log ("FillAmount " + percentage);
                CoolDownProgressBar.fillAmount = percentage/100.0f;
                // While the booster is cooling down, the icon is half transparent and the timer
                // and skip cost are shown.
                highlightAnimator.SetInteger(SupermallConstants.State, 0);
                icon.color = new Color(1, 1, 1, 0.5f);
                coolDownTimeText.gameObject.SetActive(true);
                SkipCostObject.gameObject.SetActive(true);
            }
            else
            {
                // Once the cooldown is over: full bar, opaque icon, highlight state 1, and the
                // timer and skip cost hidden.
                highlightAnimator.SetInteger(SupermallConstants.State, 1);
                CoolDownProgressBar.fillAmount = 1.0f;
                icon.color = new Color(1, 1, 1,  1f);
                coolDownTimeText.gameObject.SetActive(false);
                SkipCostObject.gameObject.SetActive(false);
            }
        }
        // The main bar always starts full, with the enabled animation off.
        ProgressBar.fillAmount = 1.0f;
        animator.SetBool(SupermallConstants.Enabled, false);
        if (powerUpText != null)
        {
            powerUpText.font = Assets.SimpleLocalization.Localise.getFont();
            switch (type)
            {
                case POWERUP_TYPE.TYPE_2XPORFIT:
                    powerUpText.text = SupermallConstants.TWO_X_PROFIT;
                    break;
                case POWERUP_TYPE.TYPE_AUTOCOLLECT:
                    // Besides setting its label, the auto-collect type switches the billing
                    // counter to its auto-billing animation and plays an effect there as soon as
                    // the button is enabled.
                    BillingCounter.Instance.setAnimatorState(BILLING_STATE.AUTO_BILLING_APPEAR);
                    powerUpText.text = SupermallConstants.AUTO_MONEY_COLLECTION;
                    Singleton<SupermallEngine>.Instance.showUIEffect(BillingCounter.Instance.transform.position, 0);
                    break;
                case POWERUP_TYPE.TYPE_COLLECT_GEM:
                    powerUpText.text = SupermallConstants.GEM_COLLECT;
                    break;
                case POWERUP_TYPE.TYPE_COLLECT_ITEM:
                    powerUpText.text = SupermallConstants.ITEM_COLLECT;
                    break;
                case POWERUP_TYPE.TYPE_GAME_BOOST:
                    powerUpText.text = SupermallConstants.Game_Boost;
                    break;
            }
        }
        if (type == POWERUP_TYPE.TYPE_SKATE)
        {
            // The skate shoe help is offered six seconds after the button is enabled.
            Invoke("startSpeedShoeHelp", 6f);
        }

    }

    /// <summary>
    /// Shows the help only while the FtueManager flag says it has not been shown, and only when a
    /// help object is assigned.
    /// </summary>
    public void startSpeedShoeHelp()
    {
        if (!Singleton<FtueManager>.Instance.HelpShownForSpeedShoe && helpUi)
        {
            speedShoeHelpIsOn = true;
            helpUi.SetActive(true);
        }
    }

    /// <summary>
    /// A null transform means a tap on the button. A non-null one is the effect origin for
    /// collected rewards and, for the skate type, marks a start from a pickup.
    /// </summary>
    public void startPowerUP(Transform _transform)
    {
        if (_transform == null)
        {
            if (considerCoolDown)
            {

                // A tap during the cooldown never activates the power-up; it only tries to pay to
                // skip the cooldown.
                if (Util.getCurrentMillis(true) - Singleton<FtueManager>.Instance.ShoeBosterStartTime < coolDownTime)
                {

                    // Gems must be strictly greater than the cost: with a cost of 5, 6 gems pay
                    // and leave 1, while exactly 5 gems pay nothing. Paying moves the start time
                    // back by a full cooldown, so the booster reads as ready.
                    if (XP.Gems > PowerUpHandler.BoosterCost)
                    {
                        XP.Gems = XP.Gems - PowerUpHandler.BoosterCost;
                        Singleton<FtueManager>.Instance.ShoeBosterStartTime = Util.getCurrentMillis(true) - coolDownTime;
                        
                    }
                    // The display is refreshed whether or not the skip was paid for.
                    OnEnable();

                    return;
                }
            }
        }

        if (type == POWERUP_TYPE.TYPE_SKATE)
        {
            if (_transform != null)
            {
                // A start from a pickup clears any running cooldown first.
                isFrompowerup = true;
                Singleton<FtueManager>.Instance.ShoeBosterStartTime = Util.getCurrentMillis(true) - coolDownTime;
                OnEnable();
            }
            // Using the shoes also marks their help as shown and hides it.
            if (!Singleton<FtueManager>.Instance.HelpShownForSpeedShoe && helpUi)
            {
                helpUi.SetActive(false);
                speedShoeHelpIsOn = false;
                Singleton<FtueManager>.Instance.HelpShownForSpeedShoe = true;
            }
            Singleton<SupermallEngine>.Instance.showUIEffect(transform.position, 0);
        }
        else if (type == POWERUP_TYPE.TYPE_HAPPYHOUR)
        {
            Singleton<SupermallEngine>.Instance.showUIEffect(transform.position, 0);
        }
        else if (type==POWERUP_TYPE.TYPE_AUTOFILL)
        {
            Singleton<SupermallEngine>.Instance.showUIEffect(transform.position, 0);
        }
        SoundManager.Play(SOUND.POWER_UP_ENABLED);
        // Timed types show the bar's parent panel, happy hour shows its own panel, and the collect
        // types hide the bar.
        if (type == POWERUP_TYPE.TYPE_2XPORFIT || type == POWERUP_TYPE.TYPE_AUTOCOLLECT || type == POWERUP_TYPE.TYPE_GAME_BOOST)
        {
            ProgressBar.transform.parent.gameObject.SetActive(true);
        }
        else if (type == POWERUP_TYPE.TYPE_HAPPYHOUR)
        {
            PowerUpHandler.Instance.happyHourUI.SetActive(true);
        }
        else if (type == POWERUP_TYPE.TYPE_COLLECT_GEM || type == POWERUP_TYPE.TYPE_COLLECT_ITEM)
        {
            ProgressBar.gameObject.SetActive(false);
        }
        ProgressBar.fillAmount = 1.0f;

        
        // A time of 0 means an instant power-up, whose work is done now. Any other value runs the
        // countdown coroutine, which is started by name so that stopPowerUP can stop it by the
        // same name.
        if (time == 0)
        {
            doCorrespondingJob(_transform);              
        }
        else
        {
            
            StartCoroutine("disablePowerUP");
        }
    }



   

    /** This function is called when power-up is indeed Enabled
     * 1.Reward will be generated->Increase speed->etc
     * */
    void doCorrespondingJob(Transform _transform)
    {
        SoundManager.Play(SOUND.POWER_UP_DISBALED);
        // Auto-fill first loads the trolley from the inventory and then walks every shelf.
        if (type == POWERUP_TYPE.TYPE_AUTOFILL)
        {
            Singleton<HeroController>.Instance.fillTrollyImage();
            Trolley.getInstance().fillTrolley();
            var isStockingStarted = false;
            for (int shelf = 0; shelf < Singleton<SupermallEngine>.Instance.Shelves.Length; shelf++)
            {
                var shelfView = Singleton<SupermallEngine>.Instance.Shelves[shelf];
                var filling = Singleton<HeroController>.Instance.FillingShelfView;
                // Skips the shelf the hero is filling right now; locked or inactive shelves are
                // skipped next.
                if (Singleton<HeroController>.Instance.State == HeroController.STATE.FILLING_SHELF && filling != null && shelfView.shelfID == filling.ShelfID)
                    continue;
                if (!Singleton<SupermallEngine>.Instance.Shelves[shelf].Shelf.Locked && Singleton<SupermallEngine>.Instance.Shelves[shelf].gameObject.activeSelf)
                {
                    // fillTrolley sets the trolley count again from the inventory's assigned items
                    // before each shelf's request.
                    Trolley.getInstance().fillTrolley();
                    Singleton<HeroController>.Instance.fillTrollyImage();
                    if (Trolley.getInstance().CurrentItemsCount > 0)
                    {
                        // The request is the shelf's free space: a capacity of 12 holding 8 asks
                        // for 4.
                        int _requestedItemCount = (Singleton<SupermallEngine>.Instance.GetShelfCapacity(Singleton<SupermallEngine>.Instance.Shelves[shelf].Shelf)
                        - Singleton<SupermallEngine>.Instance.Shelves[shelf].Shelf.CurrentItemsCount);
                        if (_requestedItemCount > 0)
                        {
                            // fillFromTrolley caps the request by the product's stock and the
                            // trolley count; a result below 1 means nothing can be moved, and a
                            // message says why.
                            int quantityRemaning = Trolley.getInstance().fillFromTrolley(_requestedItemCount, shelfView.Shelf.CurrentItemId);
                            ProductInfo item = Inventory.GetProduct(shelfView.Shelf.CurrentItemId);
                            if (quantityRemaning < 1)
                            {
                                // The messages, in order: the shelf is already full; the trolley
                                // has items but this product has no stock; or the trolley is
                                // empty, in which case the inventory view is also highlighted if a
                                // customer can order.
                                if (shelfView.Shelf.CurrentItemsCount == Singleton<SupermallEngine>.Instance.GetShelfCapacity(shelfView.Shelf))
                                {
                                    Singleton<TextManager>.Instance.addText(shelfView.gameObject, TextManager.TEXTS.SHELF_LIMIT_REACHED, Inventory.getProductNameLocalised(item.Id));
                                }
                                else
                                {
                                    if (Trolley.getInstance().CurrentItemsCount > 0)
                                    {
                                        Singleton<TextManager>.Instance.addText(shelfView.gameObject, TextManager.TEXTS.DONT_HAVE_THIS_ITEM, Inventory.getProductNameLocalised(item.Id));
                                    }
                                    else
                                    {

                                        Singleton<TextManager>.Instance.addText(Singleton<InvetoryView>.Instance.gameObject, TextManager.TEXTS.INVENTORY_IS_EMPTY, string.Empty);
                                        if (Trolley.getInstance().CurrentItemsCount <= 0 && Singleton<SupermallEngine>.Instance.isCustomerAvailableForOrder())
                                        {
                                            Singleton<InvetoryView>.Instance.highlight();
                                        }
                                        
                                    }

                                }
                            }
                            else
                            {
                                // Any shelf that gets items marks the power-up as used.
                                isStockingStarted = true;
                                Sprite sprite = LoadAllAssets.GetProductIconO(Inventory.GetProduct(shelfView.Shelf.CurrentItemId).OrganincProductIconName);
                                Singleton<AutoFiller>.Instance.Fill(sprite, _requestedItemCount, shelfView);
                            }
                        }
                    }
                }
            }
            // If no shelf received items, the booster's gem cost is refunded and the method
            // returns before stopPowerUP.
            if (!isStockingStarted)
            {
                XP.Gems += PowerUpHandler.BoosterCost;
                return;
            }
        }
        else if (type == POWERUP_TYPE.TYPE_COLLECT_GEM)
        {
            // Adds one gem and plays the gem effect from _transform, which must be non-null here.
            XP.Gems += 1;
            Game.GameData.GemsMadeCount +=  1;
            Singleton<CustomAnalytics>.Instance.logSourceEvent(CustomAnalytics.Gems_Key,  1, "POWERUP_TYPE.TYPE_COLLECT_GEM");
            HudEffect.Insatnce.Effect(_transform.position, EFFECT_TYPE.GEMS, "1", LoadAllAssets.Gems);
        }
        else if (type == POWERUP_TYPE.TYPE_COLLECT_ITEM)
        {

            // Only the first product in ProductToGift gets stock, so the list must have at least
            // one entry; Random.Range(2, 4) gives 2 or 3 units.
            ProductInfo _info = ProductToGift[0];
            int _Qty = Random.Range(2, 4);
            ItemsAddeerCollectItem.Instance.Fill(_transform, ProductToGift);
            // Products that pass isNewSamProduct add to their own count; the others go through the
            // organic stock path.
            if (Inventory.Instance.isNewSamProduct(_info))
            {
                _info.AddCount(_Qty,false,false);
            }
            else
            {
                Inventory.AddProductUnitQtyOrganic((PRODUCT_IDS)_info.Id, _Qty);
            }
        }

        else if (type == POWERUP_TYPE.TYPE_VIP_CUSTOMER)
        {
            // The VIP order uses the VIP attributes' quantity for each line and gives 1 XP.
            CustomerDetails.CustomerAttributes info = CustomerGenerationDetails.Instance.customerDetails.GetCustomerDetails(CUSTOMER_TYPE.Vip);
            CustomerOrderDetails categoryToUse = new CustomerOrderDetails();
            categoryToUse.customerType = CUSTOMER_TYPE.Vip;
            categoryToUse.qty = info.qty;
            categoryToUse.XP_RewardFor_Customer = 1;
            List<Order> _order = new List<Order>();

            // The counter advances only when the new order is not already in the list by Contains,
            // so the loop keeps drawing random mall products until it holds three orders.
            for (int o = 0; o < 3;)
            {
                Order order = new Order(Singleton<SupermallEngine>.Instance.ProductItemAvailableInMall[Random.Range(0, Singleton<SupermallEngine>.Instance.ProductItemAvailableInMall.Count)], categoryToUse.qty, false);
                if (!_order.Contains(order))
                {
                    _order.Add(order);
                    o += 1;
                }
            }
            categoryToUse.order = _order;
            // Sets the handler's VIP flag before the engine spawns the customer.
            PowerUpHandler.Instance.VIPCUSTOMER_Generated = true;
            Singleton<SupermallEngine>.Instance.generateVipCustomer(categoryToUse);
        }

        stopPowerUP();
    }

    /// <summary>
    /// Stops the countdown and returns the button to its idle look; doCorrespondingJob ends with
    /// this call for instant power-ups.
    /// </summary>
    public void stopPowerUP()
    {
        StopCoroutine("disablePowerUP");
        {
            ProgressBar.fillAmount = 1.0f;
            enabled = false;
            animator.SetBool(SupermallConstants.Enabled, false);
        }
    }

    /// <summary>
    /// Marks the power-up active, then each frame drains the bar by deltaTime / time, so a time of
    /// 10 empties it after about 10 unpaused seconds.
    /// </summary>
    IEnumerator disablePowerUP()
    {
        enabled = true;
        animator.SetBool(SupermallConstants.Enabled, true);
        while (true)
        {
            // Pausing, or an open help screen, freezes the drain without ending the coroutine.
            if (!SupermallEngine.Pause && !Singleton<FtueManager>.Instance.isHelpShowing())
            {
                ProgressBar.fillAmount -= (1.0f / time) * Time.deltaTime * SPEED_CHANGE;

                if (ProgressBar.fillAmount <= 0)
                {

                    enabled = false;
                    if (type == POWERUP_TYPE.TYPE_2XPORFIT || type == POWERUP_TYPE.TYPE_AUTOCOLLECT || type == POWERUP_TYPE.TYPE_GAME_BOOST)
                    {

                        // Auto-collect ends by putting the billing counter back to its computer
                        // animation, playing an effect there and playing the end sound.
                        if (type == POWERUP_TYPE.TYPE_AUTOCOLLECT)
                        {
                            
                            BillingCounter.Instance.setAnimatorState(BILLING_STATE.COMPUTER);
                            Singleton<SupermallEngine>.Instance.showUIEffect(BillingCounter.Instance.transform.position, 2);
                            SoundManager.Play(SOUND.POWER_UP_DISBALED);
                        }

                        ProgressBar.transform.parent.gameObject.SetActive(false);
                       

                    }
                    else if (type == POWERUP_TYPE.TYPE_HAPPYHOUR)
                    {
                        PowerUpHandler.Instance.happyHourUI.SetActive(false);
                    }

                    enabled = false;
                    animator.SetBool(SupermallConstants.Enabled, false);
                    ProgressBar.fillAmount = 1.0f;
                    // When the skate countdown ends, a tap start begins the two-minute cooldown
                    // now, while a pickup start clears it and refreshes the display; either way
                    // the pickup flag is reset.
                    if (considerCoolDown && type == POWERUP_TYPE.TYPE_SKATE)
                    {
                        if (!isFrompowerup)
                        {
                            CoolDownProgressBar.fillAmount = 0;
                            Singleton<FtueManager>.Instance.ShoeBosterStartTime = Util.getCurrentMillis(true);
                            icon.color = new Color(1, 1, 1, 0.5f);
                        }
                        else
                        {
                            Singleton<FtueManager>.Instance.ShoeBosterStartTime = Util.getCurrentMillis(true) - coolDownTime;
                            OnEnable();
                        }
                        isFrompowerup = false;
                    }
                    break;
                }
                yield return null;
            }
            else
            {
                yield return null;
            }
        }
        yield return null;
    }
    void Update()
    {
        // Skate Shoe Boost cool down
        if (considerCoolDown)
        {
            // Uses the same elapsed-time measure as OnEnable and runs every frame for
            // cooldown-tracking instances.
            long diff = Util.getCurrentMillis(true) - Singleton<FtueManager>.Instance.ShoeBosterStartTime;
			// The bar and remaining-time text advance only while the game is unpaused and no help
			// is showing.
			if (!SupermallEngine.Pause && !Singleton<FtueManager>.Instance.isHelpShowing() && diff < coolDownTime)
            {

                coolDownTimeText.gameObject.SetActive(true);
                SkipCostObject.gameObject.SetActive(true);
                float elapsedTime=(coolDownTime-(coolDownTime-diff));
                float percentage = (100.0f * elapsedTime) / coolDownTime;
                CoolDownProgressBar.fillAmount = percentage / 100.0f;
                // Reaching a full fill switches to the ready look.
                if (CoolDownProgressBar.fillAmount >= 1)
                {
                    CoolDownProgressBar.fillAmount = 1f;
    
                    icon.color = new Color(1, 1, 1,  1f);
                    highlightAnimator.SetInteger(SupermallConstants.State, 1);
                    coolDownTimeText.gameObject.SetActive(false);
                    SkipCostObject.gameObject.SetActive(false);
                }
                else
                {
                    highlightAnimator.SetInteger(SupermallConstants.State, 0);
                }
                // Shows the time left: 30000 ms into the cooldown, this formats the remaining
                // 90000 ms.
                coolDownTimeText.text = Util.GetTimeStringfromMilliseconnds(coolDownTime - diff);

            }
            else
            {
                // While paused during the cooldown, the bar shows full with an opaque icon, but
                // the skip cost stays visible and the highlight stays off; once the cooldown has
                // passed, the ready look is applied.
                if (diff < coolDownTime)
                {
                    CoolDownProgressBar.fillAmount = 1f;
                    

                    icon.color = new Color(1, 1, 1,  1f);
                    SkipCostObject.gameObject.SetActive(true);
                    highlightAnimator.SetInteger(SupermallConstants.State, 0);
                }
                else if (diff>coolDownTime)
                {
                   
                    icon.color = new Color(1, 1, 1,  1f);
                    SkipCostObject.gameObject.SetActive(false);
                    coolDownTimeText.gameObject.SetActive(false);
                    highlightAnimator.SetInteger(SupermallConstants.State, 1);
                }
            }
        }
    }
}
