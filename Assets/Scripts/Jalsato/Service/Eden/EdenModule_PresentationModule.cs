/*
 * Sets up the UI presentation models and writes the screen state that each part of the interface
 * reads. One static initializer passes a single database connector to every model's Initializer,
 * and a smaller one covers only the loading and camera models. Each module class then fetches its
 * model with Get, writes display values (mostly strings such as "SHOW", "HIDDEN" and "ENABLED",
 * plus numbers), and calls Save. The modules keep no state of their own apart from constants and
 * one lookup table, so a later call sees whatever the last Save wrote. The map effect module hands
 * out effect ids and keeps each effect's callbacks on its model until the effect ends.
 */
namespace Jalsato.Service.Eden
{
	/// <summary>
	/// Calls each listed model's Initializer with the same connector, one after another in the
	/// order written; a model left off this list is not initialized by this method.
	/// </summary>
	public class PresentationmodelInitializer
	{
		public static void Initialize(Jalsato.Ville.AnimalDatabaseConnector pConnector)
		{
			PresentationPlantModel.Initializer(pConnector);
			PresentationDecorationModel.Initializer(pConnector);
			PresentationAnimalModel.Initializer(pConnector);
			PresentationGemNeighborModel.Initializer(pConnector);
			PresentationRandomBoxNeighborModel.Initializer(pConnector);
			PresentationBreedingModel.Initializer(pConnector);
			PresentationIslandModel.Initializer(pConnector);
			PresentationMapEffectModel.Initializer(pConnector);
			PresentationWindowBookAnimalModel.Initializer(pConnector);
			PresentationWindowBookAnimalListModel.Initializer(pConnector);
			PresentationWindowBookPlantModel.Initializer(pConnector);
			PresentationWindowBookPlantListModel.Initializer(pConnector);
			PresentationActiveMapElementModel.Initializer(pConnector);
			PresentationMapConfirmNormalModel.Initializer(pConnector);
			PresentationMenuMainMenuModel.Initializer(pConnector);
			PresentationMenuMainMenuLeftModel.Initializer(pConnector);
			PresentationMenuMainNeighborModel.Initializer(pConnector);
			PresentationMenuMainPlantModel.Initializer(pConnector);
			PresentationMenuMainShopModel.Initializer(pConnector);
			PresentationMenuMainTopModel.Initializer(pConnector);
			PresentationMenuSubBackModel.Initializer(pConnector);
			PresentationMenuSubPresentboxTopModel.Initializer(pConnector);
			PresentationMenuSubEventTopModel.Initializer(pConnector);
			PresentationMenuSubQuestTopModel.Initializer(pConnector);
			PresentationMenuSubInfoPlantModel.Initializer(pConnector);
			PresentationMenuSubInfoAnimalModel.Initializer(pConnector);
			PresentationMenuSubInfoEvolutionModel.Initializer(pConnector);
			PresentationWindowMessagePlantMaxexpModel.Initializer(pConnector);
			PresentationWindowMessageQuestCompleteModel.Initializer(pConnector);
			PresentationWindowMenuOthersModel.Initializer(pConnector);
			PresentationWindowUserModel.Initializer(pConnector);
			PresentationInfoMainModel.Initializer(pConnector);
			PresentationInfoPlantModel.Initializer(pConnector);
			PresentationWindowAnimalEncounterModel.Initializer(pConnector);
			PresentationWindowMenuPresentboxModel.Initializer(pConnector);
			PresentationWindowMenuPresentboxListModel.Initializer(pConnector);
			PresentationWindowMenuQuestModel.Initializer(pConnector);
			PresentationWindowMenuQuestListModel.Initializer(pConnector);
			PresentationWindowNeighborTransitionModel.Initializer(pConnector);
			PresentationMenuMainShopPlantModel.Initializer(pConnector);
			PresentationMenuMainShopPlantListModel.Initializer(pConnector);
			PresentationTutorialCharacterModel.Initializer(pConnector);
			PresentationTutorialplusMessageModel.Initializer(pConnector);
			PresentationTutorialElementModel.Initializer(pConnector);
			PresentationCommonAnnounceModel.Initializer(pConnector);
			PresentationCommonDownloadModel.Initializer(pConnector);
			PresentationCommonLoadingModel.Initializer(pConnector);
			PresentationCommonTransitionModel.Initializer(pConnector);
			PresentationInfoEvolutionModel.Initializer(pConnector);
			PresentationPopupWindowModel.Initializer(pConnector);
			PresentationPopupHelpMinigameModel.Initializer(pConnector);
			PresentationPopupEffectMagicberryModel.Initializer(pConnector);
			PresentationPopupHelpAnimalEvolutionModel.Initializer(pConnector);
			PresentationPopupEffectBirthModel.Initializer(pConnector);
			PresentationPopupEffectGemNeighborModel.Initializer(pConnector);
			PresentationPopupEffectBoxNeighborModel.Initializer(pConnector);
			PresentationPopupEffectGemModel.Initializer(pConnector);
			PresentationPopupEffectEvolutionModel.Initializer(pConnector);
			PresentationPopupEffectMinigameEnterModel.Initializer(pConnector);
			PresentationPopupEffectMinigameResultModel.Initializer(pConnector);
			PresentationPopupHelpAnimalGrowthModel.Initializer(pConnector);
			PresentationMenuSubInfoGimmickPlantModel.Initializer(pConnector);
			PresentationPopupshopLpModel.Initializer(pConnector);
			PresentationPopupshopLpListModel.Initializer(pConnector);
			PresentationPopupshopGemModel.Initializer(pConnector);
			PresentationPopupshopGemListModel.Initializer(pConnector);
			PresentationMenuMainItemboxPlantListModel.Initializer(pConnector);
			PresentationMenuMainItemboxPlantModel.Initializer(pConnector);
			PresentationMenuMainItemboxDecorationListModel.Initializer(pConnector);
			PresentationMenuMainItemboxDecorationModel.Initializer(pConnector);
			PresentationMenuMainShopDecorationModel.Initializer(pConnector);
			PresentationMenuMainShopDecorationListModel.Initializer(pConnector);
			PresentationMenuMainDecorationModel.Initializer(pConnector);
			PresentationWindowMessageUserLevelupunlockModel.Initializer(pConnector);
			PresentationMenuMainAnimalGrowthModel.Initializer(pConnector);
			PresentationMenuMainAnimalGrowthListModel.Initializer(pConnector);
			PresentationMenuMainAnimalEvolutionListModel.Initializer(pConnector);
			PresentationMenuMainAnimalEvolutionModel.Initializer(pConnector);
			PresentationMenuMainAnimalModel.Initializer(pConnector);
			PresentationMenuMainAnimalLeftModel.Initializer(pConnector);
			PresentationWindowLetterModel.Initializer(pConnector);
			PresentationWindowMenuFriendFollowModel.Initializer(pConnector);
			PresentationWindowMenuFriendFollowListModel.Initializer(pConnector);
			PresentationWindowMenuFriendFollowerModel.Initializer(pConnector);
			PresentationWindowMenuFriendFollowerListModel.Initializer(pConnector);
			PresentationWindowMenuFriendRecommendedModel.Initializer(pConnector);
			PresentationWindowMenuFriendRecommendedListModel.Initializer(pConnector);
			PresentationWindowMenuFriendModel.Initializer(pConnector);
			PresentationWindowMenuMinigameSpecialListModel.Initializer(pConnector);
			PresentationWindowMenuMinigameSpecialModel.Initializer(pConnector);
			PresentationWindowMenuMinigameBackgroundModel.Initializer(pConnector);
			PresentationWindowMenuMinigameModel.Initializer(pConnector);
			PresentationWindowMenuMinigameListModel.Initializer(pConnector);
			PresentationWindowMenuMinigameHeartModel.Initializer(pConnector);
			PresentationWindowMenuMinigameAnimalModel.Initializer(pConnector);
			PresentationWindowMenuMinigameAnimalListModel.Initializer(pConnector);
			PresentationWindowMenuMinigameFriendModel.Initializer(pConnector);
			PresentationWindowMenuMinigameFriendListModel.Initializer(pConnector);
			PresentationWindowMenuMinigameConfirmModel.Initializer(pConnector);
			PresentationWindowConfigModel.Initializer(pConnector);
			PresentationWindowMessagePresentModel.Initializer(pConnector);
			PresentationWindowMessageAnimalCharmModel.Initializer(pConnector);
			PresentationWindowMessageAnimalGrowthModel.Initializer(pConnector);
			PresentationWindowMessageExpandModel.Initializer(pConnector);
			PresentationWindowMenuIslandModel.Initializer(pConnector);
			PresentationWindowMenuIslandListModel.Initializer(pConnector);
			PresentationWindowMenuIslandBookListModel.Initializer(pConnector);
			PresentationPopupEffectIslandExpandModel.Initializer(pConnector);
			PresentationPopupEffectIslandTransitionModel.Initializer(pConnector);
			PresentationCommonFadeModel.Initializer(pConnector);
			PresentationMenuSubSaleModel.Initializer(pConnector);
			PresentationMenuSubTabSpecialModel.Initializer(pConnector);
			PresentationMenuSubTickerNeighborModel.Initializer(pConnector);
			PresentationBlackModel.Initializer(pConnector);
			PresentationMenuMainAnimalHouseListModel.Initializer(pConnector);
			PresentationMenuMainAnimalHouseModel.Initializer(pConnector);
			PresentationWindowMessageShareModel.Initializer(pConnector);
			PresentationWindowShareFrameModel.Initializer(pConnector);
			PresentationPopupEffectConcentrationModel.Initializer(pConnector);
			PresentationPopupEffectConcentrationListModel.Initializer(pConnector);
			PresentationPopupEffectConcentrationResultModel.Initializer(pConnector);
			PresentationWindowMenuMinigameSelectListModel.Initializer(pConnector);
			PresentationPopupEffectGachaModel.Initializer(pConnector);
			PresentationMenuSubGachaMenuModel.Initializer(pConnector);
			PresentationPopupWindowGachaModel.Initializer(pConnector);
			PresentationWindowGachaModel.Initializer(pConnector);
		}
	}
	/// <summary>
	/// Covers only the loading and camera models. PresentationCommonLoadingModel is also in the
	/// full list above, so calling both initializers runs its Initializer twice.
	/// </summary>
	public class CommonPresentationmodelInitializer
	{
		public static void Initialize(Jalsato.Ville.AnimalDatabaseConnector pConnector)
		{
			PresentationCommonLoadingModel.Initializer(pConnector);
			Jalsato.Ville.PresentationCameraModel.Initializer(pConnector);
		}
	}
	public class PresentationBlackModule : Jalsato.Ville.Module
	{
		public void Init(object obj)
		{
			var model = PresentationBlackModel.Get();
			model.Mask = "BLACK";
			model.Save();
		}
	}
	public class PresentationCommonAnnounceModule : Jalsato.Ville.Module
	{
		public void Init(object obj)
		{
			var model = PresentationCommonAnnounceModel.Get();
			// The back button state is read from the web view once, at Init, and nothing in this
			// module refreshes it later.
			model.BackButton = Jalsato.Ville.WebViewEngine.Instance.CanGoBack();
			// This title stays unless obj carries a recognised "type" entry below.
			model.Title = "ANNOUNCE";

			// The check is an exact type match, so a subclass of Hashtable is ignored and the
			// default title is kept.
			if (obj != null && obj.GetType() == typeof(System.Collections.Hashtable)) {
				var data = (System.Collections.Hashtable)obj;

				if (data.ContainsKey("type")) {
					// Unboxing with (int) needs the stored value to be a boxed int; any other
					// boxed type, such as a long, throws InvalidCastException. An int with no
					// named enum member reaches the default branch and keeps "ANNOUNCE".
					var type = (EventView.TYPE)((int)data["type"]);

					switch (type) {
						case EventView.TYPE.Event:
							model.Title = "EVENT";
							break;
						case EventView.TYPE.Gacha:
							model.Title = "GACHA";
							break;
						case EventView.TYPE.Item:
							model.Title = "ITEM";
							break;
						// Fortune and Default both fall through to the same "DEFAULT" title.
						case EventView.TYPE.Fortune:
						case EventView.TYPE.Default:
							model.Title = "DEFAULT";
							break;
						default:
							break;
					}
				}
			}

			model.Save();
		}
	}
	public class PresentationCommonDownloadModule : Jalsato.Ville.Module
	{
		/// <summary>
		/// Holds an entry for each of the eight declared Status members, so SetStatus with a
		/// declared member always finds its text. An integer cast to Status outside that range
		/// would make the indexer throw KeyNotFoundException.
		/// </summary>
		readonly System.Collections.Generic.Dictionary<Status, string>
			StatusDic = new System.Collections.Generic.Dictionary<Status, string>()
			{
				{Status.None, string.Empty},
				{Status.JalsatoLogging, "Jalsato logging in"},
				{Status.AssetInstalling, "Asset installing"},
				{Status.AssetDownLoading, "Asset downloading"},
				{Status.ServerLoading, "Config loading"},
				{Status.MasterDataLoading, "Master data loading"},
				{Status.LoginConnecting, "Login connecting"},
				{Status.UserDataLoading, "User data loading"}
			};

