/*
 * Integer codes for two kinds of log record: access-log types named after screens and web views,
 * and transaction types that tag the kind of change a command-log entry records. Both classes hold
 * only static readonly ints. These are read at run time rather than baked in like const, so they
 * cannot be switch case labels. Codes are grouped by numeric range, and related entries are placed
 * next to each other.
 */
namespace Jalsato.Ville
{
    /// <summary>
    /// アクセスログのログタイプを示す
    /// </summary>
    public class AccessLogTypes
    {
        // windowHome : 建物詳細でのオーガニックダウンロード 外部参照有
        public static readonly int WINDOW_HOME_QUEST_DETAIL_ORGANIC = 10;
        /// <summary>
        /// The quest-detail group runs from 10 to 12. Each screen group from 10 through 70 opens at
        /// a round ten with its _ORGANIC code and numbers its other entries upward from it.
        /// </summary>
        public static readonly int WINDOW_HOME_QUEST_DETAIL_QUEST_BEGIN = 11;
        public static readonly int WINDOW_HOME_QUEST_DETAIL_QUEST_LIST = 12;

        /// <summary>
        /// HUD codes are 20 and 21, the one group named HUD_HOME rather than WINDOW_HOME.
        /// </summary>
        public static readonly int HUD_HOME_BUILDING_ORGANIC = 20;
        public static readonly int HUD_HOME_BUILDING_QUEST_TASK = 21;

        public static readonly int WINDOW_HOME_BUILDING_UPGRADE_ORGANIC = 30;

        /// <summary>
        /// The upgrade group holds only 30 and 31, so 32 to 39 stay free.
        /// </summary>
        public static readonly int WINDOW_HOME_BUILDING_UPGRADE_CATEGORY = 31;

        public static readonly int WINDOW_HOME_GATHER_PLACE_ORGANIC = 40;

        /// <summary>
        /// The gather-place group runs from 40 to 42, three codes like the quest-detail group at
        /// 10.
        /// </summary>
        public static readonly int WINDOW_HOME_GATHER_PLACE_QUEST_TASK = 41;

        public static readonly int WINDOW_HOME_GATHER_PLACE_BUILDING_MENU = 42;

        /// <summary>
        /// Gather-character codes 50 and 51 sit right after the gather-place ten.
        /// </summary>
        public static readonly int WINDOW_HOME_GATHER_CHARACTER_ORGANIC = 50;

        public static readonly int WINDOW_HOME_GATHER_CHARACTER_AREA = 51;

        /// <summary>
        /// ガチャリスト Viewログ
        /// </summary>
        public static readonly int WINDOW_HOME_GACHA_LIST_ORGANIC = 60;

        /// <summary>
        /// ガチャリスト
        /// */home/gacha 無料ピのくじみで進む場合
        /// </summary>
        public static readonly int WINDOW_HOME_GACHA_LIST_FREE_BANNER = 61;

        /// <summary>
        /// ガチャリスト
        /// */home/gacha 無料ピのくじ以外から進む場合
        /// </summary>
        public static readonly int WINDOW_HOME_GACHA_LIST_NO_FREE_BANNER = 62;

        /// <summary>
        /// ガチャリスト
        /// *くじ結果ダイアログからガチャリストに戻ってくる場合
        /// </summary>
        public static readonly int WINDOW_HOME_GACHA_LIST_GACHA_RESULT = 63;

        /// <summary>
        /// ガチャリスト 中身ダイアログのWebView内「中身」ボタン
        /// </summary>
        public static readonly int WINDOW_HOME_GACHA_LIST_GACHA_CONTENTS = 64;

        /// <summary>
        /// ガチャリスト 中身ダイアログのWebView内「お知らせ」ボタン
        /// </summary>
        public static readonly int WINDOW_HOME_GACHA_LIST_GACHA_NOTIFICATION = 65;

        /// <summary>
        /// ガチャリスト ダジャレリーフのタップ（無料くじ）
        /// </summary>
        public static readonly int WINDOW_HOME_GACHA_LIST_POPUP_BANNER_FREE = 66;

        /// <summary>
        /// ガチャリスト ダジャレリーフのタップ（有料くじ）
        /// </summary>
        public static readonly int WINDOW_HOME_GACHA_LIST_POPUP_BANNER_PREMIUM = 67;

        /// <summary>
        /// Shop codes 70 and 71 follow the gacha-list group, which fills eight values, 60 through
        /// 67.
        /// </summary>
        public static readonly int WINDOW_HOME_SHOP_ORGANIC = 70;

        public static readonly int WINDOW_HOME_SHOP_ITEM_REQUIRED = 71;

        /// <summary>
        /// 110 stands apart from the 10 to 70 window groups yet keeps the _ORGANIC suffix; no code
        /// here takes 80 to 109.
        /// </summary>
        public static readonly int CHILD_GROWUPTO_MATURED_ORGANIC = 110;
        
        /// <summary>
        /// ガチャ詳細WebView 中身 アクセスログタイプ
        /// </summary>
        public static readonly int WEBVIEW_GACHA_CONTENTS = 210;

