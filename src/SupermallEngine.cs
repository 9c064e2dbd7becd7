using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The store scene's running state: the day's state and clock, the shelves and what is on them,
/// the customers in the store (generated from CustomerGenerationLogic's orders), and the day's
/// counters of customers generated and served and units sold.
/// </summary>
public class SupermallEngine : Singleton<SupermallEngine>
{
    public enum STATE
    {
        ASSIGN_SHELF,
        EDIT_MODE,
        STATE_PLAY,
        STATE_PAUSE,
        STATE_FINISH
    }

    public static STATE state = STATE.ASSIGN_SHELF;
    public static STATE State { get { return state; } set { state = value; } }
    public static bool CanPlay;
    public static bool Pause;
    /// <summary>Seconds of the store day left.</summary>
    public static float timeLeft;
    public static int NumberOfCustomerGenerated;
    public static int NumberOfCustomerServed;
    public static int itemsServed;
    /// <summary>Server requests made for the day's result; cleared when a day is left or restarted.</summary>
    public static int serverRequest;

    public GameObject pointingFingure;
    public GameObject Trolly;
    public GameObject mainMenu;
    public ShelfView[] Shelves = new ShelfView[0];
    public Transform customerEntry;
    public Customer customerPrefab;
    public UIEffectHandler uiEffect;
    /// <summary>Ids of the products on the unlocked shelves.</summary>
    public List<int> ProductItemAvailableInMall = new List<int>();
    /// <summary>Unlocked products the inventory holds, the ones a shelf can be given.</summary>
    public List<ProductInfo> ProductItemAvailableInInvetory = new List<ProductInfo>();
    public List<Customer> Customers = new List<Customer>();
    /// <summary>Coins the day's sales of each product brought.</summary>
    public Dictionary<PRODUCT_IDS, int> EarningsByProduct = new Dictionary<PRODUCT_IDS, int>();

    ShelvesInfo info;
    bool generating;
    bool dayRunning;
    bool startPending;
    float spawnTimer;

    /// <summary>The shelves' data: read from the scene's saved file the first time, joined with the views by shelf id.</summary>
    public ShelvesInfo Info
    {
        get
        {
            if (info == null)
            {
                LoadShelves();
            }
            return info;
        }
    }

    void LoadShelves()
    {
        ShelvesInfo saved = null;
        try
        {
            saved = Util.ReadFromBinaryFile<ShelvesInfo>(AdsManager.FilePath + Util.getCurrentSceneName());
        }
        catch (System.Exception e)
        {
            Debug.Log("shelves not read: " + e.Message);
        }
        info = new ShelvesInfo();
        foreach (ShelfView view in Shelves)
        {
            Shelf shelf = null;
            if (saved != null)
            {
                shelf = saved.Shelves.Find(s => s.ShelfID == view.shelfID);
            }
            if (shelf == null)
            {
                shelf = view.Shelf ?? new Shelf();
                shelf.ShelfID = view.shelfID;
            }
            shelf.ShelfView = view;
            view.Shelf = shelf;
            info.Shelves.Add(shelf);
        }
        RefreshProducts();
    }

    void Start()
    {
        foreach (Shelf shelf in Info.Shelves)
        {
            shelf.ShelfView.SetShelfProduct();
        }
    }

    /// <summary>Rebuilds the lists of products on the shelves and of products the inventory offers.</summary>
    public void RefreshProducts()
    {
        ProductItemAvailableInMall.Clear();
        foreach (Shelf shelf in Info.Shelves)
        {
            if (!shelf.Locked && shelf.CurrentItemId >= 0 && !ProductItemAvailableInMall.Contains(shelf.CurrentItemId))
            {
                ProductItemAvailableInMall.Add(shelf.CurrentItemId);
            }
        }
        ProductItemAvailableInInvetory.Clear();
        foreach (ProductInfo product in Inventory.Instance.ProductInfo)
        {
            if (!product.Locked && product.Qty > 0 && product.Category != 3)
            {
                ProductItemAvailableInInvetory.Add(product);
            }
        }
    }

    /// <summary>Units the shelf holds at its capacity level; none while it has no product.</summary>
    public int GetShelfCapacity(Shelf shelf)
    {
        return shelf.CurrentItemId < 0 ? 0 : SupermallDesigner.getShelfCapacityPerUpgrade(shelf.UpgradeId);
    }