		/// <summary>
		/// Resets the gauge, buttons, notice and progress text, then chooses a mode from obj. A
		/// null object, a non-string object or an empty string selects login mode with the
		/// logging-in status. A non-empty string selects loading mode and keeps the empty status.
		/// The guide text itself is not stored on the model.
		/// </summary>
		public void Init(object obj)
		{
			var model = PresentationCommonDownloadModel.Get();
			model.PercentGauge = 0;
			model.GuestButton = "ENABLED";
			model.LoginButton = "ENABLED";
			model.InquiryButton = "ENABLED";
			model.LoginNotice = MasterTextModel.GetMessage("CommonDownload_LoginNotice");
			model.ProgressText = string.Empty;
			// Status.None maps to an empty string; the login branch below overwrites it.
			model.Status = StatusDic[Status.None];

			var guideMessage = obj as string;
			if (string.IsNullOrEmpty(guideMessage))
			{
				model.Login = true;
				model.Status = StatusDic[Status.JalsatoLogging];
				model.Loading = false;
			}
			else
			{
				model.Login = false;
				model.Loading = true;
			}

			model.Save();
		}
		
		/// <summary>
		/// Switches back to login mode without changing Status, so the last status text stays on
		/// the model.
		/// </summary>
		public void ShowLoginElements()
		{
			var model = PresentationCommonDownloadModel.Get();
			model.Login = true;
			model.Loading = false;
			model.Save();
		}
		
