using Jalsato.Ville;
using System.Collections.Generic;
using System;

/// \~japanese
/// <summary>
/// 島トランジションエフェクト 演出データ
/// </summary>
/// \~english
/// <summary>
/// Island transition effects and performance data
/// </summary>
/// \~
namespace Jalsato.Service.Eden
{
	/// <summary>
	/// All state here is static, so the whole program shares one connector, one field map and one
	/// cached instance for this class, whoever calls it.
	/// </summary>
	public class PresentationPopupEffectIslandTransitionModel : Jalsato.Ville.Model {
		/// <summary>
		/// Only Initializer sets this. Keys, TableExists, NotifyAll, Truncate and Clear use it
		/// without a null check and throw NullReferenceException if Initializer has not run.
		/// </summary>
		private static Jalsato.Ville.AnimalDatabaseConnector sConnector;

		/// <summary>
		/// This stays null until Initializer runs, so Fields returns null before then.
		/// </summary>
		private static Dictionary<string, Type> sFields;
		/// <summary>
		/// Only Get and Initializer write this cache. Create, Clear and Truncate leave it as it is.
		/// </summary>
		private static PresentationPopupEffectIslandTransitionModel sInstance;

		/// <summary>
		/// This must equal the name passed to RegisterModel and the string in RootIdentifier. Keys
		/// reads this field, but the other two repeat the text as separate literals, so renaming
		/// only one of the three splits them.
		/// </summary>
		public static readonly string ROOT_KEY = "Presentation.PopupEffectIslandTransition";



		public static void Initializer(Jalsato.Ville.AnimalDatabaseConnector pConnector)
		{
			// The cache is cleared first so that a later Get cannot return an instance fetched
			// through a connector passed in an earlier call.
			sInstance = null;
			sConnector = pConnector;
			// The map is filled in a local and assigned only when complete. If an Add throws,
			// sFields keeps its previous value.
			Dictionary<string, Type> fields = new Dictionary<string, Type>();
			// Dictionary.Add throws ArgumentException on a repeated name, so each field name may
			// appear only once. Each name must match the string its property passes to getData and
			// setData, and the Type must match that call's type argument.
			fields.Add("Effect", typeof(string));
			sFields = fields;
			// The second argument is a one-element string array whose only entry is null.
			sConnector.RegisterModel<PresentationPopupEffectIslandTransitionModel>("Presentation.PopupEffectIslandTransition", new string[1]);
		}

		public override string RootIdentifier {
			// This repeats ROOT_KEY as a literal instead of reading it, so keep both equal.
			get { return "Presentation.PopupEffectIslandTransition";}
		}

		public static System.Collections.ICollection Keys {
			// There is no null check here, unlike Get and Create.
			get { return sConnector.GetKeys(ROOT_KEY); }
		}


		/// <summary>
		/// This removes this instance through the shared connector. sInstance is not reset, so
		/// Get(true) can still return this object afterwards.
		/// </summary>
		public void Clear(bool pNotify) {sConnector.Remove(this, pNotify); }

		/// テーブルあるかどうかのチェック
		public static bool TableExists {
			// If Initializer has not run, this throws instead of reporting false.
			get { return sConnector.TableExists<PresentationPopupEffectIslandTransitionModel>(); }
		}

		/// <summary>
		/// 現在保持しているこのモデルのインスタンスすべてに通知を行います
		/// </summary>
		public static void NotifyAll()
		{
			sConnector.NotifyAll<PresentationPopupEffectIslandTransitionModel>();
		}
		/// <summary>
		/// メモリに読み込んでいる全てのデータを削除します
		/// </summary>
		public static void Truncate(bool pNotify)
		{
			// sInstance is not reset here, so Get() keeps returning the instance cached before the
			// call until Get(false) or Initializer replaces it.
			sConnector.Truncate<PresentationPopupEffectIslandTransitionModel> (pNotify);
		}
		protected override Jalsato.Ville.DatabaseConnector DBConnector
		{
			// This gives the base class the shared static connector, so every instance of this
			// type reads and writes through the same one.
			get{ return sConnector;}
		}

		/// <summary>
		/// 編集可能なフィールドの一覧を返します
		/// </summary>
		/// <returns>編集可能なフィールド名を含むリスト</returns>
		public override Dictionary<string, Type> Fields
		{
			// This returns the shared map itself, not a copy, so a change made through it affects
			// every instance of this type.
			get{ return sFields; }
		}

		/// \~japanese
		/// <summary>
		/// Effect
		/// </summary>
		/// \~english
		/// <summary>
		/// Effect
		/// </summary>
		/// \~
		public string Effect {
			// The key string must match the entry added in Initializer.
			get { return getData<string>("Effect"); } set { setData("Effect", value); }
		}

		/// <summary>
		/// 最初に見つかったインスタンスを取得する
		/// </summary>
		/// <param name="pCreateIfNotExisting">見つからな場合に新規に作成するかどうか</param>
		/// <returns>モデルクラスのインスタンス</returns>
		public static PresentationPopupEffectIslandTransitionModel Get(bool pCreateIfNotExisting = true)
		{
			// When Initializer has not run, this returns null instead of throwing, unlike Keys and
			// TableExists.
			if (sConnector == null)
				return null;
			// With pCreateIfNotExisting true, a cached instance is reused and the connector is
			// asked only while the cache is empty. With false, the connector is always asked and
			// its answer replaces the cache, null included. Example: Get() caches instance A.
			// Get(false) then stores and returns whatever the connector finds at that moment. If
			// that is null, the next Get() asks the connector again with creation on.
			if (sInstance == null || !pCreateIfNotExisting)
				sInstance = sConnector.Get<PresentationPopupEffectIslandTransitionModel>(pCreateIfNotExisting);
			return sInstance;
		}

		/// <summary>
		/// 新規にモデルを作成する
		/// </summary>
		/// <returns>モデルクラスのインスタンス</returns>
		public static PresentationPopupEffectIslandTransitionModel Create()
		{
			if (sConnector == null)
				return null;
			// The result is not stored in sInstance, so Get keeps returning the cached instance,
			// not this one.
			return sConnector.Create<PresentationPopupEffectIslandTransitionModel>();
		}

}

/// \~japanese
/// <summary>
/// 魔法の実演出データ
/// </summary>
/// \~english
/// <summary>
/// Magic berry effects and performance data
/// </summary>
/// \~
public class PresentationPopupEffectMagicberryModel : Jalsato.Ville.Model {
		/// <summary>
		/// This class follows the same pattern as PresentationPopupEffectIslandTransitionModel. Its
		/// static fields are its own, so initializing one of these classes does not initialize any
		/// other.
		/// </summary>
		private static Jalsato.Ville.AnimalDatabaseConnector sConnector;

