/*
 * Shared definitions for the game: fixed layout and time constants, a per-camera settings object
 * whose fields start at preset defaults, and string ids for error kinds. The error ids are the
 * values passed to AnimalException, as ProcessorRequest does with CLIENT_GENERIC_ERROR.
 */
namespace Jalsato.Ville
{
    /// <summary>
    /// LWF定義値
    /// </summary>
    public class Constants
    {
        // LWFは前提解像度をこのサイズで実装
        public const int LWF_STAGE_WIDTH = 964;
        public const int LWF_STAGE_HEIGHT = 640;
        public const int LWF_STAGE_HEIGHT_FOR_IPAD = 720;
        //Camera2DDistanceを360に決め打ちしているが、そう決めた理由が不明のため
        //Constants.csには置いているが、iPad実装側での利用は禁止する。
        //利用する場合には、Camera2DDistanceの値を変更した上で、
        //Constants_iPad.csに移管する必要がある
        public const int LWF_CAMERA_SIZE_FOR_IPAD = 360;

        /// <summary>
        /// These are static readonly rather than const, so they are read at run time and cannot
        /// serve as case labels or default argument values.
        /// </summary>
        public static readonly string STARTUP_ASSETS_LIST_PATH = "res://DefineFiles/StartupAssets_generated";
        public static readonly string MODEL_METADATA_KEY_IS_PERSISTENT = "IsPersistent";
        public static readonly string MODEL_METADATA_KEY_FIELD_PERSISTENCE = "FieldPersistence";
        public static readonly float ASPECT_RATIO_V = 2f;
        public static readonly float ASPECT_RATIO_H = 3f;
        public static readonly string DEFAULT_LANGUAGE_CODE = "ja-Jpan-JP";
        /// <summary>
        /// These are processor names; ProcessorRequest and ProcessorResponse each hold such a name
        /// in Name.
        /// </summary>
        public static readonly string ASSET_DOWNLOADURL_PROCESSOR = "AssetDownloadurl";
        public static readonly string SYNC_MASTER_PROCESSOR = "SyncMaster";
        public static readonly string COMMON_PROCESSOR = "Common";
        /// <summary>
        /// MINUTE and SECOND are both 60. UITime multiplies them into 3600 seconds per hour,
        /// divides by MINUTE for minutes, and pads any value under MIN_DOUBLE_DIGIT with a leading
        /// zero.
        /// </summary>
        public static readonly int MINUTE = 60;
        public static readonly int SECOND = 60;
        public static readonly int DAY_TO_SECOND = 86400;
        public static readonly int MIN_DOUBLE_DIGIT = 10;
    }

    /// <summary>
    /// キャメラのデータ。CameraControllerで使用する。
    /// </summary>
    public class CameraData
    {
        /// <summary>
        /// Position遷移のデフォルト値
        /// </summary>
        public static readonly float DEFAULT_POSITION_TRANSITON_POWER = 0.07f;
        /// <summary>
        /// OrthographicSize遷移のデフォルト値
        /// </summary>
        public static readonly float DEFAULT_ORTHOGRAPHICSIZE_TRANSITON_POWER = 0.15f;

        /// <summary>
        /// カメラの座標位置
        /// </summary>
        public UnityEngine.Vector3 Position = new UnityEngine.Vector3();
        /// <summary>
        /// カメラのズーム率
        /// </summary>
        public float OrthographicSize = 6.0f;
        /// <summary>
        /// カメラの座標位置を設定するときにかける遷移の係数。係数が大きいほど一瞬で遷移する。
        /// </summary>
        public float PositionTransitionPower = DEFAULT_POSITION_TRANSITON_POWER;
        /// <summary>
        /// カメラのズーム率を設定するときにかける遷移の係数。係数が大きいほど一瞬で遷移する。
        /// </summary>
        public float OrthographicTransitionPower = DEFAULT_ORTHOGRAPHICSIZE_TRANSITON_POWER;
    }

    /// <summary>
    /// エラータイプを定義
    /// </summary>
    public class AnimalError
    {
        //未捕捉例外
        public static string CLIENT_GENERIC_ERROR = "Client_Generic_Error";
        //捕捉済例外
        public static string GENERIC_ERROR = "Generic_Error";
        //定義ファイル読み込みエラー
        public static string MASTER_DATA_LOAD_FROM_FILE_FAILED = "Master_Data_Load_From_File_Failed";
        //アセットDLエラー
        public static string ERROR_ASSET_DOWNLOAD = "Error_Asset_Download";
        //ファイル書き込みエラー
        public static string FILE_WRITE_FAILED = "File_Write_Failed";
        //アクセスブロック
        public static string ACCESS_BLOCKED_ACCESS_MODE = "Access_Blocked_Access_Mode";
        /// <summary>
        /// This id is separate from ACCESS_BLOCKED_ACCESS_MODE, so a handler keyed on the id can
        /// tell the startup case apart.
        /// </summary>
        public static string ACCESS_BLOCKED_ACCESS_MODE_STARTUP = "Access_Blocked_Access_Mode_Startup";
        //破損エラー
        public static string COMMUNICATION_GAMECONTAINER_ERROR = "Communication_Gamecontainer_Error";
        //オフライン起動
        public static string STARTING_GAME_OFFLINE = "Starting_Game_Offline";
        //時刻不正
        public static string TIME_CHANG = "Time_Chang";
    }
}
