/*
 * Gathers app-wide fixed values in one static class: environment and bundle ids, SDK keys, storage
 * and server paths, log file paths, a request timeout, module and view name strings, and enums
 * mirroring numeric fields of other models. It also holds image offsets for animal screens, share
 * and banner settings, and local setting keys. It has no behaviour. Members marked const are fixed
 * into each caller when that caller is built, while static readonly ones are read at run time, so
 * changing a const means rebuilding the code that uses it.
 */
using Jalsato.Service.Eden;

namespace Jalsato.Service.Eden
{
    public class EdenConstants
    {
        #region IDs
        /// <summary>
        /// APPLICATION_ID below repeats PRODUCTION_ID's value as a separate constant, so editing
        /// one does not change the other.
        /// </summary>
        public const int PRODUCTION_ID = 33;
        public const int STAGING_ID = 108;

        //Bundle related
        public const int APPLICATION_ID = 33;
        public const string PLATFORM_ID = "ag";
        /// <summary>
        /// These flags are strings, so any check on them compares text rather than a bool.
        /// </summary>
        public const string TARGET = "FALSE";
        public const string RELEASE_COMMENT_OUT_KEY = "FALSE";
        public const string ANDROID_BUNDLE_ID_PREFIX = "com.melrator.vividruntime.";
        public const string IOS_BUNDLE_ID_PREFIX = "jp.jalsato.greeapp";
        #endregion


        #region SDK initial constants
        public const string ADBRIX_APP_ID = "YOUR_ADBRIX_APP_ID";
        public const string ADBRIX_HASH_KEY = "YOUR_ADBRIX_HASH_KEY";
        public const string FACEBOOK_APP_ID = "YOUR_FACEBOOK_APP_ID";
        public const string FACEBOOK_APP_EVENT_LOGGER_ID = "YOUR_FACEBOOK_APP_EVENT_LOGGER_ID";
        #endregion


        #region Path constants
        public const string SERVER_ROOT = "http://api.game-server.example/";
        public static readonly string MASTER_DATA_PATH = "ext://master/eden/";
        public static readonly string PERSISTENT_DATA_PATH = "ext://save/eden/";
        public static readonly string DATA_VERSION_PATH = "ext://versions/";
        public static readonly string LOCAL_MASTER_TEXT = "res://DefineFiles/MasterText.txt";
        public static readonly string TUTORIAL_ISLAND = "res://DefineFiles/TutorialIsland.txt";
        public static readonly string ASSET_DOWNLOAD_URL = "http://api.game-server.example/asset";
        public static readonly string INQUIRY_URL = "mailto:support@support-mail.example";
        /// <summary>
        /// Each log file path below repeats this prefix in full, so changing LOG_DATA_PATH alone
        /// does not move them.
        /// </summary>
        public const string LOG_DATA_PATH = "ext://log/";
        public const string FATAL_LOG_FILE = "ext://log/fatal_log";
        public const string ERROR_LOG_FILE = "ext://log/error_log";
        public const string WARNING_LOG_FILE = "ext://log/warning_log";
        public const string TRACE_PROGRESS_LOG_FILE = "ext://log/trace_progress_log";
        public const string TRACE_GEM_LOG_FILE = "ext://log/trace_gem_log";
        public const string TRACE_PAYMENT_LOG_FILE = "ext://log/trace_payment_log";
        public const string TRACE_PLAYTIME_LOG_FILE = "ext://log/trace_playtime_log";
        public const string TRACE_INVITE_LOG_FILE = "ext://log/trace_invite_log";
        #endregion


        #region Flow control
        /// <summary>
        /// 20000 ms is 20 seconds.
        /// </summary>
        public static readonly int REQUEST_TIME_OUT_MILISECOND = 20000;
        #endregion


        #region Module name
        /// <summary>
        /// Module names are plain strings, so a mistyped name in a caller is not caught at build
        /// time.
        /// </summary>
        public static readonly string LOGIN = "Login";
        public static readonly string SDK_PAYMENT = "SDKPayment";
        public static readonly string LETTER_FALLING = "LetterFalling";
        public static readonly string COMMUNICATION_MODULE = "CommunicationModule";