		/// <summary>
		/// Login and Loading are always set as opposite flags here, and the status is reset to the
		/// installing text.
		/// </summary>
		public void ShowDownloadingElements()
		{
			var model = PresentationCommonDownloadModel.Get();
			model.Login = false;
			model.Loading = true;
			model.Status = StatusDic[Status.AssetInstalling];
			model.Save();
		}

		/// <summary>
		/// Stores the text exactly as given; null is not replaced.
		/// </summary>
		public void UpdateProgressText(string pText)
		{
			var model = PresentationCommonDownloadModel.Get();
			model.ProgressText = pText;
			model.Save();
		}
		
		public void SetStatus(Status status)
		{
			var model = PresentationCommonDownloadModel.Get();
			model.Status = StatusDic[status];
			model.Save();
		}

		/// <summary>
		/// Clears only Loading and leaves Login alone, so after this call both flags can be false.
		/// </summary>
		public void HideLoading()
		{
			var model = PresentationCommonDownloadModel.Get();
			model.Loading = false;
			model.Save();
		}

		public enum Status
		{
			None,
			JalsatoLogging,
			AssetInstalling,
			AssetDownLoading,
			ServerLoading,
			MasterDataLoading,
			LoginConnecting,
			UserDataLoading
		}
	}
	public class PresentationCommonFadeModule : Jalsato.Ville.Module
	{
		public void Init(object obj)
		{
			var model = PresentationCommonFadeModel.Get();
			// Keeps a fade value that was already set across repeated Init calls; "HIDDEN" is
			// written only when the field is null or empty.
			if (string.IsNullOrEmpty(model.Fade)) {
				model.Fade = "HIDDEN";
			}
			model.Save();
		}

