/*
 * Declares the game's shared enumerations: animation and sprite indices, screen and fish states,
 * item and table ids, input-layer numbers, server and store result codes, and a few fixed
 * constants kept as enum values. None of it has behaviour; other code reads these names or casts
 * them to int. Members without an explicit value count up by one from the member before, so
 * inserting, removing or reordering a member shifts every implicit value after it, and a number
 * that was stored or sent elsewhere would then map to a different name. Several enums end in MAX,
 * which then equals the count of members before it.
 */
using UnityEngine;

/// <summary>
/// Each SMALL_ entry is 8 above its plain twin for the first five (BASE 0 and SMALL_BASE 8, END 4
/// and SMALL_END 12). THROW takes 13, so the last two are 9 above theirs: NIBBLE_TOUCH 5 and
/// SMALL_NIBBLE_TOUCH 14, FALL 6 and SMALL_FALL 15. A fixed offset therefore does not map every
/// plain entry to its SMALL_ entry.
/// </summary>
public enum enFISHING_FLOAT_ANI {
    BASE,
    TOUCH,
    BITE_NORMAL,
    BITE_BIG,
    END,
    NIBBLE_TOUCH,
    FALL,
    DEV,
    SMALL_BASE,
    SMALL_TOUCH,
    SMALL_BITE_NORMAL,
    SMALL_BITE_BIG,
    SMALL_END,
    THROW,
    SMALL_NIBBLE_TOUCH,
    SMALL_FALL,
};

/// <summary>
/// The implicit members run from GREAT = 0 to MULTI_ITEM = 55. SHOW_TIME and MAX sit far above that
/// range, so MAX here is not a member count. GREAT through GODLIKE hold 0 to 4, the same numbers as
/// the matching names in enPERFECT_MOVEMENT.
/// </summary>
public enum enGUI_FISHING_FONT_ANI {
    GREAT,
    PERFECT,
    EXCELLENT,
    FANTASTIC,
    GODLIKE,
    FEVERTIME,
    FEVER_ON,
    FEVER_ON_30SEC,
    RAMPAGE,
    GROGGY,
    HOOK_IT,
    MISSEDIT,
    GOOD,
    BAD,
    STAMINA_UP,
    STAMINA_DOWN,
    COMBO_5,
    COMBO_10,
    COMBO_20,
    COMBO_20_1,
    COMBO_20_2,
    COMBO_20_3,
    UNSTABLE_BAD,
    EXP_NOVICE,
    EXP_ADEPT,
    MASTERY_ADEPT,
    MASTERY_EXPERT,
    MINIGAME_CASTING_GOOD,
    MINIGAME_CASTING_BAD,
    CUSTUM_MESSAGE_GOOD,
    BIG_FISH,
    WOW,
    MULTI_RANKING,
    GOOD_FAST,
    SHAKING,
    NEW_RECORD,
    RANK_UP,
    CUSTUM_MESSAGE_GOOD_LONG,
    MASTERY_MASTER,
    EXP_EXPERT,
    FAIL,
    RAGE,
    POINT_BONUS_X2,
    POINT_BONUS_X3,
    POINT_BONUS_X4,
    POINT_BONUS_X5,
    POINT_BONUS_X2_STAY,
    POINT_BONUS_X3_STAY,
    POINT_BONUS_X4_STAY,
    POINT_BONUS_X5_STAY,
    HOOK_EXCELLENT,
    HOOK_PERFECT,
    HOOK_GREAT,
    HOOK_GOOD,
    HOOK_BAD,
    MULTI_ITEM,

    SHOW_TIME = 999999,
    MAX = 1000000
};

public enum enLOCAL_NOTIFICATION_TYPE {
    NONE = 0,
    FISH_LIFE,
};

/// <summary>
/// GOLD is 0, SILVER 1 and BRONZE 2. NONE at -1 stays outside that zero-based range, so it cannot
/// collide with a real grade. enSTAGE_GRADE uses the same numbers.
/// </summary>
public enum enMINIGAME_GRADE {
    NONE = -1,
    GOLD = 0,
    SILVER,
    BRONZE,
};


/// <summary>
/// The real items run from 0 to 10 and MAX is 11. NONE is set to 0xFF (255), well clear of MAX, so
/// a range bounded by MAX never includes it.
/// </summary>
public enum enMULTI_ITEM {
    ATTACK_WAVE,
    ATTACK_DOWNGRADE,
    HELP_GUARD,
    ATTACK_FLASH,
    ATTACK_CONFUSE,
    ATTACK_LIGHTING,
    ATTACK_EXHASUTION,
    HELP_GROUNDBAIT,
    HELP_BIGFISH,
    HELP_FISHES,
    ATTACK_TOBY,
    MAX,
    NONE = 0xFF,
};

