using System;
using System.Collections;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The scenes, built in code as the engine would load them: each scene's objects and components, their
/// public fields wired as the scripts use them. Art is blank placeholders; UI leaves a script reads
/// (texts, images, buttons, animators, plain objects) that a builder does not wire itself are made by Fill.
/// </summary>
public static class Scenes
{
    public static void RegisterAll()
    {
        SceneManager.Register(SupermallConstants.StoryBoard_SCENE_NAME, 0, StoryBoard);
        SceneManager.Register(SupermallConstants.MAP_SCENE_NAME, 1, Map);
        SceneManager.Register(SupermallConstants.GAMEPLAY_SCENE_NAME, 2, () => Store(false));
        SceneManager.Register(SupermallConstants.GLASS_GAMEPLAY_SCENE_NAME, 3, () => Store(true));
        SceneManager.Register(SupermallConstants.FRIENDS_SCENE_NAME, 4, Friends);
    }

    // ---- helpers ----

    public static GameObject Go(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    public static GameObject Ui(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    /// <summary>Adds T to go and fills its unwired UI fields.</summary>
    public static T Add<T>(GameObject go) where T : Component
    {
        return Fill(go.AddComponent<T>());
    }

    /// <summary>A new object named after T carrying T (filled).</summary>
    public static T Make<T>(Transform parent = null, bool ui = false) where T : Component
    {
        return Add<T>(ui ? Ui(typeof(T).Name, parent) : Go(typeof(T).Name, parent));
    }

    /// <summary>A prefab (asset) carrying T: its scripts run only in the copies Instantiate makes.</summary>
    public static T Prefab<T>(Action<T> setup = null, bool ui = true) where T : Component
    {
        T c = null;
        EngineLoop.Prefab(() => { c = Make<T>(null, ui); setup?.Invoke(c); return c.gameObject; });
        return c;
    }

    static readonly Type[] leaves = { typeof(Text), typeof(Image), typeof(RawImage), typeof(Button), typeof(Animator), typeof(Canvas),
        typeof(ScrollRect), typeof(SpriteRenderer), typeof(AudioSource), typeof(GridLayoutGroup), typeof(RectTransform), typeof(Transform) };

    /// <summary>
    /// Gives every null public field of c that is an engine leaf (GameObject, Text, Image, Button, Animator,
    /// Transform, ...) a child object named after the field, and every null Sprite a placeholder.
    /// </summary>
    public static T Fill<T>(T c) where T : Component
    {
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (f.GetValue(c) is UnityEngine.Object o && o != null) continue;
            Type t = f.FieldType;
            if (t == typeof(Sprite)) f.SetValue(c, Sprite.Placeholder(f.Name));
            else if (t == typeof(GameObject)) f.SetValue(c, Ui(f.Name, c.transform));
            else if (Array.IndexOf(leaves, t) >= 0)
            {
                GameObject child = Ui(f.Name, c.transform);
                f.SetValue(c, t == typeof(Transform) || t == typeof(RectTransform) ? child.transform : child.AddComponent(t));
            }
        }
        return c;
    }

    /// <summary>An object carrying a Button whose click calls onClick.</summary>
    public static Button ButtonTo(string name, Transform parent, UnityEngine.Events.UnityAction onClick)
    {
        Button b = Ui(name, parent).AddComponent<Button>();
        b.onClick.AddListener(onClick);
        return b;
    }

    // ---- objects that live through every scene ----

    /// <summary>The kept objects (engine, scene loader, server calls, analytics, ads, sound), made once by whichever scene opens first.</summary>
    static void Persistent()
    {
        if (UnityEngine.Object.FindObjectOfType<GameEngine>() != null) return;
        GameObject keep = Go("DontDestroy");
        keep.tag = "DontDestroy";
        Add<DontDestroy>(keep);
        Add<GameEngine>(keep);
        Add<SceneLoader>(keep);
        Add<HttpRequestHandler>(keep);
        Add<AdsManager>(keep);
        Add<CustomAnalytics>(keep).httpreQuest = Prefab<AnalyticsRequest>(null, false);
        Make<LoadAllAssets>(keep.transform);
        Make<ProductColor>(keep.transform);
        Make<GameObjectPooling>(keep.transform);
        Make<GiftManager>(keep.transform);
        Make<TextManager>(keep.transform);
        Make<SoundManager>();
    }

    static Transform Canvas(string name = "Canvas")
    {
        return Add<Canvas>(Ui(name)).transform;
    }

    /// <summary>The loading screen (hero or girl, status text, progress bar).</summary>
    static LoadingGame Loading(Transform canvas)
    {
        LoadingGame l = Add<LoadingGame>(Ui("LoadingGame", canvas));
        l.parentBoundsSprite.rectTransform.sizeDelta = new Vector2(500, 40);
        return l;
    }

    // ---- scenes ----

    static void StoryBoard()
    {
        Persistent();
        Transform canvas = Canvas();
        LoadingGame loading = Loading(canvas);
        StoryHandler story = Go("StoryHandler", canvas).AddComponent<StoryHandler>();
        story.loadingScreen = loading.gameObject;
        story.connectionErrorPopUp = Ui("ConnectionErrorPopUp", canvas, false);
        story.forceUpdatePopUp = Add<ForceUpdatePopUp>(Ui("ForceUpdatePopUp", canvas, false)).gameObject;
        story.blockedPopUp = Add<BlockedUiPopup>(Ui("BlockedUiPopup", canvas, false)).gameObject;
        Fill(story);
        story.connectionErrorTitle.transform.SetParent(story.connectionErrorPopUp.transform, false);
        story.connectionErrorMessege.transform.SetParent(story.connectionErrorPopUp.transform, false);
        ButtonTo("Retry", story.connectionErrorPopUp.transform, story.RetryClicked);
        story.retryText.transform.SetParent(story.connectionErrorPopUp.transform, false);
    }

    /// <summary>A town map item: an iso object carrying the view, tagged as the tutorial finds it.</summary>
    static MapItemView MapItem(FACTORY_TYPE type, Decorative_type decorative = Decorative_type.NONE, Transform parent = null)
    {
        MapItemView v = Make<MapItemView>(parent);
        v.name = type.ToString();
        v.FactoryType = type;
        v.decorative_type = decorative;
        v.tag = type == FACTORY_TYPE.FARM ? SupermallConstants.TAG_Farm : type == FACTORY_TYPE.MARKET ? SupermallConstants.TAG_Market : "Untagged";
        v.gameObject.AddComponent<BoxCollider2D>();
        return v;
    }

    /// <summary>A HUD object whose parent carries an Animator (the build and social buttons).</summary>
    static GameObject AnimatedButton(string name, Transform parent)
    {
        GameObject holder = Ui(name + "Holder", parent);
        holder.AddComponent<Animator>();
        GameObject b = Ui(name, holder.transform);
        b.AddComponent<Animator>();
        return b;
    }

    static void Map()
    {
        Persistent();
        Go("IsoWorld").AddComponent<IsoTools.IsoWorld>();
        Transform canvas = Canvas();
        LoadingGame loading = Loading(canvas);
        UIManager ui = Make<UIManager>(canvas, true);
        MapEngine engine = Go("Map").AddComponent<MapEngine>();
        MapItemView market = MapItem(FACTORY_TYPE.MARKET, Decorative_type.NONE, engine.transform);
        engine.DefaultFactory = new[] { market };
        var factories = new System.Collections.Generic.List<MapEngine.FactoryObj>();
        foreach (FACTORY_TYPE t in Enum.GetValues(typeof(FACTORY_TYPE)))
        {
            if (t != FACTORY_TYPE.DECORATIVE) factories.Add(new MapEngine.FactoryObj { type = t, gameObject = Prefab<MapItemView>(v => { v.FactoryType = t; v.name = t.ToString(); }, false) });
        }
        foreach (Decorative_type d in Enum.GetValues(typeof(Decorative_type)))
        {
            if (d != Decorative_type.NONE) factories.Add(new MapEngine.FactoryObj { type = FACTORY_TYPE.DECORATIVE, decorativeType = d, gameObject = Prefab<MapItemView>(v => { v.FactoryType = FACTORY_TYPE.DECORATIVE; v.decorative_type = d; }, false) });
        }
        engine.Factories = factories.ToArray();
        engine.DefaultFactoryMap = new DefaultItemOnMap[0];
        engine.effect = Prefab<EffectHandler>(null, false);
        engine.puffEffect = Prefab<EffectHandler>(null, false);
        engine.uiEffect = Make<UIEffectHandler>(canvas, true);
        engine.uiEffect.gameObject.SetActive(false);
        engine.socialButtonObject = AnimatedButton("SocialButton", canvas);
        engine.FactoryIcon = AnimatedButton("FactoryIcon", canvas);
        engine.UIManagerObject = ui.gameObject;
        Fill(engine);

        Camera camera = Go("Main Camera").AddComponent<Camera>();
        camera.tag = "MainCamera";
        camera.orthographic = true;
        CameraController cc = camera.gameObject.AddComponent<CameraController>();
        cc.loadingGame = loading.gameObject;
        cc.superMarkert = market.gameObject;
        cc.map = engine.transform;
        cc.glassSupermall = MapItem(FACTORY_TYPE.GLASS_SUPERMALL, Decorative_type.NONE, engine.transform).gameObject;
        cc.waterObject = Go("Water");
        cc.waterAudioSrc = cc.waterObject.AddComponent<AudioSource>();
        Fill(cc);

        Make<MapAssets>().Crops = new Crops[0];
        Make<FtueManager>(canvas, true);
        Make<HudEffect>(canvas, true);
        Make<UpdateCoins>(canvas, true);
        Make<UpdateGems>(canvas, true);
        Make<UpdateXP>(canvas, true);
        Make<UpdateBarn>(canvas, true);
        Make<BirdsGenerator>().birdPrefab = Prefab<Transform>(null, false).gameObject;
        Make<ShowTimeUI>(canvas, true);
        Make<ShowInputUI>(canvas, true);
        Make<ProductInputDetails>(canvas, true);
        Make<ToastManager>(canvas, true);
        Make<DummyLoading>(canvas, true);
        Make<InGameConnectionErrorPopup>(canvas, true).connectionerrorCanvas.enabled = false;
        Make<InGamePushNotifierHandler>(canvas, true);
        Make<DealSeller>();
        Make<MallUpgrader>(canvas, true);
    }

    static void Store(bool glass)
    {
        Persistent();
    }

    static void Friends()
    {
        Persistent();
    }
}