		/// <summary>
		/// This stays null until Initializer runs, so Fields returns null before then.
		/// </summary>
		private static Dictionary<string, Type> sFields;
		private static PresentationPopupEffectMagicberryModel sInstance;

		public static readonly string ROOT_KEY = "Presentation.PopupEffectMagicberry";



		public static void Initializer(Jalsato.Ville.AnimalDatabaseConnector pConnector)
		{
			// The cache is cleared first so that Get cannot return an instance tied to a connector
			// passed in an earlier call.
			sInstance = null;
			sConnector = pConnector;
			Dictionary<string, Type> fields = new Dictionary<string, Type>();
			// The name Magicberry is also used in PresentationPopupEffectMinigameResultModel with
			// type DigitNum. That is allowed because each class keeps its own field map. Here it
			// is a string.
			fields.Add("Magicberry", typeof(string));
			fields.Add("MagicberryWhite", typeof(string));
			sFields = fields;
			// The one-element array holds only null. The name string must stay equal to ROOT_KEY
			// and RootIdentifier.
			sConnector.RegisterModel<PresentationPopupEffectMagicberryModel>("Presentation.PopupEffectMagicberry", new string[1]);
		}

		public override string RootIdentifier {
			get { return "Presentation.PopupEffectMagicberry";}
		}

		public static System.Collections.ICollection Keys {
			// This throws NullReferenceException if Initializer has not run.
			get { return sConnector.GetKeys(ROOT_KEY); }
		}


		/// <summary>
		/// sInstance is not reset, so Get(true) can still return a removed instance.
		/// </summary>
		public void Clear(bool pNotify) {sConnector.Remove(this, pNotify); }

		/// テーブルあるかどうかのチェック
		public static bool TableExists {
			get { return sConnector.TableExists<PresentationPopupEffectMagicberryModel>(); }
		}

		/// <summary>
		/// 現在保持しているこのモデルのインスタンスすべてに通知を行います
		/// </summary>
		public static void NotifyAll()
		{
			sConnector.NotifyAll<PresentationPopupEffectMagicberryModel>();
		}
		/// <summary>
		/// メモリに読み込んでいる全てのデータを削除します
		/// </summary>
		public static void Truncate(bool pNotify)
		{
			// The cached sInstance survives this call, and only Get(false) or Initializer replaces
			// it.
			sConnector.Truncate<PresentationPopupEffectMagicberryModel> (pNotify);
		}
		protected override Jalsato.Ville.DatabaseConnector DBConnector
		{
			get{ return sConnector;}
		}

		/// <summary>
		/// 編集可能なフィールドの一覧を返します
		/// </summary>
		/// <returns>編集可能なフィールド名を含むリスト</returns>
		public override Dictionary<string, Type> Fields
		{
			get{ return sFields; }
		}

		/// \~japanese
		/// <summary>
		/// 魔法の実の通常
		/// </summary>
		/// \~english
		/// <summary>
		/// Magic berry regular
		/// </summary>
		/// \~
		public string Magicberry {
			// The key string must match the entry added in Initializer.
			get { return getData<string>("Magicberry"); } set { setData("Magicberry", value); }
		}

		/// \~japanese
		/// <summary>
		/// 魔法の実の白抜き
		/// </summary>
		/// \~english
		/// <summary>
		/// Magic berry with white outline
		/// </summary>
		/// \~
		public string MagicberryWhite {
			// The key string must match the entry added in Initializer.
			get { return getData<string>("MagicberryWhite"); } set { setData("MagicberryWhite", value); }
		}

		/// <summary>
		/// 最初に見つかったインスタンスを取得する
		/// </summary>
		/// <param name="pCreateIfNotExisting">見つからな場合に新規に作成するかどうか</param>
		/// <returns>モデルクラスのインスタンス</returns>
		public static PresentationPopupEffectMagicberryModel Get(bool pCreateIfNotExisting = true)
		{
			if (sConnector == null)
				return null;
			// The caching rule is the same as in PresentationPopupEffectIslandTransitionModel.Get:
			// true reuses a non-null cache, while false always re-queries and overwrites the
			// cache, possibly with null.
			if (sInstance == null || !pCreateIfNotExisting)
				sInstance = sConnector.Get<PresentationPopupEffectMagicberryModel>(pCreateIfNotExisting);
			return sInstance;
		}

		/// <summary>
		/// 新規にモデルを作成する
		/// </summary>
		/// <returns>モデルクラスのインスタンス</returns>
		public static PresentationPopupEffectMagicberryModel Create()
		{
			if (sConnector == null)
				return null;
			// The result is not cached, so Get keeps returning the cached instance.
			return sConnector.Create<PresentationPopupEffectMagicberryModel>();
		}

}

/// \~japanese
/// <summary>
/// ミニゲーム入場 演出データ
/// </summary>
/// \~english
/// <summary>
/// Minigame entry and performance data
/// </summary>
/// \~
public class PresentationPopupEffectMinigameEnterModel : Jalsato.Ville.Model {
		/// <summary>
		/// This class follows the same pattern as the other models in this file, with separate
		/// static state.
		/// </summary>
		private static Jalsato.Ville.AnimalDatabaseConnector sConnector;

		private static Dictionary<string, Type> sFields;
		private static PresentationPopupEffectMinigameEnterModel sInstance;

		public static readonly string ROOT_KEY = "Presentation.PopupEffectMinigameEnter";



		public static void Initializer(Jalsato.Ville.AnimalDatabaseConnector pConnector)
		{
			// The cache is cleared first so that Get cannot return an instance tied to a connector
			// passed in an earlier call.
			sInstance = null;
			sConnector = pConnector;
			Dictionary<string, Type> fields = new Dictionary<string, Type>();
			// Each name may be added only once, because Dictionary.Add throws ArgumentException on
			// a repeat.
			fields.Add("Effect", typeof(string));
			fields.Add("Message", typeof(string));
			fields.Add("LetterSubject", typeof(string));
			fields.Add("Letter1", typeof(string));
			fields.Add("Letter2", typeof(string));
			// These two entries are not strings. The registered Type must be the same type the
			// matching property passes to getData.
			fields.Add("ThumbnailAnimal", typeof(UIAnimalData));
			fields.Add("ThumbnailPlant", typeof(UIPlantData));
			sFields = fields;
			// The one-element array holds only null. The name string must stay equal to ROOT_KEY
			// and RootIdentifier.
			sConnector.RegisterModel<PresentationPopupEffectMinigameEnterModel>("Presentation.PopupEffectMinigameEnter", new string[1]);
		}