public enum enMULTI_LEAGUE {
    AMA,
    PRO,
    STAR,
    MAX
};


public enum enMULTI_USER_INDICATOR {
    NONE,
    FISHING,
    MISSING,
}

/// <summary>
/// USA is 0 and GLOBAL is 44, so MAX is 45. INDO is a separate member from INDONESIA and has its
/// own number.
/// </summary>
public enum enNATIONAL_FLAG {
    USA,
    KOREA,
    JAPAN,
    ENGLAND,
    FRANCE,
    GERMANY,
    RUSSIA,
    CHINA,
    ITALY,
    CANADA,
    SAUDI_ARABIA,
    NETHERLANDS,
    TURKEY,
    INDONESIA,
    BRAZIL,
    MEXICO,
    SPAIN,
    AUSTRALIA,
    INDO,
    SWISS,
    AUSTRIA,
    SOUTH_AFRICA,
    ARGENTINA,
    TAIWAN,
    IRAN,
    BELGIUM,
    NORWAY,
    POLAND,
    SWEDEN,
    ARABEMIRATES,
    SINGAPOLE,
    FINLAND,
    HONGKONG,
    NIGERIA,
    MALAYSIA,
    DENMARK,
    VENEZUELA,
    THAILAND,
    COLOMBIA,
    NEW_ZEALAND,
    PHILIPPINES,
    SCOTLAND,
    ICELAND,
    VIETNAM,
    GLOBAL,
    MAX
};

public enum enSEPLAY_BUTTON_STYLE {
    POSITIVE,
    NEGATIVE,
    NEUTRAL
};

/// <summary>
/// The play modes before MAX are 0 to 2. NONE (4) and LEVEL_UP (5) come after MAX (3), so any count
/// or loop bounded by MAX leaves them out.
/// </summary>
public enum enSTAGE_PLAY_MODE {
    ARCADE,
    SIMULATION,
    ONE_TOUCH,
    MAX,
    NONE,
    LEVEL_UP,
};

public enum enSTAGE_VIBRATE_MODE {
    NONE,
    TENSION_70,
    TENSION_90
};

public enum enSTAR_TYPE {
    EMPTY,
    YELLOW,
    RED,
    YELLOW_APPEAR,
    RED_APPEAR
};

/// <summary>
/// Each kind has an explicit three-digit value. No member uses 507, so casting 507 gives an unnamed
/// value.
/// </summary>
public enum enTABLE_EQUIP_KIND {
    UNKNOWN = 0,

    CHARACTER = 501,
    MAP_GUIDE_BOOK = 502,
    EQUIP = 503,
    FOOD = 504,
    CHARM = 505,
    COIN_PURCHASE = 506,
    EVENT = 508,
    ETC = 509

};

/// <summary>
/// Most sub values are their kind's value times 100 plus a small index. For example, EQUIP_FLOAT
/// 50302 is 503 × 100 + 2, under enTABLE_EQUIP_KIND.EQUIP 503. The members are not in numeric
/// order: LOCAL_MAP (30101) follows ASSISTANT (50102).
/// </summary>
public enum enTABLE_EQUIP_SUB {
    UNKNOWN = 0,

    MEMBERS = 50101,
    ASSISTANT = 50102,


    LOCAL_MAP = 30101,

    GUIDE_BOOK = 50201,


    EQUIP_FISHING_POLE = 50301,
    EQUIP_FLOAT = 50302,
    EQUIP_REEL = 50303,
    EQUIP_LURE = 50304,
    EQUIP_FISHING_LINE = 50305,
    EQUIP_GLOVES = 50307,
    EQUIP_SHOES = 50308,

    FOOD_USER = 50401,
    FOOD_FISH = 50402,

    CHARM_WOOD = 50501,
    LUCKY_FEATHER = 50502,

    CHARGE_TITANIUM = 50603,

    EVENT_GOLDBOX = 50801,
    EVENT_DCCOUPON = 50802,
    EVENT_GACHA = 50803,

    ETC = 50900
};

#region ENUM_GLOBAL
public enum enGLOBAL_INPUT_STATE {
    DONE,
    CANCEL
};
#endregion