        /// <summary>
        /// ガチャ詳細WebView お知らせ アクセスログタイプ
        /// </summary>
        public static readonly int WEBVIEW_GACHA_NOTIFICATION = 220;

        /// <summary>
        /// お知らせ詳細WebView お知らせ アクセスログタイプ
        /// </summary>
        public static readonly int WEBVIEW_ANNOUNCE_DETAIL = 200;

        /// <summary>
        /// ポップアップのお知らせ詳細WebView お知らせ アクセスログタイプ
        /// </summary>
        public static readonly int WEBVIEW_ANNOUNCE_DETAIL_POPUP = 201;

        // commonDownload : オーガニックアイコン全般
        public static readonly int COMMON_DOWNLOAD_ORGANIC;

    }

    /// <summary>
    /// コマンドログに登録する時の、処理の種類を明示します
    /// </summary>
    public class TransactionTypes
    {
        /// <summary>
        /// Building additions use 100 to 104. Throughout this class every group's _BASE code is its
        /// lowest value, with the specific kinds just above it, and a category's delete group
        /// usually starts at its x90 value.
        /// </summary>
        public static readonly int BUILDING_TRANSACTION_ADD_BASE = 100;
        public static readonly int BUILDING_TRANSACTION_ADD_BUY = 101;
        public static readonly int BUILDING_TRANSACTION_ADD_STOCK = 102;
        public static readonly int BUILDING_TRANSACTION_ADD_REVERT = 103;
        public static readonly int BUILDING_TRANSACTION_ADD_ONCONSTRUCTIONSITE = 104;

        /// <summary>
        /// Building deletions use 190 to 193, so 105 to 189 stay unassigned.
        /// </summary>
        public static readonly int BUILDING_TRANSACTION_DELETE_BASE = 190;
        public static readonly int BUILDING_TRANSACTION_DELETE_SELL = 191;
        public static readonly int BUILDING_TRANSACTION_DELETE_CONSTRUCTIONSITE = 192;
        public static readonly int BUILDING_TRANSACTION_DELETE_REMOVE_OBSTACLE = 193;

        /// <summary>
        /// Upgrades use 200 to 202 and carry the BUILDINGUPGRADE prefix, apart from the BUILDING
        /// add and delete groups.
        /// </summary>
        public static readonly int BUILDINGUPGRADE_TRANSACTION_UPGRADE_BASE = 200;
        public static readonly int BUILDINGUPGRADE_TRANSACTION_UPGRADE_RENOVATE = 201;
        public static readonly int BUILDINGUPGRADE_TRANSACTION_UPGRADE_LEVELUP = 202;

        /// <summary>
        /// Local-point additions use 300 to 302; changes use 390 to 398 and end in BUYBLDG through
        /// VISITREWARD.
        /// </summary>
        public static readonly int LOCALPOINT_TRANSACTION_ADD_BASE = 300;
        public static readonly int LOCALPOINT_TRANSACTION_ADD_COLLECT = 301;
        public static readonly int LOCALPOINT_TRANSACTION_ADD_TUTORIAL = 302;

        public static readonly int LOCALPOINT_TRANSACTION_CHANGE_BASE = 390;
        public static readonly int LOCALPOINT_TRANSACTION_CHANGE_BUYBLDG = 391;
        public static readonly int LOCALPOINT_TRANSACTION_CHANGE_BUYITEM = 392;
        public static readonly int LOCALPOINT_TRANSACTION_CHANGE_REMOVEITEM = 393;
        public static readonly int LOCALPOINT_TRANSACTION_CHANGE_GIFTBOX = 394;
        public static readonly int LOCALPOINT_TRANSACTION_CHANGE_QUESTREWARD = 395;
        public static readonly int LOCALPOINT_TRANSACTION_CHANGE_TRIMMINGTREE = 396;
        public static readonly int LOCALPOINT_TRANSACTION_CHANGE_STARTGATHER = 397;
        public static readonly int LOCALPOINT_TRANSACTION_CHANGE_VISITREWARD = 398;

        /// <summary>
        /// Items span five groups: additions 400 to 406, instant increase 450, instant decrease 451
        /// to 452, decrements 480 to 487 and deletion 490.
        /// </summary>
        public static readonly int ITEM_TRANSACTION_ADD_BASE = 400;
        public static readonly int ITEM_TRANSACTION_ADD_TUTORIAL = 401;
        public static readonly int ITEM_TRANSACTION_ADD_GACHA = 402;
        public static readonly int ITEM_TRANSACTION_ADD_GIFTBOX = 403;
        public static readonly int ITEM_TRANSACTION_ADD_QUEST = 404;
        public static readonly int ITEM_TRANSACTION_ADD_BUY = 405;
        public static readonly int ITEM_TRANSACTION_ADD_VISITREWARD = 406;

        public static readonly int ITEM_TRANSACTION_INSTANT_INCREASE_BASE = 450;

        /// <summary>
        /// Instant decrease starts at 451, directly after the one-code instant increase group at
        /// 450, with no gap between them.
        /// </summary>
        public static readonly int ITEM_TRANSACTION_INSTANT_DECREASE_BASE = 451;
        public static readonly int ITEM_TRANSACTION_INSTANT_DECREASE_REMOVEOBSTACLE = 452;

