/*
 * Holds the player's save state as a lazily created singleton and moves it between a
 * binary-serialized SimpleJSON file and the live game singletons. First access to Instance runs
 * the constructor, which loads the file under AdsManager.FilePath through ReadJsonFile, or starts
 * fresh when no file exists. ReadJsonFile rebuilds inventory, map, market, tutorial and to-do
 * state, then pushes player values into XP. WriteJsonFile goes the other way: GameInfo gathers
 * current values from Inventory, MapEngine and XP into one JSON object, which replaces the file.
 * The static counter properties read and write fields of the existing instance.
 */
using UnityEngine;
using System.IO;
using System;
using UnityEngine.SceneManagement;
namespace Game
{
    public class GameData
    {
        /// <summary>
        /// This is a file name only; the constructor and WriteJsonFile prefix it with
        /// AdsManager.FilePath.
        /// </summary>
        public static string CurrentfilePath = "gameData.txt";
        private FileInfo gameData;
        private static GameData instance;
        private Inventory inventory;
        private MapInfo mapInfo;
        private string name = "Name";
        private float coins;
        private int xp;
        private float supXp;
        private float gem;
        private float currentDay;
        private float barnUpgradeIndex;
        /// <summary>
        /// Static rather than per instance. Every constructor run reloads it from PlayerPrefs,
        /// defaulting to 0, and the AvtarID setter changes only this field.
        /// </summary>
        public static AVTAR_ID avtarID;
        public static bool isDebugOn = false;
        /// <summary>
        /// Set when reading an existing save throws. The instance is then kept with whatever state
        /// was applied before the failure.
        /// </summary>
        public static bool isLocalDataFailed = false;
        public static bool isLoaded = false;
        private int firstPurchasedXpLevel;
        private int purchaseCount;
        private float totalCoinsBaughtFor;
        private float totalGemsBaughtFor;
        private int ingameMatchesCount;
        /// <summary>
        /// Milliseconds from Util.getCurrentMillis(true). PysicalDay measures from this value.
        /// </summary>
        private long gameStartedTime;

        private long boosterUsedCount;
        private int coinsMadeCount;
        private int gemsMadeCount;
        private int outerDemandFullfilledCount;
        private int totalShipenetsPurchased;
        private int ingameMatchesCountGlobal;
        private int achivementsUnlockedPerXpLevel;
        /// <summary>
        /// createEmtyObject = true skips all file work and leaves every field at its default.
        /// Otherwise there are three outcomes: an existing file is deserialized, a read error is
        /// logged and flagged, or a missing file starts a new game.
        /// </summary>
        private GameData(bool createEmtyObject = false)
        {
            avtarID = (AVTAR_ID)PlayerPrefs.GetInt("avtarID", 0);
            if (createEmtyObject)
            {

            }
            else
            {
                string _filePath = AdsManager.FilePath + CurrentfilePath;
                if (File.Exists(_filePath))
                {
                    Debug.Log("File Exists " + global::Inventory.Instance);

                    try
                    {
                        using (Stream stream = File.Open(_filePath, FileMode.OpenOrCreate))
                        {
                            var binaryReader = new BinaryReader(stream);
                            // The file holds SimpleJSON's binary form, not text. ReadJsonFile
                            // needs Inventory, MapEngine, XP and the other singletons it touches
                            // to exist already.
                            ReadJsonFile(SimpleJSON.JSONNode.DeserializeBinary(binaryReader));
                        }
                    }
                    catch (System.Exception e)
                    {
						// Written through UnityEngine.Debug directly, so it prints even though the
						// wrapper's Log is disabled.
						UnityEngine.Debug.Log("File reading exeption : " + e.Message);

                        Singleton<CustomAnalytics>.Instance.LocalDataFailedTo_Load(e.Message);
                        isLocalDataFailed = true;
                    }
                }
                else
                {

                    // New game: only the XP details and the start time are set. The counters stay
                    // at 0.
                    GameEngine.xpDetails = XP.Instance.GetXPDetails(XP.CurrentXP);
                    gameStartedTime = Util.getCurrentMillis(true);
                }
            }
        }

