// The game's small enums. Where a number is turned into a member (saved games, server JSON,
// casts, array indices) the member's value is the one that number stands for; the comments say
// which use fixes it.

/// <summary>Requests to the game server; HttpRequestHandler sends them and HttpRequest.responce reads the answers.</summary>
public enum HTTP_STATE
{
	WELCOME_API,
	UPDATE_PROFILE,
	DELETE_PROFILE,
	UPDATE_XP_IN_PROFILE,
	UPDATE_GAME_AVATAR,
	UPDATE_NOTIFICATION_ID,
	REGISTER_NOTIFICATION_FOR_USER,
	SET_ACCESS_TOKEN,
	GET_FENVOTRO_CURRENT_TIME,
	GET_APPON_CURRENT_TIME = GET_FENVOTRO_CURRENT_TIME,
	GET_STORAGE_DATA,
	GET_STORAGE_DATA_DEBUG,
	SAVE_STORAGE_DATA,
	DOWNLOAD_PROFILE_IMAGE,
	DOWNLOAD_PROFILE_IMAGE_AGAIN,
	DOWNLOAD_FRIENDS_IMAGE,
	FRIENDS_FETCH,
	GET_FRIENDS_DATA,
	GET_DEFAULT_FIRENDS_PROFILE,
	GET_VISIT_FIRENDS_PROFILE,
	GET_CUSTOM_FRIENDS,
	GET_CUSTOM_FRIENDS_FOR_USER,
	ADD_CUSTOM_FRIEND,
	APPROVE_FRIEND,
	UN_FRIEND,
	GET_LIKES,
	LIKE_USER_STATUS,
	GET_LEADER_BOARD_GLOBAL,
	GET_LEADER_BOARD_RICHEST,
	GET_LEADER_BOARD_MOST_LIKED,
	SEND_GIFT_API,
	RECEIVE_GIFT_API,
	CONSUME_GIFT_API,
	UPDATE_SALE_SLOTS,
	PURCHASE_SALE,
	FETCH_ADVERTISEMENTS,
	SEND_NOTIFICATION_FOR_FRIEND_GIFT,
	SEND_NOTIFICATION_FOR_FRIEND_REQUEST,
	SEND_NOTIFICATION_FOR_FRIEND_REQUEST_APPROVE,
	SEND_NOTIFICATION_FOR_UPDATE_SALE
}

/// <summary>Requests to the analytics service (CustomAnalytics).</summary>
public enum ANALYTICS_STATE
{
	CREATE_ANALYTICS_PROFILE,
	UPDATE_OR_GET_ANALYTICS_PROFILE,
	CLOSE_SESSION,
	UPDATE_GENERAL_PARAMETERS,
	FIRE_EVENT,
	GET_SESSION_EVENT
}

/// <summary>Analytics server environment; its value indexes PlayBlazerConstants._BASE_URLS_ANALYTICS.</summary>
public enum ENV_PLAY_BLAZER
{
	LOCAL
}

public enum DemandRecieptType
{
	SINGLE_DEMAND
}

/// <summary>The achievements ToDoHandler keeps, in the order it lists them.</summary>
public enum ACHIVEMENT_ID
{
	Smart_Seller,
	Ultimate_Harvester,
	Apple_Tycoon,
	The_Milk_Man,
	King_of_Cream,
	Tasty_Bite,
	Cookie_Lover,
	Butter_king,
	PopCorn_Magician,
	Strawbery_Farmer,
	Bakers_Dream,
	Style_Icon,
	Delicious_surprise,
	Burger_Mania,
	Sandwitch_Spot,
	Crunchy_Nachos,
	Frozen_King,
	Frozen_Treat,
	Yogurt_City,
	Twist_Toppings,
	Famous_Frozen_Yogurt,
	The_Art_of_Muffin,
	Quick_Snack,
	The_Berry_Boutique,
	Fry_Guy,
	Lovely_Cakes,
	Captain_Hats,
	Classy_Boutique,
	Sweetie_Bites,
	Buttons_and_Bows,
	Anytime_Rolls,
	Dream_Pies,
	Snack_Attack,
	Yummy_Dairy,
	The_Apple_Blender
}

public enum TaskType
{
	Create_Product,
	Collect_Product,
	Create_Factory,
	Create_DeCoratve,
	SELL_PRODUCTS,
	HARVEST_PRODUCTS
}