    /// <summary>Products on the shelves that the inventory has none of; empty when every shelf can be stocked.</summary>
    public List<ProductInfo> checkItemsAvailabiltyAndGenerateOrderList()
    {
        RefreshProducts();
        List<ProductInfo> missing = new List<ProductInfo>();
        foreach (int id in ProductItemAvailableInMall)
        {
            ProductInfo product = Inventory.GetProduct(id);
            if (product != null && product.Qty < 1)
            {
                missing.Add(product);
            }
        }
        return missing;
    }

    /// <summary>
    /// Marks the floor under each shelf: a shelf in use blocks its tile, a locked or hidden one
    /// leaves it free. The day's play starts on the next frame.
    /// </summary>
    public void AssignTargetNodeToAllShelf()
    {
        foreach (Shelf shelf in Info.Shelves)
        {
            ShelfView view = shelf.ShelfView;
            view.Que.Clear();
            if (view.tile != null && view.tile.node != null)
            {
                view.tile.node.Walkable = shelf.Locked || !view.gameObject.activeSelf;
            }
        }
        RefreshProducts();
        startPending = true;
    }

    public void StartGenrateCustomer()
    {
        if (CustomerGenerationLogic.Instance != null)
        {
            CustomerGenerationLogic.Instance.startLogic();
        }
        NumberOfCustomerGenerated = 0;
        NumberOfCustomerServed = 0;
        EarningsByProduct.Clear();
        spawnTimer = 0;
        generating = true;
        dayRunning = true;
    }

    public void StopGenrateCustomer()
    {
        generating = false;
        dayRunning = false;
    }

    public bool isCustomerAvailableForOrder()
    {
        if (Customers.Count > 0)
        {
            return true;
        }
        return generating && CustomerGenerationLogic.Instance != null && CustomerGenerationLogic.Instance.getCustomerRemainigCount() > 0;
    }

    public void generateVipCustomer(CustomerOrderDetails details)
    {
        SpawnCustomer(details.customerType, details.order, details.XP_RewardFor_Customer);
    }

    Customer SpawnCustomer(CUSTOMER_TYPE type, List<Order> orders, int xp)
    {
        Customer customer = Instantiate(customerPrefab);
        customer.gameObject.SetActive(true);
        customer.transform.position = customerEntry != null ? customerEntry.position : transform.position;
        customer.SetOrder(type, orders, xp);
        Customers.Add(customer);
        NumberOfCustomerGenerated++;
        UpdateCustomers.SetCustomers();
        return customer;
    }

    void Update()
    {
        if (startPending)
        {
            startPending = false;
            Singleton<UiTest>.Instance.AssignedProductFinish();
        }
        if (state != STATE.STATE_PLAY || Pause)
        {
            return;
        }
        timeLeft = Mathf.Max(0, timeLeft - Time.deltaTime);
        if (generating)
        {
            spawnTimer -= Time.deltaTime;
            CustomerGenerationLogic logic = CustomerGenerationLogic.Instance;
            if (timeLeft <= 0 || logic == null || logic.getCustomerRemainigCount() == 0)
            {
                generating = false;
            }
            else if (spawnTimer <= 0 && Customers.Count < InBucketStandController.Instance.BucketsAvailable)
            {
                CategoryOrderDetails details = logic.getCustomer();
                if (details != null)
                {
                    SpawnCustomer(details.customerType, details.order, details.XP_RewardFor_Customer);
                }
                spawnTimer = logic.CUSTOMER_GNERATATION_DELAY;
                if (PowerUpHandler.Instance.IsEnabled(POWERUP_TYPE.TYPE_HAPPYHOUR))
                {
                    spawnTimer /= 2;
                }
            }
        }
        if (dayRunning && !generating && Customers.Count == 0)
        {
            FinishDay();
        }
    }

    /// <summary>The day is over: what is left on the shelves goes back to the inventory and the result page opens.</summary>
    void FinishDay()
    {
        dayRunning = false;
        State = STATE.STATE_FINISH;
        Info.AddShelfProductToInventory();
        foreach (Shelf shelf in Info.Shelves)
        {
            shelf.ShelfView.SetShelfProduct();
        }
        Singleton<UiTest>.Instance.endDay();
    }