		void SetMode(Mode mode)
		{
			var model = PresentationCommonFadeModel.Get();
			// Stores the enum member name, "FADE_IN" or "FADE_OUT", so renaming a member changes
			// the stored string.
			model.Fade = mode.ToString();
			model.Save();
		}

		public void FadeIn()
		{
			SetMode(Mode.FADE_IN);
		}
		
		public void FadeOut()
		{
			SetMode(Mode.FADE_OUT);
		}

		public enum Mode
		{
			FADE_IN,
			FADE_OUT
		}
	}
	public class PresentationCommonLoadingModule : Jalsato.Ville.Module
	{
		public void Init(object obj)
		{
			var model = PresentationCommonLoadingModel.Get();
			// The loading model always starts in the "TR" state; this module has no other setter.
			model.Mc = "TR";
			model.Save();
		}
	}
	public class PresentationCommonTransitionModule : Jalsato.Ville.Module
	{
		public void Init(object obj)
		{
			var model = PresentationCommonTransitionModel.Get();
			// The transition starts "CLOSE". Only OpenTransition changes it, to "OPEN", and only
			// Init sets it back.
			model.Mc = "CLOSE";
			model.Save();
		}

		public void OpenTransition()
		{
			var model = PresentationCommonTransitionModel.Get();
			model.Mc = "OPEN";
			model.Save();
		}
	}
	public class PresentationInfoEvolutionModule : Jalsato.Ville.Module
	{
		public PresentationInfoEvolutionModule()
		{
		}
		public void Init(object obj)
		{
			var Model = PresentationInfoEvolutionModel.Get();
			// Num is the current breeding count. Max wraps the island's active breeding limit as a
			// two-digit, blank-padded, left-aligned number.
			Model.Num = new AnimalBreedingModule().GetBreedingCount();
			Model.Max = new Jalsato.Ville.DigitNum(new IslandModule().GetActiveBreedingMax(), 2, Jalsato.Ville.DigitNum.BlankDigitType.Blank, Jalsato.Ville.DigitNum.AlignType.LEFT);
			Model.Save();
		}
	}
	public class PresentationInfoMainModule : Jalsato.Ville.Module
	{
		/// <summary>
		/// Display caps. Each value is clamped with Math.Min before it is shown, so a point total
		/// of 123456789 is stored as 99999999.
		/// </summary>
		public const int LP_LIMIT_NUM 			=	99999999;
		public const int LEVEL_LIMIT_NUM 		=	999;
		public const int GEM_LIMIT_NUM 			=	99999999;
		public const int COIN_LIMIT_NUM 		=	99999999;