/// <summary>
/// This has the same three names and numbers as enINAPP_PURCHASE_RESULT, but the two are distinct
/// types and need a cast to compare.
/// </summary>
public enum enINAPP_APPROVE_USE_RESULT {
    UNKNOWN = 0,
    SUCCESS = 1,
    OVERLAPPING = 2
};

public enum enINAPP_PURCHASE_RESULT {
    UNKNOWN = 0,
    SUCCESS = 1,
    OVERLAPPING = 2
};

/// <summary>
/// These members are named integer constants, not a sequence. Read them with an int cast: SLOT_MAX
/// gives 5 and BUCKET_COUNT_MAX gives 999.
/// </summary>
public enum enFISH_FOOD {
    FRAME = 2,
    SLOT_MAX = 5,
    GIVE_COUNT_MAX = 10,
    BUCKET_COUNT_MAX = 999
};

public enum enFISH_GRADE {
    SMALL,
    MEDIUM,
    BIG,
    GIANT,
    MONSTER,
    MAX
};

public enum enFISH_MASTERY {
    NOVICE,
    ADEPT,
    EXPERT,
    MASTER,
    MAX
};

public enum enFISHING_FLOAT_STATE {
    THROW,
    WAITING,
    NIBBLE,
    BITE
};

public enum enFISHING_GUT_STATE {
    NONE,
    CASTING,
    WAITING,
    BITE,
    SWIM,
    HEAD_SHAKE,
    LINE_BREAK_RECOVER,
    MISSING
};

public enum enFRIEND_MESSAGE_ANI {
    MESSAGE_ACTIVE,
    MESSAGE,
    FRIEND_LIST,
    FRIEND_LIST_ACTIVE,
};

public enum enGACHA_MACHINE_ANI {
    MACHINE,
    MACHINE_GO,
    RED,
    RED_TOUCH,
    GREEN,
    GREEN_TOUCH,
    BALL_GREEN,
    BALL_RED,
    BALL_VIOLET
};

/// <summary>
/// Both ends are bounded by NONE at int.MinValue and MAX at int.MaxValue, so every other member
/// lies strictly between them. Non-negative values are grouped by hundreds, each group starting at
/// a *_START value: MAINMENU_START 100, INGAME_START 200, WORLDMAP_START 300, AQUA_START 400,
/// SETTING_START 600 and so on up to PHOTO_START 1000. Members inside a group count up from their
/// start.
/// </summary>
public enum enINPUT_LAYER {
    NONE = int.MinValue,

    /// <summary>
    /// In these negative pairs the END value is numerically below START. Here -310000 is below
    /// -290000, so the span between them runs downward.
    /// </summary>
    WEB_CUSTUM_GUI_DIALOG_POPUP_END = -310000,
    WEB_CUSTUM_GUI_DIALOG_POPUP_START = -290000,
    /// <summary>
    /// This is one below WAITING, -220001 against -220000.
    /// </summary>
    WAITING_SERVER_REPONSE = -220001,
    WAITING = -220000,

    /// <summary>
    /// This pair also has END below START, -110000 against -90000, a span of 20000.
    /// </summary>
    CUSTUM_GUI_DIALOG_POPUP_END = -110000,
    CUSTUM_GUI_DIALOG_POPUP_START = -90000,

    TOBY_EXPLAIN = -80000,

    CUSTUM_GUI_NAME_CHECK_DIALOG_POPUP = -70001,
    CUSTUM_GUI_NAME_TEXT_FIELD = -70000,
    DISABLE_INPUT_EXCEPT_DIALOG = -69999,
    POPUP_TOBY = -69998,
    POPUP_ELECTRA = -69997,
    POPUP_DISCOUNT_COUPON = -69996,

    MAKE_BAIT_RESULT = -69995,

    MULTI_CHALLENGE_FIND_ROOM = -69994,
    MULTI_CHALLENGE_WINDOW = -69993,
    MULTI_CHALLENGE_WINDOW_REQUEST = -69992,

    PROVISION_PAGE = -69991,

    STRENGTHEN_TUTORIAL = -69990,
    GACHA_TUTORIAL = -69989,
    TIMEMACHINE_TUTORIAL = -69988,
    ANCIENT_MAKEBAIT_TUTORIAL = -69987,