        // Transition
        public static readonly string COMMON_TRANSITION = "CommonTransition";
        public static readonly string NEIGHBOR_TRANSITION = "NeighborTransition";
        public static readonly string NEIGHBOR_FOLLOW = "NeighborFollow";
        public static readonly string ANIMAL_HUNT = "AnimalHunt";
        public static readonly string ANIMAL_HUNT_TRANSITION = "AnimalHuntTransition";
        public static readonly string EFFECT_FERTILIZER = "EffectFertilizer";
        public static readonly string EFFECT_GEM = "EffectGem";
        public static readonly string EFFECT_GEM_NEIGHBOR = "EffectGemNeighbor";
        public static readonly string EFFECT_RANDOMBOX_NEIGHBOR = "EffectRandomBoxNeighbor";
        public static readonly string CONFIRM_GACHA = "ConfirmGacha";
        public static readonly string EFFECT_GEM_REDUCE = "EffectGemReduce";
        public static readonly string OTHERS = "Others";
        public static readonly string QUEST = "Quest";
        public static readonly string PRESENT_BOX = "PresentBox";
        public static readonly string TUTORIAL = "Tutorial";
        public static readonly string ANIMAL_BREEDING = "AnimalBreeding";
        public static readonly string ANIMAL_BREEDING_TRANSITION = "AnimalBreedingTransition";
        public static readonly string APPLICATION_ESCAPE = "ApplicationEscape";
        public static readonly string POPUP = "PopUp";
        public static readonly string ANIMAL_CAPACITY = "AnimalCapacity";
        public static readonly string LP_SHOP = "LpShop";
        public static readonly string GEM_SHOP = "GemShop";
        public static readonly string MINIGAME = "Minigame";
        #endregion

        #region View name
        /// <summary>
        /// View names use a dotted form, unlike the module names above.
        /// </summary>
        public static readonly string COMMON_INFORMATION = "Common.Information";
        #endregion

        /// <summary>UserPlantModel.Step の値</summary>
        public enum StepType
        {
            TILE_PLANT = 0,     // UserPlantModel.StepType.NOT_BLLOSOM: 植えてまだ咲いていない
        }

        /// <summary>MasterPlantGrowthModel.BonusType の値</summary>
        public enum BonusType
        {
            /// <summary>
            /// Explicit values start at 1, so default(BonusType), which is 0, is not a named
            /// member.
            /// </summary>
            LP = 1,
            EXP = 2,
        }

        /// <summary>MasterShopModel.Category の値</summary>
        public enum CateroryType
        {
            /// <summary>
            /// Only one category is mirrored; casting any other category number gives an unnamed
            /// value.
            /// </summary>
            SALE_GEM = 7,       // MasterShopModel.CategoryType.GEMSALE
        }

        #region Limitation
        /// <summary>
        /// Cap on present box entries.
        /// </summary>
        public static readonly int PRESENT_BOX_MAX = 200;
        #endregion

        #region Image asset
        /// <summary>
        /// The encounter screen shifts the animal's Y by -20 and scales it by 2.4, while the
        /// success screen shifts Y by 1 and keeps scale 1.
        /// </summary>
        public static readonly float LWF_TO_ENCOUNTER_SCREEN_ADHOC_ANIMAL_OFFSET_X = 0;
        public static readonly float LWF_TO_ENCOUNTER_SCREEN_ADHOC_ANIMAL_OFFSET_Y = -20;
        public static readonly float LWF_TO_ENCOUNTER_SCREEN_ADHOC_ANIMAL_SCALE = 2.4f;
        public static readonly float LWF_TO_SUCCESS_SCREEN_ADHOC_ANIMAL_OFFSET_X = 0;
        public static readonly float LWF_TO_SUCCESS_SCREEN_ADHOC_ANIMAL_OFFSET_Y = 1;
        public static readonly float LWF_TO_SUCCESS_SCREEN_ADHOC_ANIMAL_SCALE = 1;
        /// <summary>
        /// Separate Y offsets for the 2x2 variants on the encounter and success screens.
        /// </summary>
        public static readonly float LWF_TO_ENCOUNTER_SCREEN_ADHOC_ANIMAL_2x2_OFFSET_Y = 5;
        public static readonly float LWF_TO_SUCCESS_SCREEN_ADHOC_ANIMAL_2x2_OFFSET_Y = 26;
        /// <summary>
        /// Upper bound on height on the success screen.
        /// </summary>
        public static readonly float LWF_TO_SUCCESS_SCREEN_MAX_HEIGHT = 57;
        public static readonly float LWF_TO_MINIGAME_SCREEN_ADHOC_ANIMAL_OFFSET_Y = -40;
        #endregion

