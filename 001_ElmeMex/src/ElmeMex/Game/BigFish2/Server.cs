using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2
{
    /********************************************************************************************************
     **  Server ERROR Code
     ********************************************************************************************************/
    public enum ERR_CODE
    {
        // Vernal
        ERR_SUCCESS                     = 0,
        /// <summary>
        /// The VRNA and MKRA packet-number codes differ only in the fourth digit: 120120307 against
        /// 120220307. Every value is explicit, and renumbering one changes what a stored or
        /// received number decodes to.
        /// </summary>
        ERR_VRNA_SVR_PACKET_TRANS_NUM   = 120120307,
        ERR_VRNA_SVR_CLIENT_VERSION     = 120120601,
        ERR_VRNA_SVR_DUPLICATED_LOGIN   = 120120606,
        ERR_VRNA_SVR_WRONG_SERVER_ID    = 120120608,

        // Marine
        ERR_MKRA_SVR_PACKET_TRANS_NUM   = 120220307,

        // Common
        ERR_NOT_INITIALIZED             = 120150001,
        ERR_NO_DATA_IN_REQUEST_PARAMS   = 120150002,
        ERR_NO_IMPLEMENTATION           = 120150003,
        ERR_NULL_PARAMETER              = 120150004,
        ERR_INVALID_PARAMETER_VALUE     = 120150005,
        ERR_DATA_INCONSISTENT           = 120150006,   
        ERR_NOT_SUPPORTED               = 120150007,
        ERR_INTERNAL_EXCEPTION          = 120150008,

        // Network
        ERR_NETWORK_CONNECTION          = 120151001,
        ERR_NETWORK_CANT_CONNECT        = 120151002,
        ERR_NETWORK_CANT_SEND           = 120151003,
        ERR_NETWORK_CANT_RECEIVE        = 120151004,
        ERR_NETWORK_CONNECTION_CLOSED   = 120151005,
        ERR_NETWORK_IO_READ             = 120151006,
        ERR_NETWORK_IO_WRITE            = 120151007,
        ERR_NETWORK_TIMEOUT             = 120151008,
        ERR_NETWORK_SOCKET_CLOSED       = 120151009,

        // Packet
        ERR_INVALID_PACKET_CODE         = 120152001,
        ERR_WRONG_PACKET_CODE           = 120152002,
        ERR_PACKET_DATA                 = 120152003,   
        ERR_PACKET_SIZE                 = 120152004,
        ERR_DATA_NULL                   = 120152005,
        ERR_SEND_PACKET_THREAD_TERMINATED   = 120152006,
        ERR_WATCH_PACKET_THREAD_TERMINATED  = 120152007,   
        ERR_NOT_SET_CONFIG_DATA             = 120152008,                               // config data가 설정되어 있지 않음.
        ERR_DHA_SERVER_NOT_INITIALIZED      = 120152009,                               // 서버가 정상적으로 초기화되어 있지 않음.

        // Logic
        ERR_TOO_MANY_DATA               = 120153001,
        /// <summary>
        /// Logic codes run from 120153001 to 120153010 with no gaps, so the next one would be
        /// 120153011.
        /// </summary>
        ERR_USER_NOT_LOGIN_YET          = 120153002,
        ERR_ALREADY_LOGINED_BUT_USER_IS_NULL    = 120153003,
        ERR_FIRST_CALL_GET_AQUARIUM_INFO= 120153004, 
        ERR_INVALID_AQUA_NUM            = 120153005,   
        ERR_FIRST_CALL_GET_STAGE_INFO   = 120153006,
        ERR_INVALID_MAP_CODE            = 120153007,
        /// <summary>
        /// This is a different code from ERR_USER_NOT_LOGIN_YET (120153002). A handler must test
        /// for both.
        /// </summary>
        ERR_USER_NOT_LOGIN              = 120153008,
        ERR_STAGEBOX_IS_NULL            = 120153009,
        ERR_FRIEND_SN_IS_NOT_MINE       = 120153010,
    }
    /// <summary>
    /// Takes this namespace's ERR_CODE. The ranking namespace's ErrorHandler is a separate delegate
    /// type, so neither can be assigned to the other.
    /// </summary>
    internal delegate void ErrorHandler(ERR_CODE errCode);

    /********************************************************************************************************
     **  Server PROTOCOL
     ********************************************************************************************************/
    internal enum PACKET_CODE
    {
        // Commands
        HELLO                       = 1,
        /// <summary>
        /// Packet codes and NOTIFY_EVENT_CODE are numbered separately: CHECK_USER_ID is 4 here and
        /// 7 as an event. Convert by name, never by casting the number.
        /// </summary>
        CLOSE_CONNECTION            = 2,
        KEEP_ALIVE                  = 3,

		CHECK_USER_ID				= 4,
		CHECK_NICKNAME				= 5,
		GET_GUEST_ID				= 6,

		REGISTER_USER				= 7,
		LOGIN						= 8,
		SYNC						= 9,
		LOGOUT						= 10,
		CONVERT_USER				= 11,

		READ_NOTICE					= 12,
		CHANGE_NICKNAME				= 13,
		NOTIFY_MISSION_UPDATED		= 14,

		BUY_GOODS					= 15,
		NOTIFY_INVENTORY_SLOT_UPDATED = 16,
		NOTIFY_BUY_GOODS_COMPLETED	= 17,
		MOVE_ITEM					= 18,
		USE_ITEM					= 19,
		EQUIP_ITEM					= 20,
		ACTIVATE_ITEM				= 21,
		GET_AQUARIUM_INFO			= 22,
		GET_AQUARIUM_DETAIL			= 23,
        USE_AQUARIUM_ITEM           = 24,
        POSITION_ITEM               = 25,
		CHANGE_FISH_STATE			= 26,
		SELL_ITEM_IN_AQUARIUM		= 27,
		NOTIFY_AQUA_OBJECT_UPDATED	= 28,
		NOTIFY_AQUA_ITEM_UPDATED	= 29,
		NOTIFY_AQUARIUM_UPDATED		= 30,
		GET_STAGE_INFO				= 31,           // GET_MULTI_STAGE_INFO
		GET_STAGE_DETAIL			= 32,
        NOTIFY_STAGE_UPDATED        = 33,           // NOTIFY_MULTI_STAGE_UPDATED
        NOTIFY_CHARACTER_UPDATED    = 34,
		NOTIFY_INVENTORY_UPDATED	= 35,
        GET_MINIGAME_INFO           = 36,
        GET_RECORD                  = 37,
        NOTIFY_ITEM_SOLD            = 38,
		PLAY_SINGLE_RESULT			= 39,
		PLAY_SINGLE_RECORD			= 40,
		PLAY_MINIGAME_RESULT		= 41,
		CREATE_COIN					= 42,
		ACHIEVE_MISSION				= 43,
		ACQUIRE_ITEM				= 44,
        UPDATE_LEVEL                = 45,
        NOTIFY_POINT_UPDATED        = 46,

        GET_GIFT_BOX                = 47,
        RECEIVE_GIFT                = 48,
        NOTIFY_GIFT_ARRIVED         = 49,

        CHANGE_COUNTRY_CODE         = 50,
        SELL_ITEM_IN_INVENTORY      = 51,
        MOVE_FISH                   = 52,
        SET_USER_DATA               = 53,
        BUY_MULTIPLE_GOODS          = 54,
        RESURRECT_FISH              = 55,
        NOTIFY_RANK_UPDATED         = 56,

        // ************************************************************
        // CyleDor Friends
        // ************************************************************
        ADD_FRIENDS                 = 57,
        GET_FRIEND_LIST             = 58,
        /// <summary>
        /// No NOTIFY_EVENT_CODE member carries this name.
        /// </summary>
        GET_FRIEND_LIST_REPLY       = 59,
        ADD_FRIEND_WITH_NICKNAME    = 60,

        NOTIFY_FRIEND_ONLINE_UPDATED                = 61,
        REQUEST_MATCHING                            = 62,
        NOTIFY_FRIEND_REQUESTED_MATCHING            = 63,
		NOTIFY_FRIEND_POINT_UPDATED					= 64,

        GET_USER_AQUARIUM               = 65,

        DO_ACTION                       = 66,

        GET_CFGIFT_BOX                  = 67,
        RECEIVE_CFGIFT                  = 68,
        USE_AQUARIUM_ITEM_TO_OTHER      = 69,
        
        BUY_GOODS_2                     = 70,
        BUY_MULTIPLE_GOODS_2            = 71,
        RESTORE_GOODS                   = 72,

        UPGRADE_ITEM                    = 73,
        MAKE_BAIT                       = 74,

        /// <summary>
        /// This is the last code below 101. Multiplayer codes restart at 101, leaving 76 to 100
        /// unassigned.
        /// </summary>
        PLAY_GACHA                      = 75,

        // Multi Common
		JOIN_LOBBY					= 101,			// join the lobby
		LEAVE_LOBBY					= 102,			// leave the lobby

        // Multi UI
		MAKE_ROOM					= 103,			// make a room
		FIND_ROOM					= 104,			// find a room
		NOTIFY_USER_ENTERED_ROOM	= 105,			// notify to user entered to the room
		NOTIFY_OPPO_ENTERED_ROOM	= 106,			// notify to user's enemy entered to the room
		EXIT_ROOM					= 107,			// exit from the room
		/// <summary>
		/// 108 is unassigned; NOTIFY_ROOM_FROZEN follows EXIT_ROOM at 109.
		/// </summary>
		NOTIFY_ROOM_FROZEN			= 109,			// notify to frozen room state
		SET_READY					= 110,			// set the current user to ready state
		NOTIFY_OPPO_SET_READY		= 111,			// notify to user's enemy ready
		NOTIFY_GAME_STARTED			= 112,			// notify to two user game started

        // Multi Ready
		SIGNAL_OTHERS				= 113,			// notify to others current user's state
		NOTIFY_OPPO_SIGNALED		= 114,			// notify to current user other user's state
		NOTIFY_USER_LEFT_LOBBY		= 115,			// notify to other user when one user left from lobby

        // Multi Play
		PLAY_MULTI_START			= 116,			// notify to other user when one user start multi game
		NOTIFY_OPPO_PLAYED_START	= 117,			// notify to current user started game
		PLAY_MULTI_END				= 118,			// notify to other user when one user end game
		NOTIFY_OPPO_PLAYED_END		= 119,			// notify to current user ended game
		PLAY_MULTI_ITEM				= 120,			// notify to other user when one user use item
		NOTIFY_OPPO_PLAYED_ITEM		= 121,			// notify to current user used item
		/// <summary>
		/// Here NOTIFY_GAME_CLOSED, NOTIFY_ROOM_TIMEOUT and ACQUIRE_MULTI_ITEM are 122, 123 and
		/// 124. As events they are 100, 99 and 98, so even their relative order differs.
		/// </summary>
		NOTIFY_GAME_CLOSED			= 122,			// notifyto timeout case
		NOTIFY_ROOM_TIMEOUT			= 123,			// notify to others when one user closed game but the server timeout
		ACQUIRE_MULTI_ITEM			= 124,			// get multi game mission item
    }

    /********************************************************************************************************
     **  Server Notify Event
     ********************************************************************************************************/
    public enum NOTIFY_EVENT_CODE
    {
        /// <summary>
        /// NONE is 0, so it is the default value of this enum.
        /// </summary>
        NONE                        = 0,

        // 접속 관련.
        DISCONNECT_FROM_SERVER      = 1,
        /// <summary>
        /// Events 2 to 6 have no matching PACKET_CODE member.
        /// </summary>
        LOWER_CLIENT_VERSION        = 2,
        VRNA_SEND_PACKET_THREAD     = 3,
        VRNA_WATCH_PACKET_THREAD    = 4,
        MKRA_SEND_PACKET_THREAD     = 5,                                                    
        MKRA_WATCH_PACKET_THREAD    = 6,

        // 기본적인 게임 클라이언트의 요청.
        CHECK_USER_ID               = 7,
        CHECK_NICKNAME              = 8,
        GET_GUEST_ID                = 9,

        // 로그인 관련. (SyncClient 호출 성공 후 Start 로직.)
        REGISTER_USER               = 10,
        LOGIN                       = 11,
        SYNC                        = 12,
        LOGOUT                      = 13,
        CONVERT_USER                = 14,

        // 게임 스타트 시 호출.
        READ_NOTICE                 = 15,

        // 로비 UI 관련 처리.
        CHANGE_NICKNAME             = 16,
        NOTIFY_MISSION_UPDATED      = 17,

        // ************************************************************
        // CyleDor Friends
        // ************************************************************
		ADD_FRIENDS					= 18,
		/// <summary>
		/// Friend events are 18 to 24 here, while their packet codes are 57 to 64. The two lists
		/// are ordered differently, not just shifted by a fixed offset.
		/// </summary>
		GET_FRIEND_LIST				= 19,
		ADD_FRIEND_WITH_NICKNAME	= 20,
		NOTIFY_FRIEND_ONLINE_UPDATED= 21,
		REQUEST_MATCHING			= 22,
		NOTIFY_FRIEND_REQUESTED_MATCHING    = 23,
		NOTIFY_FRIEND_POINT_UPDATED = 24,

		// 인벤토리.
        BUY_GOODS                   = 25,
        BUY_MULTIPLE_GOODS          = 26,           // 상품 여러개 한꺼번에 구매.

        BUY_GOODS_2                 = 27,
        BUY_MULTIPLE_GOODS_2        = 28,
        NOTIFY_BUY_GOODS_COMPLETED  = 29,           // wait for submit
        RESTORE_GOODS               = 30,           // receipt

        NOTIFY_INVENTORY_SLOT_UPDATED= 31,
        MOVE_ITEM                   = 32,
        USE_ITEM                    = 33,
        EQUIP_ITEM                  = 34,
        ACTIVATE_ITEM               = 35,

		// AquariumController.cs
		GET_AQUARIUM_INFO			= 36,
		GET_AQUARIUM_DETAIL			= 37,
        USE_AQUARIUM_ITEM           = 38,
        POSITION_ITEM               = 39,
		CHANGE_FISH_STATE			= 40,
		SELL_ITEM_IN_AQUARIUM		= 41,
		NOTIFY_AQUA_OBJECT_UPDATED	= 42,
		NOTIFY_AQUA_ITEM_UPDATED	= 43,
		NOTIFY_AQUARIUM_UPDATED		= 44,

		// StageController.cs
		GET_STAGE_INFO				= 45,			// GET_MULTI_STAGE_INFO
		GET_STAGE_DETAIL			= 46,
        NOTIFY_STAGE_UPDATED        = 47,           // NOTIFY_MULTI_STAGE_UPDATED
        NOTIFY_CHARACTER_UPDATED    = 48,
		NOTIFY_INVENTORY_UPDATED	= 49,
        GET_MINIGAME_INFO           = 50,
        GET_RECORD                  = 51,
        NOTIFY_ITEM_SOLD            = 52,

        // Resuming Game.
		PLAY_SINGLE_RESULT			= 53,
		PLAY_SINGLE_RECORD			= 54,
		PLAY_MINIGAME_RESULT		= 55,
		CREATE_COIN					= 56,
		ACHIEVE_MISSION				= 57,
		ACQUIRE_ITEM				= 58,
        UPGRADE_ITEM                = 59,
        UPDATE_LEVEL                = 60,
        PLAY_GACHA                  = 61,
        NOTIFY_POINT_UPDATED        = 62,

        GET_GIFT_BOX                = 63,
        RECEIVE_GIFT                = 64,
        NOTIFY_GIFT_ARRIVED         = 65,
        CHANGE_COUNTRY_CODE         = 66,
        SELL_ITEM_IN_INVENTORY      = 67,
        MOVE_FISH                   = 68,
        SET_USER_DATA               = 69,
        RESURRECT_FISH              = 70,
        MAKE_BAIT                   = 71,
        NOTIFY_RANK_UPDATED         = 72,
        GET_USER_AQUARIUM           = 73,

        DO_ACTION                   = 74,

        GET_CFGIFT_BOX              = 75,
        RECEIVE_CFGIFT              = 76,
        USE_AQUARIUM_ITEM_TO_OTHER  = 77,

        // Multi Common
		JOIN_LOBBY					= 78,			// join the lobby
		LEAVE_LOBBY					= 79,			// leave the lobby

        // Multi UI
		MAKE_ROOM					= 80,			// make a room
		FIND_ROOM					= 81,			// find a room
		NOTIFY_USER_ENTERED_ROOM	= 82,			// notify to user entered to the room
		NOTIFY_OPPO_ENTERED_ROOM	= 83,			// notify to user's enemy entered to the room
		EXIT_ROOM					= 84,			// exit from the room
		NOTIFY_ROOM_FROZEN			= 85,			// notify to frozen room state
		SET_READY					= 86,			// set the current user to ready state
		NOTIFY_OPPO_SET_READY		= 87,			// notify to user's enemy ready
		NOTIFY_GAME_STARTED			= 88,			// notify to two user game started

        // Multi Ready
		SIGNAL_OTHERS				= 89,			// notify to others current user's state
		NOTIFY_OPPO_SIGNALED		= 90,			// notify to current user other user's state
		NOTIFY_USER_LEFT_LOBBY		= 91,			// notify to other user when one user left from lobby

        // Multi Play
		PLAY_MULTI_START			= 92,			// notify to other user when one user start multi game
		NOTIFY_OPPO_PLAYED_START	= 93,			// notify to current user started game
		PLAY_MULTI_END				= 94,			// notify to other user when one user end game
		NOTIFY_OPPO_PLAYED_END		= 95,			// notify to current user ended game
		PLAY_MULTI_ITEM				= 96,			// notify to other user when one user use item
		NOTIFY_OPPO_PLAYED_ITEM		= 97,			// notify to current user used item
		ACQUIRE_MULTI_ITEM			= 98,			// get multi game mission item
		/// <summary>
		/// By value these run ACQUIRE_MULTI_ITEM 98, NOTIFY_ROOM_TIMEOUT 99, NOTIFY_GAME_CLOSED
		/// 100, which differs from the declared order.
		/// </summary>
		NOTIFY_GAME_CLOSED			= 100,			// notifyto timeout case
		NOTIFY_ROOM_TIMEOUT			= 99,			// notify to others when one user closed game but the server timeout

        DISCONNECT_FROM_PRILEVIK       = 101,

        // Ranking
        GET_USER_RANKING            = 102,
        /// <summary>
        /// Each ranking event here is 100 above its number in the ranking client's enum:
        /// GET_USER_RANKING is 102 against 2, and GET_RESET_RANKING is 104 against 4.
        /// </summary>
        GET_TOP_RANKING             = 103,
        GET_RESET_RANKING           = 104,
        /// <summary>
        /// GET_MAP_RANKING and GET_AQUA_RANKING have no counterpart in the ranking client's enums.
        /// </summary>
        GET_MAP_RANKING             = 105,
        GET_AQUA_RANKING            = 106,
    }

    public delegate void ServerLogHandler(string message);

    /// <summary>
    /// Same signature as PrilevikEventHandler but over this namespace's NOTIFY_EVENT_CODE. param1 and
    /// param2 are object, so receivers must cast them according to the event code.
    /// </summary>
    public delegate void ServerEventHandler(NOTIFY_EVENT_CODE code, uint retCode, object param1, object param2);

    /// <summary>
    /// ERR_SUCCESS (0) is the only success value in the returned ERR_CODE.
    /// </summary>
    internal delegate ERR_CODE RecvPacketHandler(SmartPacket packet);

    /// <summary>
    /// NONE is 0, so a default-initialised field starts as NONE.
    /// </summary>
    internal enum SOCKET_STATE
    {
        NONE            = 0,
        CONNECTING      = 1,
        LOGIN           = 2,
        RELOGIN         = 3,
        READY           = 4,
    }

    internal enum VERSION
    {
        VER1    = 3,
        VER2    = 7,
        VER3    = 1402,
        VER4    = 2501,                 // CyleDor Friends
    }

    /// <summary>
    /// Several members share a value, such as USER_ID_MIN and PASSWORD_MIN at 4. ToString on 4 may
    /// therefore return either name.
    /// </summary>
    public enum SIZE
    {
        DATETIME            = 14,
        USER_ID_MIN         = 4,
        USER_ID_MAX         = 50,
        PASSWORD_MIN        = 4,
        PASSWORD_MAX        = 18,
        NICKNAME_MIN        = 2,
        NICKNAME_CLI_MAX    = 19,           // 한글 9자.

        INVENTORY_SLOT_MAX  = 12,           // 인벤토리.

        FRIEND_LIST_MAX     = 300,          // 친구 최대 300
    }

    public enum USER_TYPE_CODE
    {
        /// <summary>
        /// TEST is 0, so a default-initialised field reads as TEST. Values 5 to 8 are unused.
        /// </summary>
        TEST        = 0,            // NO USE
        GUEST       = 1,            // game guest;
        FACEBOOK    = 2,            // game user;
        BOT         = 3,            // NO USE
        KAKAO       = 4,
        SYSTEM      = 9,            // "전체" 상대를 선택했을 경우.
    }

    public enum USER_STATE_CODE
    {
        DISCONNECT  = 0,            // disconnect;
        LOGIN       = 1,            // login;
    }

    /// <summary>
    /// Values start at 6. No member is 0, so a default value has no name.
    /// </summary>
    public enum ITEM_TYPE
    {
        CHARACTER_PLAYER    = 6,
        CHARACTER_ASSISTENT = 7,
        TOTAL               = 8
    }

    public enum ITEM_SLOT_ID
    {
        /// <summary>
        /// Slot ids are contiguous from 0 to 9.
        /// </summary>
        REEL        = 0,
        ROD         = 1,
        BAIT        = 2,
        FLOAT       = 3,
        LINE        = 4,
        STAMINA     = 5,
        CHARACTER   = 6,
        CHARM       = 7,            // 행운 부적.
        GLOVE       = 8,            // 장갑.
        SHOES       = 9,            // 신발.
    }

	/// <summary>
	/// No member is 0, and 8 to 10 are skipped between USER_MATERIAL and CNT_INVITE_FRIEND.
	/// </summary>
	public enum POINT_TYPE
	{
		USER_POINT_SINGLE		= 1,
		USER_POINT_MULTI		= 2,
		USER_POINT_AQUA			= 3,
		USER_POINT_POPULARITY	= 4,
		USER_COIN				= 5,
		USER_PAID				= 6,
		USER_MATERIAL			= 7,
        CNT_INVITE_FRIEND       = 11,       // 친구초대 누적횟수.
        CNT_SHOW_OFF_STAGE      = 12,       // 수족관 자랑하기 누적횟수.
        CNT_SHOW_OFF_FISH       = 13,       // 해가족 자랑하기 누적횟수.
        CNT_SHOW_OFF_MULTI      = 14,       // 대전전 자랑하기 누적횟수.
    }

    // 랭킹 모드.
    public enum RANK_MODE
    {
        /// <summary>
        /// Modes run from 1 to 87 with no gaps. The number in a FISH_ name is not its value:
        /// FISH_010 is 6.
        /// </summary>
        MULTI           = 1,
        SINGLE          = 2,
        CASTING         = 3,
        TOBY            = 4,
        TREASURE        = 5,
        FISH_010        = 6,
        FISH_020        = 7,
        FISH_030        = 8,
        FISH_040        = 9,
        FISH_050        = 10,
        FISH_060        = 11,
        FISH_070        = 12,
        FISH_080        = 13,
        FISH_090        = 14,
        FISH_100        = 15,
        FISH_110        = 16,
        FISH_120        = 17,
        FISH_130        = 18,
        FISH_140        = 19,
        FISH_150        = 20,
        FISH_160        = 21,
        /// <summary>
        /// Up to FISH_160 the value is the name number / 10 + 5, so 160 gives 21. FISH_165 takes
        /// 22, so from FISH_170 (23) on the offset is 6.
        /// </summary>
        FISH_165        = 22,
        FISH_170        = 23,
        FISH_180        = 24,
        FISH_190        = 25,
        FISH_200        = 26,
        FISH_210        = 27,
        FISH_220        = 28,
        FISH_230        = 29,
        FISH_240        = 30,
        FISH_250        = 31,
        FISH_260        = 32,
        FISH_270        = 33,
        FISH_280        = 34,
        FISH_290        = 35,
        FISH_300        = 36,
        FISH_310        = 37,
        FISH_320        = 38,
        FISH_330        = 39,
        FISH_340        = 40,
        FISH_350        = 41,
        FISH_360        = 42,
        FISH_370        = 43,
        FISH_380        = 44,
        FISH_390        = 45,
        FISH_400        = 46,
        FISH_410        = 47,
        FISH_420        = 48,
        FISH_430        = 49,
        FISH_440        = 50,
        SHARK           = 51,

        /// <summary>
        /// This series continues straight after SHARK (51): FISH_50010 is 52 and FISH_50150 is 66.
        /// The next series runs from 67 to 86.
        /// </summary>
        FISH_50010      = 52,
        FISH_50020      = 53,
        FISH_50030      = 54,
        FISH_50040      = 55,
        FISH_50050      = 56,
        FISH_50060      = 57,
        FISH_50070      = 58,
        FISH_50080      = 59,
        FISH_50090      = 60,
        FISH_50100      = 61,
        FISH_50110      = 62,
        FISH_50120      = 63,
        FISH_50130      = 64,
        FISH_50140      = 65,
        FISH_50150      = 66,

        FISH_60010      = 67,
        FISH_60020      = 68,
        FISH_60030      = 69,
        FISH_60040      = 70,
        FISH_60050      = 71,
        FISH_60060      = 72,
        FISH_60070      = 73,
        FISH_60080      = 74,
        FISH_60090      = 75,
        FISH_60100      = 76,
        FISH_60110      = 77,
        FISH_60120      = 78,
        FISH_60130      = 79,
        FISH_60140      = 80,
        FISH_60150      = 81,
        FISH_60160      = 82,
        FISH_60170      = 83,
        FISH_60180      = 84,
        FISH_60190      = 85,
        FISH_60200      = 86,

        /// <summary>
        /// RESET is the highest value. Inserting a member before it would renumber it.
        /// </summary>
        RESET           = 87,
    }

    public enum GIFT_TYPE
    {
        FROM_USER                       = 1,
        FROM_SYSTEM                     = 2,
        CHARGE_COIN_EVERYDAY            = 3,
        VISIT                           = 4,
    }

    /// <summary>
    /// By name, INVITE_FRIEND (2) pairs with POINT_TYPE.CNT_INVITE_FRIEND (11), and each SHOW_OFF
    /// action is likewise 9 below its CNT_ counterpart.
    /// </summary>
    public enum ACTION_ID
    {
        ILIKEIT                         = 1,
        INVITE_FRIEND                   = 2,
        SHOW_OFF_STAGE                  = 3,
        SHOW_OFF_FISH                   = 4,
        SHOW_OFF_MULTI                  = 5,
        GO_TO_WORLDMAP                  = 6,
        CHANGE_THEME                    = 7,
    }
}