    /// <summary>
    /// The eight INVENTORY_ entries run from -69986 to -69979. INVENTORY_MAX is -60000, above all
    /// of them.
    /// </summary>
    INVENTORY_EXIT = -69986,
    INVENTORY_CHARACTER = -69985,
    INVENTORY_CHAR_IMAGE = -69984,
    INVENTORY_CHAR_TAB_JOE = -69983,
    INVENTORY_CHAR_TAB_ARIEL = -69982,
    INVENTORY_CHAR_TAB_BRENDAN = -69981,
    INVENTORY_TAB_TOUCH = -69980,
    INVENTORY_TAB = -69979,

    INVENTORY_MAX = -60000,

    STRENGTHEN_TOUCH_OK = -59999,
    STRENGTHEN_RESULT_OK = -59998,

    GACHA = -59997,

    MESSENGER_GIFTMONEY_FRIENDLIST = -59996,
    MESSENGER_FRIENDLIST = -59995,
    MESSENGER_INVITATION_MESSAGE = -59994,
    MESSENGER_SENDMESSAGE = -59993,
    MESSENGER_MAIN = -59992,

    /// <summary>
    /// This is one above MESSENGER_MAIN, -59991 against -59992.
    /// </summary>
    MESSENGER_INPUT_MAX = -59991,

    /// <summary>
    /// END is below START here too, -50000 against -40000.
    /// </summary>
    CUSTOM_GUI_SCROLL_END = -50000,
    CUSTOM_GUI_SCROLL_START = -40000,

    TIME_MACHINE_INPUT = 0,

    AQUARIUM_FISH_LIST_VIEWER = 1,

    GLS_MESSAGE_NOTICE = 2,

    SYSTEM_MESSAGE_NOTICE = 3,

    AQUA_OFTHEWEEK = 4,

    // 상점
    SHOP_START = 5,
    SHOP_CATEGORY = 6,
    SHOP_MAIN = 7,

    // expansion
    EXPANSION_DOWNLOADER = 8,

    // MAIN MENU
    MAINMENU_START = 100,

    USERINFO_TOP = 101,
    USERINFO_SCROLL = 102,
    USERINFO = 103,

    CREDIT = 104,

    ACHIEVEMENT_LIST = 105,

    RANKING_TYPE_SELECT = 106,
    RANKING_DETAIL = 107,
    RANKING_WORLD_RECORD = 108,
    RANKING_MAIN = 109,

    MAINMENU_TITLE_BTNS = 110,
    MAINMENU_USERINFO = 111,
    MAINMENU_SINGLE_BTNS = 112,
    MAINMENU_MULTI_BTNS = 113,
    MAINMENU_OPTION_BTNS = 114,

    // INGAME
    INGAME_START = 200,

    INGAME_CREDIT = 201,

    MULTI_WAITING = 202,

    STAGE_PLAYINFO = 203,
    STAGE_PLAYINFO_MINIGAME = 204,

    REWARD = 205,

    LEVEL_UP = 206,

    STAGE_GRADE = 207,

    STAGE_CLEAR = 208,

    MULTI_RESULT = 209,

    MINIGAME_GRADE = 210,

    MINIGAME_CASTING_RESULT = 211,

    MINIGAME_SHARK_RESULT = 212,

    GAME_OVER = 213,

    INGAME_OFFLINE_ICON = 214,

    INGAME_PAUSE = 215,
    INGAME_SYSTEM_BTN = 216,

    STAGE_TUTORIAL = 217,

    FISHING_SUCCESS_RESULT = 218,

    ONE_TOUCH_SHAKE_TIMING = 219,
    ONE_TOUCH_WAVE_SHAKE = 220,
    ONE_TOUCH_HOOKING = 221,

    INGAME_HELPDIALOG = 222,

    PROANGLER = 223,
    PROASSISTANT = 224,

    CAST_WATER_DEPTH = 225,

    MULTI_ITEM = 226,

    MINIGAME_KEYBOARD_TUTORIAL = 227,
    MINIGAME_SHARK = 228,
    MINIGAME_SHARK_TALK = 229,

    CASTING_TARGET = 230,
    CASTING_BUTTON = 231,
    REEL = 232,
    ROD_CONTROL = 233,
    STICK_CONTROL = 234,

    STAGE_CELL = 235,
    STAGE_ZOOM_INOUT = 236,

    // WORLD MAP
    WORLDMAP_START = 300,

    WORLDMAP_FLOAT = 301,
    WORLDMAP_WHOLEVIEW = 302,

    WORLDMAP_QUICK_MATCH_FINDING = 303,
    WORLDMAP_QUICK_MATCH = 304,

    WORLDMAP_DETAIL = 305,
    WORLDMAP_DETAIL_MINIGAME = 306,
    WORLDMAP_DETAIL_PHOTO_STUDIO = 307,