		public override string RootIdentifier {
			get { return "Presentation.PopupEffectMinigameEnter";}
		}

		public static System.Collections.ICollection Keys {
			// This throws NullReferenceException if Initializer has not run.
			get { return sConnector.GetKeys(ROOT_KEY); }
		}


		/// <summary>
		/// sInstance is not reset, so Get(true) can still return a removed instance.
		/// </summary>
		public void Clear(bool pNotify) {sConnector.Remove(this, pNotify); }

		/// テーブルあるかどうかのチェック
		public static bool TableExists {
			get { return sConnector.TableExists<PresentationPopupEffectMinigameEnterModel>(); }
		}

		/// <summary>
		/// 現在保持しているこのモデルのインスタンスすべてに通知を行います
		/// </summary>
		public static void NotifyAll()
		{
			sConnector.NotifyAll<PresentationPopupEffectMinigameEnterModel>();
		}
		/// <summary>
		/// メモリに読み込んでいる全てのデータを削除します
		/// </summary>
		public static void Truncate(bool pNotify)
		{
			// The cached sInstance survives this call, and only Get(false) or Initializer replaces
			// it.
			sConnector.Truncate<PresentationPopupEffectMinigameEnterModel> (pNotify);
		}
		protected override Jalsato.Ville.DatabaseConnector DBConnector
		{
			get{ return sConnector;}
		}

		/// <summary>
		/// 編集可能なフィールドの一覧を返します
		/// </summary>
		/// <returns>編集可能なフィールド名を含むリスト</returns>
		public override Dictionary<string, Type> Fields
		{
			get{ return sFields; }
		}

		/// \~japanese
		/// <summary>
		/// Effect
		/// </summary>
		/// \~english
		/// <summary>
		/// Effect
		/// </summary>
		/// \~
		public string Effect {
			get { return getData<string>("Effect"); } set { setData("Effect", value); }
		}

		/// \~japanese
		/// <summary>
		/// Message
		/// </summary>
		/// \~english
		/// <summary>
		/// Message
		/// </summary>
		/// \~
		public string Message {
			get { return getData<string>("Message"); } set { setData("Message", value); }
		}

		/// \~japanese
		/// <summary>
		/// LetterSubject
		/// </summary>
		/// \~english
		/// <summary>
		/// LetterSubject
		/// </summary>
		/// \~
		public string LetterSubject {
			get { return getData<string>("LetterSubject"); } set { setData("LetterSubject", value); }
		}

		/// \~japanese
		/// <summary>
		/// Letter1
		/// </summary>
		/// \~english
		/// <summary>
		/// Letter1
		/// </summary>
		/// \~
		public string Letter1 {
			get { return getData<string>("Letter1"); } set { setData("Letter1", value); }
		}

		/// \~japanese
		/// <summary>
		/// Letter2
		/// </summary>
		/// \~english
		/// <summary>
		/// Letter2
		/// </summary>
		/// \~
		public string Letter2 {
			get { return getData<string>("Letter2"); } set { setData("Letter2", value); }
		}

		/// \~japanese
		/// <summary>
		/// サムネイル用アニマル
		/// </summary>
		/// \~english
		/// <summary>
		/// Animal for thumbnail
		/// </summary>
		/// \~
		public UIAnimalData ThumbnailAnimal {
			// The type argument UIAnimalData must equal the Type registered for ThumbnailAnimal.
			get { return getData<UIAnimalData>("ThumbnailAnimal"); } set { setData("ThumbnailAnimal", value); }
		}

		/// \~japanese
		/// <summary>
		/// サムネイル用オブジェクト
		/// </summary>
		/// \~english
		/// <summary>
		/// Object for thumbnail
		/// </summary>
		/// \~
		public UIPlantData ThumbnailPlant {
			// The type argument UIPlantData must equal the Type registered for ThumbnailPlant.
			get { return getData<UIPlantData>("ThumbnailPlant"); } set { setData("ThumbnailPlant", value); }
		}

		/// <summary>
		/// 最初に見つかったインスタンスを取得する
		/// </summary>
		/// <param name="pCreateIfNotExisting">見つからな場合に新規に作成するかどうか</param>
		/// <returns>モデルクラスのインスタンス</returns>
		public static PresentationPopupEffectMinigameEnterModel Get(bool pCreateIfNotExisting = true)
		{
			if (sConnector == null)
				return null;
			// True reuses a non-null cache. False always re-queries and overwrites the cache,
			// possibly with null.
			if (sInstance == null || !pCreateIfNotExisting)
				sInstance = sConnector.Get<PresentationPopupEffectMinigameEnterModel>(pCreateIfNotExisting);
			return sInstance;
		}

		/// <summary>
		/// 新規にモデルを作成する
		/// </summary>
		/// <returns>モデルクラスのインスタンス</returns>
		public static PresentationPopupEffectMinigameEnterModel Create()
		{
			if (sConnector == null)
				return null;
			// The result is not cached, so Get keeps returning the cached instance.
			return sConnector.Create<PresentationPopupEffectMinigameEnterModel>();
		}

}

/// \~japanese
/// <summary>
/// ミニゲーム結果・演出データリザルト
/// </summary>
/// \~english
/// <summary>
/// Minigame results and performance data results
/// </summary>
/// \~
public class PresentationPopupEffectMinigameResultModel : Jalsato.Ville.Model {
		/// <summary>
		/// This class follows the same pattern as the other models in this file, with separate
		/// static state.
		/// </summary>
		private static Jalsato.Ville.AnimalDatabaseConnector sConnector;

		private static Dictionary<string, Type> sFields;
		private static PresentationPopupEffectMinigameResultModel sInstance;

		public static readonly string ROOT_KEY = "Presentation.PopupEffectMinigameResult";



