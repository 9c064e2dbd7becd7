/*
 * Static helpers shared across the game: string building on one reused StringBuilder, time
 * conversion and formatting, grid placement checks against MapInfo's tile table, screen-visibility
 * tests, reward formulas, network probes, binary and SimpleJSON file persistence, and a CRC-32
 * checksum. The grid methods all read or write the same bool[,] from
 * MapInfo.Instance.getTilesInfo, where true marks a free cell and the first index comes from row
 * plus the item's row offset. Time values are milliseconds counted from one fixed reference
 * instant, shifted by the server offset in serverTimeDifference and optionally by
 * AdsManager.timeIncrementer; getDiffernceFromServerTime records the server snapshot fields. Crc32
 * must run once before ComputeChecksum, because it fills the lookup table that ComputeChecksum
 * reads.
 */
using System;
using System.Text;

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using System.Net;
using System.IO;
using SimpleJSON;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Assets.Scripts;
using Assets.SimpleLocalization;
using UnityEngine.UI;

public class Util
{


    public static Util Instance;


    /// <summary>
    /// Millisecond conversion factors; CalculateXp and CalculateGems divide by the minute and hour
    /// values to pick their brackets.
    /// </summary>
    public const int MINUTES_TO_MILLISECEOND = 60000;
    public const int HOURS_TO_MILLISECEOND = 3600000;
    public const int SECONDS_TO_MILLISECEOND = 1000;

    /// <summary>
    /// 240 minutes, which is the same span as the 14,400,000 ms limit in isTimeCompleted (240 ×
    /// 60,000).
    /// </summary>
    public const int PRODUCT_PRICE_LOOPABLE_TIME = 4 * 60; // in minutes
    public const int GEMS_PER_MIN = 1;
    /// <summary>
    /// One builder shared by every AppendString overload, so each call first clears it and then
    /// copies its content out.
    /// </summary>
    private static StringBuilder sb = new StringBuilder(16);
    /// <summary>
    /// Bare file names with no directory; the file helpers below open whatever path string they are
    /// given as it is.
    /// </summary>
    public static string fileNameForMAP = "Township.txt";
    
    public static string fileNameForSuperMall = "SuperMall.txt";
    public static string fileNameForInventory = "Inventory.txt";
    public static string fileNameForGamempay = "Gameplay.txt";
    public static string fileNameForGame = "GameData.txt";
    /// <summary>
    /// Half-width of the inclusive band used by the float isApproximatelyEqual.
    /// </summary>
    static float tolerance = 0.5f;
    public static float masterWidht=1280, masterHeight=800;
    /// <summary>
    /// Set by getDiffernceFromServerTime from CustomTimer.Time_Since_Start at the moment the server
    /// time arrives.
    /// </summary>
    public static float TIME_SINCE_SERVER_TIME = 0f;

    /// <summary>
    /// serverTime and localTimeFromServer are both set by getDiffernceFromServerTime as local-kind
    /// DateTimes, giving the server's time and the device's time at the same moment.
    /// </summary>
    public static DateTime serverTime;
    public static DateTime localTimeFromServer;
    private Util()
    {
        Instance = this;
    }

    /// <summary>
    /// ToString copies the builder's characters into a new string, so the returned value stays
    /// valid after the shared builder is cleared by the next call.
    /// </summary>
    public static string getGarbageFreeString(StringBuilder sb)
    {
        return sb.ToString();
    }

    /// <summary>
    /// Pads values below 10 with a leading "0": 7 gives "07" and 12 gives "12"; a negative number
    /// also takes the prefix, so -5 gives "0-5".
    /// </summary>
    public static string getdubbleDigitNumber(int number)
    {
        if (number < 10)
        {
            return AppendString(new string[] {"0",number.ToString()});
        }
        return number.ToString();
    }

    public static string AppendString(params string[] array)
    {
        // Length is cleared before Capacity is shrunk, because StringBuilder rejects a Capacity
        // smaller than its current Length.
        sb.Length = 0;
        sb.Capacity = 0;
        for (int i = 0; i < array.Length; i++)
        {
            sb.Append(array[i]);
        }
        array = null;
        return Util.getGarbageFreeString(sb);
    }

    public static string AppendString(string str1, string str2)
    {
        sb.Length = 0;
        sb.Capacity = 0;
        sb.Append(str1);
        sb.Append(str2);
        return Util.getGarbageFreeString(sb);
    }

    public static string AppendString(string str1,char  c )
    {
        sb.Length = 0;
        sb.Capacity = 0;
        sb.Append(str1);
        sb.Append(c);
        return Util.getGarbageFreeString(sb);
    }