    WORLDMAP_LOCK = 308,
    WORLDMAP_LOCK_MINIGAME = 309,

    AQUA_START = 400,
    AQUA_TUTORIAL = 401,
    AQUA_EDITOR = 402,
    AQUA_FISHFOOD = 403,
    AQUA_ACTIVE = 404,
    AQUA_FISH = 405,
    AQUA_TOMBSTONE = 406,
    AQUA_ITEM = 407,
    AQUA_MAINMENU = 408,

    // SETTING 
    SETTING_START = 600,
    SETTING_EFFECT = 601,
    SETTING_BGM = 602,
    SETTING_VIBRATION = 603,
    SETTING_RIGHTHAND = 604,
    SETTING_LANGUAGE = 605,
    SETTING_TWO_HAND_PLAY = 606,

    WALL_OF_FISH_START = 700,
    WALL_OF_FISH_DRAG = 701,

    TUTORIAL = 800,
    TUTORIAL_GUIDE = 801,
    TUTORIAL_MAIN = 802,


    CHARACTER_SELECT_START = 900,
    CHARACTER_SELECT_CHARS = 901,


    PHOTO_START = 1000,
    PHOTO_MAIN = 1001,
    PHOTO_TAKESHOT = 1002,
    PHOTO_PRINT = 1003,


    TEST = 10000000,

    MAX = int.MaxValue
}

public enum enIAP_RESPONSE_ID {
    PURCHASE,
    USABLE_LIST,
    APPROVE_USE,
    CONSUME,
    RESTORE,
};

/// <summary>
/// All three box ids share their leading five digits, 50801, with enTABLE_EQUIP_SUB.EVENT_GOLDBOX.
/// The two gain ids are small separate values.
/// </summary>
public enum enITEM_ID_EVENT {
    BROWN_TREASURE_BOX = 508010010,
    GRAY_TREASURE_BOX = 508010020,
    WHITE_TREASURE_BOX = 508010030,
    DATA_ITEM_GAIN_COIN_ID = 1000000,
    DATA_ITEM_GAIN_TITANIUM_ID = 1000003,
};


public enum enMAINMENU_LEVEL {
    TITLE,
    SINGLE,
    MULTI,
    OPTION,
    AQUA,
    SWITCH
};

public enum enMESSAGE_BALLOON {
    TAIL,
    TOP_IMAGE,
    CENTER,
    BOTTOM_IMAGE,
    MAX
};

/// <summary>
/// REPLY, VISIT_AQUARIUM and GIFT_COIN all equal 1, so they compare equal to one another. By the
/// language rules, converting the value 1 back to a name may return any of the three. Read them
/// with an int cast as limits.
/// </summary>
public enum enMESSAGE_LIMIT_NUMBER {
    REPLY = 1,
    VISIT_AQUARIUM = 1,
    GIFT_COIN = 1,
    MATCH_USERS = 3,
    SEND_MESSAGE = 5
};

public enum enMINIGAME_SHARK_ANI {
    SHARK_TALK_IN,
    SHARK_TALK_STOP,
    SHARK_TALK_OUT,
    BIG_SHARK_UP,
    BIG_SHARK_ATTACK,
    BIG_SHARK_ATTACK2,
    BIG_SHARK_BOUND,
    MIDIUM_SHARK_UP,
    MIDIUM_SHARK_ATTACK,
    MIDIUM_SHARK_ATTACK2,
    MIDIUM_SHARK_BOUND,
    SMALL_SHARK_UP,
    SMALL_SHARK_ATTACK,
    SMALL_SHARK_ATTACK2,
    SMALL_SHARK_BOUND,
    COIN_YELLOW,
    COIN_RED,
    COIN_DISAPPER,
    AL_DROP
};

/// <summary>
/// The values are sparse and explicit, from 10 to 100. Any number between them, such as 20, casts
/// to an unnamed value.
/// </summary>
public enum enMINIGAME_TYPE {
    NONE = 0,
    CASTING = 10,
    LONGCAST = 30,
    TREASURE = 40,
    VSMODE = 60,
    SHARK = 70,
    PHOTO_STUDIO = 100
}

public enum enNICKNAME_INPUT_TYPE {
    MY_NAME,
    MY_RENAME,
    GIFT,
    ADD_FRIEND,
    EDIT_FISH_NAME
};