		public PresentationInfoMainModule()
		{
		}
		public void Init()
		{
			 // A non-null neighbor model means a neighbor's garden is being shown, so only the
			 // neighbor fields are refreshed. Otherwise the player's own values are loaded.
			 if (NeighborUserModel.Get(false) != null)
			 {
				UpdateNeighborInfo();
			 }
			 else
			 {
				var model = EdenUserModel.Get(true);
				var statusmodel = UserStatusModel.Get(true);
				var Model = PresentationInfoMainModel.Get(true);
				Model.Level = System.Math.Min(model.Level, LEVEL_LIMIT_NUM);
				// Points are clamped first and then wrapped in CountUpData.
				Model.Lp = new Jalsato.Ville.CountUpData(System.Math.Min(statusmodel.Point, LP_LIMIT_NUM));
				Model.Magicberry = System.Math.Min(statusmodel.Gem, GEM_LIMIT_NUM);
				Model.MaxAnimal = new Jalsato.Ville.DigitNum(new IslandModule().GetActiveAnimalMax(), 2, Jalsato.Ville.DigitNum.BlankDigitType.Blank, Jalsato.Ville.DigitNum.AlignType.LEFT);
				Model.Mc = string.Empty;
				Model.NumAnimal = new AnimalConfirmModule().Count;
				Model.TutorialFrame1 = "HIDDEN";
				Model.TutorialFrame2 = "HIDDEN";
				Model.TutorialFrame3 = "HIDDEN";
				// Clears the neighbor leader fields so nothing from an earlier neighbor visit
				// stays on the player's own view.
				Model.ThumbnailNeighborLeader = null;
				Model.NeighborLeader = false;
				Model.NeighborRarity = 0;
				// Uses the unclamped level, so the gauge shows "MAX" whenever Level is at or above
				// LevelMax.
				if (model.Level < model.LevelMax) {
					Model.LevelGauge = "NORMAL";
				} else {
					Model.LevelGauge = "MAX";
				}
				Model.Save();
			 }
		}

		/// <summary>
		/// TutorialFrame1 highlights points, TutorialFrame2 experience and TutorialFrame3 animals.
		/// Each setter changes only its own frame.
		/// </summary>
		public void SetTutorialEffectLp(bool effect)
		{
			var model = PresentationInfoMainModel.Get();
			model.TutorialFrame1 = effect ? "SHOW" : "HIDDEN";
			model.Save();
		}

		public void SetTutorialEffectExp(bool effect)
		{
			var model = PresentationInfoMainModel.Get();
			model.TutorialFrame2 = effect ? "SHOW" : "HIDDEN";
			model.Save();
		}

		public void SetTutorialEffectAnimal(bool effect)
		{
			var model = PresentationInfoMainModel.Get();
			model.TutorialFrame3 = effect ? "SHOW" : "HIDDEN";
			model.Save();
		}