    /// <summary>
    /// Returns true only when the factory type is DECORATIVE and the decorative type is one of the
    /// eleven fence values, FENCE or FENCE_1 through FENCE_10.
    /// </summary>
    public static bool isFenceType(Decorative_type decorative_type  , FACTORY_TYPE Type)
    {

        if (Type != FACTORY_TYPE.DECORATIVE)
        {
            return false;
        }

        if (decorative_type == Decorative_type.FENCE || decorative_type == Decorative_type.FENCE_1 || decorative_type == Decorative_type.FENCE_2 || decorative_type == Decorative_type.FENCE_3 || decorative_type == Decorative_type.FENCE_4 || decorative_type == Decorative_type.FENCE_5 || decorative_type == Decorative_type.FENCE_6 || decorative_type == Decorative_type.FENCE_7 || decorative_type == Decorative_type.FENCE_8 || decorative_type == Decorative_type.FENCE_9 || decorative_type == Decorative_type.FENCE_10)
        {
            return true;
        }
        return false;
    }




    /// <summary>
    /// The check is inclusive on both sides: 3.0 and 3.5 match, 3.0 and 3.6 do not.
    /// </summary>
    public static bool isApproximatelyEqual(float a, float b)
    {
        float difference = a - b;
        return difference <= tolerance && difference >= -tolerance;
    }

    /// <summary>
    /// The integer overload needs an exact match, with no tolerance.
    /// </summary>
    public static bool isApproximatelyEqual(int a, int b)
    {
        return a == b;
    }

    /// <summary>
    /// Falls back to "User_" plus the id when the name is null, empty, only whitespace, or exactly
    /// "Name" or "None"; the last two comparisons are case-sensitive.
    /// </summary>
    public static string getUserName(string userName, string userId)
    {
        if (userName == null || (userName != null && userName.Trim().Length == 0) || userName.Equals("Name") || userName.Equals("None"))
        {
            userName = AppendString(new string[]{"User_", userId});
        }
        return userName;
    }

    public static void reshuffle<T>(List<T> shuffleList)
    {
        // Knuth shuffle algorithm :: courtesy of Wikipedia :)
        for (int t = 0; t < shuffleList.Count; t++)
        {
            T tmp = shuffleList[t];
            // The integer overload of Random.Range excludes its upper bound, so r lies between t
            // and Count-1 and an element may swap with itself; an empty or one-item list is left
            // unchanged.
            int r = UnityEngine.Random.Range(t, shuffleList.Count);
            shuffleList[t] = shuffleList[r];
            shuffleList[r] = tmp;
        }
    }