		public static void Initializer(Jalsato.Ville.AnimalDatabaseConnector pConnector)
		{
			// The cache is cleared first so that Get cannot return an instance tied to a connector
			// passed in an earlier call.
			sInstance = null;
			sConnector = pConnector;
			// Sixty-eight field names are added below. Because Dictionary.Add throws on a repeat,
			// a copied line with an unchanged name stops Initializer before sFields or the
			// registration is set.
			Dictionary<string, Type> fields = new Dictionary<string, Type>();
			fields.Add("Effect", typeof(string));
			fields.Add("Result", typeof(string));
			fields.Add("SatisfactionGauge1", typeof(string));
			fields.Add("SatisfactionGauge2", typeof(string));
			fields.Add("SatisfactionGauge3", typeof(string));
			fields.Add("ScoreMarkBGauge", typeof(string));
			fields.Add("ScoreMarkAGauge", typeof(string));
			fields.Add("ScoreMarkSGauge", typeof(string));
			fields.Add("ScoreMarkB", typeof(string));
			fields.Add("ScoreMarkA", typeof(string));
			fields.Add("ScoreMarkS", typeof(string));
			// Score is registered as CountUpData, and the Score property must read it with the
			// same type.
			fields.Add("Score", typeof(CountUpData));
			fields.Add("ResultMessage", typeof(string));
			fields.Add("LetterSubject", typeof(string));
			fields.Add("Letter1", typeof(string));
			fields.Add("Letter2", typeof(string));
			fields.Add("ThumbnailAnimal", typeof(UIAnimalData));
			fields.Add("ThumbnailPlant", typeof(UIPlantData));
			fields.Add("MessageAnimal", typeof(string));
			fields.Add("GradeReward", typeof(string));
			fields.Add("ThumbnailPlantReward", typeof(UIPlantData));
			fields.Add("Reward", typeof(string));
			fields.Add("Treasures", typeof(string));
			// The Treasure, TreasureBox, TreasureBoxOpened, ThumbnailTreasurePlant,
			// ThumbnailTreasureDecoration, ThumbnailTreasureImage and AnimalIcon groups each have
			// six numbered slots, 1 to 6. Each slot needs both an entry here and its own property
			// below.
			fields.Add("Treasure1", typeof(string));
			fields.Add("Treasure2", typeof(string));
			fields.Add("Treasure3", typeof(string));
			fields.Add("Treasure4", typeof(string));
			fields.Add("Treasure5", typeof(string));
			fields.Add("Treasure6", typeof(string));
			fields.Add("TreasureBox1", typeof(string));
			fields.Add("TreasureBox2", typeof(string));
			fields.Add("TreasureBox3", typeof(string));
			fields.Add("TreasureBox4", typeof(string));
			fields.Add("TreasureBox5", typeof(string));
			fields.Add("TreasureBox6", typeof(string));
			fields.Add("TreasureBoxOpened1", typeof(string));
			fields.Add("TreasureBoxOpened2", typeof(string));
			fields.Add("TreasureBoxOpened3", typeof(string));
			fields.Add("TreasureBoxOpened4", typeof(string));
			fields.Add("TreasureBoxOpened5", typeof(string));
			fields.Add("TreasureBoxOpened6", typeof(string));
			// The three thumbnail groups use three different data types per slot, UIPlantData,
			// UIDecorationData and UIEdenImageData, and each must match its property's type
			// argument.
			fields.Add("ThumbnailTreasurePlant1", typeof(UIPlantData));
			fields.Add("ThumbnailTreasurePlant2", typeof(UIPlantData));
			fields.Add("ThumbnailTreasurePlant3", typeof(UIPlantData));
			fields.Add("ThumbnailTreasurePlant4", typeof(UIPlantData));
			fields.Add("ThumbnailTreasurePlant5", typeof(UIPlantData));
			fields.Add("ThumbnailTreasurePlant6", typeof(UIPlantData));
			fields.Add("ThumbnailTreasureDecoration1", typeof(UIDecorationData));
			fields.Add("ThumbnailTreasureDecoration2", typeof(UIDecorationData));
			fields.Add("ThumbnailTreasureDecoration3", typeof(UIDecorationData));
			fields.Add("ThumbnailTreasureDecoration4", typeof(UIDecorationData));
			fields.Add("ThumbnailTreasureDecoration5", typeof(UIDecorationData));
			fields.Add("ThumbnailTreasureDecoration6", typeof(UIDecorationData));
			fields.Add("ThumbnailTreasureImage1", typeof(UIEdenImageData));
			fields.Add("ThumbnailTreasureImage2", typeof(UIEdenImageData));
			fields.Add("ThumbnailTreasureImage3", typeof(UIEdenImageData));
			fields.Add("ThumbnailTreasureImage4", typeof(UIEdenImageData));
			fields.Add("ThumbnailTreasureImage5", typeof(UIEdenImageData));
			fields.Add("ThumbnailTreasureImage6", typeof(UIEdenImageData));
			// These six entries are bool, not string, and their getters read them with
			// getData<bool>.
			fields.Add("AnimalIcon1", typeof(bool));
			fields.Add("AnimalIcon2", typeof(bool));
			fields.Add("AnimalIcon3", typeof(bool));
			fields.Add("AnimalIcon4", typeof(bool));
			fields.Add("AnimalIcon5", typeof(bool));
			fields.Add("AnimalIcon6", typeof(bool));
			fields.Add("ContinueMagicberry", typeof(string));
			// This must name the same type as the Magicberry property's type argument,
			// Jalsato.Ville.DigitNum. The Magicberry entry in
			// PresentationPopupEffectMagicberryModel is a separate string field.
			fields.Add("Magicberry", typeof(DigitNum));
			fields.Add("GameOverTreasure", typeof(string));
			sFields = fields;
			// The one-element array holds only null. The name string must stay equal to ROOT_KEY
			// and RootIdentifier.
			sConnector.RegisterModel<PresentationPopupEffectMinigameResultModel>("Presentation.PopupEffectMinigameResult", new string[1]);
		}

		public override string RootIdentifier {
			get { return "Presentation.PopupEffectMinigameResult";}
		}

		public static System.Collections.ICollection Keys {
			// This throws NullReferenceException if Initializer has not run.
			get { return sConnector.GetKeys(ROOT_KEY); }
		}


		/// <summary>
		/// sInstance is not reset, so Get(true) can still return a removed instance.
		/// </summary>
		public void Clear(bool pNotify) {sConnector.Remove(this, pNotify); }

		/// テーブルあるかどうかのチェック
		public static bool TableExists {
			get { return sConnector.TableExists<PresentationPopupEffectMinigameResultModel>(); }
		}

		/// <summary>
		/// 現在保持しているこのモデルのインスタンスすべてに通知を行います
		/// </summary>
		public static void NotifyAll()
		{
			sConnector.NotifyAll<PresentationPopupEffectMinigameResultModel>();
		}
		/// <summary>
		/// メモリに読み込んでいる全てのデータを削除します
		/// </summary>
		public static void Truncate(bool pNotify)
		{
			// The cached sInstance survives this call, and only Get(false) or Initializer replaces
			// it.
			sConnector.Truncate<PresentationPopupEffectMinigameResultModel> (pNotify);
		}
		protected override Jalsato.Ville.DatabaseConnector DBConnector
		{
			get{ return sConnector;}
		}