    /// <summary>
    /// Takes up to want units of the shelf's product for a customer: the shelf loses them (organic
    /// ones first), their price goes on the customer's bill and they count as sold today and for the sell
    /// achievement.
    /// </summary>
    public int SellFromShelf(ShelfView view, int want, Customer customer)
    {
        Shelf shelf = view.Shelf;
        int count = Mathf.Min(want, shelf.CurrentItemsCount);
        ProductInfo product = Inventory.GetProduct(shelf.CurrentItemId);
        if (count <= 0 || product == null)
        {
            return 0;
        }
        int organic = Mathf.Min(count, shelf.OrganicProductCount);
        shelf.AddCurrentItemsCount(-count);
        shelf.addOrganicProductCount(-organic);
        int coins = (int)(count * product.SellingCost);
        coins += coins * MallUpgrader.getProfitPercentage(Singleton<FtueManager>.Instance.SupermMallIndex) / 100;
        if (PowerUpHandler.Instance.IsEnabled(POWERUP_TYPE.TYPE_2XPORFIT))
        {
            coins *= 2;
        }
        customer.BillAmount += coins;
        itemsServed += count;
        PRODUCT_IDS id = (PRODUCT_IDS)product.Id;
        AddServed(ObjectiveHandler.getInstance().ItemsServedDetails, id, count);
        AddServed(EarningsByProduct, id, coins);
        if (organic > 0)
        {
            AddServed(ObjectiveHandler.getInstance().OrganicItemsServedDetails, id, organic);
        }
        ProductsCountMaintainer.getInstance().addSoldProductsCount(count, id);
        ToDoHandler.getInstance().updateAchivement(-1, TaskType.SELL_PRODUCTS, count);
        view.SetShelfProduct();
        view.AddSold(count);
        return count;
    }

    static void AddServed(Dictionary<PRODUCT_IDS, int> served, PRODUCT_IDS id, int count)
    {
        int old;
        served.TryGetValue(id, out old);
        served[id] = old + count;
    }

    /// <summary>A shelf in use that holds the product, preferring one with goods on it.</summary>
    public ShelfView FindShelfFor(int productId)
    {
        ShelfView found = null;
        foreach (Shelf shelf in Info.GetShelvesForProductId(productId))
        {
            if (shelf.Locked || !shelf.ShelfView.gameObject.activeSelf)
            {
                continue;
            }
            if (found == null || (found.Shelf.CurrentItemsCount == 0 && shelf.CurrentItemsCount > 0))
            {
                found = shelf.ShelfView;
            }
        }
        return found;
    }

    public void RemoveCustomer(Customer customer)
    {
        Customers.Remove(customer);
        foreach (ShelfView view in Shelves)
        {
            view.Que.Remove(customer);
        }
        Destroy(customer.gameObject);
        UpdateCustomers.SetCustomers();
    }

    /// <summary>Customers still in the store pay what they picked up, and leave.</summary>
    public void addunBilledCustomerCoins()
    {
        int coins = 0;
        foreach (Customer customer in new List<Customer>(Customers))
        {
            coins += (int)customer.BillAmount;
            RemoveCustomer(customer);
        }
        BillingCounter.Instance.Clear();
        if (coins > 0)
        {
            XP.Coins += coins;
            ObjectiveHandler.totalCoinsEarned += coins;
            UpdateCoins.SetCoins();
        }
    }

    public void resetAllShelvesQue()
    {
        foreach (ShelfView view in Shelves)
        {
            view.Que.Clear();
            view.Shelf.ShelfBusy = false;
        }
    }

    /// <summary>A short effect at a point of the store; effectID is the effect animator's State.</summary>
    public void showUIEffect(Vector3 position, int effectID)
    {
        if (uiEffect == null)
        {
            return;
        }
        UIEffectHandler effect = Instantiate(uiEffect);
        effect.transform.SetParent(uiEffect.transform.parent);
        effect.transform.position = position;
        effect.gameObject.SetActive(true);
        effect.animator.SetInteger(SupermallConstants.State, effectID);
    }
}