    /// <summary>
    /// Makes time up reset if app is paused for some time
    /// </summary>
    public static void resetTimeOnPause()
    {
        // Only asks the server for the current time after a pause has been recorded in
        // UIManager.Pause; otherwise it does nothing.
        if (!UIManager.Pause)
        {
            return;
        }
        Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.GET_APPON_CURRENT_TIME);

    }

    /// <summary>
    /// Every branch ends by loading the StoryBoard scene, and Pause is cleared only after that load
    /// has been requested, whichever scene the player was in.
    /// </summary>
    public static void restart()
    {

        if (getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME) || getCurrentSceneName().Equals(SupermallConstants.FRIENDS_SCENE_NAME))
        {
            
            // Map and friends scenes close the open UI through the back handler and show the dummy
            // loading object before the scene switch.
            UIManager.Instance.customOnBackPressed();
            Debug.Log("restarting " );
            LoadingGame.Instance.Percent = 0f;
            LoadingGame.loadingComplete = false;
            UIManager.isUIActive = false;
            Singleton<DummyLoading>.Instance.startLoadingObject(true);
            Singleton<SceneLoader>.Instance.LoadScene(SupermallConstants.StoryBoard_SCENE_NAME);

        }
        else if (getCurrentSceneName().Equals(SupermallConstants.GLASS_GAMEPLAY_SCENE_NAME) || getCurrentSceneName().Equals(SupermallConstants.GAMEPLAY_SCENE_NAME))
        {
            
            UIManager.Instance.customOnBackPressed();
            UIManager.isUIActive = false;
            LoadingGame.Instance.Percent = 0f;
            LoadingGame.loadingComplete = false;
            Debug.Log("state "+ SupermallEngine.State);
            // Only a running or paused shop session returns its shelf products to inventory, stops
            // customer generation and credits unbilled customer coins before the player leaves.
            if (SupermallEngine.State.Equals(SupermallEngine.STATE.STATE_PLAY) || SupermallEngine.State.Equals(SupermallEngine.STATE.STATE_PAUSE))
            {
                Singleton<SupermallEngine>.Instance.Info.AddShelfProductToInventory();
                Singleton<SupermallEngine>.Instance.StopGenrateCustomer();
                Singleton<SupermallEngine>.Instance.addunBilledCustomerCoins();

            }

            Singleton<SceneLoader>.Instance.LoadScene(SupermallConstants.StoryBoard_SCENE_NAME);

        }
        else 
        {
            // Any other scene skips the back handler and just resets the loading state before
            // loading.
            UIManager.isUIActive = false;
            LoadingGame.Instance.Percent = 0f;
            LoadingGame.loadingComplete = false;
            Singleton<SceneLoader>.Instance.LoadScene(SupermallConstants.StoryBoard_SCENE_NAME);

        }

        UIManager.Pause = false;
    }

    public static string getCurrentSceneName()
    {
        return GameEngine.activeScenename;
    }

    public static bool IsPointerOverUIObject()
    {
        try
        {
            // Raycasts through every raycaster at the mouse position; a single hit of any kind
            // counts as the pointer being over UI.
            PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
            eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            List<RaycastResult> results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
            return results.Count >= 1;
        }
        catch (UnityException e)
        {
            // A UnityException is logged and then treated as not over UI.
            Debug.Log("Exception " + e.Message);
        }
        return false;
    }


    public static bool isOnScreen(Vector3 postion)
    {
        if (getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME))
        {
            var viewPos = CameraController.mainCamera.WorldToViewportPoint(postion);
            // Viewport coordinates run from 0 to 1; the test lets a point sit up to 5% past the
            // left edge or 20% below the bottom and still count as visible, while the right and
            // top edges are strict.
            bool isVisible = viewPos.x > -0.05 && viewPos.x < 1.00f && viewPos.y > -0.20f && viewPos.y < 1.00f;
            return isVisible;

        }

        // Outside the map scene the friends camera is used, with the same margins.
        var viewPos2 = FriendsCameraController.mainCamera.WorldToViewportPoint(postion);
        bool isVisible2 = viewPos2.x > -0.05 && viewPos2.x < 1.00f && viewPos2.y > -0.20f && viewPos2.y < 1.00f;
        return isVisible2;

    }

    public static bool actualOutOFScreen( Vector3 postion)
    {
        var viewPos = CameraController.mainCamera.WorldToViewportPoint(postion);
        // Strict 0 to 1 test on the map camera only; returns true when the point lies inside the
        // viewport.
        bool isVisible = viewPos.x > 0 && viewPos.x < 1.00f && viewPos.y > 0f && viewPos.y < 1.00f;
        return isVisible;
    }

    public static bool isInternetAvailbale()
    {

        // Makes a blocking web request; a reply counts only if its first characters contain the
        // marker text, so an empty or unexpected page gives false.
        string htmlData = GetHtmlFromUri("http://google.com");
        if (htmlData == string.Empty)
        {
            return false;
        }
        else
        {
            if (!htmlData.Contains("schema.org/WebPage"))
            {
                return false;
            }
        }
        return true;

    }

    public static bool InternetAvailbale()
    {


        // Reports only the device's reachability state and sends no request, so it can be true
        // even when no server answers.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            return true;
        }
        return false;

    }
    public static string GetHtmlFromUri(string resource)
    {
        string html = string.Empty;
        // Create is outside the try, so a malformed URI throws to the caller instead of returning
        // empty.
        HttpWebRequest req = (HttpWebRequest)WebRequest.Create(resource);
        try
        {
            using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
            {
                // Only status codes from 200 to 298 are read; any other code leaves html empty.
                bool isSuccess = (int)resp.StatusCode < 299 && (int)resp.StatusCode >= 200;
                if (isSuccess)
                {
                    using (StreamReader reader = new StreamReader(resp.GetResponseStream()))
                    {
                        //We are limiting the array to 80 so we don't have
                        //to parse the entire html document feel free to 
                        //adjust (probably stay under 300)
                        char[] cs = new char[80];
                        // Read fills at most 80 chars; any slots it does not fill stay '\0' and
                        // are still appended, so a successful result is always 80 characters long.
                        reader.Read(cs, 0, cs.Length);
                        foreach (char ch in cs)
                        {
                            html += ch;
                        }
                    }
                }
            }
        }
        catch
        {
            // Any error during the request or the read is reported as an empty string.
            return string.Empty;
        }
        return html;
    }




    /// <summary>
    /// Checks every cell the item covers: first index row + i, second index col + j. It fails on
    /// the first blocked cell or the first cell off the grid. For example, row 2, col 3 with a 2×2
    /// item checks [2,3], [2,4], [3,3] and [3,4]. An item of size zero passes.
    /// </summary>
    public static bool isItemOnValidPosition(int row, int col, MapItem item)
    {
        bool[,] bitArray = MapInfo.Instance.getTilesInfo;
        for (int i = 0; i < item.getTotalRows; i++)
        {
            for (int j = 0; j < item.getTotalCols; j++)
            {
                int itemRow = col + j;
                int itemCol = row + i;

                if (itemRow >= 0 && itemCol >= 0 && itemRow < bitArray.GetLength(1) && itemCol < bitArray.GetLength(0))
                {
                    //condition for avialble slots
                    if (!bitArray[itemCol, itemRow])
                    {
                        //condtion for checking all the slots are availble accordinf to item size
                        return false;
                    }
                }
                else
                {
                    return false; //this item is cannot be placed here due to index out of bound 
                }
            }
        }

        return true; // can be placed here
    }
    /// <summary>
    /// Same check as the MapItem overload, with the footprint passed directly as rows and columns.
    /// </summary>
    public static bool isItemOnValidPosition(int row, int col, int maxRows, int maxCols)
    {
        bool[,] bitArray = MapInfo.Instance.getTilesInfo;
        for (int i = 0; i < maxRows; i++)
        {
            for (int j = 0; j < maxCols; j++)
            {
                int itemRow = col + j;
                int itemCol = row + i;

                if (itemRow >= 0 && itemCol >= 0 && itemRow < bitArray.GetLength(1) && itemCol < bitArray.GetLength(0))
                {
                    //condition for avialble slots
                    if (!bitArray[itemCol, itemRow])
                    {
                        //condtion for checking all the slots are availble accordinf to item size
                        return false;
                    }
                }
                else
                {
                    return false; //this item is cannot be placed here due to index out of bound 
                }
            }
        }

        return true; // can be placed here
    }
    /// <summary>
    ///return valid grid position 
    /// </summary>
    /// <param name="maxRows"></param>
    /// <param name="maxCols"></param>
    /// <returns></returns>
    public static int[] getItemValidPosionAroundItem(int maxRows, int maxCols, int currentX, int currentY)
    {
        // Returns {-1,-1} when no fitting spot is found; negative start indices are allowed
        // because isItemOnValidPosition rejects cells off the grid.
        bool[,] bitArray = MapInfo.Instance.getTilesInfo;
        int[] postion = new int[2];
        postion[0] = -1;
        postion[1] = -1;

        // A 1×1 item first tries first indices currentX-1 to currentX and second indices currentY
        // to currentY+1. If none fits, control falls through to the general search below.
        if (maxRows == 1 && maxCols == 1)
        {
            for (int i = currentX - maxRows; i < bitArray.GetLength(0) && i < (currentX + (maxRows * 2)); i++)
            {
                for (int j = currentY; j < bitArray.GetLength(1) && j < (currentY + (maxCols * 2)); j++)
                {
                    if (isItemOnValidPosition(i, j, maxRows, maxCols))
                    {
                        postion[0] = i;
                        postion[1] = j;
                        return postion;
                    }
                }
            }
        }


        // General search window: for a 2×3 item at (10,5), the first index runs 8 to 13 and the
        // second runs 2 to 10. The first fitting top-left corner is returned.
        for (int i = currentX - maxRows; i < bitArray.GetLength(0) && i < (currentX + (maxRows * 2)); i++)
        {
            for (int j = currentY - maxCols; j < bitArray.GetLength(1) && j < (currentY + (maxCols * 2)); j++)
            {
                if (isItemOnValidPosition(i, j, maxRows, maxCols))
                {
                    postion[0] = i;
                    postion[1] = j;
                    return postion;
                }
            }
        }
        return postion;
    }
    public static int[] getItemValidPosition( int maxRows, int maxCols )
    {
        bool[,] bitArray = MapInfo.Instance.getTilesInfo;
        int[] postion = new int[2];
        postion[0] = -1;
        postion[1] = -1;

        // Scans the whole grid first index by first index and returns the first corner where the
        // footprint fits, or {-1,-1} if none does.
        for (int i = 0; i < bitArray.GetLength(0); i++)
        {
            for (int j = 0; j < bitArray.GetLength(1); j++)
            {
                if (isItemOnValidPosition(i, j, maxRows, maxCols))
                {
                    postion[0] = i;
                    postion[1] = j;
                    return postion;
                }
            }
        }
        return postion;
    }

    /// <summary>
    /// size.x is used as the first-index extent and size.y as the second; the float bounds are
    /// compared directly in the loops.
    /// </summary>
    public static bool isItemOnValidPosition(int row, int col, MapItemView item)
    {
        bool[,] bitArray = MapInfo.Instance.getTilesInfo;
        for (int i = 0; i < item.size.x; i++)
        {
            for (int j = 0; j < item.size.y; j++)
            {
                int itemRow = col + j;
                int itemCol = row + i;

                if (itemRow >= 0 && itemCol >= 0 && itemRow < bitArray.GetLength(1) && itemCol < bitArray.GetLength(0))
                {
                    //condition for avialble slots
                    if (!bitArray[itemCol, itemRow])
                    {
                        //condtion for checking all the slots are availble accordinf to item size
                        return false;
                    }
                }
                else
                {
                    return false; //this item is cannot be placed here due to index out of bound 
                }
            }
        }

        return true; // can be placed here
    }


    /// <summary>
    /// Marks every in-grid cell of the footprint; cells off the grid are skipped silently rather
    /// than failing. Writing false marks the cells as blocked for the validity checks above.
    /// </summary>
    public static void writeCollisionCell(int row, int col, MapItem item, bool availabilty)
    {
        bool[,] bitArray = MapInfo.Instance.getTilesInfo;
        for (int i = 0; i < item.getTotalRows; i++)
        {
            for (int j = 0; j < item.getTotalCols; j++)
            {
                int itemRow = col + j;
                int itemCol = row + i;

                if (itemRow >= 0 && itemCol >= 0 && itemRow < bitArray.GetLength(1) && itemCol < bitArray.GetLength(0))
                {
                  
                    bitArray[itemCol, itemRow] = availabilty;
                    
                }
            }
        }
    }
    /// <summary>
    /// Square footprint version: countRowsCols = 3 writes a 3×3 block starting at [row, col].
    /// </summary>
    public static void writeCollisionCell(int row, int col, int countRowsCols, bool availabilty)
    {
        bool[,] bitArray = MapInfo.Instance.getTilesInfo;
        for (int i = 0; i < countRowsCols; i++)
        {
            for (int j = 0; j < countRowsCols; j++)
            {
                int itemRow = col + j;
                int itemCol = row + i;

                if (itemRow >= 0 && itemCol >= 0 && itemRow < bitArray.GetLength(1) && itemCol < bitArray.GetLength(0))
                {

                    bitArray[itemCol, itemRow] = availabilty;
                }
            }
        }
    }

    /// <summary>
    /// A size of 1 returns value unchanged; any other size subtracts a fixed 91.
    /// </summary>
    public static int getLayerValue(int value,int sizeX)
    {
        if (sizeX == 1)
        {
            return value;
        }

        return (value - 91);
    }


    public static float getScaleValueConsiderHeight(float value)
    {
        // Scales a value designed for the 800-pixel reference height: with a screen height of
        // 1600, 10 becomes 20.
        return (Screen.height*value)/masterHeight ;
    }
    
    public static int getScaleValueConsiderHeight(int value)
    {
        // Multiplies before the integer division to keep precision, but truncates: with a height
        // of 1000, 3 becomes 3000 / 800 = 3.
        return (Screen.height * value) / (int) masterHeight;
    }

    /// <summary>
    /// Builds a mask the size of the footprint, indexed [i, j] because itemCol - row is i and
    /// itemRow - col is j. True marks a free in-grid cell; false marks a blocked or off-grid cell.
    /// </summary>
    public static bool[,] InvalidRowCol(int row, int col, MapItem item)
    {
        bool[,] bitArray = MapInfo.Instance.getTilesInfo;
        bool[,] invalidRowCols = new bool[item.getTotalRows, item.getTotalCols];
        for (int i = 0; i < item.getTotalRows; i++)
        {
            for (int j = 0; j < item.getTotalCols; j++)
            {
                int itemRow = col + j;
                int itemCol = row + i;

                // Each cell starts as true and is cleared below if it is blocked or off the grid.
                invalidRowCols[itemCol - row, itemRow - col] = true;

                if (itemRow >= 0 && itemCol >= 0 && itemRow < bitArray.GetLength(1) && itemCol < bitArray.GetLength(0))
                {
                    //condition for avialble slots
                    if (!bitArray[itemCol, itemRow])
                    {
                       
                        invalidRowCols[itemCol -row, itemRow - col] = false;
                    }
                    

                }
                else
                {
                    invalidRowCols[itemCol - row , itemRow - col] = false;
                }
            }
        }

        return invalidRowCols;
    }

    public static bool[,] InvalidRowCol(int row, int col, MapItemView item)
    {
        bool[,] bitArray = MapInfo.Instance.getTilesInfo;
        // The float size is truncated to int for the mask dimensions.
        bool[,] invalidRowCols = new bool[(int)item.size.x, (int)item.size.y];
        for (int i = 0; i < item.size.x; i++)
        {
            for (int j = 0; j < item.size.y; j++)
            {
                int itemRow = col + j;
                int itemCol = row + i;


                invalidRowCols[itemCol - row, itemRow - col] = true;
                
                if (itemRow >= 0 && itemCol >= 0 && itemRow < bitArray.GetLength(1) && itemCol < bitArray.GetLength(0))
                {
                    //condition for avialble slots
                    if (!bitArray[itemCol, itemRow])
                    {
                        
                        invalidRowCols[itemCol - row, itemRow - col] = false;
                    }

                }
                else
                {
                    invalidRowCols[itemCol - row, itemRow - col] = false;
                }
            }
        }

        return invalidRowCols;
    }



    public static bool isWeekend()
    {

        // Adds the adjusted millis back onto the same reference instant used by getCurrentMillis.
        // The weekday therefore follows the local wall clock plus the server and incrementer
        // offsets.
        DateTime today = new DateTime(1970, 1, 1, 0, 0, 1, DateTimeKind.Utc).AddMilliseconds(getCurrentMillis(true));
        DayOfWeek currentDay = today.DayOfWeek;

        if ( currentDay.Equals(DayOfWeek.Saturday) || currentDay.Equals(DayOfWeek.Sunday))
        {
            return true;
        }
        return false;

    }


    /// <summary>
    /// Offset in seconds between server and device, added to the clock by every getCurrentMillis
    /// call.
    /// </summary>
    static long serverTimeDifference = 0;

    public static long ServerTimeDiffernceInSeconds
    {
        get
        {
            return serverTimeDifference;
        }

        set
        {
            serverTimeDifference = value;
        }
    }