		/// <summary>
		/// 編集可能なフィールドの一覧を返します
		/// </summary>
		/// <returns>編集可能なフィールド名を含むリスト</returns>
		public override Dictionary<string, Type> Fields
		{
			get{ return sFields; }
		}

		/// \~japanese
		/// <summary>
		/// Effect
		/// </summary>
		/// \~english
		/// <summary>
		/// Effect
		/// </summary>
		/// \~
		public string Effect {
			get { return getData<string>("Effect"); } set { setData("Effect", value); }
		}

		/// \~japanese
		/// <summary>
		/// Result
		/// </summary>
		/// \~english
		/// <summary>
		/// Result
		/// </summary>
		/// \~
		public string Result {
			get { return getData<string>("Result"); } set { setData("Result", value); }
		}

		/// \~japanese
		/// <summary>
		/// Satisfaction
		/// </summary>
		/// \~english
		/// <summary>
		/// Satisfaction
		/// </summary>
		/// \~
		public string SatisfactionGauge1 {
			get { return getData<string>("SatisfactionGauge1"); } set { setData("SatisfactionGauge1", value); }
		}

		/// \~japanese
		/// <summary>
		/// Satisfaction 灰
		/// </summary>
		/// \~english
		/// <summary>
		/// Satisfaction Gray
		/// </summary>
		/// \~
		public string SatisfactionGauge2 {
			get { return getData<string>("SatisfactionGauge2"); } set { setData("SatisfactionGauge2", value); }
		}

		/// \~japanese
		/// <summary>
		/// Satisfaction 橙
		/// </summary>
		/// \~english
		/// <summary>
		/// Satisfaction Orange
		/// </summary>
		/// \~
		public string SatisfactionGauge3 {
			get { return getData<string>("SatisfactionGauge3"); } set { setData("SatisfactionGauge3", value); }
		}

		/// \~japanese
		/// <summary>
		/// ScoreMark B
		/// </summary>
		/// \~english
		/// <summary>
		/// ScoreMark B
		/// </summary>
		/// \~
		public string ScoreMarkBGauge {
			get { return getData<string>("ScoreMarkBGauge"); } set { setData("ScoreMarkBGauge", value); }
		}

		/// \~japanese
		/// <summary>
		/// ScoreMark A
		/// </summary>
		/// \~english
		/// <summary>
		/// ScoreMark A
		/// </summary>
		/// \~
		public string ScoreMarkAGauge {
			get { return getData<string>("ScoreMarkAGauge"); } set { setData("ScoreMarkAGauge", value); }
		}

		/// \~japanese
		/// <summary>
		/// ScoreMark S
		/// </summary>
		/// \~english
		/// <summary>
		/// ScoreMark S
		/// </summary>
		/// \~
		public string ScoreMarkSGauge {
			get { return getData<string>("ScoreMarkSGauge"); } set { setData("ScoreMarkSGauge", value); }
		}

		/// \~japanese
		/// <summary>
		/// ScoreMark B 灰
		/// </summary>
		/// \~english
		/// <summary>
		/// ScoreMark B Gray
		/// </summary>
		/// \~
		public string ScoreMarkB {
			get { return getData<string>("ScoreMarkB"); } set { setData("ScoreMarkB", value); }
		}

		/// \~japanese
		/// <summary>
		/// ScoreMark A 灰
		/// </summary>
		/// \~english
		/// <summary>
		/// ScoreMark A Gray
		/// </summary>
		/// \~
		public string ScoreMarkA {
			get { return getData<string>("ScoreMarkA"); } set { setData("ScoreMarkA", value); }
		}

		/// \~japanese
		/// <summary>
		/// ScoreMark S 灰
		/// </summary>
		/// \~english
		/// <summary>
		/// ScoreMark S Gray
		/// </summary>
		/// \~
		public string ScoreMarkS {
			get { return getData<string>("ScoreMarkS"); } set { setData("ScoreMarkS", value); }
		}

		/// \~japanese
		/// <summary>
		/// スコア
		/// </summary>
		/// \~english
		/// <summary>
		/// Score
		/// </summary>
		/// \~
		public CountUpData Score {
			// The type argument CountUpData must equal the Type registered for Score.
			get { return getData<CountUpData>("Score"); } set { setData("Score", value); }
		}

		/// \~japanese
		/// <summary>
		/// Message
		/// </summary>
		/// \~english
		/// <summary>
		/// Message
		/// </summary>
		/// \~
		public string ResultMessage {
			get { return getData<string>("ResultMessage"); } set { setData("ResultMessage", value); }
		}

		/// \~japanese
		/// <summary>
		/// LetterSubject
		/// </summary>
		/// \~english
		/// <summary>
		/// LetterSubject
		/// </summary>
		/// \~
		public string LetterSubject {
			get { return getData<string>("LetterSubject"); } set { setData("LetterSubject", value); }
		}

		/// \~japanese
		/// <summary>
		/// Letter1
		/// </summary>
		/// \~english
		/// <summary>
		/// Letter1
		/// </summary>
		/// \~
		public string Letter1 {
			get { return getData<string>("Letter1"); } set { setData("Letter1", value); }
		}

		/// \~japanese
		/// <summary>
		/// Letter2
		/// </summary>
		/// \~english
		/// <summary>
		/// Letter2
		/// </summary>
		/// \~
		public string Letter2 {
			get { return getData<string>("Letter2"); } set { setData("Letter2", value); }
		}

		/// \~japanese
		/// <summary>
		/// サムネイル用アニマル
		/// </summary>
		/// \~english
		/// <summary>
		/// Animal for thumbnail
		/// </summary>
		/// \~
		public UIAnimalData ThumbnailAnimal {
			get { return getData<UIAnimalData>("ThumbnailAnimal"); } set { setData("ThumbnailAnimal", value); }
		}

		/// \~japanese
		/// <summary>
		/// サムネイル用オブジェクト
		/// </summary>
		/// \~english
		/// <summary>
		/// Object for thumbnail
		/// </summary>
		/// \~
		public UIPlantData ThumbnailPlant {
			get { return getData<UIPlantData>("ThumbnailPlant"); } set { setData("ThumbnailPlant", value); }
		}

		/// \~japanese
		/// <summary>
		/// MessageAnimal
		/// </summary>
		/// \~english
		/// <summary>
		/// MessageAnimal
		/// </summary>
		/// \~
		public string MessageAnimal {
			get { return getData<string>("MessageAnimal"); } set { setData("MessageAnimal", value); }
		}

