using System;
using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Jalsato
{
// --------------------------------------------------------
// Entity Class User
// --------------------------------------------------------
/**
 * The User class represents a (login) user participating in the JALSATO platform.
 *
 * As the root class of the User API, this class handles the most basic user
 * profile data describing a JALSATO user. Classes such as Nickname, JalsatoNickname
 * and UserImage, each also handle one type of user data. The User class also
 * contains readers and setters which loads completely new instances from the
 * JALSATO server.
 *
 * A user may or may not be currently logged in. Most User API calls in fact
 * requires the user to be logged in, or temporarily authorized to perform
 * user actions. Until the user is logged in, any User instances containing
 * such user data will generally be uninitialized.
 */
public class User : ILocalUser
{
	// --------------------------------------------------------
	/** Data type of thumbnail. */
	public enum ImageSize {
		/// <summary>
		/// Callers send these values by their ordinal (SMALL = 0 ... HUGE = 3), so reordering or
		/// inserting members changes what the plugin receives.
		/// </summary>
		SMALL, STANDARD, LARGE, HUGE
	}

	/** User grade(greenrank). */
	public enum UserGrade {
		Grade0 = 0,
		Grade1 = 1,
		Grade2 = 2,
		Grade3 = 3,
		/// <summary>
		/// JALSATO_AWARD shares the value 3 with Grade3, so ToString on that grade may print either
		/// name.
		/// </summary>
		JALSATO_AWARD = Grade3
	}

	/** The maximum number of friends. */
	public const int MaxFriendCount = 100;

	// --------------------------------------------------------

	/** The unique identifier of this user. */
	private string _id = string.Empty;

	/** The user’s display name. */
	private string _userName = string.Empty;

	/** Whether if the user has authenticated with JALSATO. */
	private bool _authenticated = false;

	/** The user’s login and authentication state. */
	private UserState _state = UserState.Offline;

	/** Whether the user is under the age of majority. */
	private bool _underage = false;

	/** Whether the user is someone referenced as friend. */
	private bool _isFriend = false;

	/** The list of user’s friends. */
	private IUserProfile[] _friends = null;

	/** The user’s profile picture. */
	private Texture2D _image = null;

	/** Gender. */
	private string _gender = string.Empty;

	/** Age. */
	private string _age = string.Empty;

	/** Self-introduction. */
	private string _aboutMe = string.Empty;

	/** Birthday. */
	private string _birthday = string.Empty;

	/** Blood type. */
	private string _bloodType = string.Empty;

	/** Name. */
	private string _displayName;

	/** The language code in ISO 639-1. */
	private string _language = string.Empty;

	/** Nickname. */
	private string _nickname = string.Empty;

	/** Region code. */
	private string _region = string.Empty;

	/** Subregion code. */
	private string _subRegion = string.Empty;

	/** Time zone setting. */
	private string _timeZone = string.Empty;

	/** User grade(greenrank). */
	private UserGrade _userGrade = UserGrade.Grade0;

	/** User hash. */
	private string _userHash = string.Empty;

	/** User type. */
	private string _userType = string.Empty;

	/** Whether this application exists on user's device. */
	private bool _hasThisApplication = false;

	// --------------------------------------------------------

	private User ()
	{
	}

	// --------------------------------------------------------

	/// from Interface IUserProfile

	/**
	 * The unique identifier of this user.
	 * @since 4.0.0
	 */
	public string id {
		// id is the only property with a setter; every other field is written only by
		// ConvertFromHashtable or the instance loaders.
		get { return _id; }
		set { _id = value; }
	}

	/**
	 * The user’s display name.
	 * @since 4.0.0
	 */
	public string userName {
		get { return _userName; }
	}

	/**
	 * Whether if the user has authenticated with JALSATO.
	 * @deprecated since 4.0.0
	 */
	[Obsolete]
	public bool authenticated {
		get { return _authenticated; }
	}

	/**
	 * The user’s login and authentication state.
	 * @deprecated since 4.0.0
	 */
	[Obsolete]
	public UserState state {
		get { return _state; }
	}

	/**
	 * Whether the user is under the age of majority.
	 * @deprecated since 4.0.0
	 */
	[Obsolete]
	public bool underage {
		get { return _underage; }
	}

	/**
	 * Whether the user is someone referenced as friend.
	 * <para>This property will return "false" if called on the user object of the local user.</para>
	 * @deprecated since 4.0.0
	 */
	[Obsolete]
	public bool isFriend {
		get { return _isFriend; }
	}

	/**
	 * The list of user’s friends.
	 * <para>This will return "null" if no friends list has been loaded.</para>
	 * @since 4.0.0
	 */
	public IUserProfile[] friends {
		get { return _friends; }
	}

	/**
	 * The user’s profile picture.
	 * <para>This will return "null" if no profile picture has been loaded.</para>
	 * @since 4.0.0
	 */
	public Texture2D image {
		get { return _image; }
	}

	// --------------------------------------------------------

	/**
	 * Gender.
	 * @since 4.0.0
	 */
	public string gender {
		get { return _gender; }
	}

	/**
	 * Age.
	 * @since 4.0.0
	 */
	public string age {
		get { return _age; }
	}

	/**
	 * Self-introduction.
	 * @since 4.0.0
	 */
	public string aboutMe {
		get { return _aboutMe; }
	}

	/**
	 * Birthday.
	 * <para>The format is "YYYY-MM-DD". Note that it can contain "*" if the date or year have been hidden.</para>
	 * @since 4.0.0
	 */
	public string birthday {
		get { return _birthday; }
	}

	/**
	 * Blood type.
	 * @since 4.0.0
	 */
	public string bloodType {
		get { return _bloodType; }
	}

	/**
	 * Name.
	 * @since 4.0.0
	 */
	public string displayName {
		get { return _displayName; }
	}

	/**
	 * The language code in ISO 639-1.
	 * <para>The format is "xx-YY" (double-digit character codes defined by ISO 639-1 and ISO 3166-1).</para>
	 * @since 4.0.0
	 */
	public string language {
		get { return _language; }
	}

	/**
	 * Nickname.
	 * @since 4.0.0
	 */
	public string nickname {
		get { return _nickname; }
	}

	/**
	 * Region code.
	 * <para>The format is "YY" (double-digit character codes defined by ISO 3166-1).</para>
	 * @since 4.0.0
	 */
	public string region {
		get { return _region; }
	}

	/**
	 * Subregion code.
	 * <para>The format is "YY" (double-digit character codes defined by ISO 3166-1).</para>
	 * @since 4.0.0
	 */
	public string subRegion {
		get { return _subRegion; }
	}

	/**
	 * Time zone setting.
	 * <para>The format is TZ database name (http://en.wikipedia.org/wiki/Tz_database).</para>
	 * @since 4.0.0
	 */
	public string timeZone {
		get { return _timeZone; }
	}

	/**
	 * User grade(greenrank).
	 * @since 4.0.0
	 */
	public UserGrade userGrade {
		get { return _userGrade; }
	}

	/**
	 * User hash.
	 * <para>This user’s unique hash is used when sharing data between multiple games of your company.</para>
	 * @since 4.0.0
	 */
	public string userHash {
		get { return _userHash; }
	}

	/**
	 * User type.
	 * <para>Human, Cyborg, Auto-Generated-Jalsato, Auto-Generated-Agent</para>
	 * @since 4.0.0
	 */
	public string userType {
		get { return _userType; }
	}

	/**
	 * Whether this application exists on user's device.
	 * @since 4.0.0
	 */
	public bool hasThisApplication {
		get { return _hasThisApplication; }
	}

	// --------------------------------------------------------

	/**
	 * Fetch basic profile data for the user with specified unique identifier.
	 * @since 4.0.0
	 * @param userId
	 *     The user's ID.
	 * @param onSuccess
	 *     If loading profile data succeed, user profile data is passed to it.
	 *     If fail, error message is passed.
	 * @param onFailure
	 *     If failed to load profile data, error message is passed to this callback.
	 */
	public static void LoadUser (String userId, Action<User> onSuccess, Action<String> onFailure) {
		// Defaults to the full profile rather than the limited one.
		LoadUser (userId, false, onSuccess, onFailure);
	}

	/**
	 * Fetch basic profile data for the user with specified unique identifier.
	 * @since 4.0.0
	 * @param userId
	 *     The user's ID.
	 * @param isLimitedInfo
	 *     true to request non-private information.
	 * @param onSuccess
	 *     If loading profile data succeed, user profile data is passed to it.
	 *     If fail, error message is passed.
	 * @param onFailure
	 *     If failed to load profile data, error message is passed to this callback.
	 */
	public static void LoadUser (String userId, bool isLimitedInfo, Action<User> onSuccess, Action<String> onFailure) {
		GLog.d("Jalsato.User#LoadUser");
		// On any platform but Android nothing is sent and neither callback ever runs.
		if (Application.platform == RuntimePlatform.Android) {
			using (AndroidJavaClass userPluginClass = new AndroidJavaClass("net.jalsato.asdk.unity.UserPlugin"))
			using (AndroidJavaObject userPluginObject = userPluginClass.CallStatic<AndroidJavaObject>("getInstance")) {
				JalsatoReceiver receiver = JalsatoReceiver.Receiver;
				// The receiver keeps this success/failure pair under the returned guid until one
				// of them fires.
				String guid = receiver.AddCallback((String json) => {
					// Deserialize can return null, so onSuccess may receive null even on the
					// success path.
					User ret = Deserialize(json);
					if (onSuccess != null) {
						onSuccess (ret);
					}
				}, (String json) => {
					if (onFailure != null) {
						// The failure payload is a JSON-encoded string. Anything else decodes to
						// null, and null is what gets passed on.
						string decoded = MiniJSON.JsonDecode (json) as string;
						onFailure (decoded);
					}
				});
				// The receiver's GameObject name and the guid let the plugin route its reply back
				// to the pair registered above.
				userPluginObject.Call ("loadUserWithId", receiver.name, guid, userId, isLimitedInfo);
			}
		}
	}

	/**
	 * @deprecated since 4.0.0
	 */
	[Obsolete]
	public static void LoadUsers(string[] userIds, System.Action<User[]> callback) {
		// This only logs; the callback is never invoked.
		GLog.PrintNotSupported();
	}

	/**
	 * Fetch friends user objects with friends list.
	 * @since 4.0.0
	 * @param userId
	 *     The user's ID.
	 * @param startIndex
	 *     The index of the target.
	 * @param pageSize
	 *     The page size.
	 * @param onSuccess
	 *     If loading friends succeed, the array of user is passed in.
	 * @param onFailure
	 *     If failed to load friends, error message is passed in to this callback.
	 */
	public static void LoadFriends(string userId, int startIndex, int pageSize, Action<User[]> onSuccess, Action<String> onFailure) {
		// Validation runs before the platform check, so bad arguments fail synchronously on every
		// platform. startIndex is 1-based; 0 is rejected.
		if (startIndex <= 0) {
			onFailure ("Invalid argument: startIndex must be larger than 0");
			return;
		}
		if (pageSize <= 0) {
			onFailure ("Invalid argument: pageSize must be larger than 0");
			return;
		}

		GLog.d ("Jalsato.User#LoadFriends");
		if (Application.platform == RuntimePlatform.Android) {
			using (AndroidJavaClass userPluginClass = new AndroidJavaClass ("net.jalsato.asdk.unity.UserPlugin"))
			using (AndroidJavaObject userPluginObject = userPluginClass.CallStatic<AndroidJavaObject> ("getInstance")) {
				JalsatoReceiver receiver = JalsatoReceiver.Receiver;
				String guid = receiver.AddCallback ((String json) => {
					User[] users = DeserializeList (json);
					if (onSuccess != null) {
						onSuccess (users);
					}
				}, (String json) => {
					// Unlike LoadUser, the payload is decoded even when no onFailure was given.
					String decoded = MiniJSON.JsonDecode (json) as string;
					if (onFailure != null) {
						onFailure (decoded);
					}
				});
				userPluginObject.Call ("loadFriends", receiver.name, guid, userId, startIndex, pageSize);
			}
		}
	}

	/**
	 * Fetch friend user objects from the target user object.
	 *
	 * @since 4.0.0
	 * @param onComplete
	 *     If loading friends list succeeds, the array of user is set to "this.friends".
	 *     If failed, "this.friends" is set to "null".
	 */
	public void LoadFriends(System.Action<bool> onComplete) {
		GLog.d ("Jalsato.User#LoadFriends");
		if (Application.platform == RuntimePlatform.Android) {
			// This fetches one page starting at index 1 with MaxFriendCount as its size, so at
			// most 100 friends are stored.
			User.LoadFriends(this.id, 1, MaxFriendCount, (User[] friends) => {
				_friends = friends;
				if (onComplete != null) {
					onComplete(true);
				}
			}, (String error) => {
				if (onComplete != null) {
					onComplete(false);
				}
			});
		}
	}

	/**
	 * Fetch the user thumbnail.
	 * @since 4.0.0
	 * @param userId
	 *     The user's ID.
	 * @param size
	 *     The user's thumbnail size.
	 * @param onSuccess
	 *     If loading thumbnails, the image is passed in. If failed, null is passed in.
	 * @param onFailure
	 *     If failed to load friends, error message is passed in to this callback.
	 */
	public static void LoadThumbnail (string userId, ImageSize size, Action<Texture2D> onSuccess, Action<string> onFailure) {
		GLog.d ("Jalsato.User#LoadThumbnail");
		if (Application.platform == RuntimePlatform.Android) {
			using (AndroidJavaClass userPluginClass = new AndroidJavaClass ("net.jalsato.asdk.unity.UserPlugin"))
			using (AndroidJavaObject userPluginObject = userPluginClass.CallStatic<AndroidJavaObject> ("getInstance")) {
				JalsatoReceiver receiver = JalsatoReceiver.Receiver;
				String guid = receiver.AddCallback ((String json) => {
					// The success payload is only a JSON string key for the loaded image. The
					// bytes are fetched in a second, synchronous call.
					string result = MiniJSON.JsonDecode(json) as string;
					if (result != null) {
						GetThumbnail(result, size, onSuccess, onFailure);
					}
					else {
						// With no key, neither onSuccess nor onFailure is called, so the caller
						// never hears back.
						GLog.e ("internal error: Can not get UUID.");
					}
				}, (String json) => {
					string decoded = MiniJSON.JsonDecode (json) as string;
					if (onFailure != null) {
						onFailure (decoded);
					}
				});
				// The size goes to the plugin as its int ordinal, for example LARGE is sent as 2.
				userPluginObject.Call ("loadImage", receiver.name, guid, userId, (int)size);
			}
		}
	}

	/**
	 * Fetch the user thumbnail.
	 * <para>This will return  "null" if the request fails or no image exists.</para>
	 *
	 * @since 4.0.0
	 * @param size
	 *     The user's thumbnail size.
	 * @param onSuccess
	 *     If loading thumbnail succeed return image. If fail return null.
	 * @param onFailure
	 *     If failed to load friends, error message is passed in to this callback.
	 */
	public void LoadThumbnail(User.ImageSize size, System.Action<Texture2D> onSuccess, Action<string> onFailure) {
		GLog.d ("Jalsato.User#LoadThumbnail");
		// _image is replaced only on success. On failure the previous image is kept and onFailure
		// is forwarded unchanged.
		User.LoadThumbnail (this._id, size, (Texture2D img) => {
			_image = img;
			if (onSuccess != null) {
				onSuccess (img);
			}
		}, onFailure);
	}

	/**
	 * Determine whether target user is ignoring source user.
	 *
	 * @param userId
	 *     userId of source user.
	 * @param targetUserId
	 *     userId of target user.
	 */
	public static void IsIgnoringUser (string userId, string targetUserId, Action<bool> onSuccess, Action<string> onFailure) {
		GLog.d ("Gre.User#IsIgnoringUser");
		if (Application.platform == RuntimePlatform.Android) {
			using (AndroidJavaClass userPluginClass = new AndroidJavaClass ("net.jalsato.asdk.unity.UserPlugin"))
			using (AndroidJavaObject userPluginObject = userPluginClass.CallStatic<AndroidJavaObject> ("getInstance")) {
				JalsatoReceiver receiver = JalsatoReceiver.Receiver;
				String guid = receiver.AddCallback ((String json) => {
					// The raw payload is parsed without MiniJSON. Only "true" or "false" (any
					// case) succeed; other text throws FormatException inside the callback.
					bool isIgnoringUser = System.Convert.ToBoolean (json);
					if (onSuccess != null) {
						onSuccess (isIgnoringUser);
					}
				}, (String json) => {
					string decoded = MiniJSON.JsonDecode (json) as string;
					if (onFailure != null) {
						onFailure (decoded);
					}
				});
				userPluginObject.Call ("isIgnoringUser", receiver.name, guid, userId, targetUserId);
			}
		}
	}

	/**
	 * Fetch list of userIds which are ignored by source user.
	 * <para>This passes a zero-sized array if no list of ignored users is returned.</para>
	 *
	 * @param userId
	 */
	public static void LoadIgnoredUserIds (string userId, Action<string[]> onSuccess, Action<string> onFailure) {
		GLog.d ("Jalsato.User#LoadIgoredUserIds");
		if (Application.platform == RuntimePlatform.Android) {
			using (AndroidJavaClass userPluginClass = new AndroidJavaClass ("net.jalsato.asdk.unity.UserPlugin"))
			using (AndroidJavaObject userPluginObject = userPluginClass.CallStatic<AndroidJavaObject> ("getInstance")) {
				JalsatoReceiver receiver = JalsatoReceiver.Receiver;
				String guid = receiver.AddCallback ((String json) => {
					// A payload that is not a JSON array falls through to an empty array, so
					// onSuccess never gets null here.
					ArrayList ignoredUserIds = MiniJSON.JsonDecode (json) as ArrayList;
					if (ignoredUserIds != null) {
						string[] arr = new string[ignoredUserIds.Count];
						int index = 0;
						// Each element is cast to string, so a non-string id throws
						// InvalidCastException.
						foreach (string id in ignoredUserIds) {
							arr [index++] = id;
						}
						if (onSuccess != null) {
							onSuccess (arr);
						}
					} else {
						string[] arr = new string[0];
						if (onSuccess != null) {
							onSuccess (arr);
						}
					}
				}, (String json) => {
					string decoded = MiniJSON.JsonDecode (json) as string;
					if (onFailure != null) {
						onFailure (decoded);
					}
				});
				userPluginObject.Call ("loadIgnoredUserIds", receiver.name, guid, userId);
			}
		}
	}

	/**
	 * Register new user nickname.
	 *
	 * @param newNickname
	 *     new nickname.
	 * @param onSuccess
	 *     If registration succeed, new nickname is passed.
	 * @param onFailure
	 *     If failed, error message is passed.
	 */
	public static void RegisterNickname (string newNickname, Action<string> onSuccess, Action<string> onFailure) {
		GLog.d ("Jalsato.User.RegisterNickname");
		if (Application.platform == RuntimePlatform.Android) {
			using (AndroidJavaClass userPluginClass = new AndroidJavaClass ("net.jalsato.asdk.unity.UserPlugin"))
			using (AndroidJavaObject userPluginObject = userPluginClass.CallStatic<AndroidJavaObject> ("getInstance")) {
				JalsatoReceiver receiver = JalsatoReceiver.Receiver;
				String guid = receiver.AddCallback ((String json) => {
					string nickname = MiniJSON.JsonDecode (json) as string;
					if (onSuccess != null) {
						onSuccess (nickname);
					}
				}, (String json) => {
					string decoded = MiniJSON.JsonDecode (json) as string;
					if (onFailure != null) {
						onFailure (decoded);
					}
				});
				userPluginObject.Call ("registerNickname", receiver.name, guid, newNickname);
			}
		}
	}

	/**
	 * Determine whether user has already registered nickname.
	 */
	public static bool IsNicknameRegistered () {
		GLog.d ("Jalsato.User.IsNicknameRegistered");
		if (Application.platform == RuntimePlatform.Android) {
			using (AndroidJavaClass userPluginClass = new AndroidJavaClass ("net.jalsato.asdk.unity.UserPlugin"))
			using (AndroidJavaObject userPluginObject = userPluginClass.CallStatic<AndroidJavaObject> ("getInstance")) {
				// This is a synchronous call that blocks until the plugin answers.
				return userPluginObject.Call<bool>("isNicknameRegistered");
			}
		}
		// Off Android this always reports that no nickname is registered.
		return false;
	}

	/**
	 * @deprecated since 4.0.0
	 */
	[Obsolete]
	public void Authenticate (Action<Boolean> callback) {
		// This only logs; the callback is never invoked.
		GLog.PrintNotSupported();
	}

	// --------------------------------------------------------
	public override string ToString()
	{
		// 256 is only the initial capacity; the builder grows if the fields are longer.
		StringBuilder sb = new StringBuilder(256);
		sb.AppendFormat("aboutMe= {0}\n", aboutMe);
		sb.AppendFormat("age= {0}\n", age);
		sb.AppendFormat("birthday= {0}\n", birthday);
		sb.AppendFormat("bloodType= {0}\n", bloodType);
		sb.AppendFormat("gender= {0}\n", gender);
		sb.AppendFormat("displayName= {0}\n", displayName);
		sb.AppendFormat("id= {0}\n", id);
		sb.AppendFormat("nickname= {0}\n", nickname);
		sb.AppendFormat("language= {0}\n", language);
		sb.AppendFormat("region= {0}\n", region);
		sb.AppendFormat("subRegion= {0}\n", subRegion);
		sb.AppendFormat("timeZone= {0}\n", timeZone);
		// Grade3 may print as JALSATO_AWARD because both names share one value.
		sb.AppendFormat("userGrade= {0}\n", userGrade);
		sb.AppendFormat("userHash= {0}\n", userHash);
		sb.AppendFormat("userName= {0}\n", userName);
		sb.AppendFormat("userType= {0}\n", userType);
		sb.AppendFormat("hasThisApplication= {0}\n", hasThisApplication);
		return sb.ToString ();
	}

	// --------------------------------------------------------

	private static void GetThumbnail (string uuid, ImageSize size, Action<Texture2D> onSuccess, Action<string> onFailure) {
		using (AndroidJavaClass userPluginClass = new AndroidJavaClass ("net.jalsato.asdk.unity.UserPlugin"))
		using (AndroidJavaObject userPluginObject = userPluginClass.CallStatic<AndroidJavaObject> ("getInstance")) {
			// This is a blocking call made from inside the receiver's success callback. A null
			// result means the plugin has no bitmap for this key.
			byte[] image = userPluginObject.Call<byte[]> ("getImage", uuid);
			if (image != null) {
				// The 4x4 size and format are placeholders; LoadImage resizes the texture to the
				// decoded image.
				Texture2D tex = new Texture2D (4, 4, TextureFormat.ARGB32, false);
				bool ret = tex.LoadImage (image);
				if (ret) {
					if (onSuccess != null) {
						onSuccess (tex);
					}
				} else {
					GLog.e ("Jalsato.User#GetThumbnail failed.");
					if (onFailure != null) {
						onFailure ("Failed to convert byte array into Texture2D.");
					}
				}
			} else {
				GLog.e ("Jalsato.User#GetThumbnail failed.");
				if (onFailure != null) {
					onFailure ("Failed to get loaded bitmap.");
				}
			}
		}
	}

	// --------------------------------------------------------

	private static User ConvertFromHashtable(Hashtable table) {
		// A null table, from a failed decode upstream, gives null rather than an empty user.
		if (table != null) {
			User user = new User();
			if (table.ContainsKey("aboutMe")) {
				// Keys that are absent keep their defaults. A key whose value is not a string
				// throws InvalidCastException, and a JSON null just stores null.
				user._aboutMe = (string)table["aboutMe"];
			}
			if (table.ContainsKey("age")) {
				user._age = (string)table["age"];
			}
			if (table.ContainsKey("birthday")) {
				user._birthday = (string)table["birthday"];
			}
			if (table.ContainsKey("bloodType")) {
				user._bloodType = (string)table["bloodType"];
			}
			if (table.ContainsKey("displayName")) {
				// Unlike the other strings, _displayName starts as null, so it stays null when the
				// key is absent.
				user._displayName = (string)table["displayName"];
			}
			if (table.ContainsKey("gender")) {
				user._gender = (string)table["gender"];
			}
			if (table.ContainsKey("id")) {
				user._id = (string)table["id"];
			}
			if (table.ContainsKey("hasApp")) {
				user._hasThisApplication = (bool)table["hasApp"];
			}
			if (table.ContainsKey("language")) {
				user._language = (string)table["language"];
			}
			if (table.ContainsKey("nickname")) {
				user._nickname = (string)table["nickname"];
			}
			if (table.ContainsKey("region")) {
				user._region = (string)table["region"];
			}
			if (table.ContainsKey("subregion")) {
				user._subRegion = (string)table["subregion"];
			}
			if (table.ContainsKey("timezone")) {
				user._timeZone = (string)table["timezone"];
			}
			if (table.ContainsKey("userGrade")) {
				// MiniJSON hands numbers back boxed as double, so the value must be unboxed as
				// double before narrowing. A direct (int) unbox would throw InvalidCastException.
				// Values outside 0..3 are not rejected and end up as unnamed UserGrade values.
				int val = (int)(double)table["userGrade"];
				user._userGrade = (UserGrade)val;
			}
			if (table.ContainsKey("userHash")) {
				user._userHash = (string)table["userHash"];
			}
			// userName is filled from the same "nickname" key as _nickname, so the two always
			// match after deserialization.
			if (table.ContainsKey("nickname")) {
				user._userName = (string)table["nickname"];
			}
			if (table.ContainsKey("userType")) {
				user._userType = (string)table["userType"];
			}
			// Both "hasApp" and "hasThisApplication" write _hasThisApplication. If both keys are
			// present, this later one wins.
			if (table.ContainsKey("hasThisApplication")) {
				user._hasThisApplication = (bool)table["hasThisApplication"];
			}
			// A user without a non-empty id is discarded, so Deserialize and LoadUser's onSuccess
			// can receive null.
			return ((user.id != null) && (user.id.Length > 0)) ? user : null;
		}
		return null;
	}

	/**
	 * Deserialize json String into User.
	 * @since 4.0.0
	 * @param json
	 *     JSON String.
	 * @return
	 *     Return result of deserailization as User instance. Null if deserailization fails.
	 */
	public static User Deserialize(string json) {
		// Invalid JSON or a non-object payload fails the "as" cast and yields null.
		Hashtable ht = MiniJSON.JsonDecode(json) as Hashtable;
		return ConvertFromHashtable(ht);
	}

	private static User[] DeserializeList(string json) {
		ArrayList ht = MiniJSON.JsonDecode(json) as ArrayList;
		// A payload that is not a JSON array gives null, and LoadFriends then passes null to
		// onSuccess.
		if (ht == null) return null;
		User[] ret = new User[ht.Count];
		int i = 0;
		foreach (object o in ht) {
			// A non-object element throws InvalidCastException. An element without an id becomes a
			// null entry, so the array can hold nulls.
			Hashtable table = (Hashtable)o;
			ret[i] = ConvertFromHashtable(table);
			i++;
		}
		return ret;
	}
}
// --------------------------------------------------------
}