public enum enFACEBOOK_PAGE_ANI {
    DEV,
    LOGO,
    FANPAGE,
    FANPAGE_OVER,
    LIKE,
    LIKE_OVER,
    INVITE_FRIEND,
    INVITE_FRIEND_OVER,
    SHOP,
    SHOP_OVER,
    APP_STORE,
    APP_STORE_OVER,
    GOOGLE,
    GOOGLE_OVER,
    BOTTOM_WORD,
    ELECTRA,
    CLOUD,
    BLACK_FRAME,
    BG
};

public enum enFACEBOOK_REPONSE_ID {
    LOGIN,
    REQUEST_GRAPH,
    FRIENDLIST,
    FRIEND_REQUEST,
    PUBLISH_STORY,
    CHECK_PAGE_LIKE
};

#region photo
/// <summary>
/// Preview and full entries alternate here: S_MAP_n is 2n + 2 and MAP_n is 2n + 3, so S_MAP_1 is 4
/// and MAP_1 is 5. A name shared with enPHOTOSTUDIO_SPR does not share its number.
/// </summary>
public enum enPHOTOSTUDIO_ANI {
    S_WORLDMAP,
    WORLDMAP,
    S_AQUARIUM,
    AQUARIUM,
    S_MAP_1,
    MAP_1,
    S_MAP_2,
    MAP_2,
    S_MAP_3,
    MAP_3,
    S_MAP_4,
    MAP_4,
    S_MAP_5,
    MAP_5,
    S_MAP_6,
    MAP_6,
    S_MAP_7,
    MAP_7,
    S_MAP_8,
    MAP_8,
    S_MAP_9,
    MAP_9,
    CAMERA,
    FLASH,
    PRINTING,
    TOBY,
    S_SHINGEKI,
    SHINGEKI,

};

/// <summary>
/// Here the previews are grouped before the full images. S_WORLDMAP is 9, S_MAP_1 to S_MAP_9 run 11
/// to 19, and MAP_1 to MAP_9 run 22 to 30. For example, S_MAP_1 is 11 here but 4 in
/// enPHOTOSTUDIO_ANI.
/// </summary>
public enum enPHOTOSTUDIO_SPR {
    BG,
    WINDOW_LAYOUT,
    SAMPLE,
    TOGGLE,
    ARROW,
    LOCK,
    FACEBOOK,
    TWITTER,
    CAMERA,

    //PREVIEW
    S_WORLDMAP,
    S_AQUA,
    S_MAP_1,
    S_MAP_2,
    S_MAP_3,
    S_MAP_4,
    S_MAP_5,
    S_MAP_6,
    S_MAP_7,
    S_MAP_8,
    S_MAP_9,

    WORLDMAP,
    AQUA,

    MAP_1,
    MAP_2,
    MAP_3,
    MAP_4,
    MAP_5,
    MAP_6,
    MAP_7,
    MAP_8,
    MAP_9,

    FRAME,
    LOGO,
    WHITE
};
#endregion

public enum enPLAYER_LEVEL_STEP {
    STEP_1,
    STEP_2,
    STEP_3
};

/// <summary>
/// NOVICE through CHAMPION are 0 to 6, and MAX is 7. enLEVEL_MESSAGE_ANI gives the same seven names
/// the same numbers, then continues with GUEST at 7.
/// </summary>
public enum enPLAYER_LEVEL_TYPE {
    NOVICE,
    BRONZE,
    SILVER,
    GOLD,
    PLATINUM,
    CROWN,
    CHAMPION,
    MAX
};

public enum enPLAYOBJECT_TRANSITION {
    SCALE,
    POSITION,
    COLOR,
    CANCEL
};

public enum enPlayObjectType {
    NONE,
    SPR,
    ANI,
    FISHING_GUT,
    STAGE_TRANSFORM,
    GUI_CUSTUM,
    ROOT,
    LINE,
    TEXT
};

public enum enRANKING_KIND {
    SINGLE = 0,
    MUTLI,
    AQUARIUM,
    MINI_CASTING,
    MINI_LONGCAST,
    MINI_TREASURE,
    MINI_SHARK,
    FISH,
};

public enum enSERVICE_MARKET {
    OLLEH,
    GOOGLE,
    TSTORE,
    APPSTORE,
    NSTORE,
    LGUSTORE,
    FACEBOOK,
    NONE
};

/// <summary>
/// TO_FIRST is the lowest of the three and TO_LAST the highest, with NOT_IMPORTANT at zero between
/// them.
/// </summary>
public enum enSERVER_EVENT_HANDLER_ORDER {
    NOT_IMPORTANT = 0,
    TO_FIRST = -99999,
    TO_LAST = 99999,
};