		/// \~japanese
		/// <summary>
		/// ランク報酬
		/// </summary>
		/// \~english
		/// <summary>
		/// Rank reward
		/// </summary>
		/// \~
		public string GradeReward {
			get { return getData<string>("GradeReward"); } set { setData("GradeReward", value); }
		}

		/// \~japanese
		/// <summary>
		/// 報酬サムネイル用オブジェクト
		/// </summary>
		/// \~english
		/// <summary>
		/// Object for thumbnail
		/// </summary>
		/// \~
		public UIPlantData ThumbnailPlantReward {
			get { return getData<UIPlantData>("ThumbnailPlantReward"); } set { setData("ThumbnailPlantReward", value); }
		}

		/// \~japanese
		/// <summary>
		/// Consolation Prizeバー
		/// </summary>
		/// \~english
		/// <summary>
		/// Consolation Prize bar
		/// </summary>
		/// \~
		public string Reward {
			get { return getData<string>("Reward"); } set { setData("Reward", value); }
		}

		/// \~japanese
		/// <summary>
		/// アイテムリザルト文言オフ
		/// </summary>
		/// \~english
		/// <summary>
		/// Turn off item results
		/// </summary>
		/// \~
		public string Treasures {
			get { return getData<string>("Treasures"); } set { setData("Treasures", value); }
		}

		/// <summary>
		/// アイテムリザルト テキストボックス1リザルト
		/// </summary>
		/// \~english
		/// <summary>
		/// Item Results 
		/// </summary>
		/// \~
		public string Treasure1 {
			get { return getData<string>("Treasure1"); } set { setData("Treasure1", value); }
		}

		/// <summary>
		/// アイテムリザルト テキストボックス2
		/// </summary>
		/// \~english
		/// <summary>
		/// Item Results 
		/// </summary>
		/// \~
		public string Treasure2 {
			get { return getData<string>("Treasure2"); } set { setData("Treasure2", value); }
		}

		/// <summary>
		/// アイテムリザルト テキストボックス3
		/// </summary>
		/// \~english
		/// <summary>
		/// Item Results 
		/// </summary>
		/// \~
		public string Treasure3 {
			get { return getData<string>("Treasure3"); } set { setData("Treasure3", value); }
		}

		/// <summary>
		/// アイテムリザルト テキストボックス4リザルト
		/// </summary>
		/// \~english
		/// <summary>
		/// Item Results 
		/// </summary>
		/// \~
		public string Treasure4 {
			get { return getData<string>("Treasure4"); } set { setData("Treasure4", value); }
		}

		/// <summary>
		/// アイテムリザルト テキストボックス5リザルト
		/// </summary>
		/// \~english
		/// <summary>
		/// Item Results 
		/// </summary>
		/// \~
		public string Treasure5 {
			get { return getData<string>("Treasure5"); } set { setData("Treasure5", value); }
		}

		/// <summary>
		/// アイテムリザルト テキストボックス6リザルト
		/// </summary>
		/// \~english
		/// <summary>
		/// Item Results 
		/// </summary>
		/// \~
		public string Treasure6 {
			get { return getData<string>("Treasure6"); } set { setData("Treasure6", value); }
		}

		/// <summary>
		/// アイテムリザルト アイテム受取 アイテムBOX見せるバー1
		/// </summary>
		/// \~english
		/// <summary>
		/// Item Results 
		/// </summary>
		/// \~
		public string TreasureBox1 {
			get { return getData<string>("TreasureBox1"); } set { setData("TreasureBox1", value); }
		}

		/// <summary>
		/// アイテムリザルト アイテム受取 アイテムBOX見せるバー2
		/// </summary>
		/// \~english
		/// <summary>
		/// Item Results 
		/// </summary>
		/// \~
		public string TreasureBox2 {
			get { return getData<string>("TreasureBox2"); } set { setData("TreasureBox2", value); }
		}

		/// <summary>
		/// アイテムリザルト アイテム受取 アイテムBOX見せるバー3
		/// </summary>
		/// \~english
		/// <summary>
		/// Item Results 
		/// </summary>
		/// \~
		public string TreasureBox3 {
			get { return getData<string>("TreasureBox3"); } set { setData("TreasureBox3", value); }
		}

		/// <summary>
		/// アイテムリザルト アイテム受取 アイテムBOX見せるバー4
		/// </summary>
		/// \~english
		/// <summary>
		/// Item Results 
		/// </summary>
		/// \~
		public string TreasureBox4 {
			get { return getData<string>("TreasureBox4"); } set { setData("TreasureBox4", value); }
		}

		/// <summary>
		/// アイテムリザルト アイテム受取 アイテムBOX見せるバー5
		/// </summary>
		/// \~english
		/// <summary>
		/// Item Results 
		/// </summary>
		/// \~
		public string TreasureBox5 {
			get { return getData<string>("TreasureBox5"); } set { setData("TreasureBox5", value); }
		}

		/// <summary>
		/// アイテムリザルト アイテム受取 アイテムBOX見せるバー6
		/// </summary>
		/// \~english
		/// <summary>
		/// Item Results 
		/// </summary>
		/// \~
		public string TreasureBox6 {
			get { return getData<string>("TreasureBox6"); } set { setData("TreasureBox6", value); }
		}

		/// <summary>
		/// アイテムリザルト アイテム受取 アイテムBOX開けてるバー1
		/// </summary>
		/// \~english
		/// <summary>
		/// Item Results 
		/// </summary>
		/// \~
		public string TreasureBoxOpened1 {
			get { return getData<string>("TreasureBoxOpened1"); } set { setData("TreasureBoxOpened1", value); }
		}

		/// <summary>
		/// アイテムリザルト アイテム受取 アイテムBOX開けてるバー2
		/// </summary>
		/// \~english
		/// <summary>
		/// Item Results 
		/// </summary>
		/// \~
		public string TreasureBoxOpened2 {
			get { return getData<string>("TreasureBoxOpened2"); } set { setData("TreasureBoxOpened2", value); }
		}

		/// <summary>
		/// アイテムリザルト アイテム受取 アイテムBOX開けてるバー3
		/// </summary>
		/// \~english
		/// <summary>
		/// Item Results 
		/// </summary>
		/// \~
		public string TreasureBoxOpened3 {
			get { return getData<string>("TreasureBoxOpened3"); } set { setData("TreasureBoxOpened3", value); }
		}