		public void UpdateNeighborInfo()
		{
			// Leaves the player's Level, points and animal counts as they were and sets only the
			// neighbor-facing fields. The level is shown as a three-digit, blank-padded,
			// left-aligned number.
			var Model = PresentationInfoMainModel.Get(true);
			var nModel = NeighborUserModel.Get(true);
			Model.Mc = "NEIGHBOR";
			Model.NeighborLevel = new Jalsato.Ville.DigitNum(nModel.Level, 3, Jalsato.Ville.DigitNum.BlankDigitType.Blank, Jalsato.Ville.DigitNum.AlignType.LEFT);
			// All three name slots are emptied so that only the one chosen below holds a name.
			Model.UserName = string.Empty;
			Model.UserName2 = string.Empty;
			Model.UserName3 = string.Empty;
			Model.ThumbnailNeighborLeader = null;

			// A leader is shown only when the master id is positive; zero or a negative id means
			// no leader, and the rarity and thumbnail keep the reset values.
			var flag = (0 < nModel.LeaderAnimalMasterId)? true : false;
			Model.NeighborLeader = flag;
			if (flag) {
				Model.NeighborRarity = MasterAnimalModel.Get(nModel.LeaderAnimalMasterId).Rarity;
				Model.ThumbnailNeighborLeader = new UIAnimalData(nModel.LeaderAnimalMasterId, nModel.LeaderAnimalStep, false, true, nModel.LeaderAnimalCharmMasterId);
			}

			try
			{
				var name = nModel.Nickname + MasterTextModel.GetMessage("InfoMain_NeighborNickname");
				// The pattern matches printable ASCII (space to tilde) and halfwidth katakana
				// U+FF61 to U+FF9F. Removing those leaves only wide characters, so nameSize counts
				// each wide character twice. For example, 10 ASCII and 8 wide characters give a
				// length of 18 plus 8, which is 26.
				var regex = @"[ -~\uFF61-\uFF9F]+";
				var minus = System.Text.RegularExpressions.Regex.Replace(name, regex, string.Empty);
				var nameSize = name.Length + minus.Length;
				// A weighted size below 25 uses UserName3, 25 to 29 uses UserName2, and 30 or more
				// uses UserName. The size of 26 from the example above lands in UserName2.
				if (nameSize < 25)
				{
					Model.UserName3 = name;
				}
				else if (nameSize < 30)
				{
					Model.UserName2 = name;
				}
				else
				{
					Model.UserName = name;
				}
			}
			catch (System.Exception pErr)
			{
				Model.UserName = nModel.Nickname + MasterTextModel.GetMessage("InfoMain_NeighborNickname");
				Jalsato.Ville.ErrorEngine.LogError("Neighbor Name Replace Failed {0} {1}", nModel.Nickname, pErr.ToString());
			}
			Model.Save();
		}

		/// <summary>
		/// Sets Level directly from the user model and switches Mc to "MINE". The neighbor name,
		/// level and leader fields keep their current values.
		/// </summary>
		public void ReturnMyGarden()
		{
			var model = EdenUserModel.Get(true);
			var Model = PresentationInfoMainModel.Get(true);
			Model.Level = model.Level;
			Model.Mc = "MINE";
			Model.Save();
		}
	}
	public class PresentationInfoPlantModule : Jalsato.Ville.Module
	{
		public PresentationInfoPlantModule()
		{
		}
		public void Init(object obj)
		{
			var num = new IslandModule().GetActivePlantMax();
			var Model = PresentationInfoPlantModel.Get(true);
			Model.Num = new PlantModule().GetNumGrowing();
			// Max wraps the island's active plant limit as a three-digit, blank-padded,
			// left-aligned number, and Num is the count of growing plants.
			Model.Max = new Jalsato.Ville.DigitNum(num, 3, Jalsato.Ville.DigitNum.BlankDigitType.Blank, Jalsato.Ville.DigitNum.AlignType.LEFT);
			// The tutorial frame is set only when empty, so a "SHOW" set earlier survives a
			// re-init.
			if (string.IsNullOrEmpty(Model.TutorialFrame1)) {
				Model.TutorialFrame1 = "HIDDEN";
			}
			Model.Save();
		}

		public void SetTutorialEffect(bool enable)
		{
			var model = PresentationInfoPlantModel.Get();
			model.TutorialFrame1 = enable ? "SHOW" : "HIDDEN";
			model.Save();
		}
	}
	public class PresentationMapConfirmNormalModule : Jalsato.Ville.Module
	{
		/// <summary>
		/// Arrow ids for SetArrow. Any other value, including 0, uses the fallback branch there.
		/// </summary>
		public const int TUTORIAL_ARROW_CANCEL = 1;
		public const int TUTORIAL_ARROW_ROTATE = 2;
		public const int TUTORIAL_ARROW_OK = 3;
		public const int TUTORIAL_ARROW_CLEAR = 4;