        /// <summary>
        /// The first access does the disk load in the constructor and sets isLoaded. Later calls
        /// return the same object.
        /// </summary>
        public static GameData Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GameData();
                    isLoaded = true;
                }
                return instance;
            }
        }

        public Inventory Inventory
        {
            get
            {
                return inventory;
            }
        } 
        /// <summary>
        /// Replaces any current instance with one that ignores the save file. Its gameStartedTime
        /// stays 0 unless it is set later.
        /// </summary>
        public static void CreateNewinstance()
        {
            instance = new GameData(true);
            isLoaded = true;
        }
        /// <summary>
        /// Unlike the two paths above, this does not touch isLoaded.
        /// </summary>
        public static void setInstance(GameData gd)
        {
            instance = gd;
        }

        public MapInfo MapInfo
        {
            get
            {
                return mapInfo;
            }

        }
        /// <summary>
        /// This and the other static counters read the private instance field, not Instance, so the
        /// singleton must already exist. With no instance, access throws NullReferenceException
        /// instead of loading.
        /// </summary>
        public static int TotalShipenetsPurchased
        {
            get
            {
                return instance.totalShipenetsPurchased;
            }
            set
            {
                instance.totalShipenetsPurchased = value;
            }

        }
        public static int OuterDemandFullfilledCount
        {
            get
            {
                return instance.outerDemandFullfilledCount;
            }
            set
            {
                instance.outerDemandFullfilledCount = value;
            }

        }
        public static int CoinsMadeCount
        {
            get
            {
                return instance.coinsMadeCount;
            }
            set
            {
                instance.coinsMadeCount = value;
            }

        }
        public static int AchivementsUnlockedPerXpLevel
        {
            get
            {
                return instance.achivementsUnlockedPerXpLevel;
            }
            set
            {
                instance.achivementsUnlockedPerXpLevel = value;
            }

        }
		public static int GemsMadeCount
        {
            get
            {
                return instance.gemsMadeCount;
            }
            set
            {
                instance.gemsMadeCount = value;
            }

        }
        public static long BoosterUsedCount
        {
            get
            {
                return instance.boosterUsedCount;
            }
            set
            {
                instance.boosterUsedCount = value;
            }

        }
		public static int FirstPurchasedXpLevel
        {
            get
            {
                return instance.firstPurchasedXpLevel;
            }
            set
            {
                instance.firstPurchasedXpLevel = value;
            }

        }
        public static int PurchaseCount
        {
            get
            {
                return instance.purchaseCount;
            }
            set
            {
                instance.purchaseCount = value;
            }

        }
		public static float TotalCoinsBaughtFor
        {
            get
            {
                return instance.totalCoinsBaughtFor;
            }
            set
            {
                instance.totalCoinsBaughtFor = value;
            }

        }

        public static float TotalGemsBaughtFor
        {
            get
            {
                return instance.totalGemsBaughtFor;
            }
            set
            {
                instance.totalGemsBaughtFor = value;
            }

        }

        public static int IngameMatchesCount
        {
            get
            {
                return instance.ingameMatchesCount;
            }
            set
            {
                instance.ingameMatchesCount = value;
            }

        }
        public static int IngameMatchesCountGlobal
        {
            get
            {
                return instance.ingameMatchesCountGlobal;
            }
            set
            {
                instance.ingameMatchesCountGlobal = value;
            }

        }

        public static long GameStartedTime
        {
            get
            {
                return instance.gameStartedTime;
            }
            set
            {
                instance.gameStartedTime = value;
            }

        }

        public static int PysicalDay
        {
            get
            {
                // Counts only whole days since GameStartedTime. For example, 36 hours elapsed
                // gives 1.
                return System.TimeSpan.FromMilliseconds(Util.getCurrentMillis(true) - GameStartedTime).Days;
            }


        }
        public static AVTAR_ID AvtarID
        {
            get
            {
                return avtarID;
            }

            set
            {
                avtarID = value;
            }
        }
		/// <summary>
		/// WriteJsonFile increments DataGlobalVersion again, so each SaveData call raises it by
		/// two.
		/// </summary>
		public void SaveData()
        {
            PlayerProfile.getInstance().DataGlobalVersion++;
            WriteJsonFile();
        }

        /// <summary>
        /// Builds the save snapshot. It first copies live values from Inventory, MapEngine and XP
        /// into this object, then emits them under short keys. Every key must match what
        /// ReadJsonFile reads, or that value comes back as a default on the next load.
        /// </summary>
        public SimpleJSON.JSONObject GameInfo()
        {
            SimpleJSON.JSONObject n = new SimpleJSON.JSONObject();

            inventory = global::Inventory.Instance;
            mapInfo = MapEngine.Instance.Map;
            instance.name = XP.Name;
            instance.coins = XP.Coins;
            instance.xp = XP.CurrentXP;
            instance.supXp = XP.CurrentSubXP;
            instance.gem = XP.Gems;
            instance.barnUpgradeIndex = XP.BarnUpgradeIndex;
            instance.currentDay = XP.CurrentDAY;

            n.Add("inv", inventory.getJsonData());

            n.Add("mpI", mapInfo.getJsonData());

            n.Add("nme", new SimpleJSON.JSONString(instance.name));
            n.Add("cns", new SimpleJSON.JSONNumber(coins));
            n.Add("xp", new SimpleJSON.JSONNumber(xp));
            n.Add("sXp", new SimpleJSON.JSONNumber(supXp));
            n.Add("Gm", new SimpleJSON.JSONNumber(gem));
            n.Add("cD", new SimpleJSON.JSONNumber(currentDay));
            n.Add("bUI", new SimpleJSON.JSONNumber(barnUpgradeIndex));
            n.Add("markt", Market.getJson());
            n.Add("ftue", Singleton<FtueManager>.Instance.getJosn());
            n.Add("todo", ToDoHandler.getInstance().getJsonData());
            n.Add("AgStime", new SimpleJSON.JSONNumber(instance.gameStartedTime));
            n.Add("ApCount", new SimpleJSON.JSONNumber(instance.purchaseCount));
            n.Add("AfPLvl", new SimpleJSON.JSONNumber(instance.firstPurchasedXpLevel));
            n.Add("AptCBaught", new SimpleJSON.JSONNumber(instance.totalCoinsBaughtFor));
            n.Add("AptGBaught", new SimpleJSON.JSONNumber(instance.totalGemsBaughtFor));
            n.Add("ApimCount", new SimpleJSON.JSONNumber(instance.ingameMatchesCount));
            n.Add("AbUCount", new SimpleJSON.JSONNumber(instance.boosterUsedCount));
            n.Add("ACmade", new SimpleJSON.JSONNumber(instance.coinsMadeCount));
            n.Add("AAupLvl", new SimpleJSON.JSONNumber(instance.achivementsUnlockedPerXpLevel));
            n.Add("AGmade", new SimpleJSON.JSONNumber(instance.gemsMadeCount));

            n.Add("AODFC", new SimpleJSON.JSONNumber(instance.outerDemandFullfilledCount));
            n.Add("ATSpC", new SimpleJSON.JSONNumber(instance.totalShipenetsPurchased));
            n.Add("iMCGlobal", new SimpleJSON.JSONNumber(instance.ingameMatchesCountGlobal));
            return n;
        }
        /// <summary>
        /// UTF-8 round trip. Base64Decode(Base64Encode(s)) returns s, and Convert.FromBase64String
        /// throws FormatException on malformed input.
        /// </summary>
        public static string Base64Encode(string plainText)
        {
            var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
            return System.Convert.ToBase64String(plainTextBytes);
        }
        public static string Base64Decode(string base64EncodedData)
        {
            var base64EncodedBytes = System.Convert.FromBase64String(base64EncodedData);
            return System.Text.Encoding.UTF8.GetString(base64EncodedBytes);
        }

        /// <summary>
        /// Restores the state written by GameInfo. Inventory must be filled before map items are
        /// built, and XP.CurrentXP must be set before xpDetails is recomputed near the end.
        /// </summary>
        public void ReadJsonFile(SimpleJSON.JSONNode N)
        {
            inventory = global::Inventory.Instance;
            SimpleJSON.JSONArray pdts = N["inv"]["pdts"].AsArray;
            // Saved products are matched to ProductInfo by array position, and the loop length
            // comes from the current inventory, not from the saved array. Each count is reset
            // before the two AddCount calls. Flags are stored as ints, where 1 means true.
            for (int i = 0; i < inventory.ProductInfo.Length; i++)
            {
                inventory.ProductInfo[i].ResetCount();
                inventory.ProductInfo[i].AddCount(pdts[i]["pcnt"].AsInt, true, false);
                inventory.ProductInfo[i].AddCount(pdts[i]["cnt"].AsInt, false, false);
                inventory.ProductInfo[i].Locked = pdts[i]["Lkd"].AsInt == 1 ? true : false;
                inventory.ProductInfo[i].OrganicCreated = pdts[i]["OCreated"].AsInt == 1 ? true : false;
                inventory.ProductInfo[i].BFromSeller = pdts[i]["bFS"].AsInt == 1 ? true : false;
            }

            // Pets are optional in the file. Loaded pets are appended to the existing list, which
            // is not cleared here.
            if (N["inv"]["pets"] != null)
            {
                var petArry = N["inv"]["pets"].AsArray;
                for (int i = 0; i < petArry.Count; i++)
                {
                    PetData pet = new PetData(true);
                    pet.setJosn(petArry[i]);
                    global::Inventory.Instance.pets.Add(pet);
                }
            }
            global::Inventory.totalFarmXp = N["inv"]["t_fXp"].AsFloat;

            InGameDecoratives.Instance.setJosn(N ["inv"] ["iGDec"] ["iDeco"].AsArray, N ["inv"] ["iGDec"] ["ABkt"].AsInt, N ["inv"] ["iGDec"] ["iEDeco"].AsArray);
            mapInfo = new MapInfo();
            var tileInfo = N["mpI"]["t_i"].AsArray;

            // Tiles are stored flattened in row-major order. If SIZE were 4, tile [2,3] would be
            // read from index 4*2+3 = 11. A stored 1 marks the tile as free.
            for (int i = 0; i < MapInfo.SIZE; i++)
            {
                for (int j = 0; j < MapInfo.SIZE; j++)
                {
                    bool isTileFree = tileInfo[MapInfo.SIZE * i + j].AsInt == 1 ? true : false;
                    mapInfo.getTilesInfo[i, j] = isTileFree;
                }
            }

            var itemsOnMap = N["mpI"]["items"].AsArray;

            for (int j = 0; j < itemsOnMap.Count; j++)
            {
                MapItem item = new MapItem(itemsOnMap[j]["i_Id"].AsInt, itemsOnMap[j]["d_Id"].AsInt, true);
                item.MapItemPositionRow = itemsOnMap[j]["row"].AsInt;
                item.MapItemPositionCol = itemsOnMap[j]["col"].AsInt;
                item.CurrentQueCount = itemsOnMap[j]["cQCnt"].AsInt;
                item.State = itemsOnMap[j]["st"].AsInt;
                
                {
                    item.setFlipID(itemsOnMap[j]["f_Id"].AsInt);
                    item.FlipAnimID = itemsOnMap[j]["f_AId"].AsInt;
                }

                // A job exists only when its start time "iniT" is non-empty. A restored job is
                // also registered with JobController so it continues running.
                if (!string.IsNullOrEmpty(itemsOnMap[j]["j_mapI"]["iniT"]))
                {
                    long _time = itemsOnMap[j]["j_mapI"]["iniT"].AsLong;
                    Job _job = new Job(_time, itemsOnMap[j]["j_mapI"]["T_req"].AsLong, item);
                    _job.ProgressionPart = itemsOnMap[j]["j_mapI"]["progPart"].AsInt;
                    _job.ProgressionState = itemsOnMap[j]["j_mapI"]["progrSte"].AsInt;
                    _job.ShowProgression = itemsOnMap[j]["j_mapI"]["showP"].AsInt == 1 ? true : false;
                    _job.FinishThisTaskBool = itemsOnMap[j]["j_mapI"]["fnTa"].AsInt == 1 ? true : false;
                    item.JobAssign = _job;
                    JobController.getInstance().addJob(_job);
                }
                else
                {
                    item.JobAssign = null;
                }

                // "qForPro" holds queued products. Each is rebuilt with its own optional job and
                // appended to QueueForProduction in saved order.
                var productFQue = itemsOnMap[j]["qForPro"].AsArray;
                if (productFQue.Count > 0)
                {
                    for (int k = 0; k < productFQue.Count; k++)
                    {
                        ProductionItem proItem = new ProductionItem((PRODUCT_IDS)productFQue[k]["i_ID"].AsInt, item);
                        proItem.State = productFQue[k]["st"].AsInt;
                        if (!string.IsNullOrEmpty(productFQue[k]["j"]["iniT"]))
                        {
                            long _time = productFQue[k]["j"]["iniT"].AsLong;
                            Job _job = new Job(_time, productFQue[k]["j"]["T_req"].AsLong, proItem);
                            _job.ProgressionPart = productFQue[k]["j"]["progPart"].AsInt;
                            _job.ProgressionState = productFQue[k]["j"]["progrSte"].AsInt;
                            _job.ShowProgression = productFQue[k]["j"]["showP"].AsInt == 1 ? true : false;
                            _job.FinishThisTaskBool = productFQue[k]["j"]["fnTa"].AsInt == 1 ? true : false;
                            proItem.Job = _job;
                        }
                        else
                        {
                            proItem.Job = null;
                        }
                        item.QueueForProduction.Add(proItem);
                    }
                }

                // Active slots are read by slot index up to the item's current ProductionItems
                // length. The saved array therefore needs at least that many entries.
                productFQue = itemsOnMap[j]["pro_Items"].AsArray;
                if (productFQue.Count > 0)
                {
                    for (int k = 0; k < item.ProductionItems.Length; k++)
                    {
                        ProductionItem proItem = new ProductionItem((PRODUCT_IDS)productFQue[k]["i_ID"].AsInt, item);
                        proItem.State = productFQue[k]["st"].AsInt;
                        if (!string.IsNullOrEmpty(productFQue[k]["j"]["iniT"]))
                        {
                            long _time = productFQue[k]["j"]["iniT"].AsLong;
                            Job _job = new Job(_time, productFQue[k]["j"]["T_req"].AsLong, proItem);
                            _job.ProgressionPart = productFQue[k]["j"]["progPart"].AsInt;
                            _job.ProgressionState = productFQue[k]["j"]["progrSte"].AsInt;
                            _job.ShowProgression = productFQue[k]["j"]["showP"].AsInt == 1 ? true : false;
                            _job.FinishThisTaskBool = productFQue[k]["j"]["fnTa"].AsInt == 1 ? true : false;
                            proItem.Job = _job;
                        }
                        else
                        {
                            proItem.Job = null;
                        }
                        item.ProductionItems[k] = null;
                        item.ProductionItems[k] = proItem;
                    }
                    if (item.FactoryDetails.TYPE != FACTORY_TYPE.FARM)
                    {
                        if (item.FactoryDetails.TYPE == FACTORY_TYPE.BAKERY)
                        {
                            // Goes through the wrapper, so nothing is printed.
                            Debug.Log("000000000000");
                        }
                        // For non-farm factories, this pads out the slots when the factory
                        // definition now lists more items than the item has. For example, with 3
                        // slots and 5 FactoryItems, the 3 restored slots are kept and slots 3 and
                        // 4 get fresh ProductionItems for FactoryItems[3] and [4].
                        if (item.ProductionItems.Length < item.FactoryDetails.FactoryItems.Length)
                        {

                            ProductionItem[] grownSlots = new ProductionItem[item.FactoryDetails.FactoryItems.Length];

                            for (int p = 0; p < grownSlots.Length; p++)
                            {
                                if (p < item.ProductionItems.Length)
                                {
                                    grownSlots[p] = item.ProductionItems[p];
                                }
                                else
                                {
                                    grownSlots[p] = new ProductionItem(item.FactoryDetails.FactoryItems[p], item);
                                }
                            }
                            item.ProductionItems = grownSlots;
                        }
                    }
                }

                // Finished products waiting to be collected, stored as plain product id ints.
                productFQue = itemsOnMap[j]["proToClct"].AsArray;
                if (productFQue.Count > 0)
                {
                    for (int k = 0; k < productFQue.Count; k++)
                    {
                        item.ProductToCollect.Add((PRODUCT_IDS)productFQue[k].AsInt);
                    }
                }

                mapInfo.ItemsOnMap.Add(item);
            }
            // Items held in storage, each identified by a factory type, a decorative type and a
            // count.
            itemsOnMap = N["mpI"]["sitms"].AsArray;
            for (int j = 0; j < itemsOnMap.Count; j++)
            {
                StoredItem item = new StoredItem();
                item.factoryType = (FACTORY_TYPE)itemsOnMap[j]["fT"].AsInt;
                item.decorativeType = (Decorative_type)itemsOnMap[j]["dT"].AsInt;
                item.count = itemsOnMap[j]["cnt"].AsInt;
                mapInfo.StoredItems.Add(item);
            }

            // The saved name replaces the default "Name" only when the key yields a non-null
            // string.
            var _name = (string)(N["nme"]);
            if (_name != null)
                name = _name;

            // Each of these values is read with AsInt, then assigned to the float fields.
            coins = N["cns"].AsInt;
            xp = N["xp"].AsInt;
            supXp = N["sXp"].AsInt;
            gem = N["Gm"].AsInt;
            currentDay = N["cD"].AsInt;
            barnUpgradeIndex = N["bUI"].AsInt;

            SimpleJSON.JSONObject mk = N["markt"].AsObject;
            SimpleJSON.JSONArray sellers = mk["sellers"].AsArray;
            Market.setJson(sellers);

            // Loaded values are pushed into XP. Gems, day and barn index are cast to int for those
            // properties.
            XP.Name = name;
            XP.Coins = coins;
            XP.CurrentXP = xp;
            XP.CurrentSubXP = supXp;
            XP.Gems = (int)gem;
            XP.CurrentDAY = (int)currentDay;
            XP.BarnUpgradeIndex = (int)barnUpgradeIndex;
            Singleton<FtueManager>.Instance.setJosn(N["ftue"].AsObject);
            // Recomputed here, after XP.CurrentXP is set, so it reflects the loaded level.
            GameEngine.xpDetails = XP.Instance.GetXPDetails(XP.CurrentXP);
            ToDoHandler.getInstance().setJsonData(N["todo"].AsObject);


            achivementsUnlockedPerXpLevel = N["AAupLvl"].AsInt;
            coinsMadeCount = N["ACmade"].AsInt;
            gemsMadeCount = N["AGmade"].AsInt;
            
            
            // These keys are read only when present. Without them, the field keeps its default of
            // 0.
            if(N["AODFC"] != null)
            {
                outerDemandFullfilledCount = N["AODFC"].AsInt;
            }
            if(N["ATSpC"] != null)
            {
                totalShipenetsPurchased = N["ATSpC"].AsInt;
            }
            
            boosterUsedCount = N["AbUCount"].AsLong;
            gameStartedTime = N["AgStime"].AsLong;
            purchaseCount = N["ApCount"].AsInt;
            firstPurchasedXpLevel = N["AfPLvl"].AsInt;
            totalCoinsBaughtFor = N["AptCBaught"].AsFloat;
            totalGemsBaughtFor = N["AptGBaught"].AsFloat;
            ingameMatchesCount = N["ApimCount"].AsInt;
            if(N["iMCGlobal"] != null)
            {
                ingameMatchesCountGlobal = N["iMCGlobal"].AsInt;
            }
                   
        }

        /// <summary>
        /// The snapshot from GameInfo is built before the file is opened with FileMode.Create. A
        /// failure while gathering data therefore leaves the previous save untouched. A failure
        /// after truncation can leave a partial or empty file.
        /// </summary>
        public void WriteJsonFile()
        {
            PlayerProfile.getInstance().DataGlobalVersion++;

            string filePath = AdsManager.FilePath + CurrentfilePath;

            FileStream file = null;
            // Creates an empty file first; FileMode.Create below empties it again for each write.
            if (!File.Exists(filePath))
            {
                file = File.Create(filePath);
                file.Close();
            }

            try
            {
                long startTime = Util.getCurrentMillis(true);
                SimpleJSON.JSONObject currentGameInfo = GameInfo();
                file = File.Open(filePath, FileMode.Create);
                BinaryWriter wr = new BinaryWriter(file);
                currentGameInfo.SerializeBinary(wr);
                file.Close();
            }
            catch (Exception ex)
            {
                // Uses UnityEngine.Debug directly, so it prints in every build.
                UnityEngine.Debug.LogError("Could not Serialize the file since: " + ex.Message + ex.StackTrace + " Deleting the corrupt save file and resetting the values to default");
                file?.Close();
                // Only a zero-length file is removed, for example one just created above when
                // GameInfo then threw. The next constructor run then takes the new-game path
                // instead of failing to deserialize.
                if (new FileInfo(filePath).Length == 0)
                {
                    File.Delete(filePath);
                }
            }
        }
    }
}
