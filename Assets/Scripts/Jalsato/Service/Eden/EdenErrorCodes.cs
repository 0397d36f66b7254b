using System.Collections.Generic;
using Jalsato.Service.Eden;

namespace Jalsato.Service.Eden
{
    /// <summary>
    /// Result codes compared against API responses. These are const values compiled into every
    /// caller, so changing a number requires rebuilding the code that uses it. Every value must
    /// match the server's number.
    /// </summary>
    public class EdenErrorCodes
    {
        /// <summary>
        /// Lookup list checked by value against a response code. Adding a code here changes its
        /// handling wherever this list is read.
        /// </summary>
        public static readonly List<int> NO_RESTART = new List<int> { 10001, 10005 };
        /// <summary>
        /// Contains 400, the same value as ERROR_SDK_NETWORK_ERROR, and 10007, the duplicate-login
        /// code.
        /// </summary>
        public static readonly List<int> NO_FATAL_STATUS_CODE = new List<int> { 400, 10007 };

        /// <summary>
        /// These reuse HTTP status numbers, so one comparison can match either an HTTP status or an
        /// API code.
        /// </summary>
        public const int ERROR_NO_ERROR = 200; // OK
        public const int REDIRECTION_HTTP_FOUND = 302; // Found (Moved Temporarily)
        public const int ERROR_SDK_NETWORK_ERROR = 400; // 400 (BAD REQUEST)

        public const int ERROR_JALSATO_LOGIN_FAILED = 1001;  // jalsato login failed
        public const int ERROR_MASTER_DATA_CHANGED = 1002;  // master version update

        #region client error codes
        /// <summary>
        /// The 9000 range is kept for codes raised on the client. New server codes should stay out
        /// of it.
        /// </summary>
        public const int ERROR_CLIENT_FATAL = 9000;  // client FATAL
        public const int ERROR_JSON_EXCEPTION = 9001;  // JsonParser exception
        public const int ERROR_NO_ERROR_CODE = 9002;  // success response but error element is null
        public const int ERROR_EMPTY_RESPONSE = 9003;  // response was null or empty
        public const int ERROR_UNEXPECTED_HTML_RESPONSE_ERROR = 9004;  // api returned html string as unexpected
        public const int ERROR_UNEXPECTED_LOCATION_ERROR = 9005;  // api returned location column as unexpected
        public const int ERROR_NETWORK_REACHABILITY_ERROR = 9006;  // network is NotReachable error except for ERROR_JALSATO_API_UNAVAILABLE
        #endregion

        #region common error codes
        /// <summary>
        /// The 10000 range holds errors any API can return, apart from any one feature.
        /// </summary>
        public const int ERROR_FATAL_ERROR = 10000;  // FATAL
        public const int ERROR_GENERIC_ERROR = 10001;  // GENERIC_ERROR
        public const int ERROR_INVALID_ARGUMENT = 10002;  // INVALID_ARGUMENT
        public const int ERROR_DATA_COUNT_MISMATCH = 10003;  // table and files count mismatch
        public const int ERROR_UNDEFINED_CONSTANT = 10004;  // undefined constant was specified
        public const int ERROR_COMMIT_LOCKED = 10005; // error commit lock
        public const int ERROR_AUTHORIZE_FAILED = 10006; // authorize failed. check status. must retry after a while
        public const int ERROR_DUPLICATE_LOGIN = 10007;  // authorize failed. due to duplicate login.
        public const int ERROR_REQUIRE_VERSION_ERROR = 10008;  // app version mismatch. client should check release.json and redirect to Google Play or AppStore
        public const int ERROR_MAINTENANCE_ERROR = 10009;  // maintenance
        #endregion

        #region access error codes
        /// <summary>
        /// The 11000 range covers request validation of app version and uatype.
        /// </summary>
        public const int ERROR_ACCESS_NOT_FOUND_APP_VERSION = 11001;  // app version record does not exist
        public const int ERROR_ACCESS_NOT_FOUND_UATYPE = 11002;  // invalid uatype due to spoofing
        #endregion

        #region logger error codes
        public const int ERROR_LOGGER_WRITE_ARRAY_EMPTY = 12001;  // empty data writing error
        public const int ERROR_LOGGER_INVALID_DATA = 12002;  // invalid data writing error
        #endregion