		public PresentationMapConfirmNormalModule()
		{
		}
		/// <summary>
		/// Notifies with the model as it stands, without changing any field.
		/// </summary>
		public void OnPostLoad()
		{
			var model = PresentationMapConfirmNormalModel.Get();
			model.Notify();
		}
		/// <summary>
		/// Init(true) or Init() resolves to this overload and sets the layout and turn button.
		/// Init(x, y) resolves to the next one, which sets the cancel and OK buttons.
		/// </summary>
		public void Init(bool isRotate = false)
		{
			var model = PresentationMapConfirmNormalModel.Get();
			model.Mc = isRotate ? "WITH_TURN" : "NORMAL";
			model.TurnButton = "ENABLED";
			model.Save();
		}
		public void Init(bool isOk, bool isNotify)
		{
			var model = PresentationMapConfirmNormalModel.Get();
			model.CancelButton = "ENABLED";
			model.OkButton = isOk ? "ENABLED" : "DISABLED";
			// Whatever isNotify is, SetArrow(0) runs afterwards and performs its own Save with no
			// argument.
			model.Save(isNotify);
			SetArrow(0);
		}
		public void SetEnable(bool isOk, bool isNotify = true)
		{
			var model = PresentationMapConfirmNormalModel.Get();
			model.OkButton = isOk ? "ENABLED" : "DISABLED";
			model.Save(isNotify);
		}
		public void SetArrow(int no)
		{
			var model = PresentationMapConfirmNormalModel.Get();
			// Whenever arrows are set, a "SHOW" state becomes "SHOW_STOP"; any other Mc is left
			// unchanged.
			if (model.Mc == "SHOW") {
				model.Mc = "SHOW_STOP";
			}
			// The ids do not follow field order. CANCEL bounces Arrow1, OK bounces Arrow2 and
			// ROTATE bounces Arrow3.
			if (no == TUTORIAL_ARROW_CANCEL) {
				model.TutorialArrow1 = "BOUND";
				model.TutorialArrow2 = "HIDDEN";
				model.TutorialArrow3 = "HIDDEN";
			} else if (no == TUTORIAL_ARROW_ROTATE) {
				model.TutorialArrow1 = "HIDDEN";
				model.TutorialArrow2 = "HIDDEN";
				model.TutorialArrow3 = "BOUND";
			} else if (no == TUTORIAL_ARROW_OK) {
				model.TutorialArrow1 = "HIDDEN";
				model.TutorialArrow2 = "BOUND";
				model.TutorialArrow3 = "HIDDEN";
			} else if (no == TUTORIAL_ARROW_CLEAR) {
				model.TutorialArrow1 = "HIDDEN";
				model.TutorialArrow2 = "HIDDEN";
				model.TutorialArrow3 = "HIDDEN";
			} else {
				// While a tutorial is busy, any arrow state already set is kept and only empty
				// fields become "HIDDEN". Outside a tutorial, all three arrows are hidden.
				if (TutorialEngine.GetInstance().IsBusy)
				{
					if (string.IsNullOrEmpty(model.TutorialArrow1)) {
						model.TutorialArrow1 = "HIDDEN";						
					}
					if (string.IsNullOrEmpty(model.TutorialArrow2)) {
						model.TutorialArrow2 = "HIDDEN";						
					}
					if (string.IsNullOrEmpty(model.TutorialArrow3)) {
						model.TutorialArrow3 = "HIDDEN";						
					}
				}
				else
				{
					model.TutorialArrow1 = "HIDDEN";
					model.TutorialArrow2 = "HIDDEN";
					model.TutorialArrow3 = "HIDDEN";
				}
			}
			// Every SetArrow call hides both frames, so SetTutorialEffect has to come after
			// SetArrow for a frame to stay shown.
			model.TutorialFrame1 = "HIDDEN";
			model.TutorialFrame2 = "HIDDEN";
			model.Save();
		}
		/// <summary>
		/// CancelButtonEffect writes TutorialFrame1 and OkButtonEffect writes TutorialFrame2. An
		/// unknown frame is logged, and the model is still saved unchanged.
		/// </summary>
		public void SetTutorialEffect(Frame frame, Label label)
		{
			var model = PresentationMapConfirmNormalModel.Get();
			switch (frame) {
			case Frame.CancelButtonEffect:
				model.TutorialFrame1 = toLabelString(label);
				break;
			case Frame.OkButtonEffect:
				model.TutorialFrame2 = toLabelString(label);
				break;
			default:
				Jalsato.Ville.ErrorEngine.LogError("unknown frame");
				break;
			}
			model.Save();
		}
		
