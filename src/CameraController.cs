/*
 * Drives the orthographic game camera over a bounded isometric map. It places the camera once
 * loading ends, flies it to map objects on request, and handles one-finger drag with release
 * inertia and two-finger pinch zoom. It also follows a menu item while that item is dragged and
 * sets the water ambience volume from the camera's distance to the water. Start subscribes
 * moveCameraToPostion to a static event and starts OnStartRoutine, which sets corutineStarted and
 * so lets Update run. A fly-to request sets movingObject and moveCamera, Update steps toward that
 * target each frame, and CameraMovingStopped then opens the follow-up UI or help.
 * CalculateCameraClamp turns the visible area into allowed camera-centre limits, so every change
 * of orthographicSize must be followed by a call to it before positions are clamped again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using IsoTools;
using UnityEngine;

/// <summary>
/// Many fields are static so that UI, help and map scripts can read or set camera state without a
/// reference. Only the instance subscribed in Start answers moveCameraToDest requests.
/// </summary>
public class CameraController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so Instance returns null to callers that run before this component wakes.
    /// </summary>
    private static CameraController instance;
    public GameObject glassSupermall;
    public GameObject loadingGame;
    public GameObject waterObject;
    public AudioSource waterAudioSrc;
    public static Camera mainCamera;
    public GameObject superMarkert;
    /// <summary>
    /// Map rectangle in world units. CalculateCameraClamp shrinks it by half the visible area so
    /// that the view edges, not only the camera centre, stay inside it.
    /// </summary>
    public static float MapMinX = -19.8f;
    public static float MapMaxX = 19.8f;
    public static float MapMaxY = 51f;
    public static float MapMinY = 11f;
    private float startTime, endTime;
    private Vector3 startPos, EndPos;
    private float speed, distance,z;
    public Transform map;
    private float velocity;
    private Vector3 tempMousePos;
    private Vector3 currentMousePos;
    private float lastUpdateTime;
    /// <summary>
    /// ClampMinX is stored with the opposite sign, and every clamp reads it as -ClampMinX. The Y
    /// limits and ClampMaxX are used as stored.
    /// </summary>
    private float CamMinX, CamMaxX, CamMinY, CamMaxY;
    private float ClampMinX, ClampMaxX, ClampMinY, ClampMaxY;
    private Vector3 prevMousePos;
    public static bool isDown, isMoving;
    private bool isCalculated = false;
    private float journeyLength;
    public Transform point;
    private Vector2 touchZeroPos;
    private Vector2 touchOnePos;
    /// <summary>
    /// Either 0 or maXadditionalZoom. It is set by pinch zoom and is added to MAX_CAMERA_SIZE in
    /// maxCameraSize, which caps the zoom-out during automatic moves.
    /// </summary>
    public static float additionalZoom = 0;
    public const float MAX_CAMERA_SIZE = 4.6f;
    public const float MIN_CAMERA_SIZE = 2.8f;
    public const float MAX_SPEED = 200;
    private float dis;
    float orthoZoomSpeed = 0.5f;
    public static bool Scrolling;
    public static bool Zoom;
    float defaultCamSize = 3;
    /// <summary>
    /// Holds the fly-to target while moveCamera is set. During manual input it holds the camera
    /// position from the previous 0.1 s sample, which the inertia stop check compares against.
    /// </summary>
    private Vector2 movingObject;
    private Vector2 startOffset;
    public static bool moveCamera;
    public static bool moveCameraTouchEnabled;
    /// <summary>
    /// Progress marker for automatic moves. moveCameraToPostion sets it to 0, and any value above 1
    /// makes the next Update end the move through CameraMovingStopped.
    /// </summary>
    private float transition;
    /// <summary>
    /// True when the current automatic move was started by the startup routine. CameraMovingStopped
    /// then runs its startup follow-up branch instead of completing a help step.
    /// </summary>
    private bool fromStart;

    private Vector3 hit_position = Vector3.zero;
    private Vector3 current_position = Vector3.zero;
    private Vector3 camera_position = Vector3.zero;
    private float drag = 10f;

    private float factor = 0.05f;
    private Vector2 velocityVector;
    private float friction = 0.5f;
    private float fpsConsidered = 0.5f;
    private float waterOffsetFromCamera;
    private int fingerId = -1;
    private Rect BoxRect = new Rect(0.0f, 0.0f, Screen.width, Screen.height);

    /// <summary>
    /// Update does nothing until OnStartRoutine has finished waiting for loading and sets this
    /// flag.
    /// </summary>
    private bool corutineStarted;
    private float panSpeed = 0.5f;
    public float maXadditionalZoom = 1;
    /// <summary>
    /// Recomputed in CalculateCameraClamp in proportion to orthographicSize, so fling speed shrinks
    /// when zoomed in.
    /// </summary>
    public float CURRENT_MAX_SPEED = 100;
    /// <summary>
    /// Set by callers before a fly-to. CameraMovingStopped fires its click once the camera arrives
    /// and then clears it.
    /// </summary>
    public static MapItemView clickedItemView;
    public static MapItemView itemToBuildAfterCameraMove;
    private bool isFirstTime = true;
    /// <summary>
    /// Keeps CameraMovingStopped from starting a second zoomInCam while one is running. zoomInCam
    /// clears it when it finishes.
    /// </summary>
    public bool calledZoom;
    private float AnimationDuration = 3f;
    private float CamerMoveAnimationDuration = 1.5f;
    /// <summary>
    /// Starts at 1 and is set to 3 by CameraMovingStopped, so automatic moves after the first one
    /// run three times faster.
    /// </summary>
    private float autoScrollSpeed = 1f;
    private float zoomspeed = 2f;

    public CameraController()
    {
    }

    public static CameraController Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// Static event raised by moveCameraToDest. Start adds moveCameraToPostion to it and OnDestroy
    /// removes it again.
    /// </summary>
    public static event Action<GameObject, bool> moveCameraAction;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        corutineStarted = false;
        // Cached once in Start. Every other method reads mainCamera rather than Camera.main.
        mainCamera = Camera.main;
        // Baseline distance to the water object. LateUpdate changes the volume only while the
        // camera is farther away than this.
        waterOffsetFromCamera = Vector3.Distance(transform.position, waterObject.transform.position);
        // Cleared here because Update returns early while any UI page is flagged active.
        UIManager.isUIActive = false;

        // On a first load the camera starts fully zoomed in and waits 1 s in OnStartRoutine.
        // Otherwise it jumps straight to the supermarket view at full zoom-out.
        if (FtueManager.isLoadingForTheFirstTime)
        {
            mainCamera.orthographicSize = MIN_CAMERA_SIZE;
            lastUpdateTime = Time.time;
            startOffset = transform.position;
            moveCameraAction += moveCameraToPostion;
            StartCoroutine(OnStartRoutine(1f));
        }
        else
        {
            var marketGameObject = superMarkert;
            // The view is centred 2.5 units above the supermarket's position. The same offset is
            // used for most fly-to targets.
            movingObject = marketGameObject.transform.position + new Vector3(0, 2.5f, 0);
            startOffset = transform.position;
            Singleton<FtueManager>.Instance.changeSupermarketrBg(false);
            moveCamera = false;
            fromStart = false;
            transform.position = movingObject;
            transition = 1.1f;
            mainCamera.orthographicSize = MAX_CAMERA_SIZE;
            CalculateCameraClamp();
            // Loading is forced to 100% and its screen hidden because this path jumps the camera
            // directly instead of animating it.
            LoadingGame.Instance.Percent = 100f;
            loadingGame.gameObject.SetActive(false);
            lastUpdateTime = Time.time;
            startOffset = transform.position;
            moveCameraAction += moveCameraToPostion;
            StartCoroutine(OnStartRoutine(0f));
        }
    }

    public void muteWaterAudio(bool mute)
    {
        // mute is set to the negation of the argument, so passing true keeps the source audible
        // and false silences it. OnStartRoutine passes SoundManager.MusicOn.
        waterAudioSrc.mute = !mute;
    }

    private IEnumerator OnStartRoutine(float time)
    {
        // Polls every 0.1 s until the loading screen reports completion, so none of the map
        // queries below run against an unloaded map.
        while (!LoadingGame.loadingComplete)
        {
            yield return new WaitForSeconds(0.1f);
        }

        Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.SAVE_STORAGE_DATA, null);
        // Cleared so that manual drag and pinch are not blocked once Update begins.
        moveCameraTouchEnabled = false;
        waterAudioSrc.Play();
        muteWaterAudio(SoundManager.MusicOn);
        loadingGame.gameObject.SetActive(false);
        if (time > 0f)
        {
            yield return new WaitForSeconds(time);
        }

        // From this point Update runs. The branches below only choose where the camera goes first
        // and which help to show.
        corutineStarted = true;
        var currentHelp = Singleton<FtueManager>.Instance.getCurrentHelp();
        Singleton<FtueManager>.Instance.changeSupermarketrBg(false);
        Singleton<FtueManager>.Instance.EnableNameUI();
        if (FtueManager.isLoadingForTheFirstTime)
        {
            if (currentHelp.actionObjectTag != null)
            {
                // Only click or no-action help steps need a target object. For farm steps a
                // specific farm instance is chosen instead of the first object carrying the tag.
                if (currentHelp.action == ACTION_TO_DO.CLICK_ON_OBJECT || currentHelp.action == ACTION_TO_DO.NONE)

                {
                    GameObject actionItem;
                    if (currentHelp.actionObjectTag.Equals(SupermallConstants.TAG_Farm))
                    {
                        // Collects every farm's GameObject so the state scans below can inspect
                        // each farm's MapItemView.
                        var items = MapEngine.Instance.getItemsOfType((int)FACTORY_TYPE.FARM).Values.ToArray();

                        var farmItems = new GameObject[items.Length];
                        for (int i = 0; i < items.Length; i++)
                        {
                            farmItems[i] = items[i].gameObject;
                        }

                        GameObject actionGameObject = null;
                        bool wasteShopNeedsToUpgrade = false;
                        for (int i = 0; i < farmItems.Length; i++)
                        {
                            GameObject item = farmItems[i];
                            if (item.GetComponent<MapItemView>().Item.State == BuildingState.NEEDS_UPGRADE)
                            {
                                wasteShopNeedsToUpgrade = true;
                                break;
                            }
                        }

                        // Picks a farm in this order. If any farm needs an upgrade and none can be
                        // built, the first NEEDS_UPGRADE farm is used. If any farm needs an
                        // upgrade and one can be built, the first CAN_BE_BUILD farm is used. If
                        // none needs an upgrade, the first BUILT farm is used. Example: [BUILT,
                        // NEEDS_UPGRADE, CAN_BE_BUILD] picks the third farm, while [BUILT,
                        // NEEDS_UPGRADE] picks the second.
                        if (wasteShopNeedsToUpgrade)
                        {
                            bool onlyWasteShopNeedsToUpgrade = true;
                            for (int i = 0; i < farmItems.Length; i++)
                            {
                                GameObject item = farmItems[i];

                                if (item.GetComponent<MapItemView>().Item.State == BuildingState.CAN_BE_BUILD)
                                {
                                    onlyWasteShopNeedsToUpgrade = false;
                                    break;
                                }
                            }

                            if (onlyWasteShopNeedsToUpgrade)
                            {

                                for (int i = 0; i < farmItems.Length; i++)
                                {
                                    GameObject item = farmItems[i];

                                    if (item.GetComponent<MapItemView>().Item.State == BuildingState.NEEDS_UPGRADE)
                                    {
                                        actionGameObject = item;
                                        break;
                                    }
                                }
                            }
                            else
                            {

                                for (int i = 0; i < farmItems.Length; i++)
                                {
                                    GameObject item = farmItems[i];

                                    if (item.GetComponent<MapItemView>().Item.State == BuildingState.CAN_BE_BUILD)
                                    {
                                        actionGameObject = item;
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {

                            for (int i = 0; i < farmItems.Length; i++)
                            {
                                GameObject item = farmItems[i];
                                if (item.GetComponent<MapItemView>().Item.State == BuildingState.BUILT)
                                {
                                    actionGameObject = item;
                                    break;
                                }
                            }
                        }

                        // If no farm matched the rule above, or there are no farms, the search
                        // falls back to the first object found with the step's tag.
                        if (actionGameObject != null)
                        {
                            actionItem = actionGameObject;
                        }
                        else
                        {
                            actionItem = GameObject.FindGameObjectWithTag(currentHelp.actionObjectTag);
                        }

                        if (actionItem != null)
                            actionItem.GetComponent<MapItemView>().highlighTheObject(true);
                    }
                    else
                    {
                        actionItem = GameObject.FindGameObjectWithTag(currentHelp.actionObjectTag);
                    }

                    // With no object to show, the help index steps back one and the routine
                    // restarts with no delay. The restart reads the earlier help step, and
                    // isLoadingForTheFirstTime is still true, so it takes this same branch again.
                    if (actionItem == null)
                    {
                        Singleton<FtueManager>.Instance.FTUE_INDEX--;
                        StartCoroutine(OnStartRoutine(0f));
                        yield break;
                    }
                    else
                    {
                        movingObject = actionItem.transform.position + new Vector3(0, 2.5f, 0);
                        startOffset = transform.position;
                        CalculateCameraClamp();
                        // moveCamera is set directly rather than through moveCameraToPostion, so
                        // transition, defaultCamSize and autoScrollSpeed keep their current
                        // values. fromStart sends the arrival to the startup branch of
                        // CameraMovingStopped.
                        moveCamera = true;
                        fromStart = true;
                        FtueManager.isLoadingForTheFirstTime = false;
                        Singleton<FtueManager>.Instance.showCurrentHelp();
                    }
                }
                else if (currentHelp.action == ACTION_TO_DO.COLLECT_FROM_SHOP)
                {
                    FtueManager.isLoadingForTheFirstTime = false;
                    Singleton<FtueManager>.Instance.showCurrentHelp();
                }
            }
            else
            {
                // A help step with no target tag is treated as help finished. The camera then
                // flies to the supermarket while daily rewards open, or to the lucky wheel if the
                // spin wheel is available and no help is showing, or otherwise to the supermarket.
                if (DayRewardsUiHandler.PhyscialDay != -1 && !DayRewardsUiHandler.alreadyShownDailyRewards)
                {
                    var marketGameObject = superMarkert;
                    movingObject = marketGameObject.transform.position + new Vector3(0, 2.5f, 0);
                    startOffset = transform.position;
                    CalculateCameraClamp();
                    moveCamera = true;
                    fromStart = true;
                    UIManager.ShowPage(UI_PAGES_ID.DailyRewards);
                }
                else if (Singleton<FtueManager>.Instance.AchivementHelpShown && Singleton<FtueManager>.Instance.isHelpComplete() && SpinWheelUIHandler.isSpinWheelAvaible() && Singleton<FtueManager>.Instance.CreateItemHelpShown && 
                    !isAnyHelpShowing())        
                {
                    // clickedItemView is set before the move, so CameraMovingStopped clicks the
                    // wheel when the camera arrives.
                    clickedItemView = (MapEngine.Instance.luckyWheelObject.GetComponent<MapItemView>());
                    moveCameraToDest(MapEngine.Instance.luckyWheelObject);
                    startOffset = transform.position;
                    mainCamera.orthographicSize = MAX_CAMERA_SIZE;
                    fromStart = true;
                    CalculateCameraClamp();
                }
                else
                {
                    var marketGameObject = superMarkert;
                    movingObject = marketGameObject.transform.position + new Vector3(0, 2.5f, 0);
                    startOffset = transform.position;
                    CalculateCameraClamp();
                    moveCamera = true;
                    fromStart = true;
                }

                // The storage save is sent only when the global version is not newer than the
                // profile's stored data version.
                if (HttpRequest.GlobalVersion <= PlayerProfile.getInstance().DataGlobalVersion)
                {
                    Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.SAVE_STORAGE_DATA, null);

                }

                FtueManager.isLoadingForTheFirstTime = false;
            }
        }
        else
        {
            
            if (currentHelp.actionObjectTag != null)
            {
                // Returning players get the same farm and tag selection as above. The camera then
                // jumps to the target with no animation, which is why moveCamera and fromStart are
                // false here.
                if (currentHelp.action == ACTION_TO_DO.CLICK_ON_OBJECT || currentHelp.action == ACTION_TO_DO.NONE)

                {
                    GameObject actionItem;
                    if (currentHelp.actionObjectTag.Equals(SupermallConstants.TAG_Farm))
                    {
                        var items = MapEngine.Instance.getItemsOfType((int)FACTORY_TYPE.FARM).Values.ToArray();

                        var farmItems = new GameObject[items.Length];
                        for (int i = 0; i < items.Length; i++)
                        {
                            farmItems[i] = items[i].gameObject;
                        }

                        GameObject actionGameObject = null;
                        bool wasteShopNeedsToUpgrade = false;
                        for (int i = 0; i < farmItems.Length; i++)
                        {
                            GameObject item = farmItems[i];
                            if (item.GetComponent<MapItemView>().Item.State == BuildingState.NEEDS_UPGRADE)
                            {
                                wasteShopNeedsToUpgrade = true;
                                break;
                            }
                        }

                        if (wasteShopNeedsToUpgrade)
                        {
                            bool onlyWasteShopNeedsToUpgrade = true;
                            for (int i = 0; i < farmItems.Length; i++)
                            {
                                GameObject item = farmItems[i];

                                if (item.GetComponent<MapItemView>().Item.State == BuildingState.CAN_BE_BUILD)
                                {
                                    onlyWasteShopNeedsToUpgrade = false;
                                    break;
                                }
                            }

                            if (onlyWasteShopNeedsToUpgrade)
                            {

                                for (int i = 0; i < farmItems.Length; i++)
                                {
                                    GameObject item = farmItems[i];

                                    if (item.GetComponent<MapItemView>().Item.State == BuildingState.NEEDS_UPGRADE)
                                    {
                                        actionGameObject = item;
                                        break;
                                    }
                                }
                            }
                            else
                            {

                                for (int i = 0; i < farmItems.Length; i++)
                                {
                                    GameObject item = farmItems[i];

                                    if (item.GetComponent<MapItemView>().Item.State == BuildingState.CAN_BE_BUILD)
                                    {
                                        actionGameObject = item;
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {

                            for (int i = 0; i < farmItems.Length; i++)
                            {
                                GameObject item = farmItems[i];
                                if (item.GetComponent<MapItemView>().Item.State == BuildingState.BUILT)
                                {
                                    actionGameObject = item;
                                    break;
                                }
                            }
                        }

                        if (actionGameObject != null)
                        {
                            actionItem = actionGameObject;
                        }
                        else
                        {
                            actionItem = GameObject.FindGameObjectWithTag(currentHelp.actionObjectTag);
                        }

                        if (actionItem != null)
                            actionItem.GetComponent<MapItemView>().highlighTheObject(true);
                    }
                    else
                    {
                        actionItem = GameObject.FindGameObjectWithTag(currentHelp.actionObjectTag);
                    }

                    // Falls back to the supermarket when no tagged object exists, so a returning
                    // player always gets a valid start view.
                    movingObject = (actionItem != null ? actionItem : superMarkert).transform.position + new Vector3(0, 2.5f, 0);
                    startOffset = transform.position;
                    moveCamera = false;
                    fromStart = false;
                    transform.position = movingObject;
                    // transition is above 1 but moveCamera is false, so no arrival is triggered.
                    // The next moveCameraToPostion resets transition to 0.
                    transition = 1.1f;
                    mainCamera.orthographicSize = MAX_CAMERA_SIZE;
                    CalculateCameraClamp();
                    Singleton<FtueManager>.Instance.showCurrentHelp();
                }
                else if (currentHelp.action == ACTION_TO_DO.COLLECT_FROM_SHOP)
                {
                    // A collect step is completed at once on reload, then the next help step is
                    // read to decide where the camera jumps.
                    FtueManager.callHelpActionDone();
                    currentHelp = Singleton<FtueManager>.Instance.getCurrentHelp();
                    if (currentHelp.actionObjectTag != null)
                    {
                        var taggedObject = GameObject.FindGameObjectWithTag(currentHelp.actionObjectTag);
                        movingObject = (taggedObject != null ? taggedObject : superMarkert).transform.position + new Vector3(0, 2.5f, 0);
                        startOffset = transform.position;
                        CalculateCameraClamp();
                        moveCamera = false;
                        fromStart = false;
                        transform.position = movingObject;
                        transition = 1.1f;
                        mainCamera.orthographicSize = MAX_CAMERA_SIZE;
                        Singleton<FtueManager>.Instance.showCurrentHelp();
                    }
                    else
                    {
                        
                        var marketGameObject = superMarkert;
                        movingObject = marketGameObject.transform.position + new Vector3(0, 2.5f, 0);
                        startOffset = transform.position;
                        moveCamera = false;
                        fromStart = false;
                        transform.position = movingObject;
                        transition = 1.1f;
                        mainCamera.orthographicSize = MAX_CAMERA_SIZE;
                        CalculateCameraClamp();
                    }
                }
            }
            else
            {

                var marketGameObject = superMarkert;
                movingObject = marketGameObject.transform.position + new Vector3(0, 2.5f, 0);
                startOffset = transform.position;
                moveCamera = false;
                fromStart = false;
                transform.position = movingObject;
                transition = 1.1f;
                mainCamera.orthographicSize = MAX_CAMERA_SIZE;
                CalculateCameraClamp();

                // After the jump to the supermarket, the camera flies on to the lucky wheel when
                // the same spin-wheel conditions hold. Otherwise the play button is enabled.
                if (Singleton<FtueManager>.Instance.AchivementHelpShown && Singleton<FtueManager>.Instance.isHelpComplete() && SpinWheelUIHandler.isSpinWheelAvaible() && Singleton<FtueManager>.Instance.CreateItemHelpShown &&
                                !isAnyHelpShowing())
                {
                    clickedItemView = (MapEngine.Instance.luckyWheelObject.GetComponent<MapItemView>());
                    moveCameraToDest(MapEngine.Instance.luckyWheelObject);
                }
                else
                {
                    UIManager.enablePlayButton(true);
                }
            }
        }

        // Isometric depth sorting runs now and again 2 s later in applySorting, after objects
        // placed during startup have settled.
        IsoWorld.Instance.SortIsoObjects();
        Singleton<MallUpgrader>.Instance.UpdateUi();
        MapEngine.Instance.startDavidHelp();
        DemandGenerationDetails.getInstance().checkAndStartManaDemandUnit();

        Debug.Log("start "+SellerManagement.getInstance());

        StartCoroutine(applySorting());
    }

    /// <summary>
    /// Returns true if any help flow is active: unfinished help steps, any of the listed static
    /// help flags, or the David popup shown after its help. Update's two-finger guard checks the
    /// same flags except the DemandGenerationDetails call.
    /// </summary>
    public bool isAnyHelpShowing()
    {
        if (!Singleton<FtueManager>.Instance.isHelpComplete()) return true;
        if (MapDemandGenerationUnit.isMapDemandHelpActive) return true;
        if (MapDemandGenerationUnit.isMikeHelpActive) return true;
        if (MapEngine.isCreateCreamFtueShow) return true;
        if (SellerManagement.isShowingSellerHelp) return true;
        if (MallUpgrader.isShowingHelp) return true;
        if (DemandGenerationDetails.getInstance().isGoingTostartGanaHelp()) return true;
        if (DavidPopupHandler.isActive && Singleton<FtueManager>.Instance.IsDavidHelpShown) return true;

        return false;
    }

    private IEnumerator applySorting()
    {
        yield return new WaitForSeconds(2);
        IsoWorld.Instance.SortIsoObjects();
    }




    /// <summary>
    /// Static entry point for other scripts. It does nothing when no controller instance has
    /// subscribed to moveCameraAction.
    /// </summary>
    public static void moveCameraToDest(GameObject objectToSend,bool supportMoveCameraOption = true)
    {
        if (moveCameraAction != null)
        {
            moveCameraAction(objectToSend, supportMoveCameraOption);
        }
    }

    /// <summary>
    /// Starts an animated move toward the target. The actual stepping happens in Update while
    /// moveCamera is true. When supportMoveCameraOption is false, manual input is blocked and no
    /// zoom is applied during the move.
    /// </summary>
    public void moveCameraToPostion(GameObject targetObject, bool supportMoveCameraOption = true)
    {

        // Converting to Vector2 drops z, so writing it back sets the target object's own z to 0.
        Vector2 roundedVector = targetObject.transform.position;
        targetObject.transform.position = roundedVector;
        
        moveCamera = true;
        moveCameraTouchEnabled = !supportMoveCameraOption;
        transition = 0f;
        // The current size is kept as the starting point for the zoom-out that Update interpolates
        // over the move.
        defaultCamSize = mainCamera.orthographicSize;
        // Resetting the 0.1 s sampler time stops it from firing on the first frame of the move.
        lastUpdateTime = Time.time;
        // Vertical framing offset by target kind: +1.5 for path nodes, the marketing character and
        // the mall upgrader; none for cow-shed helper and tiles; +2.5 for everything else.
        if (targetObject.CompareTag(SupermallConstants.TAG_PathNode) || targetObject.CompareTag(SupermallConstants.TAG_Marketing_Guy)
            || targetObject.CompareTag(SupermallConstants.TAG_MallUpgrader))
        {
            movingObject = (targetObject.transform.position + new Vector3(0, 1.5f, 0));
        }
        else if (targetObject.CompareTag(SupermallConstants.TAG_cowShedHelper) || targetObject.CompareTag(SupermallConstants.TAG_Tiles))
        {
            movingObject = (targetObject.transform.position);
        }
        else
        {
            movingObject = (targetObject.transform.position + new Vector3(0, 2.5f, 0));
        }

        // startOffset stores the starting point, so Update can measure what fraction of the trip
        // remains.
        startOffset = transform.position;

        // The target itself is not clamped here. Update moves it onto the clamp edge if the camera
        // reaches a boundary first.
        CalculateCameraClamp();
    }

    void OnDestroy()
    {
        moveCameraAction -= moveCameraToPostion;
    }

    void LateUpdate()
    {
        // LateUpdate returns early when waterAudioSrc is null. waterObject is still read here.
        if (waterAudioSrc == null)
        {
            return;
        }

        float waterDistance = Vector3.Distance(transform.position, waterObject.transform.position);
        if (waterDistance > waterOffsetFromCamera)
        {
            // Volume is 1 - (distance + baseline) / 15, limited to 0.1 to 0.7. Example with a
            // baseline of 3 and a distance of 5: 1 - 8/15 = 0.47. At or inside the baseline the
            // volume keeps its last value.
            waterDistance = waterDistance + waterOffsetFromCamera;
            var distFactor = waterDistance / 15f;
            waterAudioSrc.volume = 1f - distFactor;
            if (waterAudioSrc.volume < 0.1f)
            {
                waterAudioSrc.volume = 0.1f;
            }
            else if (waterAudioSrc.volume > 0.7f)
            {
                waterAudioSrc.volume = 0.7f;
            }
        }
    }

    public static MapItemView ItemToBuildAfterCameraMove
    {
        get { return itemToBuildAfterCameraMove; }
        set { itemToBuildAfterCameraMove = value; }
    }




    /// <summary>
    /// Shrinks orthographicSize by zoomspeed per second until it reaches 4.3 or below, or until a
    /// UI page opens. It then runs the pending seller, mall-upgrader and after-seller help actions
    /// once.
    /// </summary>
    private IEnumerator zoomInCam()
    {

        while (true)
        {
            if (mainCamera.orthographic)
            {
                // Example: at 2 units per second and a 0.016 s frame, the size falls about 0.032
                // per frame, so going from 4.6 to 4.3 takes about ten frames.
                mainCamera.orthographicSize -= zoomspeed * Time.deltaTime;
                mainCamera.orthographicSize = Mathf.Clamp(mainCamera.orthographicSize, MIN_CAMERA_SIZE, MAX_CAMERA_SIZE);
            }
            
            if (mainCamera.orthographicSize <= 4.3f || UIManager.isUIActive)
            {
                MapTransport.isFirstTime = false;
                if (SellerManagement.isShowingSellerHelp)
                {
                    UIManager.ShowPage(UI_PAGES_ID.SellerHelp);
                }
                if (MallUpgrader.isShowingHelp)
                {
                    // Converts the upgrader's world position to screen pixels via viewport space,
                    // so the unlock effect appears over the building.
                    Vector3 vPercent = mainCamera.WorldToViewportPoint(Singleton<MallUpgrader>.Instance.gameObject.transform.position);
                    vPercent = mainCamera.ViewportToScreenPoint(vPercent);
                    SoundManager.Play(SOUND.ITEM_READY);
                    MapEngine.Instance.showUIEffect(vPercent,Vector3.one,SupermallConstants.Ui_Effect_Unlock);
                    Singleton<MallUpgrader>.Instance.UpdateUi();
                    MallUpgrader.isShowingHelp = false;
                    moveCameraTouchEnabled = false;
                }


                if (SellerManagement.isShowingAfterSellerHelp)
                {
                    DealSeller.Instance.customOnMouseUpAsButton();
                    SellerManagement.isShowingAfterSellerHelp = false;
                }

                // The clamp is recomputed only at the end, because zooming in shrinks the view and
                // cannot push the camera out of bounds.
                CalculateCameraClamp();
                calledZoom = false;
                break;
            }
            else
            {
                yield return new WaitForSeconds(Time.deltaTime);
            }

         
        }
    }


    /// <summary>
    /// Grows the size at twice zoomspeed until it reaches 3.8 or above or a UI page opens. The
    /// clamp is recalculated each step because the visible area grows.
    /// </summary>
    public IEnumerator zoomOutCam()
    {
        while (true)
        {
            if (mainCamera.orthographic)
            {
                mainCamera.orthographicSize += zoomspeed * 2f * Time.deltaTime;
                mainCamera.orthographicSize = Mathf.Clamp(mainCamera.orthographicSize, MIN_CAMERA_SIZE, MAX_CAMERA_SIZE);
            }

            // The size is stepped before this test, so a call that starts at 4.0 still grows by 4
            // × deltaTime before it exits.
            if (mainCamera.orthographicSize >= 3.8f || UIManager.isUIActive)
            {
                CalculateCameraClamp();
                break;
            }
            else
            {
                CalculateCameraClamp();
                yield return new WaitForSeconds(Time.deltaTime);
            }


        }
    }



    /// <summary>
    /// Runs once when an automatic move arrives. It fires the pending item click, resets move
    /// state, completes or follows up the help step, and may start zoomInCam for some help flows.
    /// </summary>
    private void CameraMovingStopped()
    {
        // For a sale factory the click is replaced by the David popup only when David's help
        // hasn't been shown and XP equals ROADS_SIDE_SHOP_UNLOCK. Supermall and glass supermall
        // targets get no click.
        if (clickedItemView != null && clickedItemView.FactoryType == FACTORY_TYPE.SALE_FACTORY)
        {
            if (Singleton<FtueManager>.Instance.IsDavidHelpShown == true)
            {
                clickedItemView.CustomMouseUp();
            }
            else
            {
                if (XP.CurrentXP == FtueManager.ROADS_SIDE_SHOP_UNLOCK)
                {
                    UIManager.ShowPage(UI_PAGES_ID.DAVID_POPUP);
                }
                else
                {
                    clickedItemView.CustomMouseUp();
                }
            }
        }
        else if (clickedItemView != null && clickedItemView.FactoryType != FACTORY_TYPE.SUPERMALL
                                         && clickedItemView.FactoryType != FACTORY_TYPE.GLASS_SUPERMALL)
        {
            clickedItemView.CustomMouseUp();
        }

        if (clickedItemView == null)
        {
            UIManager.enablePlayButton();
        }

        clickedItemView = null;
        moveCameraTouchEnabled = false;
        // Every automatic move after the first uses three times the initial auto-scroll speed.
        autoScrollSpeed = 3f;
        moveCamera = false;
        Scrolling = false;
        bool showUi = true;
        Singleton<CharactorHelpUIHandler>.Instance.setPostion();
        // A move started by the startup routine does not complete a help step. Instead it runs the
        // startup follow-ups and may open the shop screen for a sale that was generated.
        if (!fromStart)
        {
            FtueManager.callHelpActionDone();
            Help currentHelp = Singleton<FtueManager>.Instance.getActualCurrentHelp();

            // At help index 11 the help is hidden shortly after arrival. From index 32 on, the
            // name UI is enabled.
            if (Singleton<FtueManager>.Instance.FTUE_INDEX == 11)
            {
                Singleton<FtueManager>.Instance.callDisableHelpAfterTime(.1f);
            }

            if (MapDemandGenerationUnit.isMikeHelpActive == true && showUi == true)
            {
                UIManager.ShowPage(UI_PAGES_ID.MIKE_POPUP);
            }
            
            if (Singleton<FtueManager>.Instance.FTUE_INDEX >= 32)
            {
                Singleton<FtueManager>.Instance.EnableNameUI();
            }
        }
        else
        {
            fromStart = false;
            DemandGenerationDetails.getInstance().checkAndStartManaDemandUnit();
            Singleton<MallUpgrader>.Instance.UpdateUi();
            Debug.Log("start " + SellerManagement.getInstance());
            if (MapDemandGenerationUnit.isMikeHelpActive == true && showUi == true)
            {
                UIManager.ShowPage(UI_PAGES_ID.MIKE_POPUP);
            }

            if (SellerManagement.generatedSale)
            {
                SellerManagement.generatedSale = false;
                if (!MapDemandGenerationUnit.isMikeHelpActive)
                {
                    ShopScreen.Instance.setData(0);
                    UIManager.ShowPage(UI_PAGES_ID.SHOP_SCREEN);
                }
            }

            showUi = false;
        }

        // A pending to-do build opens the plant factory on the decoratives tab for decorative
        // items and on the factories tab otherwise.
        if (ToDoHandler.itemToBuild != null)
        {
            if (ToDoHandler.itemToBuild.FactoryType == FACTORY_TYPE.DECORATIVE)
            {
                PlantFactoryUI.SelectedTab = TAB_SELECTED.DECORATIVES;
                UIManager.ShowPage(UI_PAGES_ID.PLANT_FACTORY);
            }
            else
            {
                PlantFactoryUI.SelectedTab = TAB_SELECTED.FACTORIES;
                UIManager.ShowPage(UI_PAGES_ID.PLANT_FACTORY);
            }
        }

        if (SellerManagement.isShowingAfterSellerHelp || MapDemandGenerationUnit.isMapDemandHelpActive || 
            SellerManagement.isShowingSellerHelp || MallUpgrader.isShowingHelp || MapTransport.isFirstTime)
        {
            // calledZoom ensures only one zoom-in coroutine is started until that coroutine clears
            // the flag.
            if (!calledZoom)
            {
                StartCoroutine(zoomInCam());
                calledZoom = true;
            }
        }
    }

    /// <summary>
    /// Uses the same limits as the clamps, but inclusively, so a camera resting exactly on an edge
    /// counts as out of bounds.
    /// </summary>
    private bool  checkWhetherCameraOutOFScreen()
    {
        if (transform.position.x <= -ClampMinX
            || transform.position.x >= ClampMaxX
            || transform.position.y <= ClampMinY
            || transform.position.y >= ClampMaxY)
        {
            return true;
        }
        return false;
    }

    private void  Update()
    {
        // Each early return here fixes a priority. Startup and scene loading come first, then open
        // UI, then automatic moves, then blocked input, then help-specific locks, and only after
        // those does manual input run.
        if (!corutineStarted || Singleton<SceneLoader>.Instance.LoadingScene)
        {
            return;
        }

        if (UIManager.isUIActive || ShowInputUI.enableDrag)
        {
            // Zeroing speed cancels any fling in progress, so the map doesn't drift under an open
            // page.
            speed = 0;
            return;
        }

        if (moveCamera)
        {
            var currentPosition = transform.position;
            float totalDistance = Vector2.Distance(movingObject, currentPosition);
            // Arrival is detected one frame after transition is set above 1. That frame ends the
            // move and recomputes the clamp for the final zoom.
            if (transition > 1f)
            {
                CameraMovingStopped();
                CalculateCameraClamp();
                return;
            }

            // The step grows with the remaining distance and is capped at 1 unit per frame.
            // Example: autoScrollSpeed 3, a 0.016 s frame and 10 units left gives 0.096 × 10 =
            // 0.96 units, so the move eases out as it nears the target.
            float step = Time.deltaTime * (autoScrollSpeed * 2) * totalDistance;
            if (step > 1)
            {
                step = 1;
            }

            currentPosition = (Vector2.MoveTowards(transform.position, movingObject, step));

            currentPosition.x = Mathf.Clamp(currentPosition.x, -ClampMinX, ClampMaxX);
            currentPosition.y = Mathf.Clamp(currentPosition.y, ClampMinY, ClampMaxY);
            currentPosition.z = transform.position.z;

            // distBwCurrent is measured after this frame's step. Under 0.4 units the move counts
            // as finished.
            float distBwOffset = Vector2.Distance(startOffset, movingObject);
            float distBwCurrent = Vector2.Distance(movingObject, currentPosition);
            if (distBwCurrent < 0.4f)
            {
                transition = 1.1f;
                return;
            }
            else
            {
                if (totalDistance != 0 && distBwOffset != 0 && mainCamera.orthographic && !moveCameraTouchEnabled)
                {
                    // The size grows from defaultCamSize toward maxCameraSize as the trip
                    // completes. Example: default 3, max 4.6, trip 10 units with 5 left gives 3 +
                    // 1.6 × 0.5 = 3.8.
                    mainCamera.orthographicSize = defaultCamSize + (maxCameraSize() - defaultCamSize) * (1 - totalDistance / distBwOffset);
                    mainCamera.orthographicSize = Mathf.Clamp(mainCamera.orthographicSize, MIN_CAMERA_SIZE, maxCameraSize());
                }
            }

            // Clamped again because the size change above does not alter the limits until
            // CalculateCameraClamp runs at the end of the frame.
            currentPosition.x = Mathf.Clamp(currentPosition.x, -ClampMinX, ClampMaxX);
            currentPosition.y = Mathf.Clamp(currentPosition.y, ClampMinY, ClampMaxY);
            currentPosition.z = transform.position.z;

            // When the camera lands on a clamp edge, the target is moved onto that edge. The
            // remaining distance can then fall below 0.4 and end the move instead of leaving the
            // camera pressed against the border.
            if (Mathf.Approximately(currentPosition.x, -ClampMinX))
            {
                movingObject.x = (-ClampMinX);
            }

            if (Mathf.Approximately(currentPosition.x, ClampMaxX))
            {
                movingObject.x = (ClampMaxX);
            }

            if (Mathf.Approximately(currentPosition.y, ClampMinY))
            {
                movingObject.y = (ClampMinY);
            }

            if (Mathf.Approximately(currentPosition.y, ClampMaxY))
            {
                movingObject.y = (ClampMaxY);
            }

            transform.position = currentPosition;

            CalculateCameraClamp();
            return;
        }
        // While a fly-to was started without move support, this flag stays true and blocks all
        // manual input until CameraMovingStopped clears it.
        if (moveCameraTouchEnabled)
        {
            return;
        }

        // The zoom flags are cleared one frame after all fingers lift, through CamZoomStop.
        if (Input.touchCount == 0)
        {
            if (calledZoom || Zoom)
            {
                StartCoroutine(CamZoomStop());
            }
        }

        // Dropping below two fingers makes the next pinch pick a new midpoint.
        if (Input.touchCount < 2)
        {
            isCalculated = false;
        }

        if (Input.touchCount == 2)
        {
            // Pinch zoom is disabled while any help flow runs.
            if (!Singleton<FtueManager>.Instance.isHelpComplete() || MapDemandGenerationUnit.isMapDemandHelpActive == true || MapDemandGenerationUnit.isMikeHelpActive == true ||
                MapEngine.isCreateCreamFtueShow == true || SellerManagement.isShowingSellerHelp == true || MallUpgrader.isShowingHelp == true || (DavidPopupHandler.isActive && Singleton<FtueManager>.Instance.IsDavidHelpShown == true))
            {
                return;
            }

            Zoom = true;
            isDown = false;
            Touch touchZero = Input.GetTouch(0);
            Touch touchOne = Input.GetTouch(1);

            // Both fingers beginning or ending together also resets the midpoint, so a fresh pinch
            // starts from where the fingers are now.
            if ((touchZero.phase == TouchPhase.Ended && touchOne.phase == TouchPhase.Ended) ||
                (touchZero.phase == TouchPhase.Began && touchOne.phase == TouchPhase.Began))
            {
                isCalculated = false;
            }

            // Finger positions are converted to world space, so the midpoint is a map location
            // that the camera can drift toward.
            touchZeroPos = mainCamera.ScreenToWorldPoint(touchZero.position);
            touchOnePos = mainCamera.ScreenToWorldPoint(touchOne.position);
            Vector2 mid = new Vector2((touchZeroPos.x + touchOnePos.x) / 2f, (touchZeroPos.y + touchOnePos.y) / 2f);

            // The midpoint, distance and start time are captured once per pinch. They stay fixed
            // while the fingers keep moving.
            if (isCalculated == false)
            {
                point.position = mid;
                journeyLength = Vector2.Distance(transform.position, point.position);
                startTime = Time.time;
            }

            isCalculated = true;
            if (touchZero.phase == TouchPhase.Moved || touchOne.phase == TouchPhase.Moved)
            {
                // Drifts the camera toward the pinch midpoint only while the size is strictly
                // between MIN_CAMERA_SIZE and 6. The Lerp fraction grows with elapsed time ×
                // panSpeed ÷ initial distance.
                if (mainCamera.orthographicSize > MIN_CAMERA_SIZE && mainCamera.orthographicSize < 6)
                {
                    float distCovered = (Time.time - startTime) * panSpeed;
                    float fracJourney = distCovered / journeyLength;
                    transform.position = Vector3.Lerp(transform.position, point.position, fracJourney);
                }
            }

            Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
            Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;
            float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
            float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;
            // Positive when the fingers moved closer since last frame. Example: 400 px apart
            // before and 380 px now gives +20, which enlarges the size and zooms out.
            float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;
            if (mainCamera.orthographic)
            {
                // Example: +20 × 0.5 × 0.016 s adds 0.16 to the size. The upper limit lets the
                // size exceed MAX_CAMERA_SIZE by maXadditionalZoom.
                mainCamera.orthographicSize += deltaMagnitudeDiff * orthoZoomSpeed * Time.deltaTime;
                mainCamera.orthographicSize = Mathf.Clamp(mainCamera.orthographicSize, MIN_CAMERA_SIZE, MAX_CAMERA_SIZE + maXadditionalZoom);
                // Once the pinch goes beyond MAX_CAMERA_SIZE, the extra room is kept in
                // additionalZoom so that automatic moves may zoom out that far too.
                if (mainCamera.orthographicSize > MAX_CAMERA_SIZE)
                {
                    additionalZoom = maXadditionalZoom;
                }
                else
                {
                    additionalZoom = 0;
                }
            }
        }

        // This holds exactly when isCreateCreamFtueShow is set, because the second operand also
        // requires that flag.
        if (MapEngine.isCreateCreamFtueShow || (Singleton<FtueManager>.Instance.CreateItemHelpShown && MapEngine.isCreateCreamFtueShow && 
                                                ToDoHandler.getInstance().Contains((int)PRODUCT_IDS.CREAM, TaskType.Create_Product) && ShowInputUI.Instance.isActive()))
        {
            return;
        }

        if (!Singleton<FtueManager>.Instance.isHelpComplete())
        {

            // Because && binds tighter than ||, this returns when a menu item exists, isn't being
            // dragged and the step isn't CREATE_FACTORY. It also returns when no menu item exists
            // and either the step isn't CREATE_FACTORY or the help panel is active.
            if (MapEngine.Instance.menuItem != null && !MapEngine.isDragging && Singleton<FtueManager>.Instance.getActualCurrentHelp().action != ACTION_TO_DO.CREATE_FACTORY
                || (Singleton<FtueManager>.Instance.getActualCurrentHelp().action != ACTION_TO_DO.CREATE_FACTORY
                    || Singleton<FtueManager>.Instance.getActualCurrentHelp().action == ACTION_TO_DO.CREATE_FACTORY && Singleton<CharactorHelpUIHandler>.Instance.isActiveAndEnabled)
                && MapEngine.Instance.menuItem == null)
            {
                return;
            }
            if (MapEngine.Instance.menuItem != null && !MapEngine.Instance.dragMenuItem && Singleton<FtueManager>.Instance.getActualCurrentHelp().action == ACTION_TO_DO.CREATE_FACTORY)
            {
                return;
            }
        }
        if (MapDemandGenerationUnit.isMapDemandHelpActive)
        {
            isMoving = false;
            return;
        }

        // A two-finger frame ends after the pinch handling above. The clamp is refreshed because
        // the size may have changed.
        if (Input.touchCount == 2)
        {
            isMoving = false;
            CalculateCameraClamp();
            return;
        }

        // With three or more touches, or while a menu item is dragged, single-pointer dragging is
        // skipped.
        if (Input.touchCount > 1 || MapEngine.Instance.dragMenuItem)
        {
            if (MapEngine.Instance.dragMenuItem
                && MapEngine.Instance.menuItem != null)
            {
                // The camera follows the dragged item using the same 2.5-unit vertical offset as
                // fly-to targets.
                var finalPosition = new Vector3(MapEngine.Instance.menuItem.transform.position.x, (MapEngine.Instance.menuItem.transform.position.y + 2.5f), 0.0f);
                float distanceToItem = Vector2.Distance(transform.position, finalPosition);
                float followDistance = 0f;
                // After the help is finished the item may go 5 units from centre before the camera
                // follows. During help the camera follows past 1 unit.
                if (Singleton<FtueManager>.Instance.isHelpComplete() && Singleton<FtueManager>.Instance.CreateItemHelpShown)
                {
                    followDistance = 5f;
                }
                else
                {
                    followDistance = 1f;
                }
                if (distanceToItem > followDistance)
                {
                    Vector2 directionVector = finalPosition - transform.position;
                    // factor is reset to 0.7 every frame, so the follow speed is distance × 2 ×
                    // 0.7 per second. Example: 8 units away gives 11.2 units per second, which
                    // slows as the camera catches up.
                    factor = 0.7f;
                    speed = distanceToItem*2;
                    transform.Translate(directionVector.normalized * speed * factor * Time.deltaTime);
                    if (factor > 0f)
                    {
                        factor = factor - ((speed * 0.001f) / CURRENT_MAX_SPEED);
                    }
                    else
                    {                       
                        StartCoroutine(CamScrollingStop());
                        factor = 0f;
                        isMoving = false;
                    }
                }
                if (transform.position.x < -ClampMinX
                    || transform.position.x > ClampMaxX
                    || transform.position.y < ClampMinY
                    || transform.position.y > ClampMaxY)
                {
                    speed = 0;
                }
                // This assigns a Vector2, so the camera's z becomes 0 while following a dragged
                // item.
                transform.position = new Vector2(Mathf.Clamp(transform.position.x, -ClampMinX, ClampMaxX),
                    Mathf.Clamp(transform.position.y, ClampMinY, ClampMaxY));
            }

            return;
        }

        if (Input.GetMouseButton(0))
        {
            current_position = Input.mousePosition;
        }

        // Press start: records the screen point, the time and the map position. It also sets a low
        // fling factor of 0.08 and makes the current position the sampler reference.
        if (Input.GetMouseButtonDown(0))
        {
            startTime = Time.time;
            startPos = Input.mousePosition;
            factor = 0.08f;
            hit_position = Input.mousePosition;
            prevMousePos = Input.mousePosition;
            camera_position = map.position;
            isDown = true;
            movingObject = transform.position;
        }

        // Both screen points get the same z, so their world-space difference depends only on the
        // screen offset of the drag.
        current_position.z = hit_position.z = camera_position.y;
        Vector3 direction = mainCamera.ScreenToWorldPoint(current_position) - mainCamera.ScreenToWorldPoint(hit_position);
        // Negated so the map moves with the finger, which is opposite to the pointer's screen
        // motion.
        direction = direction * -1;
        // Release decides the fling. speed starts at MAX_SPEED, capped by CURRENT_MAX_SPEED. It is
        // zeroed for slow swipes and when the pointer moved under 5 px since the last 0.1 s
        // sample.
        if (Input.GetMouseButtonUp(0))
        {
            endTime = Time.time - startTime;
            EndPos = Input.mousePosition;
            if (isMoving)
            {
                distance += 5;
            }
            else
            {
                distance = 5;
            }
            speed = MAX_SPEED;
            // A press longer than 0.2 s gets no fling, because isMoving is cleared.
            if (endTime > 0.2f)
            {
                isMoving = false;
                lastUpdateTime = Time.time;
            }

            // This holds whenever velocity is 50 or less. With mouse input alone velocity keeps
            // its last touch value, which is 0 at first, so a mouse release gives no fling.
            if ((velocity <= 50 && distance > 300) || velocity <= 50)
            {
                speed = 0;
            }

            if (speed > CURRENT_MAX_SPEED)
            {
                speed = CURRENT_MAX_SPEED;
            }

            dis = Vector2.Distance(prevMousePos, Input.mousePosition);
            if (prevMousePos == Input.mousePosition || dis < 5f)
            {
                speed = 0;
            }

            isDown = false;
        }

        // Every 0.1 s the pointer and camera positions are sampled. A camera that moved under 0.2
        // units since the previous sample ends the fling and the scrolling flag.
        if (lastUpdateTime + 0.1f < Time.time)
        {
            lastUpdateTime = Time.time;
            prevMousePos = Input.mousePosition;
            if (Vector2.Distance(transform.position, movingObject) < 0.2f)
            {
                StartCoroutine(CamScrollingStop());
                isMoving = false;
            }
            else if (moveCamera == false)
            {
            }

            movingObject = transform.position;
        }

        if (Input.GetMouseButton(0) && isDown == true)
        {
            float dragDistance = Vector3.Distance(startPos, Input.mousePosition);

            // Drags shorter than 20 px count as taps and leave isMoving false, so item clicks
            // aren't turned into pans.
            if (dragDistance > 20)
            {
                Vector2 newPos = camera_position + direction;
                map.position = newPos;
                if (Input.touchCount > 0)
                {
                    Touch touch = Input.GetTouch(0);
                    // Finger speed in pixels per second, taken from the first touch's last
                    // movement.
                    velocity = (touch.deltaPosition / touch.deltaTime).magnitude;
                }
                isMoving = true;
                MapEngine.Instance.disableINputAndTimeUi();
            }
            else
            {
                isMoving = false;
            }
        }
        else
        {
            if (isMoving == true)
            {
                // Inertia after release. Example at size 4.6: speed 200 × factor 0.08 × 0.016 s
                // moves about 0.26 units, and speed then drops 10% each frame.
                transform.Translate(direction.normalized * speed * factor * Time.deltaTime);

                if (speed > 0)
                {
                    speed = speed - (speed * 0.1f);
                }
                else
                {               
                    StartCoroutine(CamScrollingStop());
                    factor = 0f;
                    isMoving = false;
                }
            }
        }

        // Reaching any clamp edge kills the remaining fling speed, so the camera does not keep
        // pushing into the border.
        if (transform.position.x < -ClampMinX
            || transform.position.x > ClampMaxX
            || transform.position.y < ClampMinY
            || transform.position.y > ClampMaxY)
        {
            speed = 0;
        }

        transform.position = new Vector3(Mathf.Clamp(transform.position.x, -ClampMinX, ClampMaxX),
            Mathf.Clamp(transform.position.y, ClampMinY, ClampMaxY), transform.position.z);
    }

    void OnDrawGizmos()
    {
    }

    /// <summary>
    /// Example: with additionalZoom at 1, automatic moves may zoom out to 5.6 instead of 4.6.
    /// </summary>
    public float maxCameraSize()
    {
        return additionalZoom + MAX_CAMERA_SIZE;
    }

    /// <summary>
    /// Clears the flag one frame later, so other scripts still see Scrolling set for the rest of
    /// the current frame.
    /// </summary>
    IEnumerator CamScrollingStop()
    {
        yield return null;
        Scrolling = false;
    }

    IEnumerator CamZoomStop()
    {

        yield return null;
        calledZoom = false;
        Zoom = false;
    }

    /// <summary>
    /// Converts the visible area into limits for the camera centre. Example at size 4.6 on a 16:9
    /// screen: the half extents are 8.18 × 4.6, so x runs from -11.62 to 11.62 and y from 15.6 to
    /// 46.4.
    /// </summary>
    private void CalculateCameraClamp()
    {
        Bounds bounds = OrthographicBounds(mainCamera, Vector3.zero);
        CamMinX = bounds.min.x;
        CamMaxX = bounds.max.x;
        CamMinY = bounds.min.y;
        CamMaxY = bounds.max.y;
        ClampMinY = MapMinY - CamMinY;
        ClampMaxY = MapMaxY - CamMaxY;
        ClampMinX = CamMinX-MapMinX;
        ClampMaxX = MapMaxX - CamMaxX;

        // The camera is clamped immediately, so a zoom-out near an edge pulls it back inside the
        // map at once.
        transform.position = new Vector3(Mathf.Clamp(transform.position.x, -ClampMinX, ClampMaxX), Mathf.Clamp(transform.position.y, ClampMinY, ClampMaxY), transform.position.z);
        // Example: at size 2.8 the fling cap is 200 × 2.8 / 4.6 ≈ 121.7.
        CURRENT_MAX_SPEED = (MAX_SPEED * mainCamera.orthographicSize) / MAX_CAMERA_SIZE;
    }

    /// <summary>
    /// The box is centred on pos, with height twice the orthographic size and width scaled by the
    /// screen aspect. Example: size 3 on 1920 × 1080 gives 10.67 × 6.
    /// </summary>
    public Bounds OrthographicBounds(Camera camera, Vector3 pos)
    {
        float screenAspect = (float)Screen.width / (float)Screen.height;
        float cameraHeight = camera.orthographicSize * 2;
        return new Bounds(
            pos,
            new Vector3(cameraHeight * screenAspect, cameraHeight, 0));
    }
}