        #region Text asset replasment path
        // This is to find image somewhere else in the UI :)
        public static readonly string REPLACED_IMAGE_PATH_FOR_GEM = "/img/magicberry/";
        /// <summary>
        /// The sale path sits inside the gem path.
        /// </summary>
        public static readonly string REPLACED_IMAGE_PATH_FOR_GEM_SALE = "/img/magicberry/sale/";
        public static readonly string REPLACED_IMAGE_PATH_FOR_SALEPACK = "/img/salepack/";
        #endregion

        #region Constants values
        public static readonly string APPDRIVER_PRODUCTION_SITE_ID = "YOUR_APPDRIVER_SITE_ID";
        public static readonly string APPDRIVER_PRODUCTION_SITE_KEY = "YOUR_APPDRIVER_SITE_KEY";
        public static readonly string APPDRIVER_PRODUCTION_MEDIA_ID = "YOUR_APPDRIVER_MEDIA_ID";
        public static readonly string METAPS_APPLICATION_ID = "YOUR_METAPS_APPLICATION_ID";
        public static readonly int FRIEND_MODEL_INSTANCEID = 99999999;
        public static readonly int NEIGHBOR_ROUNDSTATE_FROM_ANIMAL = 3;
        public static readonly string RANDOM_BOX_COLOR = "COLOR1";
        public static readonly float LIST_EXTEND_IPAD = 80f;
        #endregion

        #region Const masterdata id
        public static readonly int STORED_ANIMAL_ISLAND_MASTER_ID = 0; //ID of storing island
        public static readonly int LIMITED_BOOK_ISLAND_MASTER_ID = 0;
        #endregion

        /// <summary>
        /// None comes first, so it is the enum's default value of 0.
        /// </summary>
        public enum BANNER_WEBVIEW_ACTION_TYPE
        {
            None,
            ShopGem,
            Invite
        }
        /// <summary>
        /// Banner web view layout numbers, kept together as const values.
        /// </summary>
        public const int BANNER_WEBVIEW_MARGIN_TOP = 30;
        public const int BANNER_WEBVIEW_MARGIN_BOTTOM = 470;
        public const int BANNER_WEBVIEW_WIDTH = 550;

        /// <summary>
        /// Values start at 1, so default(ShareType), which is 0, is not a named member.
        /// </summary>
        public enum ShareType
        {
            Line = 1,
            Facebook = 2,
            Twitter = 3
        };

        /// <summary>
        /// Each store URI embeds the same package name as the bundle id constant above it, so a
        /// change must be made to both.
        /// </summary>
        public const string FACEBOOK_BUNDLE_ID_ANDROID = "com.facebook.katana";
        public const string FACEBOOK_APP_URI_ANDROID = "market://details?id=com.facebook.katana";
        public const string TWITTER_BUNDLE_ID_ANDROID = "com.twitter.android";
        public const string TWITTER_APP_URI_ANDROID = "market://details?id=com.twitter.android";

        #region Local setting key
        /// <summary>
        /// Keys for locally stored settings; renaming one leaves any value saved under the old key
        /// unread.
        /// </summary>
        public const string PREFS_APP_VERSION = "CachedAppVersion";
        public const string PREFS_FORCE_UPDATE = "ForceUpdate";
        public const string PREFS_CONFIG_SE = "ConfigSe";
        public const string PREFS_CONFIG_BGM = "ConfigBGM";
        public const string PREFS_CONFIG_LOCAL_NOTIFICATION = "ConfigLocalNotification";
        public const string PREFS_CONFIG_REMOTE_NOTIFICATION = "ConfigRemoteNotification";
        #endregion
    }
}