		/// <summary>
		/// A Label with no named member returns an empty string, which the view receives as the
		/// frame value.
		/// </summary>
		private string toLabelString(Label label)
		{
			switch(label) {
			case Label.Show:
				return "SHOW";
			case Label.Hidden:
				return "HIDDEN";
			default:
				return string.Empty;
			}
		}
		public enum Frame
		{
			CancelButtonEffect,
			OkButtonEffect
		}
		public enum Label
		{
			Show,
			Hidden
		}
	}
	public class PresentationMapEffectModule : Jalsato.Ville.Module
	{
		public enum EffectType
		{
			effect_plant_growth,
			effect_plant_gain,
			effect_plant_fertilizer,
			effect_decoration_sell,
			effect_decoration_remove,
			effect_animal_encounter,
			effect_animal_sell,
			effect_animal_growth,
			effect_animal_twinkle,
			effect_animal_heart,
			effect_animal_putaway,
			effect_animal_visit
		}

		public PresentationMapEffectModule()
		{
		}
		/// <summary>
		/// Stores a new effect model under a fresh id, plays a sound for some effect types, and
		/// returns the id. Callers pass that id to PostLoad and EndEffect to trigger the stored
		/// callbacks.
		/// </summary>
		public long SetData(EffectType effectType, float positionX = 0.0f, float positionY = 0.0f,
			float positionZ = 0.0f, float effectHeight = 0.0f, System.Action<object> postLoad = null,
			System.Action<object> completed = null)
		{
			var availableId = getAvailableId();
			var model = PresentationMapEffectModel.Get(availableId, true);
			model.Id = availableId;
			// Stores the enum member name unchanged, for example "effect_animal_heart".
			model.LwfName = effectType.ToString();
			model.PositionX = positionX;
			model.PositionY = positionY;
			model.PositionZ = positionZ;
			model.EffectHeight = effectHeight;
			model.PostLoadAction = postLoad;
			model.CompleteAction = completed;
			model.Save();

			// Only four sounds are wired up, and plant gain and decoration sale share
			// "Code.Gaining". Every other effect type plays nothing here.
			switch (effectType) {
			case EffectType.effect_plant_fertilizer: SoundEngine.GetInstance().PlaySE("Code.Fertilizer");
				break;
			case EffectType.effect_plant_growth : SoundEngine.GetInstance().PlaySE("Code.Growing");
				break;
			case EffectType.effect_plant_gain:
			case EffectType.effect_decoration_sell: SoundEngine.GetInstance().PlaySE("Code.Gaining");
				break;
			case EffectType.effect_animal_growth: SoundEngine.GetInstance().PlaySE("Code.AnimalGrowth");
				break;
			default:
				break;
			}
			
			return availableId;
		}

		/// <summary>
		/// Returns one more than the largest Id among the models Find returns, or 1 when there are
		/// none. With ids 2 and 5 present, the result is 6; gaps below the maximum are never
		/// filled.
		/// </summary>
		private long getAvailableId()
		{
			long availableId = 0;
			
			var models = PresentationMapEffectModel.Find();
			
			foreach (var model in models)
			{
				availableId = System.Math.Max(availableId, model.Id);
			}
			
			return availableId + 1;
		}

		public void PostLoad(long instanceId, object obj = null)
		{
			// Get with false can return null here, as the check below handles. An unknown id or a
			// missing callback does nothing.
			var model = PresentationMapEffectModel.Get(instanceId, false);
			
			if (model != null && model.PostLoadAction != null)
			{
				model.PostLoadAction(obj);
			}
		}

		/// <summary>
		/// Runs the completion callback, then clears the model. An id with no model is ignored.
		/// </summary>
		public void EndEffect(long instanceId, object obj = null)
		{
			var model = PresentationMapEffectModel.Get(instanceId, false);
			if (model != null)
			{
				if (model.CompleteAction != null)
				{
					model.CompleteAction(obj);
				}
				// Clearing comes after the callback, so the callback runs while this effect's
				// model still holds its data.
				model.Clear(true);
			}
		}
	}
}