        #region database error code

        /// <summary>
        /// The 15000 range covers database lookups that found no row.
        /// </summary>
        public const int ERROR_DB_NOT_FOUND_MASTER_DATA = 15001;  // master data that equal purchase_id does not exist

        public const int ERROR_DB_NOT_FOUND_USER_DATA = 15002; // user data(init data)

        public const int ERROR_DB_NOT_FOUND_HISTORY_DATA = 15003; // history data

        #endregion database error code

        #region user map error code
        /// <summary>
        /// From 30000 up, each block of one hundred belongs to one feature: map 300xx, plant 301xx,
        /// point 302xx, and so on.
        /// </summary>
        public const int ERROR_USER_MAP_INVALID_COORDINATES = 30001;  // range out of x or y range
        public const int ERROR_USER_MAP_OBJECT_NOT_PLACEABLE = 30002;  // the object is not placeable because the area occupied by the object overlaps with other objects
        #endregion

        #region user_plant error code
        public const int ERROR_USER_LOCKED_PLANT = 30101; // This plant is locked

        public const int ERROR_USER_LOCKED_DECORATION = 30102;  // This decoration is locked
        #endregion user_plant error code

        #region user_point error code
        /// <summary>
        /// The two point balances share one message. Only the code tells them apart.
        /// </summary>
        public const int ERROR_USER_POINT_1_INSUFFICIENT_BALANCE = 30201;  // insufficient balance

        public const int ERROR_USER_POINT_2_INSUFFICIENT_BALANCE = 30202;  // insufficient balance
        #endregion user_point error code

        #region user_plant/user_decoration error code
        /// <summary>
        /// Numbers that fall between these constants have no name in this class and need comparing
        /// as raw values.
        /// </summary>
        public const int ERROR_USER_PLANT_STORED_SHORTAGE_REMAINS = 30302; // The remains insufficient

        public const int ERROR_USER_PLANT_OVER_PLANT_MAX = 30304; // exceeds the upper limit on easter island

        public const int ERROR_USER_PLANT_NOT_BLOSSOM = 30305; // This plant is not blossom

        public const int ERROR_USER_PLANT_ALREADY_GROWTH = 30306; // This plant is already growth

        public const int ERROR_USER_DECORATION_OVER_STORED_MAX = 30401; // The stored limit for decoration has been exceeded

        /// <summary>
        /// Same message as 30302, but this code is for decorations rather than plants.
        /// </summary>
        public const int ERROR_USER_DECORATION_STORED_SHORTAGE_REMAINS = 30402; // The remains insufficient
        #endregion user_plant/user_decoration error code

        #region user_animal error code
        public const int ERROR_USER_ANIMAL_OVER_ANIMAL_MAX = 30501;  // animal_max shortage

        public const int ERROR_USER_ANIMAL_NOT_PLACE_ISLAND = 30502; // This island cannot place

        public const int ERROR_USER_ANIMAL_NOT_FOUND_GIMMICK = 30503; // Animal assingned by gimmick cannot find because lack of remains

        public const int ERROR_USER_ANIMAL_STORED_CANNOT_USE = 30507; // This animal is locked in Mineiglu

        public const int ERROR_USER_ANIMAL_OVER_STORED_MAX = 30508; // The stored limit for animals has been exceeded
        #endregion user_animal error code

        #region user_animal_hunt error code
        /// <summary>
        /// Codes in the 306xx range report a hunt state that no longer matches the request.
        /// </summary>
        public const int ERROR_USER_ANIMAL_HUNT_NO_ACTIVE_HUNT = 30601; // No hunting currently

        public const int ERROR_USER_ANIMAL_HUNT_ALREADY_STARTED = 30602; // A previous hunt is currently being catched

        public const int ERROR_USER_ANIMAL_HUNT_ALREADY_CONTINUED = 30603; // You already used the reward ticket

        public const int ERROR_USER_ANIMAL_HUNT_ALREADY_ESCAPED = 30604; // The animal escaped

        public const int ERROR_USER_ANIMAL_HUNT_ALREADY_ENDED = 30605; // he hunt is already collected+
        #endregion user_animal_hunt error code