		/// <summary>
		/// アイテムリザルト アイテム受取 アイテムBOX開けてるバー4
		/// </summary>
		/// \~english
		/// <summary>
		/// Item Results 
		/// </summary>
		/// \~
		public string TreasureBoxOpened4 {
			get { return getData<string>("TreasureBoxOpened4"); } set { setData("TreasureBoxOpened4", value); }
		}

		/// <summary>
		/// アイテムリザルト アイテム受取 アイテムBOX開けてるバー5
		/// </summary>
		/// \~english
		/// <summary>
		/// Item Results 
		/// </summary>
		/// \~
		public string TreasureBoxOpened5 {
			get { return getData<string>("TreasureBoxOpened5"); } set { setData("TreasureBoxOpened5", value); }
		}

		/// <summary>
		/// アイテムリザルト アイテム受取 アイテムBOX開けてるバー6
		/// </summary>
		/// \~english
		/// <summary>
		/// Item Results 
		/// </summary>
		/// \~
		public string TreasureBoxOpened6 {
			get { return getData<string>("TreasureBoxOpened6"); } set { setData("TreasureBoxOpened6", value); }
		}

		/// <summary>
		/// アイテムリザルト アイテム受取 ThumbnailTreasurePlant1
		/// </summary>
		/// \~english
		/// <summary>
		/// Item Results 
		/// </summary>
		/// \~
		public UIPlantData ThumbnailTreasurePlant1 {
			get { return getData<UIPlantData>("ThumbnailTreasurePlant1"); } set { setData("ThumbnailTreasurePlant1", value); }
		}

		/// <summary>
		/// アイテムリザルト アイテム受取 ThumbnailTreasurePlant2
		/// </summary>
		/// \~english
		/// <summary>
		/// Item Results 
		/// </summary>
		/// \~
		public UIPlantData ThumbnailTreasurePlant2 {
			get { return getData<UIPlantData>("ThumbnailTreasurePlant2"); } set { setData("ThumbnailTreasurePlant2", value); }
		}

		/// <summary>
		/// アイテムリザルト アイテム受取 ThumbnailTreasurePlant3
		/// </summary>
		/// \~english
		/// <summary>
		/// Item Results 
		/// </summary>
		/// \~
		public UIPlantData ThumbnailTreasurePlant3 {
			get { return getData<UIPlantData>("ThumbnailTreasurePlant3"); } set { setData("ThumbnailTreasurePlant3", value); }
		}

		/// <summary>
		/// アイテムリザルト アイテム受取 ThumbnailTreasurePlant4
		/// </summary>
		/// \~english
		/// <summary>
		/// Item Results 
		/// </summary>
		/// \~
		public UIPlantData ThumbnailTreasurePlant4 {
			get { return getData<UIPlantData>("ThumbnailTreasurePlant4"); } set { setData("ThumbnailTreasurePlant4", value); }
		}

		/// <summary>
		/// アイテムリザルト アイテム受取 ThumbnailTreasurePlant5
		/// </summary>
		/// \~english
		/// <summary>
		/// Item Results 
		/// </summary>
		/// \~
		public UIPlantData ThumbnailTreasurePlant5 {
			get { return getData<UIPlantData>("ThumbnailTreasurePlant5"); } set { setData("ThumbnailTreasurePlant5", value); }
		}

		/// <summary>
		/// アイテムリザルト アイテム受取 ThumbnailTreasurePlant6
		/// </summary>
		/// \~english
		/// <summary>
		/// Item Results 
		/// </summary>
		/// \~
		public UIPlantData ThumbnailTreasurePlant6 {
			get { return getData<UIPlantData>("ThumbnailTreasurePlant6"); } set { setData("ThumbnailTreasurePlant6", value); }
		}

		/// <summary>
		/// アイテムリザルト アイテム受取 ThumbnailTreasureDecoration1
		/// </summary>
		/// \~english
		/// <summary>
		/// Item Results 
		/// </summary>
		/// \~
		public UIDecorationData ThumbnailTreasureDecoration1 {
			get { return getData<UIDecorationData>("ThumbnailTreasureDecoration1"); } set { setData("ThumbnailTreasureDecoration1", value); }
		}

		/// <summary>
		/// アイテムリザルト アイテム受取 ThumbnailTreasureDecoration2
		/// </summary>
		/// \~english
		/// <summary>
		/// Item Results 
		/// </summary>
		/// \~
		public UIDecorationData ThumbnailTreasureDecoration2 {
			get { return getData<UIDecorationData>("ThumbnailTreasureDecoration2"); } set { setData("ThumbnailTreasureDecoration2", value); }
		}

		/// <summary>
		/// アイテムリザルト アイテム受取 ThumbnailTreasureDecoration3
		/// </summary>
		/// \~english
		/// <summary>
		/// Item Results 
		/// </summary>
		/// \~
		public UIDecorationData ThumbnailTreasureDecoration3 {
			get { return getData<UIDecorationData>("ThumbnailTreasureDecoration3"); } set { setData("ThumbnailTreasureDecoration3", value); }
		}

		/// <summary>
		/// アイテムリザルト アイテム受取 ThumbnailTreasureDecoration4
		/// </summary>
		/// \~english
		/// <summary>
		/// Item Results 
		/// </summary>
		/// \~
		public UIDecorationData ThumbnailTreasureDecoration4 {
			get { return getData<UIDecorationData>("ThumbnailTreasureDecoration4"); } set { setData("ThumbnailTreasureDecoration4", value); }
		}

		/// <summary>
		/// アイテムリザルト アイテム受取 ThumbnailTreasureDecoration5
		/// </summary>
		/// \~english
		/// <summary>
		/// Item Results 
		/// </summary>
		/// \~
		public UIDecorationData ThumbnailTreasureDecoration5 {
			get { return getData<UIDecorationData>("ThumbnailTreasureDecoration5"); } set { setData("ThumbnailTreasureDecoration5", value); }
		}

		/// <summary>
		/// アイテムリザルト アイテム受取 ThumbnailTreasureDecoration6
		/// </summary>
		/// \~english
		/// <summary>
		/// Item Results 
		/// </summary>
		/// \~
		public UIDecorationData ThumbnailTreasureDecoration6 {
			get { return getData<UIDecorationData>("ThumbnailTreasureDecoration6"); } set { setData("ThumbnailTreasureDecoration6", value); }
		}

		/// <summary>
		/// アイテムリザルト アイテム受取 ThumbnailTreasureImage1
		/// </summary>
		/// \~english
		/// <summary>
		/// Item Results 
		/// </summary>
		/// \~
		public UIEdenImageData ThumbnailTreasureImage1 {
			get { return getData<UIEdenImageData>("ThumbnailTreasureImage1"); } set { setData("ThumbnailTreasureImage1", value); }
		}