        /// <summary>
        /// Decrements 480 to 487 lie between instant decrease and the 490 delete base.
        /// </summary>
        public static readonly int ITEM_TRANSACTION_DECREMENT_BASE = 480;
        public static readonly int ITEM_TRANSACTION_DECREMENT_UNLOCKBLOCK = 481;
        public static readonly int ITEM_TRANSACTION_DECREMENT_USEBLDG = 482;
        public static readonly int ITEM_TRANSACTION_DECREMENT_COMPLETEBLDGINSTNT = 483;
        public static readonly int ITEM_TRANSACTION_DECREMENT_COMPLETECOLLECTINSTANT = 484;
        public static readonly int ITEM_TRANSACTION_DECREMENT_CHILDSPEEDUPINSTANT = 485;
        public static readonly int ITEM_TRANSACTION_DECREMENT_GATHERCOMPLETEINSTANT = 486;
        public static readonly int ITEM_TRANSACTION_DECREMENT_GACHAFREETWINKLY = 487;

        public static readonly int ITEM_TRANSACTION_DELETE_BASE = 490;

        /// <summary>
        /// Experience additions use 500 to 504, the only experience group in this class.
        /// </summary>
        public static readonly int EXPERIENCE_TRANSACTION_ADD_BASE = 500;
        public static readonly int EXPERIENCE_TRANSACTION_ADD_GIFTBOX = 501;
        public static readonly int EXPERIENCE_TRANSACTION_ADD_COLLECT = 502;
        public static readonly int EXPERIENCE_TRANSACTION_ADD_QUESTREWARD = 503;
        public static readonly int EXPERIENCE_TRANSACTION_ADD_TUTORIAL = 504;

        /// <summary>
        /// Friend-coin additions at 550 and decrements at 575 to 576 share the 500 hundred with
        /// experience.
        /// </summary>
        public static readonly int FRIENDCOIN_TRANSACTION_ADD_BASE = 550;

        public static readonly int FRIENDCOIN_TRANSACTION_DECREMENT_BASE = 575;
        public static readonly int FRIENDCOIN_TRANSACTION_DECREMENT_GACHA = 576;
        /// <summary>
        /// Quest codes open at 600, followed by add-task 640 to 642, skip-task 650, delete-task 680
        /// and delete 690.
        /// </summary>
        public static readonly int QUEST_TRANSACTION_ADD_BASE = 600;

        public static readonly int QUEST_TRANSACTION_ADDTASK_BASE = 640;
        public static readonly int QUEST_TRANSACTION_ADDTASK_CONTINUED = 641;
        public static readonly int QUEST_TRANSACTION_ADDTASK_INITIAL = 642;

        public static readonly int QUEST_TRANSACTION_SKIPTASK_BASE = 650;

        public static readonly int QUEST_TRANSACTION_DELETETASK_BASE = 680;

        public static readonly int QUEST_TRANSACTION_DELETE_BASE = 690;

        // CharacterPopulation系
        public static readonly int CHARACTERPOPULATION_TRANSACTION_ADD_BASE = 700;

        /// <summary>
        /// Character-population additions count up from the 700 base; deletion is at 790.
        /// </summary>
        public static readonly int CHARACTERPOPULATION_TRANSACTION_ADD_ONCOMPLETECONSTRUCTION = 701;

        public static readonly int CHARACTERPOPULATION_TRANSACTION_ADD_CHILDEVICTION = 702;

        public static readonly int CHARACTERPOPULATION_TRANSACTION_ADD_TUTORIAL = 702;

        public static readonly int CHARACTERPOPULATION_TRANSACTION_DELETE_BASE = 790;

        // Favorite系
        public static readonly int FAVORITE_TRANSACTION_ADD_BASE = 800;
        /// <summary>
        /// Favorite has only its two bases, 800 and 890, the same x00 and x90 split as building,
        /// item, quest and character population.
        /// </summary>
        public static readonly int FAVORITE_TRANSACTION_DELETE_BASE = 890;


        // Materials系
        public static readonly int MATERIALS_TRANSACTION_ADD_BASE = 1000;

        /// <summary>
        /// Materials run into four digits: additions at 1000 and changes at 1090 to 1096, suffixed
        /// BUYBLDG through QUESTREWARD.
        /// </summary>
        public static readonly int MATERIALS_TRANSACTION_CHANGE_BASE = 1090;
        public static readonly int MATERIALS_TRANSACTION_CHANGE_BUYBLDG = 1091;
        public static readonly int MATERIALS_TRANSACTION_CHANGE_REMOVEBLDG = 1092;
        public static readonly int MATERIALS_TRANSACTION_CHANGE_UPGRADEBLDG = 1093;
        public static readonly int MATERIALS_TRANSACTION_CHANGE_REMOVEOBSTACLE = 1094;
        public static readonly int MATERIALS_TRANSACTION_CHANGE_GATHERREWARD = 1095;
        public static readonly int MATERIALS_TRANSACTION_CHANGE_QUESTREWARD = 1096;
    }
}