        #region user_gem error code
        public const int ERROR_USER_GEM_EXPAND_LIMIT_FOR_ANIMAL_STORED_MAX = 30705; // The stored item limit for Animals can not be expanded any further
        #endregion user_gem error code

        #region user_animal_breeding error code
        public const int ERROR_USER_ANIMAL_BREEDING_ALREADY_BORN = 31404; // Breeding already born
        #endregion user_animal_breeding error code

        #region user_follow error code
        public const int ERROR_USER_FOLLOW_USER_NOT_FOUND = 31501; // The specified follow user was not found.

        public const int ERROR_USER_FOLLOW_ALREADY_EXIST = 31502; // Already in friends list

        public const int ERROR_USER_FOLLOW_COUNT_MAX = 31503; // A new friend cannot be added because the number of friends exceeds the limit.

        /// <summary>
        /// 31504 and 31506 share one message. Keep them distinct, since the codes differ.
        /// </summary>
        public const int ERROR_USER_FOLLOWER_COUNT_MAX = 31504; // The specified user cannot add you as a friend because the specified user's friends has exceeded the limit.

        public const int ERROR_USER_FRIEND_FOLLOW_COUNT_MAX = 31505; // The specified user cannot add to new friend because number of user's friend exceeds the limit.

        public const int ERROR_USER_FRIEND_FOLLOWER_COUNT_MAX = 31506; // The specified user cannot add you as a friend because the specified user's friends has exceeded the limit.
        #endregion user_follow error code

        #region user_invite error code
        public const int ERROR_USER_INVITE_INVALID_FRIENDCODE = 31601; // an invalid friend code has been entered.

        public const int ERROR_USER_INVITE_USER_NOT_FOUND = 31602; // the specified user does not exist

        #endregion user_invite error code

        #region user_ignored error code
        public const int ERROR_USER_IGNORED_FOLLOW_USER = 31901; // This user has already signed up

        public const int ERROR_USER_IGNORED_ISLAND_VISITED_USER = 31902; // This user has already visited this island
        #endregion user_ignored error code

        #region user nickname error code
        public const int ERROR_USER_NICKNAME_CHAR_LENGTH_IS_BELOW_MIN = 32701; // The characters in the username are less than the minimum

        public const int ERROR_USER_NICKNAME_CHAR_LENGTH_EXCEEDED_MAX = 32702; // The maximum number of characters in the username has been exceeded

        public const int ERROR_USER_NICKNAME_NG_WORD = 32703; // NG WORD string contained
        #endregion user nickname error code

        #region user incentive serial code error code
        public const int ERROR_USER_INCENTIVE_SERIALCODE_NOT_EXIST = 32801; // There is no serial code

        public const int ERROR_USER_INCENTIVE_SERIALCODE_ALREADY_USER = 32802; // The specified user has already used the serial code

        public const int ERROR_USER_INCENTIVE_SERIALCODE_ALREADY_CODE = 32803; // The specified user has already used other serial code

        public const int ERROR_USER_INCENTIVE_SERIALCODE_OUT_OF_PERIOD = 32804; // serial_code usage period is not started or has expired
        #endregion user incentive serial code error code

        #region gacha error code
        //gacha_is_not_opend
        public const int ERROR_GACHA_IS_NOT_OPENED = 33001; // You cannot get a prize because the specified Gacha is closed
        //gacha_user_point_shortage
        public const int ERROR_GACHA_USER_POINT_SHORTAGE = 33002; // error creating randombox. shortage id.
        //gacha_user_gem_shortage
        public const int ERROR_GACHA_USER_GEM_SHORTAGE = 33003; // error creating randombox. shortage auto_recover.
        //gacha_invalid_price_type
        public const int ERROR_GACHA_INVALID_PRICE_TYPE = 33004; // You cannot draw a prize because the specified price type is different
        //gacha_invalid_price
        public const int ERROR_GACHA_INVALID_PRICE = 33005; // You cannot draw a prize because the specified price is different
        //gacha_invalid_prize
        public const int ERROR_GACHA_INVALID_PRIZE = 33006; // You cannot buy because this prize included at master gacha_prize is different
        #endregion gacha error code
    }
}
