/*
 * Tracks one shared day objective. A lazily created instance holds the objective type, its numeric
 * target and per-product served counts, while static fields hold coins earned and reward amounts.
 * generateCurrentObjective sets the objective and derives its target from the customers passed in,
 * and gameplay code then updates the counters. isObjectiveCompleted compares those counters with
 * the target, and getReward turns the result into coins. reset clears counters and target between
 * runs, and resetBonusReward overwrites the static reward amounts from strings.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Assets.SimpleLocalization;
public class ObjectiveHandler
{
  
    /// <summary>
    /// Static and compared against target for the earn-coins objective; both reset and
    /// generateCurrentObjective set it back to 0.
    /// </summary>
    public static int totalCoinsEarned;
    /// <summary>
    /// Both maps count served quantities per product and are cleared by reset; only
    /// itemsServedDetails is summed when checking the sell-items objective.
    /// </summary>
    public Dictionary<PRODUCT_IDS, int> organicItemsServedDetails = new Dictionary<PRODUCT_IDS, int>();
    public Dictionary<PRODUCT_IDS, int> itemsServedDetails = new Dictionary<PRODUCT_IDS, int>();
    /// <summary>
    /// Static count used as the sell-items target; it is read during generateCurrentObjective, so
    /// it has to be set before that call.
    /// </summary>
    public static int productsToSellCount;
    private static ObjectiveHandler instance = null;

    private OBJECTIVE_TYPE objective = OBJECTIVE_TYPE.OBJECTIVE_NONE;

    private int customersServed;
    /// <summary>
    /// These are defaults that resetBonusReward can overwrite; getBonusReward chooses between the
    /// two bonus values by scene.
    /// </summary>
    public static int WinScreenReward = 50;
    public static int Bonus_Reward = 50; //without perfect glass
    public static int Bonus_Reward_glass = 70; //with perfect glass


    /// <summary>
    /// -1 when there is no objective; otherwise a coin total, item count, popularity level or
    /// customer count, depending on the objective.
    /// </summary>
    private int target;
    /// <summary>
    /// Candidate happiness targets, drawn at random on days other than 3.
    /// </summary>
    public int[] happinessLevelTargets = { 90,95,100 };

    /// <summary>
    /// Private, so the only instance comes from getInstance.
    /// </summary>
    private ObjectiveHandler()
    {
     
    }

    public OBJECTIVE_TYPE Objective
    {
        get { return objective; }
        set { objective = value; }
    }

    

    public int CustomersServed
    {
        get { return customersServed; }
        set { customersServed = value; }
    }

    public Dictionary<PRODUCT_IDS, int> ItemsServedDetails { get { return itemsServedDetails; } }
    public Dictionary<PRODUCT_IDS, int> OrganicItemsServedDetails { get { return organicItemsServedDetails; } }

    /// <summary>
    /// Returns the instance to the no-objective state; the static reward amounts and
    /// productsToSellCount are left unchanged.
    /// </summary>
    public void reset()
    {
        totalCoinsEarned = 0;
        customersServed = 0;
        OrganicItemsServedDetails.Clear();
        itemsServedDetails.Clear();
        target = -1;
        objective = OBJECTIVE_TYPE.OBJECTIVE_NONE;
    }
    /// <summary>
    /// Creates the instance on the first call and returns that same one on every later call.
    /// </summary>
    public static ObjectiveHandler getInstance()
    {
        if (instance == null)
        {
            instance = new ObjectiveHandler();
        }
        return instance;
    }

    public int Target
    {
        get { return target; }
        set { target = value; }
    }
    /// <summary>
    /// Sets the objective from the current day and fills in target for it; only the earn-coins and
    /// serve-customers cases read the customer list.
    /// </summary>
    public void generateCurrentObjective(List<CategoryOrderDetails> availableCustomers)
    {

        totalCoinsEarned = 0;
        // Random.Range with int bounds excludes the upper bound, so this is 0, 1 or 2, cast to an
        // enum value below.
        int randomObjective= Random.Range(0, 3);
        if (XP.CurrentDAY == 2)
        {
            objective = OBJECTIVE_TYPE.OBJECTIVE_SERVE_CUSTOMERS;
        }
        else if (XP.CurrentDAY == 3)
        {
            objective = OBJECTIVE_TYPE.OBJECTIVE_MAINTAIN_HAPPINESS;
        }
        else
        { 
           
            // Random objectives apply only while this help flag is set; otherwise serve customers
            // is used.
            if(Singleton<FtueManager>.Instance.Is_Show_StockAppleHelp)
            {
                objective = (OBJECTIVE_TYPE)randomObjective;
                // A draw that lands on the none value is replaced, so a real objective is kept.
                if (objective == OBJECTIVE_TYPE.OBJECTIVE_NONE)
                {
                    objective = OBJECTIVE_TYPE.OBJECTIVE_SERVE_CUSTOMERS;
                }
            }
            else
            {
                objective = OBJECTIVE_TYPE.OBJECTIVE_SERVE_CUSTOMERS;
            }
        }
        objective = OBJECTIVE_TYPE.OBJECTIVE_NONE;
        switch (objective)
        {
            case OBJECTIVE_TYPE.OBJECTIVE_EARN_COINS:
                {
                    // Sums price times quantity over every order line. The cast binds before the
                    // multiply, so a selling cost of 2.5 with quantity 3 adds 2 * 3 = 6, not 7.
                    target = 0;
                    foreach (CategoryOrderDetails customer in availableCustomers)
                    {
                        foreach (Order individualOrderProduct in customer.order)
                        {
                            target += (int)Inventory.GetProduct(individualOrderProduct.ProductID).SellingCost * individualOrderProduct.Qty;
                        }
                    }
                    break;
                }
            case OBJECTIVE_TYPE.OBJECTIVE_SELL_ITEMS:
                {
                    target = productsToSellCount;
                    break;
                }
            case OBJECTIVE_TYPE.OBJECTIVE_MAINTAIN_HAPPINESS:
                {
                    // Day 3 uses a fixed target of 90; other days pick 90, 95 or 100 with equal
                    // chance.
                    if(XP.CurrentDAY == 3)
                    {
                        target = 90;
                    }
                    else
                    {
                        int randomArrayIndex = Random.Range(0, happinessLevelTargets.Length);
                        if (randomArrayIndex >= happinessLevelTargets.Length)
                            randomArrayIndex = 0;
                        target = happinessLevelTargets[randomArrayIndex];
                    }
                    
                    break;
                }
            case OBJECTIVE_TYPE.OBJECTIVE_SERVE_CUSTOMERS:
                {
                    // One per customer passed in, so an empty list gives a target of 0, which
                    // isObjectiveCompleted counts as met at once.
                    target = availableCustomers.Count;
                    break;
                }
            case OBJECTIVE_TYPE.OBJECTIVE_NONE:
                {
                    target = -1;
                    break;
                }
        }
    }
    /// <summary>
    /// Gives a flat 5 coins for every objective type when atStart is true or the objective is
    /// completed, and 0 otherwise; every case in the switches returns the same amount.
    /// </summary>
    public int getReward(bool atStart = false)
    {
        if (atStart)
        {
            switch (objective)
            {
                case OBJECTIVE_TYPE.OBJECTIVE_EARN_COINS:
                    {
                        return 5;
                    }
                case OBJECTIVE_TYPE.OBJECTIVE_SELL_ITEMS:
                    {
                        return 5;
                    }
                case OBJECTIVE_TYPE.OBJECTIVE_MAINTAIN_HAPPINESS:
                    {
                        return 5;
                    }
                case OBJECTIVE_TYPE.OBJECTIVE_SERVE_CUSTOMERS:
                    {
                        return 5;
                    }
                default:
                    return 5;
            }
        }
        if (isObjectiveCompleted())
        {
            switch (objective)
            {
                case OBJECTIVE_TYPE.OBJECTIVE_EARN_COINS:
                    {
                        return 5;
                    }
                case OBJECTIVE_TYPE.OBJECTIVE_SELL_ITEMS:
                    {
                        return 5;
                    }
                case OBJECTIVE_TYPE.OBJECTIVE_MAINTAIN_HAPPINESS:
                    {
                        return 5;
                    }
                case OBJECTIVE_TYPE.OBJECTIVE_SERVE_CUSTOMERS:
                    {
                        return 5;
                    }
                 default:
                    return 5;
            }
        }
        return 0;
    }

    /// <summary>
    /// The gameplay scene gives the plain bonus; any other scene gives the glass bonus.
    /// </summary>
    public static int getBonusReward()
    {
        if (Util.getCurrentSceneName().Equals(SupermallConstants.GAMEPLAY_SCENE_NAME))
        {
            return Bonus_Reward;
        }
        return Bonus_Reward_glass;
    }


    /// <summary>
    /// int.TryParse sets its out value to 0 when parsing fails, so a null or non-numeric string
    /// sets that reward to 0 instead of keeping the old value.
    /// </summary>
    public static void resetBonusReward(string bonus, string _WinScreenReward, string _glassbonus)
    {
        int.TryParse(bonus, out Bonus_Reward);
        int.TryParse(_WinScreenReward, out ObjectiveHandler.WinScreenReward);
        int.TryParse(_glassbonus, out Bonus_Reward_glass);
    }
    /// <summary>
    /// Compares the live counter for the current objective with target; with no objective, or any
    /// type not listed, it returns false.
    /// </summary>
    public bool isObjectiveCompleted()
    {
        bool ret = false;
        switch (objective)
        {
            case OBJECTIVE_TYPE.OBJECTIVE_EARN_COINS:
                {
                    if (totalCoinsEarned >= target)
                    {
                        ret = true;
                    }
                    break;
                }
            case OBJECTIVE_TYPE.OBJECTIVE_SELL_ITEMS:
                {
                    // Adds up quantities across all products, so 3 apples and 2 pears count as 5
                    // items sold.
                    int itemsSoldCount = 0;
                    foreach (KeyValuePair<PRODUCT_IDS, int> entry in itemsServedDetails)
                    {
                        itemsSoldCount += entry.Value;
                    }
                    if (itemsSoldCount >= target)
                    {
                        ret = true;
                    }
                    break;
                }
            case OBJECTIVE_TYPE.OBJECTIVE_MAINTAIN_HAPPINESS:
                {
                    // The level's current popularity value serves as the happiness measure.
                    if (CustomerGenerationDetails.CurrentPopularityForLevel >= target)
                    {
                        ret = true;
                    }
                    break;
                }
            case OBJECTIVE_TYPE.OBJECTIVE_SERVE_CUSTOMERS:
                {
                    if (CustomersServed >= target)
                    {
                        ret = true;
                    }
                    break;
                }
        }
        return ret;
    }
}