public enum ITEM_UNLOCK_TYPE
{
	ITEM_TYPE_FACTORY,
	ITEM_TYPE_PRODUCTS,
	ITEM_TYPE_Decorative
}

/// <summary>
/// What stands on a map tile; saved as a map item's id ("fT"). MapEngine fixes three values:
/// item id 1 is the farm, 5 the dairy ("first Dairy placed"), 13 the decoratives (fences).
/// </summary>
public enum FACTORY_TYPE
{
	SUPERMALL = 0,
	FARM = 1,
	COWSHED = 2,
	APPLE_TREE = 3,
	BAKERY = 4,
	DAIRY = 5,
	HENCOOP = 6,
	ICECREAM = 7,
	PASTRY = 8,
	SNACK = 9,
	TAILOR = 10,
	TEXTILE = 11,
	MARKET = 12,
	DECORATIVE = 13,
	SALE_FACTORY = 19,
	GLASS_SUPERMALL = 15,
	CAT_HOUSE = 16,
	DOG_HOUSE = 17
}

public enum FACTORY_STATE
{
	FINISHED = 1,
	EDIT = 2
}

/// <summary>
/// Decorations placed on the map (item id 13). NONE is 0: tiles without one ("dec_type" absent)
/// and MapEngine's factory entries leave it at the default.
/// </summary>
public enum Decorative_type
{
	NONE,
	FENCE,
	FENCE_1,
	FENCE_2,
	FENCE_3,
	FENCE_4,
	FENCE_5,
	FENCE_6,
	FENCE_7,
	FENCE_8,
	FENCE_9,
	FENCE_10,
	ROAD,
	ROAD_1,
	ROAD_2,
	ROAD_3,
	ROAD_4,
	ROAD_5
}

/// <summary>
/// Product ids as saved and sent by the server ("i_ID"). The numbered ones are the item ids
/// ToDoHandler's achievements give; the others (popcorn's 44 among them) exist only as numbers.
/// </summary>
public enum PRODUCT_IDS
{
	NONE = -1,
	APPLE = 0,
	STRAWBERRY = 2,
	MILK = 3,
	SHIRT = 13,
	DRESS = 14,
	HAT = 15,
	SUIT = 16,
	MUFFIN = 19,
	PASTRY = 20,
	CHEESE_CAKE = 22,
	APPLE_PIE = 24,
	BREAD = 25,
	BAKED_POTATO_WRAP = 26,
	COOKIES = 27,
	BAGEL = 29,
	STRAWBERRY_ROLL = 30,
	STRAWBERRY_JAM = 32,
	CHEESE_BURGER = 33,
	FRIES = 34,
	NACHOS = 35,
	BAKED_POTATO = 36,
	SANDWICH = 37,
	APPLE_JUICE = 38,
	PIZZA = 39,
	POPSICLE = 40,
	FROZEN_YOGURT = 41,
	ICECREAM = 42,
	CREAM = 43,
	STRAWBERRY_SHAKE = 45,
	YOGURT = 46,
	BUTTER = 47,
	STRAWBERRY_YOGURT = 48
}

public enum SOUND
{
	MAP_BG,
	SUPERMARKET_BG,
	BTN_CLICK,
	BIRD,
	CHEERS,
	BAKERY_FACTORY,
	FACTORY_PLANTED,
	HUD_BARN,
	ITEM_READY,
	POWER_UP_ENABLED,
	POWER_UP_DISBALED,
	RECYCLE,
	RESULT_SCREEN,
	ShelF_Product_Changed
}

public enum UI_PAGES_ID
{
	NONE,
	POP_UP,
	Pause,
	GAME_FINISH,
	ConnectionErrorPopup,
	DailyRewards,
	Advertisements,
	RewardedAdPopUP,
	SocialUi,
	StorageUI,
	RoadsideShopUI,
	SHOP_SCREEN,
	SELLER_SHOP,
	SellerHelp,
	PLANT_FACTORY,
	ITEM_PRODUCTION,
	InGameDecoratives,
	DAVID_POPUP,
	MIKE_POPUP
}

public enum EFFECT_TYPE
{
	COINS,
	GEMS,
	XP,
	BARN,
	BUILD_MENU
}

/// <summary>
/// Store customers. CustomerGenerationLogic retypes an order to any of the values 2 to 7, so
/// those are the six ordinary customers; GRANDMA and UNCLE (0, 1) are never taken twice, Vip comes
/// only from the power-up.
/// </summary>
public enum CUSTOMER_TYPE
{
	UNCLE,
	GRANDMA,
	GUY,
	KID,
	GIRL,
	NEW_GUY,
	NEW_KID,
	NEW_GIRL,
	Vip
}