/// <summary>
/// The values fall as the name's size grows: SMALL 11, MEDIUM 7 and BIG 3. An ascending sort of
/// these values therefore puts SMALL last.
/// </summary>
public enum enSHARK_TYPE {
    SMALL = 11,
    MEDIUM = 7,
    BIG = 3
};

public enum enSTAGE_GRADE {
    NONE = -1,
    GOLD = 0,
    SILVER,
    BRONZE
};

public enum enSTAGE_PAUSE_MENU {
    NONE,
    SHOP,
    AQUARIUM,
    OPTION,
    EXIT,
};

public enum enSTAGE_STATE {
    IDLE,
    GUIDE_FISHING_GROUP,
    FISHING_GROUP_TARGET_SELECTED,
    CASTING_TARGET_SELECTED,
    FISHING
};

/// <summary>
/// These are level numbers: 5, 10 and 15. MAX equals 15, which is the level value itself and not a
/// count of members.
/// </summary>
public enum enSTRENGTHEN_FISHINGPOLE {
    YELLOW_LEVEL = 5,
    HANDICAP_LEVEL = 10,
    MAX = 15
};

public enum enSTRENGTHEN_STARTSTATE {
    NONE = 0,
    NOT_FISHINGPOLE,
    NOT_TITANIUM,
    NOT_LUCKYFEATHER,
    FULL
};

/// <summary>
/// This single member is a constant. An int cast reads it as 30.
/// </summary>
public enum enSTRENGTHEN_VALUE {
    LUCKY_FEATHER_PERSENT = 30
};

public enum enTABLE_ELEMENT_DATA_TYPE {
    INT,
    FLOAT,
    RANGE_INT,
    RANGE_FLOAT,
    SID,
    LOCALIZE,
    ITEM_GAIN,
    MAX
};

public enum enMAIN_MENU_TITLE_BTN_ANI {
    NORMAL,
    CLICK,
    IN,
    OUT
};

#region
public enum enPERFECT_MOVEMENT {
    GREAT,
    PERFECT,
    EXCELLENT,
    FANTASTIC,
    GODLIKE,
    MAX
};
#endregion

public enum enROD_CONTROL_ANI {
    IN,
    OUT,
    PUSH,
    DEACTIVATE
};

public enum enSTAGE_TUTORIAL_ANI {
    HOOKING,
    LEFT_CONTROL,
    RIGHT_CONTROL,
    ARCADE_LEFT_JUMP_CONTROL,
    ARCADE_RIGHT_JUMP_CONTROL,
    SIMUL_LEFT_OUT_JUMP_CONTROL,
    SIMUL_LEFT_IN_JUMP_CONTROL,
    SIMUL_RIGHT_OUT_JUMP_CONTROL,
    SIMUL_RIGHT_IN_JUMP_CONTROL,
    FISH_LEFT_MOVE,
    FISH_RIGHT_MOVE,
    LEFT_OUT_JUMP,
    RIGHT_OUT_JUMP,
    LEFT_IN_JUMP,
    RIGHT_IN_JUMP,
    REELING,
    ARROW,
    PLUS,
    REELING_ARCADE,
    REELING_OUT,

    BUTTON_IN,
    BUTTON_OUT,
    BUTTON_TOUCH
};

/// <summary>
/// Each id shares its leading five digits, 50304, with enTABLE_EQUIP_SUB.EQUIP_LURE. The three ids
/// step by 10 from 503040040.
/// </summary>
public enum enLURE_ID {
    ANCIENT_1 = 503040040,
    ANCIENT_2 = 503040050,
    ANCIENT_3 = 503040060,
};

/// <summary>
/// Being internal, this enum is visible only inside its own assembly. The same holds for
/// enPOPUP_FISHING_RESULT_ANI.
/// </summary>
internal enum enFLOAT_CAMERA_STATE {
    NONE,
    SHOW,
    HIDE,
};

public enum enFISHING_GAUGE_TYPE {
    STAMINA,
    GOOD,
    BAD
};


public enum enFISHING_REEL_STATE {
    NONE,
    HIDE,
    SHOW
};


public enum enFISHING_GAUGE_LAYOUT_STATE {
    NONE,
    SHOW,
    HIDE
};

internal enum enPOPUP_FISHING_RESULT_ANI {
    POPUP,
    STAY,
    POPOUT,
    BIG_POPUP,
    BIG_STAY,
    BIG_POPOUT
};

