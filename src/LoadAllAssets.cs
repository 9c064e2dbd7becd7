/*
 * Holds the sprites, colours and material used across the game, assigned in the inspector, and
 * serves them through static members. Those members read the Instance set in Awake, so they need
 * this component's Awake to have run first. Most lookups are linear scans that return the first
 * entry whose type or name matches, or null when none does.
 */
using System.Collections.Generic;
using UnityEngine;

public class LoadAllAssets : MonoBehaviour {
    public static LoadAllAssets Instance;
    [SerializeField]
    private List<PowerUPIconData> powerUpICons;
    [SerializeField]
    private List<Sprite> ProductIcons;
    [SerializeField]
    private List<Sprite> ProductIconsO;
    [SerializeField]
    private List<Sprite> ProductIconsSam;
    [SerializeField]
    private List<FactoryIconData> factoryIcons;
    [SerializeField]
    private List<DecorativeIconData> decorativeIcons;
    [SerializeField]
    private List<GAME_AVATAR_DATA> gameAvatars;
    [SerializeField]
    private List<ShelfImages> ShelfImage;
    [SerializeField]
    private List<IngameDecorativeIconData> inGamedecorativeIcons;
    /// <summary>
    /// Serializable so that the upper and bottom pair of each shelf can be filled in the inspector.
    /// </summary>
    [System.Serializable]
    struct ShelfImages
    {
        public Sprite Upper;
        public Sprite Bottom;
    }
    public Color RedLite, greenliter, greenLite, greenDark, OrangeDark, RedDark,BlueLight;
    public Sprite dollarIcon;
    public Sprite BucketIcon;
    public Color WAITING_GREEN, WAITING_YELLOW, WAITING_RED,
   FILLING_ORDER, THINKING_COLOR, FILL_WAITING_RED, FILL_WAITING_ORANGE;
    public Sprite transparantImage, defaultProfileGirl, defaultProfileBoy, hardCodedFriendImage;
    public Material defaultMaterial;
    public Sprite normalTab, selectedTab, star, replay, coins, gems, xp, normalMedal, bronzeMedal, silverMedal, goldMedal;


    /// <summary>
    /// Each static property below returns a field of the one instance, so callers need no reference
    /// to the component.
    /// </summary>
    public static Material DefaultMaterial
    {
        get
        {
            return Instance.defaultMaterial;
        }        
    }

    public static Sprite TransparantImage
    {
        get { return Instance.transparantImage; }
    }

    public static Sprite DefaultProfileImageGirl
    {
        get { return Instance.defaultProfileGirl; }
    }

    public static Sprite DefaultProfileImageBoy
    {
        get { return Instance.defaultProfileBoy; }
    }

    public static Sprite HardcodedFriendImage
    {
        get { return Instance.hardCodedFriendImage; }
    }

    public static Sprite NormalTab
    {
        get { return Instance.normalTab; }
    }

    public static Sprite SelectedTab
    {
        get { return Instance.selectedTab; }
    }

    public static Sprite Star
    {
        get { return Instance.star; }
    }

    public static Sprite Replay
    {
        get { return Instance.replay; }
    }

    public static Sprite Coins
    {
        get { return Instance.coins; }
    }

    public static Sprite Gems
    {
        get { return Instance.gems; }
    }

    public static Sprite XP
    {
        get { return Instance.xp; }
    }

    public static Sprite NormalMedal
    {
        get { return Instance.normalMedal; }
    }

    public static Sprite BronzeMedal
    {
        get { return Instance.bronzeMedal; }
    }

    public static Sprite SilverMedal
    {
        get { return Instance.silverMedal; }
    }

    public static Sprite GoldMedal
    {
        get { return Instance.goldMedal; }
    }

    /// <summary>
    /// Only the first instance to wake becomes Instance; any later copy leaves it as it is.
    /// </summary>
    private void Awake()
    {
        if (Instance == null)
            Instance = this;
    }

    /// <summary>
    /// Looks in two lists, with isSamProductFirst setting the order. With both flags true, "egg" is
    /// first looked up as "egg_sam" in the sam list, and then as "egg" in ProductIcons. With
    /// isSamProductFirst false, ProductIcons is searched first and the sam variant is the fallback.
    /// Names are compared exactly and are case-sensitive.
    /// </summary>
    public static Sprite GetProductIcon(string name, bool considerSam = true,bool isSamProductFirst = true)
    {
        if (isSamProductFirst)
        {
            if (considerSam)
            {
                Sprite s = GetProductIconSam(name + "_sam");
                if (s != null)
                {
                    return s;
                }
            }

            for (int i = 0; i < Instance.ProductIcons.Count; i++)
            {
                Sprite s = Instance.ProductIcons[i];
                if (name == s.name)
                {
                    return s;
                }
            }
        }
        else {
            for (int i = 0; i < Instance.ProductIcons.Count; i++)
            {
                Sprite s = Instance.ProductIcons[i];
                if (name == s.name)
                {
                    return s;
                }
            }

            if (considerSam)
            {
                Sprite s = GetProductIconSam(name + "_sam");
                if (s != null)
                {
                    return s;
                }
            }
        }
        return null;
    }