public static long getCurrentMillis(bool considerTimeIncrementer =true)
    {
        // DateTime subtraction ignores Kind, so the count below is taken from local wall-clock
        // time even though the reference instant is marked UTC.
        DateTime time = DateTime.UtcNow.ToLocalTime();

        if (considerTimeIncrementer)
        {
            // Shifts the clock forward by AdsManager.timeIncrementer hours; pass false to read the
            // clock without that shift.
            time = time.AddHours(AdsManager.timeIncrementer);
        }

            time = time.AddSeconds(ServerTimeDiffernceInSeconds);


        return (long)(time - new DateTime(1970, 1, 1, 0, 0, 1, DateTimeKind.Utc)).TotalMilliseconds;
    }

    /// <summary>
    /// Converts server millis from the shared reference instant to local time and records both
    /// clocks and the timer value. It returns server minus device in whole seconds: a server 90 s
    /// ahead gives 90, the unit that ServerTimeDiffernceInSeconds holds.
    /// </summary>
    public static long getDiffernceFromServerTime(long serverTime)
    {
        DateTime serverDateTime = new DateTime(1970, 1, 1, 0, 0, 1, DateTimeKind.Utc);
        serverDateTime = serverDateTime.AddMilliseconds(serverTime).ToLocalTime();
        Util.serverTime = serverDateTime;
        DateTime time = DateTime.UtcNow.ToLocalTime();
        localTimeFromServer = time;
        TIME_SINCE_SERVER_TIME = CustomTimer.Time_Since_Start;
        return (long)(serverDateTime - time).TotalSeconds;
    }

    public static string GetTimeStringfromMilliseconnds(long millis)
    {
        // Shows the two largest units: 90,061,000 ms gives "01d:01h", 3,725,000 gives "01h:02m",
        // and 45,000 gives "00m:45s".
        TimeSpan ts = TimeSpan.FromMilliseconds(millis);
        string format = string.Empty;
        // Format and display the TimeSpan value.
        if (ts.Days > 0)
        {
            format = string.Format("{0:D2}d:{1:D2}h", ts.Days, ts.Hours);
        }
        else if (ts.Hours > 0)
        {
            format = string.Format("{0:D2}h:{1:D2}m", ts.Hours, ts.Minutes);
        }
        else if (ts.Minutes > 0)
        {
            format = string.Format("{0:D2}m:{1:D2}s", ts.Minutes, ts.Seconds);
        }
        else
        {
            format = string.Format("{0:D2}m:{1:D2}s", ts.Minutes, ts.Seconds);
        }
        return format;
    }

    /// <summary>
    /// Shows only the largest non-zero unit: two days gives "02 day", 59,000 ms gives "59 sec", and
    /// 0 gives "00 sec".
    /// </summary>
    public static string Timer(long ms)
    {
        TimeSpan span = TimeSpan.FromMilliseconds(ms);
        string timer = string.Format("{0:D2} day", span.Days);

        if (span.Days > 0)
        {
            timer = string.Format("{0:D2} day", span.Days);
        }
        else if ((span.Hours) > 0)
        {
            timer = string.Format("{0:D2} hrs", span.Hours);
        }

        else if ((span.Minutes) > 0)
        {
            timer = string.Format("{0:D2} min", span.Minutes);
        }
        else
        {
            timer = string.Format("{0:D2} sec", span.Seconds);
        }

        return timer;
    }

    public static byte[] getJsonBytes(JSONObject objectToWrite)
    {
        using (MemoryStream stream = new MemoryStream())
        {

            // Uses SimpleJSON's own binary layout; readJsonObjectFromBytesBytes reads the same
            // layout back.
            BinaryWriter writer = new BinaryWriter(stream);
            objectToWrite.SerializeBinary(writer);
            return stream.ToArray();

        }
    }

    public static JSONNode readJsonObjectFromBytesBytes(byte[] array)
    {
        using (MemoryStream stream = new MemoryStream(array))
        {

            BinaryReader reader = new BinaryReader(stream);
            return JSONNode.DeserializeBinary(reader);

        }
    }

    public static byte[] ReadBytes<T>(T objectToWrite)
    {
        using (MemoryStream stream = new MemoryStream())
        {

            IFormatter formatter = new BinaryFormatter();
            formatter.Serialize(stream, objectToWrite);
            stream.Position = 0;
            return stream.ToArray();

        }
    }


    public static T Deserialize<T>(byte[] bytes)
    {

        using (MemoryStream ms = new MemoryStream(bytes))
        {

            IFormatter formatter = new BinaryFormatter();

            // The cast throws if the stored object is not a T.
            return (T)formatter.Deserialize(ms);

        }

    }

    /// <summary>
    /// The byte array is itself passed through BinaryFormatter, so the file holds a formatter
    /// record, not the raw bytes. It reads back with ReadFromBinaryFile&lt;byte[]&gt;. Append mode
    /// adds another record after any already in the file.
    /// </summary>
    public static void WriteBytes(string filename, byte[] objectToWrite, bool append = false)
    {
       
        string filePath = filename;
        using (Stream stream = File.Open(filePath, append ? FileMode.Append : FileMode.Create))
        {

            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(stream, objectToWrite);
        }
    }

    public static void WriteToBinaryFile<T>(string filename, T objectToWrite, bool append = false)
    {
       
        string filePath = filename;
        using (Stream stream = File.Open(filePath, append ? FileMode.Append : FileMode.Create))
        {

            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(stream, objectToWrite);
        }
    }

    /// <summary>
    /// A missing file gives default(T), which is null for reference types. Only the first record in
    /// the file is read.
    /// </summary>
    public static T ReadFromBinaryFile<T>(string fileName)
    {
        string filePath = fileName;
        if (!File.Exists(filePath))
        {
            return default(T);
        }
        using (Stream stream = File.Open(filePath, FileMode.Open))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            return (T)formatter.Deserialize(stream);


        }
       

    }

    /// <summary>
    /// Lowercases the rest of the string: "hELLO wORLD" gives "Hello world". Null or empty gives an
    /// empty string.
    /// </summary>
    public static string UppercaseFirst(string s)
    {
        if (string.IsNullOrEmpty(s))
        {
            return string.Empty;
        }
        s = s.ToLower();
        char[] chars = s.ToCharArray();
        chars[0] = char.ToUpper(chars[0]);
        return new string(chars);
    }


    /// <summary>
    /// Only capitalises letters after a plain space and leaves other letters as they are: "hello
    /// wORLD" gives "Hello WORLD".
    /// </summary>
    public static string UppercaseWords(string value)
    {
        char[] array = value.ToCharArray();
        // Handle the first letter in the string.
        if (array.Length >= 1)
        {
            if (char.IsLower(array[0]))
            {
                array[0] = char.ToUpper(array[0]);
            }
        }
        // Scan through the letters, checking for spaces.
        // ... Uppercase the lowercase letters following spaces.
        for (int i = 1; i < array.Length; i++)
        {
            if (array[i - 1] == ' ')
            {
                if (char.IsLower(array[i]))
                {
                    array[i] = char.ToUpper(array[i]);
                }
            }
        }
        return new string(array);
    }


    public static bool isTimeCompleted(long initTime, long currentTime)
    {
        // 14,400,000 ms is four hours; the check passes once that much time has elapsed, boundary
        // included.
        long total = 14400000;
        if (currentTime - initTime >= total)
        {
            return true;
        }
        return false;
    }

    public static int CalculateXp(long time)
    {



        // Whole minutes, truncated: 659,999 ms counts as 10 minutes.
        long minutes = time / Util.MINUTES_TO_MILLISECEOND;

        int xp;
        //exception value returned
        if (minutes < 1)
        {
            xp = 0;
        }
        else if (minutes == 1)
        {
            xp = 1;
        }
        else if (minutes > 1 && minutes <= 10)
        {
            xp = 1;
        }
        else if (minutes > 10 && minutes <= 20)
        {
            xp = 2;
        }
        else if (minutes > 20 && minutes <= 30)
        {
            xp = 3;
        }
        else if (minutes > 30 && minutes <= 60)
        {
            xp = 4;
        }
        else
        {
            // Past 60 minutes, XP is 4 plus whole hours minus one. 61 to 119 minutes gives 4, and
            // 150 minutes (9,000,000 ms) gives 5.
            xp = 4 + (int)((time / Util.HOURS_TO_MILLISECEOND) - 1);
        }
        // Raises the under-one-minute result, and any negative time, from 0 to 1.
        if (xp < 1)
        {
            xp = 1;
        }
        return xp;
    }

    /// <summary>
    /// Same brackets as CalculateXp, but under one minute (including negative time) gives 1
    /// directly and there is no final clamp.
    /// </summary>
    public static int CalculateGems(long time)
    {
        

        long minutes = time / (Util.MINUTES_TO_MILLISECEOND);

        int gems;
        //exception value returned
        if (minutes < 1)
        {
            gems = 1;
        }
        else if (minutes == 1)
        {
            gems = 1;
        }
        else if (minutes > 1 && minutes <= 10)
        {
            gems = 1;
        }
        else if (minutes > 10 && minutes <= 20)
        {
            gems = 2;
        }
        else if (minutes > 20 && minutes <= 30)
        {
            gems = 3;
        }
        else if (minutes > 30 && minutes <= 60)
        {
            gems = 4;
        }
        else
        {
            gems = 4 + (int)((time / Util.HOURS_TO_MILLISECEOND) - 1);
        }
        return gems;
    }




    public static string GetDayString(int dayCount)
    {
        // Joins the DAY text, the localized "-" and the count into one string.
        return AppendString(new string[] { SupermallConstants.DAY, LocalizationManager.getKritidevString("-"), dayCount.ToString() }); ;
    }


    /// <summary>
    /// Fills the 256-entry lookup table for the reflected CRC-32 polynomial. Each entry is the
    /// byte's value run through eight shift-and-xor steps.
    /// </summary>
    public static void Crc32()
    {

        uint poly = 0xedb88320;
        table = new uint[256];
        uint crc = 0;
        for (uint i = 0; i < table.Length; ++i)
        {
            crc = i;
            for (int j = 8; j > 0; --j)
            {
                if ((crc & 1) == 1)
                {
                    crc = (crc >> 1) ^ poly;
                }
                else
                {
                    crc >>= 1;
                }
            }
            table[i] = crc;
        }
    }

    /// <summary>
    /// Stays null until Crc32 runs, and ComputeChecksum indexes it without a check.
    /// </summary>
    static uint[] table;

    /// <summary>
    /// Starts from all ones and inverts at the end; one table lookup per byte uses the low byte of
    /// the running value. An empty array gives 0.
    /// </summary>
    public static uint ComputeChecksum(byte[] bytes)
    {
        uint crc = 0xffffffff;
        for (int i = 0; i < bytes.Length; ++i)
        {
            byte index = (byte)(((crc) & 0xff) ^ bytes[i]);
            crc = (crc >> 8) ^ table[index];
        }
        return ~crc;
    }

    public static byte[] ComputeChecksumBytes(byte[] bytes)
    {
        // The byte order follows BitConverter.IsLittleEndian on the running platform.
        return BitConverter.GetBytes(ComputeChecksum(bytes));
    }

    /// <summary>
    /// Reads a seekable stream from position 0, whatever its current position, and restores the
    /// original position afterwards even if reading throws. A non-seekable stream is read from
    /// where it is.
    /// </summary>
    public static byte[] ReadToEnd(Stream stream)
    {
        long startPosition = 0;
        if (stream.CanSeek)
        {
            startPosition = stream.Position;
            stream.Position = 0;
        }

        try
        {
            byte[] buffer = new byte[4096];
            int filled = 0;
            int count;
            while ((count = stream.Read(buffer, filled, buffer.Length - filled)) > 0)
            {
                filled += count;
                if (filled == buffer.Length)
                {
                    // When the buffer is full, one extra byte is read to tell end-of-stream from
                    // more data. For 5000 bytes: 4096 fill the buffer, the probe byte moves them
                    // into an 8192-byte buffer with 4097 filled, reading continues, and the result
                    // is trimmed to 5000.
                    int extra = stream.ReadByte();
                    if (extra != -1)
                    {
                        byte[] bigger = new byte[buffer.Length * 2];
                        Buffer.BlockCopy(buffer, 0, bigger, 0, buffer.Length);
                        Buffer.SetByte(bigger, filled, (byte)extra);
                        buffer = bigger;
                        filled++;
                    }
                }
            }

            // An exactly full buffer is returned as it is; otherwise it is copied to its exact
            // length. For a 4096-byte stream the probe returns -1 and the next zero-length read
            // ends the loop.
            byte[] result = buffer;
            if (buffer.Length != filled)
            {
                result = new byte[filled];
                Buffer.BlockCopy(buffer, 0, result, 0, filled);
            }
            return result;
        }
        finally
        {
            if (stream.CanSeek)
            {
                stream.Position = startPosition;
            }
        }
    }

    public static void WriteJsonFile(JSONNode obj, string path)
    {

        // The version is increased before writing, so it goes up even when the write below fails.
        PlayerProfile.getInstance().DataGlobalVersion++;


        FileStream file = null;
        if (!File.Exists(path))
        {
            file = File.Create(path);
            file.Close();
        }
        try
        {

            // FileMode.Create truncates any existing content, so the file holds only this
            // serialization.
            file = File.Open(path, FileMode.Create);
            BinaryWriter bw = new BinaryWriter(file);
            
            obj.SerializeBinary(bw);

            file.Close();
        }
        catch (Exception e)
        {
            //if some error occur here
            Debug.LogError("Could not Serialize the file since: " + e.Message + e.StackTrace + " Deleting the corrupt save file and resetting the values to default");
            // Errors are only logged and the handle closed; nothing is rethrown, so callers cannot
            // tell the save failed.
            file?.Close();


        }
    }


    public static JSONNode readJsonFile(string path)
    {

        // Returns null both for a missing file and, below, for any read or parse error.
        if (!File.Exists(path))
        {
            return null;
        }
        Debug.Log("File Exists " + Inventory.Instance);
        try
        {
            // The existence check above means OpenOrCreate opens the existing file here.
            using (Stream stream = File.Open(path, FileMode.OpenOrCreate))
            {

                BinaryReader reader = new BinaryReader(stream);

                return JSONNode.DeserializeBinary(reader);
            }
        }
        catch (Exception)
        {
            return null;
        }



    }



}