public enum enGUIGlobalCoinChargeNotice_Type {
    COIN,
    TITANIUM
};

public enum enGlobalAssetbundleDownload_State {
    HIDE,
    FADE_IN,
    SHOW,
    FADE_OUT
};


public enum enGUI_GLOBAL_SPEECH_TYPE {
    NORMAL,
    WARNING,
    HELP
};

/// <summary>
/// The values are declared out of numeric order: YES 3, NEUTRAL 4, NO 5. Code that reads them by
/// number has to use those values, not the declaration order.
/// </summary>
public enum enGUI_GLOBAL_DIALOG_BTN {
    YES = 3,
    NO = 5,
    NEUTRAL = 4
};

public enum enGUI_GLOBAL_SPEECH_POINT {
    TOP_LEFT,
    TOP_RIGHT,
    BOTTOM_LEFT,
    BOTTOM_RIGHT,
    RIGHT_UP,
    RIGHT_DOWN,
    LEFT_UP,
    LEFT_DOWN
};

public enum enGUI_WATER_DEPTH_STATE {
    NONE,
    SHOW,
    READY,
    CHANGING_DEPTH,
    HIDE
};

public enum enLEVEL_MESSAGE_ANI {
    NOVICE,
    BRONZE,
    SILVER,
    GOLD,
    PLATINUM,
    CROWN,
    CHAMPION,
    GUEST,
    OFFLINE,
    LEADER_MULTI
};

/// <summary>
/// In this and the other packet-handler result enums, SUCCESS is set to 0 where it appears. The
/// failure codes follow from 1 upward.
/// </summary>
public enum enPACKET_HANDLER_BUY_GOODS_RESULT {
    SUCCESS = 0,
    CONNECT_FAIL,
    INAPP_INVALID,
    FAIL,
};

public enum enPACKET_HANDLER_BUY_MULTIPLES_RESULT {
    SUCCESS = 0,
    CONNECT_FAIL,
    FAIL,
};

public enum enPACKET_HANDLER_FISH_CREATE_COIN_RESULT {
    NOTIFY,
};

public enum enPACKET_HANDLER_GET_UNIQUE_ID {
    SUCCESS,
    FAIL
};

public enum enPACKET_HANDLER_MOVE_FISH_RESULT {
    SUCCESS = 0,
    CONNECT_FAIL,
    FAIL,
};

public enum enPACKET_HANDLER_RESTORE_GOODS_RESULT {
    SUCCESS = 0,
    CONNECT_FAIL,
    INAPP_INVALID,
    FAIL,
};


public enum enPACKET_HANDLER_SELL_GOODS_RESULT {
    SUCCESS = 0,
    CONNECT_FAIL,
    FAIL,
};

/// <summary>
/// The states before MAX are 0 to 5. HOLD (7) comes after MAX (6), so a range bounded by MAX leaves
/// it out.
/// </summary>
public enum enSMART_FISH_ACTION_STATE {
    NONE,
    AWAKEUP,
    SWIM,
    HEAD_SHAKE,
    GROGGY,
    TUTORIAL_SWIM,
    MAX,
    HOLD
};

public enum enSMART_FISH_BEHAVIOUR {
    NONE,
    SWIM,
    HEAD_SHAKE,
    GROGGY,
    RAMPAGE,
};

/// <summary>
/// RIGHT is +1, LEFT is -1 and NONE is 0, so the int value works as a sign. NONE is implicit 0 even
/// though it is listed first without a value.
/// </summary>
public enum enSMART_FISH_DIRECTION {
    NONE,
    RIGHT = 1,
    LEFT = -1
};

public enum enSMART_FISH_JUMP_ANI {
    DOWN,
    UP,
    SPLASH_START,
    SPLASH_LAND,
    TOBY_DOWN,
    TOBY_UP,
};

/// <summary>
/// FAILED, NONE and SUCCESS are -1, 0 and 1. A comparison with NONE tells the two outcomes apart by
/// sign.
/// </summary>
public enum enSMART_FISH_ANGLER_REACTION {
    FAILED = -1,
    NONE = 0,
    SUCCESS = 1
};

public enum enSMART_FISH_SHAKE {
    NONE,
    UP,
    DOWN
};

public enum enSoundType {
    CHARACTER,
    MONSTER,
    NPC,
    OBJECT,
    GUI,
    ETC
};

public enum enSoundPublicType {
    UI_BTN_CLICK
};