		/// <summary>
		/// アイテムリザルト アイテム受取 ThumbnailTreasureImage2
		/// </summary>
		/// \~english
		/// <summary>
		/// Item Results 
		/// </summary>
		/// \~
		public UIEdenImageData ThumbnailTreasureImage2 {
			get { return getData<UIEdenImageData>("ThumbnailTreasureImage2"); } set { setData("ThumbnailTreasureImage2", value); }
		}

		/// <summary>
		/// アイテムリザルト アイテム受取 ThumbnailTreasureImage3
		/// </summary>
		/// \~english
		/// <summary>
		/// Item Results 
		/// </summary>
		/// \~
		public UIEdenImageData ThumbnailTreasureImage3 {
			get { return getData<UIEdenImageData>("ThumbnailTreasureImage3"); } set { setData("ThumbnailTreasureImage3", value); }
		}

		/// <summary>
		/// アイテムリザルト アイテム受取 ThumbnailTreasureImage4
		/// </summary>
		/// \~english
		/// <summary>
		/// Item Results 
		/// </summary>
		/// \~
		public UIEdenImageData ThumbnailTreasureImage4 {
			get { return getData<UIEdenImageData>("ThumbnailTreasureImage4"); } set { setData("ThumbnailTreasureImage4", value); }
		}

		/// <summary>
		/// アイテムリザルト アイテム受取 ThumbnailTreasureImage5
		/// </summary>
		/// \~english
		/// <summary>
		/// Item Results 
		/// </summary>
		/// \~
		public UIEdenImageData ThumbnailTreasureImage5 {
			get { return getData<UIEdenImageData>("ThumbnailTreasureImage5"); } set { setData("ThumbnailTreasureImage5", value); }
		}

		/// <summary>
		/// アイテムリザルト アイテム受取 ThumbnailTreasureImage6
		/// </summary>
		/// \~english
		/// <summary>
		/// Item Results 
		/// </summary>
		/// \~
		public UIEdenImageData ThumbnailTreasureImage6 {
			get { return getData<UIEdenImageData>("ThumbnailTreasureImage6"); } set { setData("ThumbnailTreasureImage6", value); }
		}

		/// \~japanese
		/// <summary>
		/// アニマルおしらせ1
		/// </summary>
		/// \~english
		/// <summary>
		/// Animal notification 1
		/// </summary>
		/// \~
		public bool AnimalIcon1 {
			// The key string and the bool type argument must match the AnimalIcon1 entry in
			// Initializer.
			get { return getData<bool>("AnimalIcon1"); } set { setData("AnimalIcon1", value); }
		}

		/// \~japanese
		/// <summary>
		/// アニマルおしらせ2
		/// </summary>
		/// \~english
		/// <summary>
		/// Animal notification 2
		/// </summary>
		/// \~
		public bool AnimalIcon2 {
			get { return getData<bool>("AnimalIcon2"); } set { setData("AnimalIcon2", value); }
		}

		/// \~japanese
		/// <summary>
		/// アニマルおしらせ3
		/// </summary>
		/// \~english
		/// <summary>
		/// Animal notification 3
		/// </summary>
		/// \~
		public bool AnimalIcon3 {
			get { return getData<bool>("AnimalIcon3"); } set { setData("AnimalIcon3", value); }
		}

		/// \~japanese
		/// <summary>
		/// アニマルおしらせ4
		/// </summary>
		/// \~english
		/// <summary>
		/// Animal notification 4
		/// </summary>
		/// \~
		public bool AnimalIcon4 {
			get { return getData<bool>("AnimalIcon4"); } set { setData("AnimalIcon4", value); }
		}

		/// \~japanese
		/// <summary>
		/// アニマルおしらせ5
		/// </summary>
		/// \~english
		/// <summary>
		/// Animal notification 5
		/// </summary>
		/// \~
		public bool AnimalIcon5 {
			get { return getData<bool>("AnimalIcon5"); } set { setData("AnimalIcon5", value); }
		}

		/// \~japanese
		/// <summary>
		/// アニマルおしらせ6
		/// </summary>
		/// \~english
		/// <summary>
		/// Animal notification 6
		/// </summary>
		/// \~
		public bool AnimalIcon6 {
			get { return getData<bool>("AnimalIcon6"); } set { setData("AnimalIcon6", value); }
		}

		/// \~japanese
		/// <summary>
		/// マジックベリー 連続使用料
		/// </summary>
		/// \~english
		/// <summary>
		/// Magic berry 
		/// </summary>
		/// \~
		public string ContinueMagicberry {
			get { return getData<string>("ContinueMagicberry"); } set { setData("ContinueMagicberry", value); }
		}

		/// \~japanese
		/// <summary>
		/// 持ち魔法の実の個数
		/// </summary>
		/// \~english
		/// <summary>
		/// Number of berries
		/// </summary>
		/// \~
		public Jalsato.Ville.DigitNum Magicberry {
			// The type argument must be the DigitNum type registered for Magicberry in
			// Initializer.
			get { return getData<Jalsato.Ville.DigitNum>("Magicberry"); } set { setData("Magicberry", value); }
		}

		/// \~japanese
		/// <summary>
		/// ゲームオーバー結果用のアイテム一個
		/// </summary>
		/// \~english
		/// <summary>
		/// One item for game over results
		/// </summary>
		/// \~
		public string GameOverTreasure {
			get { return getData<string>("GameOverTreasure"); } set { setData("GameOverTreasure", value); }
		}

		/// <summary>
		/// 最初に見つかったインスタンスを取得する
		/// </summary>
		/// <param name="pCreateIfNotExisting">見つからな場合に新規に作成するかどうか</param>
		/// <returns>モデルクラスのインスタンス</returns>
		public static PresentationPopupEffectMinigameResultModel Get(bool pCreateIfNotExisting = true)
		{
			if (sConnector == null)
				return null;
			// True reuses a non-null cache. False always re-queries and overwrites the cache,
			// possibly with null.
			if (sInstance == null || !pCreateIfNotExisting)
				sInstance = sConnector.Get<PresentationPopupEffectMinigameResultModel>(pCreateIfNotExisting);
			return sInstance;
		}

		/// <summary>
		/// 新規にモデルを作成する
		/// </summary>
		/// <returns>モデルクラスのインスタンス</returns>
		public static PresentationPopupEffectMinigameResultModel Create()
		{
			if (sConnector == null)
				return null;
			// The result is not cached, so Get keeps returning the cached instance.
			return sConnector.Create<PresentationPopupEffectMinigameResultModel>();
		}

}
}