/// <summary>CATEGORY_n has the value n; NONE is 0.</summary>
public enum CUSTOMER_CATEGORY
{
	CATEGORY_NONE,
	CATEGORY_1,
	CATEGORY_2,
	CATEGORY_3,
	CATEGORY_4
}

/// <summary>The server's "mode" number: 0 easy, 1 medium, 2 hard.</summary>
public enum GAME_MODE
{
	EASY,
	MEDIUM,
	HARD
}

/// <summary>
/// ObjectiveHandler casts Random.Range(0, 3) to this and turns NONE into serving customers, so
/// NONE is among the first three.
/// </summary>
public enum OBJECTIVE_TYPE
{
	OBJECTIVE_NONE,
	OBJECTIVE_EARN_COINS,
	OBJECTIVE_SELL_ITEMS,
	OBJECTIVE_MAINTAIN_HAPPINESS,
	OBJECTIVE_SERVE_CUSTOMERS
}

public enum POWERUP_TYPE
{
	TYPE_NONE,
	TYPE_SKATE,
	TYPE_HAPPYHOUR,
	TYPE_AUTOFILL,
	TYPE_2XPORFIT,
	TYPE_AUTOCOLLECT,
	TYPE_COLLECT_GEM,
	TYPE_COLLECT_ITEM,
	TYPE_GAME_BOOST,
	TYPE_VIP_CUSTOMER
}

public enum BILLING_STATE
{
	COMPUTER,
	AUTO_BILLING_APPEAR
}

/// <summary>The player's own picture: 0 (nothing saved yet) is the boy.</summary>
public enum AVTAR_ID
{
	BOY,
	GIRL
}

/// <summary>Which picture stands for a player: none chosen (0), the sign-in picture, or the player's own.</summary>
public enum Game_Avatar
{
	NONE,
	FACEBOOK,
	PLAYER
}

/// <summary>
/// The "NotificationType" number of a push message. Senders fix 1 (own sale slots updated, StroageUI),
/// 2 (gift), 4 (friend request) and 5 (request approved), HttpRequest.
/// </summary>
public enum NOTIFICATION_TYPE
{
	NOTIFICATION_SALE_UPDATED = 1,
	NOTIFICATION_GIFT_RECIVED = 2,
	NOTIFICATION_LIKE = 3,
	NOTIFICATION_FRIEND_REQUEST = 4,
	NOTIFICATION_FRIEND_REQUEST_ACCEPTED = 5,
	NOTIFICATION_SALE_PRICE_UPDATE = 6
}

public enum LeaderboardItemType
{
	global,
	Richest,
	MostLiked
}

public enum ACTION_TO_DO
{
	NONE,
	CLICK_ON_OBJECT,
	CREATE_FACTORY,
	COLLECT_FROM_SHOP
}

/// <summary>A map building's state, the number MapItem.State holds (saved as the map item's "st").</summary>
public static class BuildingState
{
	public const int CAN_BE_BUILD = 0, NEEDS_UPGRADE = 1, BUILT = 2;
}

/// <summary>A map item's state as ToDoHandler reads it: BUILD (0, the same number as BuildingState.CAN_BE_BUILD) is still being built.</summary>
public static class NAVIGATION_STATE
{
	public const int BUILD = 0;
}

public enum TAB_SELECTED
{
	FACTORIES,
	DECORATIVES
}

/// <summary>Store decorations; purchaseDecorative gets the value as an int from a button.</summary>
public enum INGAME_DECORATIVE_TYPE
{
	DECORATIVE_NONE,
	INGAME_DECORATIVE_ADDITIONAL_BASKET
}

/// <summary>A daily reward's "rewardType" number: 0 coins, 1 gems.</summary>
public enum PRICE_TYPE
{
	COINS,
	GEMS
}

public enum BUY_TYPE
{
	COIN,
	GEM
}

public enum ADS_REWARD
{
	GEM,
	Coins,
	SPIN
}

/// <summary>
/// Where HoleInImage cuts its hole: a value indexes its 13 positions, so NONE lies outside them.
/// </summary>
public enum HOLE_AT
{
	NONE = -1
}

public enum TOST_TYPE
{
	INTERNET_CHECK,
	GIFT_ALREADY_SENT
}
