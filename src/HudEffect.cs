/*
 * Plays the reward animations on the game's HUD: a coin, gem, XP, barn or build-menu icon with a
 * "+value" label is created at a point and flown along an arc to that type's HUD target. Effect
 * starts addEffect, which builds the clone and its EffectDetails and, after a per-type delay in
 * Wait, adds it to effectList. Update then moves every listed effect each frame. On arrival it
 * triggers the target's Zoom animation, refreshes the matching counter, and destroys the clone.
 * The BARN type also keeps the shared ShowInputUI.cropsCount, raising it on start and lowering it
 * on arrival.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Assets.SimpleLocalization;

public class HudEffect : MonoBehaviour
{
    /// <summary>
    /// Per-type HUD targets; Update reads their live positions each frame, so moving a target moves
    /// the end of the arc.
    /// </summary>
    public Transform XpDestination, CoinsDestination, GemsDestination,BarnDestination,buildMenuDestination;
    public Animator AnimCoin, AnimGems, AnimXp,AnimBarn,buildMenu;
    public Transform HudEffectObj;
    private Transform parent;
    public bool WithCamera;
    public static HudEffect Insatnce;
    /// <summary>
    /// Peak offset of the arc at the midpoint between start and target x, in the same units as the
    /// positions.
    /// </summary>
    public float arcHeight = -50f;
    /// <summary>
    /// Used as a divisor of elapsed time in Update, so a larger value gives a slower approach;
    /// EffectCurve uses it instead as units per second.
    /// </summary>
    public float speed = 300f;
    private Vector3 startPos;
    /// <summary>
    /// An effect counts as arrived once it is within this distance of its target.
    /// </summary>
    public float destroyDis;
    /// <summary>
    /// Effects that are flying now; an entry joins only after its Wait delay and leaves when it
    /// arrives.
    /// </summary>
    private List<EffectDetails> effectList;
    private float waitTime;
    void Start () {
        Insatnce = this;
        parent = transform;
        effectList = new List<EffectDetails>();
	}

    /// <summary>
    /// Counts only entries already in effectList, so it returns true when two or more effects of
    /// this type are in flight; effects still inside their Wait delay are not counted.
    /// </summary>
    public bool hasOtherEffects(EFFECT_TYPE type) {
        int count = 0;
        for(int i = 0; i < effectList.Count; i++) {
            EffectDetails ed = effectList[i];
            if(ed.type == type) {
                count++;
            }
        }

        if(count > 1)
            return true;

        return false;
    }

    /// <summary>
    /// Builds one effect and hands it to Wait; the coroutine yields once and then ends, while the
    /// delay runs in its own coroutine.
    /// </summary>
    IEnumerator addEffect(Vector3 position,EFFECT_TYPE type,string val,Sprite sp = null, bool withCamera = false) {
        Sprite icon = null;
        Transform destination = null;

        Transform clone = GameObject.Instantiate(HudEffectObj);
        clone.parent = parent;
        // Kept in the shared field, so the last call decides the mode that EffectCurve checks.
        WithCamera = withCamera;
        EffectDetails details = new EffectDetails();
        clone.localScale = Vector3.one;
        // With the camera option, position is a world point and is turned into a screen point for
        // the HUD; the map scene uses its own camera and other scenes use Camera.main.
        if (WithCamera)
        {
            Vector3 posi = Vector3.zero;
            if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME))
            {
                posi = CameraController.mainCamera.WorldToScreenPoint(position);
            }
            else
            {
                posi = Camera.main.WorldToScreenPoint(position);
            }

            // z is set to 0 so the HUD clone sits on the canvas plane; Update reuses this z for
            // every later step.
            posi.z = 0;
            clone.position = posi;
            
            details.position = posi;

        }
        else
        {
            position.z = 0;
            clone.position = position;
            details.position = position;
        }



        switch (type){
            case EFFECT_TYPE.BUILD_MENU:
                icon = sp;
                waitTime = 0f;
                destination = buildMenuDestination;
                details.destination = buildMenuDestination;
                break;

            case EFFECT_TYPE.COINS:
                icon = LoadAllAssets.Coins;
                waitTime = 0f;
                destination = CoinsDestination;
                details.destination = CoinsDestination;
  
                break;

            case EFFECT_TYPE.GEMS:
                waitTime = 0f;
                icon = LoadAllAssets.Gems;
                destination = GemsDestination;
                details.destination = GemsDestination;
                break;

            case EFFECT_TYPE.XP:
                waitTime = 0f;
                icon = LoadAllAssets.XP;
                destination = XpDestination;
                details.destination = XpDestination;
                break;

            // cropsCount counts barn icons in flight; state 1 starts the barn's animation, and
            // Update sets state 0 again once the count drops to zero.
            case EFFECT_TYPE.BARN:
                if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME))
                {
                    ShowInputUI.cropsCount++;
                    ShowInputUI.Instance.BarnEffect.SetInteger(SupermallConstants.State, 1);
                }
                else {
                    ShowInputUI.cropsCount++;
                    AnimBarn.SetInteger(SupermallConstants.State, 1);
                }
                waitTime = 0f;
                icon = sp;
                destination = BarnDestination;
                details.destination = BarnDestination;
                // The earlier 0 is overwritten, so barn icons sit at their start point, at double
                // scale, for 0.7 s before they begin to fly.
                waitTime = 0.7f;

                clone.localScale = Vector3.one * 2;
                break;

            // An unlisted type still creates a clone, but with a null icon and no destination.
            default:
                Debug.Log("Not implemented");
                break;
        }


        // The prefab must have the icon Image as child 0 and the label Text as child 1.
        clone.GetChild(0).GetComponent<Image>().sprite = icon;
        clone.GetChild(1).GetComponent<Text>().text = Util.AppendString(new string[] { "+", val });
        // Only build-menu labels use the localised font; resource amounts use the English font.
        if (type == EFFECT_TYPE.BUILD_MENU)
        {
            clone.GetChild(1).GetComponent<Text>().font = Localise.getFont();
        }
        else
        {
            clone.GetChild(1).GetComponent<Text>().font = Localise.getEnglishFont();
        }

        startPos = clone.transform.position;

        details.transform = clone;
        details.type = type;
        details.startPos = clone.transform.position;
        details.sp = icon;
        details.val = Util.AppendString(new string[] { "+", val });



        // waitTime is passed by value here, so a later call that changes the field does not affect
        // this delay.
        StartCoroutine(Wait(waitTime, details));
        yield return null;
    }

    /// <summary>
    /// XP popups take a pooled XPEffect object rather than a new clone; the value is set and
    /// applied before the object is activated and placed.
    /// </summary>
    IEnumerator addXpEffectCorutine(Vector3 postion,int xp) {
        XPEffect effect = GameObjectPooling.Instance.getEffectsObject();
        effect.setXp = xp;
        effect.setData();
        effect.gameObject.SetActive(true);
        effect.transform.position = postion;
        yield return null;
    }

    public void addXpEffect(Vector3 postion,int xp) {
        StartCoroutine(addXpEffectCorutine(postion, xp));
    }

    public void Effect(Vector3 position, EFFECT_TYPE type, string val, Sprite sp=null, bool withCamera = false)
    {
        // Lets the method return without starting a coroutine when the component's object has been
        // destroyed.
        if (gameObject!=null) {
            StartCoroutine(addEffect(position,type,val,sp,withCamera));
        }
    }
    

    IEnumerator Wait(float time, EffectDetails details) {
        yield return new WaitForSeconds(time);
        effectList.Add(details);
    }

    /// <summary>
    /// Moves each listed effect one step: x closes on the target, and y is the straight-line height
    /// plus the parabolic arc.
    /// </summary>
    private void Update() {        
        if (effectList!=null&& effectList.Count > 0) {
            for (int i = 0; i<effectList.Count; i++) {
                float x0 = effectList[i].startPos.x;
                Vector3 targetPos = effectList[i].destination.position;
                float x1 = targetPos.x;
                float dist = x1 - x0;

                // Each frame x covers the fraction elapsedTime/speed of the gap that remains,
                // measured from the current x and not from the start. With speed 300, after 3 s
                // each frame closes 1% of what is left, so the approach speeds up over time until
                // destroyDis ends it.
                float nextX = Mathf.Lerp(effectList[i].transform.position.x, x1, (effectList[i].elapsedTime / speed));
                effectList[i].elapsedTime += Time.deltaTime;



                // baseY follows the straight line start to target; arc is a parabola that is zero
                // at both ends and equals arcHeight at the midpoint. Example: x0=0, x1=100,
                // nextX=50 gives 50*-50/-2500 = 1, so arc = arcHeight.
                // If start and target share an x, dist is zero: the icon goes straight to the target.
                float baseY = Mathf.Lerp(effectList[i].startPos.y, targetPos.y, dist == 0 ? 1f : (nextX - x0) / dist);
                float arc = dist == 0 ? 0f : arcHeight * (nextX - x0) * (nextX - x1) / (-0.25f * dist * dist);
                Vector3 nextPos = new Vector3(nextX, baseY + arc, effectList[i].position.z);

                effectList[i].transform.position = nextPos;

                // Arrival handling: the target's Zoom trigger plays and the matching counter
                // display is refreshed. The XP case also calls XP.Instance.UpgradeXP, but only in
                // the map scene.
                if (nextPos == targetPos || Vector3.Distance(effectList[i].transform.position, targetPos) <= destroyDis)
                {
                    GameObject gm = effectList[i].transform.gameObject;
                    switch (effectList[i].type)
                    {
                        case EFFECT_TYPE.BUILD_MENU:
                            buildMenu.SetTrigger(SupermallConstants.Zoom);
                            break;
                        case EFFECT_TYPE.COINS:
                            AnimCoin.SetTrigger(SupermallConstants.Zoom);
                            UpdateCoins.SetCoins();
                            break;

                        case EFFECT_TYPE.GEMS:
                            AnimGems.SetTrigger(SupermallConstants.Zoom);
                            UpdateGems.SetGems();
                            break;

                        case EFFECT_TYPE.XP:
                            AnimXp.SetTrigger(SupermallConstants.Zoom);
                            UpdateXP.SetXp();

                            if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME))
                            {
                                XP.Instance.UpgradeXP();
                            }
                            break;

                        case EFFECT_TYPE.BARN:
                            AnimBarn.SetTrigger(SupermallConstants.Zoom);
                            ShowInputUI.cropsCount--;
                            UpdateBarn.SetBarnCount();

                            // The barn animation is reset only after the last barn icon in flight
                            // lands, so overlapping harvests keep it playing.
                            if (ShowInputUI.cropsCount <= 0)
                            {
                                if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME))
                                {
                                    ShowInputUI.Instance.BarnEffect.SetInteger(SupermallConstants.State, 0);
                                }
                                else
                                {
                                    AnimBarn.SetInteger(SupermallConstants.State, 0);
                                }
                            }

                            SoundManager.Play(SOUND.HUD_BARN);
                            break;
                        default:
                            Debug.Log("Not implemented");
                            break;
                    }
                    effectList.Remove(effectList[i]);
                    Destroy(gm);
                }
            }
        } else {
            // The list is created again if it is null, so a later Wait can still add to it.
            if (effectList==null) {
                effectList = new List<EffectDetails>();
            }
        }
        
    }

    /// <summary>
    /// An arc mover in a single coroutine: it waits 0.5 s, then moves x at speed units per second
    /// using the shared startPos field. It stops exactly on the target in camera mode, or within 90
    /// units otherwise, then runs the arrival actions and destroys the clone.
    /// </summary>
    IEnumerator EffectCurve(Transform clone, Transform targetPos,EFFECT_TYPE type)
    {
        yield return new WaitForSeconds(0.5f);


        while (true)
        {
            float x0 = startPos.x;
            float x1 = targetPos.position.x;
            float dist = x1 - x0;

            float nextX = Mathf.MoveTowards(clone.position.x, x1, speed * Time.deltaTime);
            float baseY = Mathf.Lerp(startPos.y, targetPos.position.y, dist == 0 ? 1f : (nextX - x0) / dist);
            float arc = dist == 0 ? 0f : arcHeight * (nextX - x0) * (nextX - x1) / (-0.25f * dist * dist);
            Vector3 nextPos = new Vector3(nextX, baseY + arc, 0);

            clone.position = nextPos;

            if (WithCamera)
            {
                if (clone.position == targetPos.position)
                {
                    break;
                }
            }
            else {
                if (Vector3.Distance(clone.position, targetPos.position) <= 90)
                {
                    break;
                }
            }

            yield return null;
        }

        switch (type)
        {
            case EFFECT_TYPE.BUILD_MENU:
                break;
            case EFFECT_TYPE.COINS:
                AnimCoin.SetTrigger(SupermallConstants.Zoom);
                UpdateCoins.SetCoins();
                break;

            case EFFECT_TYPE.GEMS:
                AnimGems.SetTrigger(SupermallConstants.Zoom);
                UpdateGems.SetGems();
                break;

            case EFFECT_TYPE.XP:
                AnimXp.SetTrigger(SupermallConstants.Zoom);
                UpdateXP.SetXp();
                break;

            case EFFECT_TYPE.BARN:
                AnimBarn.SetTrigger(SupermallConstants.Zoom);
                UpdateBarn.SetBarnCount();
                break;

            default:
                Debug.Log("Not implemented");
                break;
        }

        

        Destroy(clone.gameObject);

    }

    /// <summary>
    /// Per-effect state read by Update: startPos fixes the arc's start, position supplies the z,
    /// and elapsedTime sets the pace.
    /// </summary>
    public class EffectDetails
    {
        public float elapsedTime;
        public Transform transform;
        public EFFECT_TYPE type;
        public Vector3 position;
        public string val;
        public Sprite sp;
        public Vector3 startPos;
        public Transform destination;
    }
}