    public static Sprite GetDecorativeIcon(Decorative_type type)
    {
        for (int i = 0; i < Instance.decorativeIcons.Count; i++)
        {
            DecorativeIconData decorativeIcon = Instance.decorativeIcons[i];
            if (type.Equals(decorativeIcon.type))
            {
                return decorativeIcon.sp; 
            }
        }
        return null;
    }

    /// <summary>
    /// For PLAYER, the id picks the sprite: BOY gives the boy default and any other id gives the
    /// girl. Other avatar types return the first gameAvatars entry of that type, or null.
    /// </summary>
    public static Sprite getAvatarImage(Game_Avatar type, AVTAR_ID id)
    {
        
        if (type == Game_Avatar.PLAYER) {
            if (id == AVTAR_ID.BOY)
                return DefaultProfileImageBoy;
          
            return DefaultProfileImageGirl;
        }

        for (int i = 0; i < Instance.gameAvatars.Count; i++)
        {
            GAME_AVATAR_DATA avatarData = Instance.gameAvatars[i];
            if (type.Equals(avatarData.type))
            {
                return avatarData.sp;
            }
        }
        return null;
    }
    /// <summary>
    /// Same as the overload above, but the PLAYER choice comes from the avatar id in the saved game
    /// data.
    /// </summary>
    public static Sprite getAvatarImage(Game_Avatar type)
    {

        if (type == Game_Avatar.PLAYER)
        {
            if (Game.GameData.AvtarID == AVTAR_ID.BOY)
                return DefaultProfileImageBoy;

            return DefaultProfileImageGirl;
        }

        for (int i = 0; i < Instance.gameAvatars.Count; i++)
        {
            GAME_AVATAR_DATA avatarData = Instance.gameAvatars[i];
            if (type.Equals(avatarData.type))
            {
                return avatarData.sp;
            }
        }
        return null;
    }
    public static Sprite GetIngameDecorativeIcon(INGAME_DECORATIVE_TYPE type)
    {
        for (int i = 0; i < Instance.inGamedecorativeIcons.Count; i++)
        {
            IngameDecorativeIconData decorativeIcon = Instance.inGamedecorativeIcons[i];
            if (type.Equals(decorativeIcon.type))
            {
                return decorativeIcon.sp;
            }
        }
        return null;
    }

    public static Sprite getPowerIcon(POWERUP_TYPE type)
    {
        for (int i = 0; i < Instance.powerUpICons.Count; i++)
        {
            PowerUPIconData powerUpIcon = Instance.powerUpICons[i];
            if (type.Equals(powerUpIcon.type))
            {
                return powerUpIcon.sp;
            }
        }
        return null;
    }
    public static Sprite GetFactoryIcon(FACTORY_TYPE type)
    {
        for (int i = 0; i < Instance.factoryIcons.Count; i++)
        {
            FactoryIconData factoryIcon = Instance.factoryIcons[i];
            if (type.Equals(factoryIcon.type))
            {
                return factoryIcon.sp;
            }
        }
        return null;
    }

    public static Sprite GetProductIconO(string name)
    {
        for (int i = 0; i < Instance.ProductIconsO.Count; i++)
        {
            Sprite s = Instance.ProductIconsO[i];
            if (name == s.name)
            {
                return s;
            }
        }
        return null;
    }

    public static Sprite GetProductIconSam(string name) {
        for (int i = 0; i < Instance.ProductIconsSam.Count; i++)
        {
            Sprite s = Instance.ProductIconsSam[i];
            if (name == s.name)
            {
                return s;
            }
        }
        return null;
    }

    /// <summary>
    /// Matches without regard to case: the id's enum name is lowercased and gets "_o" added. An id
    /// printed as Milk would match a sprite named milk_o or MILK_O in ProductIconsO.
    /// </summary>
    public static Sprite GetProductIcon(PRODUCT_IDS id) {
        for (int i = 0; i < Instance.ProductIconsO.Count; i++)
        {
            Sprite s = Instance.ProductIconsO[i];
            string iconname = id.ToString().ToLower() + "_o";
            if (s.name.ToLower() == iconname)
            {
                return s;
            }
        }
        return null;
    }

    /// <summary>
    /// type indexes ShelfImage directly, so it must be a valid index; the result holds the upper
    /// sprite at 0 and the bottom one at 1.
    /// </summary>
    public static Sprite[] GetShelfByType(int type)
    {
        Sprite[] sps = new Sprite[2];
        sps[0] = Instance.ShelfImage[type].Upper;
        sps[1] = Instance.ShelfImage[type].Bottom;
        return sps;
    }
}
