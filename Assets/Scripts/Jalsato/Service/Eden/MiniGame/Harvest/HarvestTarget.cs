/*
 * Runs one harvest spot in the mini game. Each instance owns a position, a background, and a plant
 * or gem model, and cycles through a state machine: idle, being pulled, pull-out animation,
 * waiting, and growing again. The static members hold the tuning parameters, score, grade, combo
 * counters and gem timer, so every instance reads and writes the same game-wide values. Init and
 * UpdateParameters have to run before any instance is built, because the constructor draws a plant
 * from the stage arrays. Callers register pulling animals, call Update on each target every frame,
 * and call UpdateCombo so that combos expire.
 */
using System;
using System.Collections.Generic;

namespace Jalsato.Service.Eden.MiniGame.Harvest
{
	/// <summary>
	/// ターゲットクラス
	/// </summary>
	public class HarvestTarget
	{
		/// <summary>
		/// 共通パラメータ
		/// </summary>
		public struct CommonParameters
		{
			/// <summary>
			/// Read in StateWaitingNewTarget as milliseconds in place of PlantAppearanceInterval
			/// when the finished target was gem-cleared.
			/// </summary>
			public float PlantAppearanceIntervalForGem;			// ジェム消滅後のターゲット表示間隔

			/// <summary>
			/// Milliseconds since ComboCountUpTime; once UpdateCombo sees more than this, the
			/// running combo is dropped.
			/// </summary>
			public float ComboDurationTime;						// 短い時間に取るとコンボとなる
			/// <summary>
			/// acquireScore adds score * (ComboCount - 1) * rate, so 100 points at combo 3 with
			/// rate 0.1 gives 100 + 100 * 2 * 0.1 = 120.
			/// </summary>
			public float ComboScoreRate;						// コンボ時の得点加算率
			/// <summary>
			/// Multiplies the plant score before the combo bonus when any animal pulling the plant
			/// lists its id as a favorite.
			/// </summary>
			public float FavoritePlantScoreRate;				// 友達の好きな植物の得点アップ率

			/// <summary>
			/// Multiplied into mScore in createModel for mega plants, before the request-plant
			/// rate.
			/// </summary>
			public float MegaPlantScoreRate;					// メガ倍率
			/// <summary>
			/// Multiplied into the base stamina of mega plants, so they need more total pulling
			/// power.
			/// </summary>
			public float MegaPlantStaminaRate;					// メガ体力倍率

			/// <summary>
			/// Milliseconds since UsingGemTime that must pass before StateGrowing may roll for a
			/// gem.
			/// </summary>
			public float GemAppearanceInterval;					// ジェム出現までの時間
		}

		/// <summary>
		/// ミニゲーム中に固定のパラメータ
		/// </summary>
		public struct StageParameters
		{
			public float PlayTime;								// ゲーム時間(s)

			/// <summary>
			/// Applied only to the plant at index 0 of PlantIds, which createModel treats as the
			/// request plant.
			/// </summary>
			public float RequestPlantScoreRate;					// ミッション植物の得点アップ率
			/// <summary>
			/// Milliseconds a spot stays empty after a plant is pulled or disappears before it
			/// grows again.
			/// </summary>
			public float PlantAppearanceInterval;				// ターゲットの出現間隔(ms)
			/// <summary>
			/// A gem grows when a uniform roll in 0..1 comes out below this value, so 0.2 gives
			/// about one gem in five eligible growths.
			/// </summary>
			public float GemAppearanceRate;						// ジェム出現確立
	
			/// <summary>
			/// Index 0 marks the request plant, and every per-plant array below is read with the
			/// same index as this one.
			/// </summary>
			public int[] PlantIds;								// 植物ID
			/// <summary>
			/// Integer weights: each id is added to the draw list this many times, so weights 3 and
			/// 1 give 75% and 25%.
			/// </summary>
			public int[] NormalOdds;							// 割合(ノーマル)
			/// <summary>
			/// Per-plant probability in 0..1; the plant is mega when a uniform roll does not exceed
			/// this value.
			/// </summary>
			public float[] MegaOdds;							// メガ(特大サイズ)出現確立
			/// <summary>
			/// Ascending score thresholds; the last entry becomes ScoreMax, and Grade counts how
			/// many thresholds have been reached in order.
			/// </summary>
			public int[] GradeScores;							// 得点

			/// <summary>
			/// Base stamina; the combined pulling damage has to reach this before the plant comes
			/// out.
			/// </summary>
			public float[] PlantStaminas;						// 体力
			public int[] PlantAquireScores;						// 得点
			/// <summary>
			/// Milliseconds a plant waits unpulled before disappearing; zero or less keeps it until
			/// it is pulled.
			/// </summary>
			public int[] PlantDisplayTimes;						// 植物表示時間
		}

		// ビッグ倍率
		public static readonly float BIG_PLANT_SCALE_RATE = 1.6f;

		// 植物のタップ範囲
		public static readonly float PLANT_TAP_SIZE = 0.5f;

		// ジェムのタップ範囲
		public static readonly float GEM_TAP_SIZE = 0.5f;

		// 背景の植物とカーソルのZ座標オフセット
		public static readonly float BG_PLANT_Z_OFFSET = 1f;


		/// <summary>
		/// ジェム発動時に呼び出すデリゲート
		/// </summary>
		public static Action GemAction;

		/// <summary>
		/// コンボ数が変更されたときに呼び出すデリゲート
		/// </summary>
		public static Action<int, bool> ComboAction;

		/// <summary>
		/// ターゲットが抜かれたときに呼び出すデリゲート
		/// </summary>
		public static Action PullOutAction;


		/// <summary>
		/// ミニゲームルートオブジェクト
		/// </summary>
		public static UnityEngine.GameObject MiniGameRoot;

		/// <summary>
		/// ゲーム開始からの総得点
		/// </summary>
		public static int Score;

		/// <summary>
		/// ゲーム開始からの最大得点
		/// ※Gradeの最大得点ではありません
		/// </summary>
		public static int ScoreMax;

		/// <summary>
		/// 現在のグレード
		/// </summary>
		public static int Grade;


		/// <summary>
		/// 現在のコンボ表示中の植物ID
		/// ※精算時にはクリアされるので、精算完了画面ではComboCountMaxから値を取ってください
		/// </summary>
		public static int ComboPlantId;

		/// <summary>
		/// 現在のコンボ数
		/// ※精算時にはクリアされるので、精算完了画面ではComboCountMaxから値を取ってください
		/// </summary>
		public static int ComboCount;

		/// <summary>
		/// 最大コンボ数
		/// </summary>
		public static int ComboCountMax;

		/// <summary>
		/// 最後にComboCountがインクリメントされた時刻
		/// </summary>
		public static DateTime ComboCountUpTime;


		/// <summary>
		/// ジェムを取得した時刻
		/// </summary>
		public static DateTime UsingGemTime;

		/// <summary>
		/// ジェムが出現している
		/// </summary>
		public static bool GemDisplayed;


		/// <summary>
		/// ゲーム終了時にコンボを停止する
		/// </summary>
		public static bool IsStopComboTimer;


		/// <summary>
		/// 共通ミニゲームパラメータ
		/// </summary>
		private static CommonParameters mCommonParameters;

		/// <summary>
		/// イベント固有パラメータ
		/// </summary>
		private static StageParameters mStageParameters;


		/// <summary>
		/// ターゲットの座標
		/// </summary>
		private UnityEngine.Vector2 mPosition;

		/// <summary>
		/// ターゲットの体力
		/// </summary>
		private float mStamina;

		/// <summary>
		/// このターゲットを抜いているアニマルたちのダメージ合計
		/// </summary>
		private float mDamage;

		/// <summary>
		/// ターゲットから離れたアニマルが与えたダメージの累計
		/// </summary>
		private float mDamageBase;

		/// <summary>
		/// ターゲットの得点
		/// </summary>
		private float mScore;

		/// <summary>
		/// ターゲットの植物ID
		/// </summary>
		private int mPlantId;

		/// <summary>
		/// 植物IDのパラメータ配列内のインデックス
		/// </summary>
		private int mPlantArrayIndex;

		/// <summary>
		/// ターゲットのモデル
		/// </summary>
		private Jalsato.Ville.LwfBase mLwf;

		/// <summary>
		/// 好きエフェクト
		/// </summary>
		private LwfMiniGameObject mFavoriteEffect;

		/// <summary>
		/// 植物の背景
		/// </summary>
		private LwfMiniGameObject mBg;

		/// <summary>
		/// 植物を抜いたときのモデル
		/// </summary>
		private LwfMiniGameObject mPlantAction;

		/// <summary>
		/// 現在ターゲットを抜いているアニマルのリスト
		/// </summary>
		private List<HarvestAnimal> mAnimals;

		/// <summary>
		/// ターゲットを抜いて、次にターゲットが出現するまでの時間計測
		/// </summary>
		private DateTime mStartTimeOfWaiting;

		/// <summary>
		/// ターゲットが抜かれるまで待つ時間計測
		/// </summary>
		private DateTime mStartTimeOfIdle;

		/// <summary>
		/// ターゲットが抜けているか
		/// </summary>
		private bool mIsPulledOut;

		/// <summary>
		/// このターゲットがジェムかどうか
		/// </summary>
		private bool mIsGem;

		/// <summary>
		/// ジェムクリアかどうか
		/// </summary>
		private bool mIsGemClear;

		/// <summary>
		/// メガかどうか
		/// </summary>
		private bool mIsMegaPlant;

		/// <summary>
		/// 依頼植物かどうか
		/// </summary>
		private bool mIsRequestPlant;

		/// <summary>
		/// 植物を抜いたアクションが終わったかどうか
		/// </summary>
		private bool mIsFinishPullOutAction;

		/// <summary>
		/// 植物を抜いたときのポップアップアニメーション
		/// </summary>
		private TweenLWF.Tween mPullingAnimation;

		/// <summary>
		/// 状態遷移を管理するステートマシン
		/// </summary>
		private Jalsato.Ville.StateMachine mStateMachine;


		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="position">生成位置</param>
		public HarvestTarget( UnityEngine.Vector2 position )
		{
			// mPosition has to be set before createBg and createModel, because their load
			// callbacks place the models from it.
			mPosition = position;
			mAnimals = new List<HarvestAnimal>();

			// The first model is always a plant; gems appear only on later growth through
			// StateGrowing.
			createBg();
			createModel();

			// The machine starts in StateStart, which only stamps the idle time and hands the
			// plant just created to StateIdle.
			initState();
		}
		
		/// <summary>
		/// 静的情報を初期化する
		/// </summary>
		/// <param name="gemAction">ジェム発動時に呼び出すデリゲート</param>
		/// <param name="comboAction">コンボ数が変更されたときに呼び出すデリゲート</param>
		/// <param name="pullOutAction">植物が抜けたときに呼び出すデリゲート</param>
		/// <param name="miniGameRoot">ミニゲームのルートオブジェクト</param>
		public static void Init( Action gemAction, Action<int, bool> comboAction, Action pullOutAction, UnityEngine.GameObject miniGameRoot )
		{
			// Any of these delegates may be null; every call site checks before invoking.
			// MiniGameRoot is used without a check in the load callbacks.
			GemAction = gemAction;
			ComboAction = comboAction;
			PullOutAction = pullOutAction;
			MiniGameRoot = miniGameRoot;

			// ジェム取得時刻を初期化
			UsingGemTime = ( new TimeModule() ).GetCurrentTime();
		}

		/// <summary>
		/// パラメータを更新する
		/// </summary>
		/// <param name="commonParameters">共通パラメータ</param>
		/// <param name="targetParameters">イベント固有パラメータ</param>
		public static void UpdateParameters( CommonParameters commonParameters, StageParameters targetParameters )
		{
			// These stay until the next call and are shared by all targets, so a change affects
			// the next plant each target grows.
			mCommonParameters = commonParameters;
			mStageParameters = targetParameters;

			// GradeScores needs at least one entry; an empty array makes the index -1 and throws.
			int gradeCount = mStageParameters.GradeScores.Length;
			ScoreMax = mStageParameters.GradeScores[gradeCount - 1];
		}

		/// <summary>
		/// ミニゲーム結果を初期化する
		/// </summary>
		public static void ResetStage()
		{
			// Score, Grade and UsingGemTime are left unchanged here.
			ComboPlantId = 0;
			ComboCount = 0;
			ComboCountMax = 0;

			IsStopComboTimer = false;
			GemDisplayed = false;
		}

		/// <summary>
		/// コンボ数更新
		/// </summary>
		public static void UpdateCombo()
		{
			// 経過時間計算
			System.TimeSpan elapsed = ElapsedTimeFromCombo();

			// コンボ成立のチェック
			if( ComboCount > 0 && elapsed.TotalMilliseconds > mCommonParameters.ComboDurationTime ) {
				// A single pull is not a chain, so the flag sent to ComboAction is true only when
				// a combo of two or more expired.
				bool isEnableScoreRate = false;
				if( ComboCount > 1 ) {
					isEnableScoreRate = true;
				}

				// The values are cleared before ComboAction runs, so the callback receives a count
				// of 0.
				ComboPlantId = 0;
				ComboCount = 0;

				if( ComboAction != null ) {
					ComboAction( ComboCount, isEnableScoreRate );
				}
			}
		}

		/// <summary>
		/// 使用ジェムクリア
		/// </summary>
		public static void GemClear()
		{
			// Restarts the gem interval, so the next gem roll waits GemAppearanceInterval again.
			UsingGemTime = ( new TimeModule() ).GetCurrentTime();
		}

		/// <summary>
		/// ターゲット更新
		/// </summary>
		public void Update()
		{
			// 好きポップアニメーション
			updateFavoriteEffect();

			// ターゲットのステート管理
			execState();
		}

		/// <summary>
		/// このターゲットを抜いているアニマルを追加する
		/// </summary>
		/// <param name="animal">アニマル</param>
		public void AddPullingAnimal( HarvestAnimal animal )
		{
			// There is no duplicate check; an animal added twice has its power counted twice in
			// StateIsPulled.
			mAnimals.Add( animal );
		}

		/// <summary>
		/// このターゲットを抜いているアニマルを削除する
		/// </summary>
		/// <param name="animal">アニマル</param>
		public void RemovePullingAnimal( HarvestAnimal animal )
		{
			// The animal's power is banked before removal, so damage it already dealt persists;
			// StateIsPulled rebuilds mDamage from this base each frame.
			mDamageBase += animal.Power();

			mAnimals.Remove( animal );
		}

		/// <summary>
		/// ターゲットの体力を取得する
		/// </summary>
		/// <returns></returns>
		public float Stamina()
		{
			return mStamina;
		}

		/// <summary>
		/// このターゲットを抜いているアニマルのダメージ合計を取得する
		/// </summary>
		/// <returns></returns>
		public float Damage()
		{
			return mDamage;
		}

		/// <summary>
		/// 体力に対するダメージの比を取得する
		/// </summary>
		/// <returns></returns>
		public float DamageRate()
		{
			// Stays between 0 and 1 while stamina is positive, because StateIsPulled caps mDamage
			// at mStamina.
			return mDamage / mStamina;
		}

		/// <summary>
		/// 座標を取得する
		/// </summary>
		/// <returns></returns>
		public UnityEngine.Vector2 Position()
		{
			return mPosition;
		}

		/// <summary>
		/// オブジェクトを取得する
		/// </summary>
		/// <returns></returns>
		public UnityEngine.GameObject Object()
		{
			// オブジェクト未生成
			if( mLwf == null ) {
				// Also reached after deleteModel, while the spot is empty and waiting to grow.
				return null;
			}

			// ターゲットのルート
			return mLwf.transform.gameObject;
		}


		/// <summary>
		/// このターゲットを抜いている精霊のリストを取得する
		/// </summary>
		/// <returns></returns>
		public List<HarvestAnimal> PullingAnimals()
		{
			// Returns the live list, so changes made by the caller alter this target's pulling
			// state.
			return mAnimals;
		}

		/// <summary>
		/// ターゲットが抜けているかどうか
		/// </summary>
		/// <returns>ターゲットが抜けているならtrue</returns>
		public bool IsPulledOut()
		{
			return mIsPulledOut;
		}

		/// <summary>
		/// ターゲットがジェムクリアかどうか
		/// </summary>
		/// <returns></returns>
		public bool IsGemClear()
		{
			return mIsGemClear;
		}

		/// <summary>
		/// ターゲットを破棄する
		/// </summary>
		public void Destroy()
		{
			// 植物削除
			deleteModel();

			// 背景削除
			deleteBg();
		}

		/// <summary>
		/// ターゲットIDを取得
		/// </summary>
		public int PlantId()
		{
			return mPlantId;
		}

		/// <summary>
		/// 抜去ダメージベースに加算
		/// </summary>
		/// <param name="damage"></param>
		public void AddDamageBase( float damage )
		{
			mDamageBase += damage;
		}

		/// <summary>
		/// ジェムクリアをセットする
		/// </summary>
		public void SetGemClear()
		{
			mIsGemClear = true;
		}

		/// <summary>
		/// ターゲットのアクションを停止する
		/// </summary>
		public void StopAction()
		{
			// The pull effect is stopped only while the plant is still in the ground, so a running
			// pull-out animation is left alone.
			if( mPlantAction != null && mPlantAction.lwf != null && mPlantAction.lwf["Effect"] != null && mIsPulledOut == false ) {
				mPlantAction.lwf["Effect"].GotoLabel( "STOP" );
			}
		}

		/// <summary>
		/// ランダムで出てくる植物IDを取得する
		/// </summary>
		/// <returns>植物ID</returns>
		private int getRandomPlantId()
		{
			// NormalOdds must be at least as long as PlantIds, and at least one weight must be
			// positive, or the draw below indexes an empty list.
			int plantCount = mStageParameters.PlantIds.Length;
			List<int> randomIdList = new List<int>();

			for( int cnt = 0; cnt < plantCount; cnt++ ) {
				int normalOdd = mStageParameters.NormalOdds[cnt];
				int plantId = mStageParameters.PlantIds[cnt];

				for( int normalCnt = 0; normalCnt < normalOdd; normalCnt++ ) {
					randomIdList.Add( plantId );
				}
			}

			// Ids [10, 20] with weights [3, 1] build [10, 10, 10, 20]; an index from 0 to 3 picks
			// id 10 three times in four.
			int randomValue = UnityEngine.Random.Range( 0, randomIdList.Count );
			return randomIdList[randomValue];
		}

		/// <summary>
		/// スコアを更新する
		/// </summary>
		/// <param name="isAnimalFavoritePlant">アニマルの好物かどうか</param>
		private void updateScore( bool isAnimalFavoritePlant = false )
		{
			// Score only accumulates here, on a plant pull; ResetStage does not clear it.
			Score += acquireScore( isAnimalFavoritePlant );

			// 次の得点を取得
			for( int gradeCnt = 0; gradeCnt < mStageParameters.GradeScores.Length; gradeCnt++ ) {
				// Stops at the first threshold not reached: thresholds 100, 300 and 600 with Score
				// 350 give Grade 2.
				if( Score >= mStageParameters.GradeScores[gradeCnt] ) {
					Grade = gradeCnt + 1;
				} else {
					break;
				}
			}
		}

		/// <summary>
		/// スコア値を取得する
		/// </summary>
		/// <param name="isAnimalFavoritePlant">アニマルの好物かどうか</param>
		/// <returns>得点</returns>
		private int acquireScore( bool isAnimalFavoritePlant = false )
		{
			// 獲得点数計算
			float smallScore = mScore;
			// With score 60, favorite rate 1.5, combo 2 and combo rate 0.1: 60 becomes 90, then 90
			// + 9 = 99.
			if( isAnimalFavoritePlant ) {
				smallScore *= mCommonParameters.FavoritePlantScoreRate;
			}

			// コンボ加算
			if( ComboCount > 1 ) {
				smallScore += smallScore * ( ComboCount - 1 ) * mCommonParameters.ComboScoreRate;
			}

			// The cast truncates, so 37.9 points become 37.
			return (int)smallScore;
		}

		/// <summary>
		/// モデルを生成する
		/// </summary>
		private void createModel()
		{
			// ターゲットID
			mPlantId = getRandomPlantId();
			// IndexOf returns the first match, so a duplicated id uses the first entry's
			// parameters.
			mPlantArrayIndex = Array.IndexOf( mStageParameters.PlantIds, mPlantId );

			// ターゲットが大きくなった場合
			float megaOdd = mStageParameters.MegaOdds[mPlantArrayIndex];
			// Random.Range with float arguments can return both ends, so an odds value of 1 always
			// gives a mega plant.
			if( UnityEngine.Random.Range( 0.0f, 1.0f ) > megaOdd ) {
				mIsMegaPlant = false;
			} else {
				mIsMegaPlant = true;
			}

			// Used both to shrink the collider and to enlarge mPlantAction below.
			float bigScale = mIsMegaPlant ? BIG_PLANT_SCALE_RATE : 1.0f;

			// Only the first configured plant counts as the request plant.
			if( mPlantArrayIndex == 0 ) {
				mIsRequestPlant = true;
			} else {
				mIsRequestPlant = false;
			}

			// サイズと初期体力
			mStamina = mStageParameters.PlantStaminas[mPlantArrayIndex];

			// メガで体力ちょっと増加
			if( mIsMegaPlant ) {
				// For example, stamina 10 with rate 1.5 gives 15.
				mStamina *= mCommonParameters.MegaPlantStaminaRate;
			}

			// 得点設定
			mScore = mStageParameters.PlantAquireScores[mPlantArrayIndex];

			// Megaでちょっと増加
			if( mIsMegaPlant ) {
				// Mega and request rates compound: base 100, mega 2 and request 1.5 give 300.
				mScore *= mCommonParameters.MegaPlantScoreRate;
			}

			// 依頼植物の場合
			if( mIsRequestPlant ) {
				mScore *= mStageParameters.RequestPlantScoreRate;
			}

			// 植物
			string plantIdWithRank = string.Format( "{0}_{1}", mPlantId, 3 );

			// The asset key is the plant id followed by "_3", and the GameObject name is built
			// from the same key.
			LwfPlant plant = new UnityEngine.GameObject( "target_plant_" + plantIdWithRank ).AddComponent<LwfPlant>();
			plant.Init( plantIdWithRank, null, null, null );
			mLwf = plant;
			// The setup below runs only once loading completes; mFavoriteEffect stays null until
			// then, and updateFavoriteEffect checks for that.
			mLwf.AddLoadCallback(
				( global::LWFObject o ) => {
					mLwf.transform.parent = MiniGameRoot.transform;

					// コライダーサイズ設定
					UnityEngine.BoxCollider collider = mLwf.transform.gameObject.GetComponent<UnityEngine.BoxCollider>();
					// For a mega plant each side is 0.5 / 1.6 = 0.3125; a normal plant keeps 0.5.
					collider.size = new UnityEngine.Vector3( PLANT_TAP_SIZE / bigScale, PLANT_TAP_SIZE / bigScale, 0.0f );

					//植物が最小にスケールされているので、最大スケールに設定します
					mLwf.lwf.property.ScaleTo( 1.0f, 1.0f );

					// 好きポップ
					mFavoriteEffect = new UnityEngine.GameObject( "effect" ).AddComponent<LwfMiniGameObject>();
					mFavoriteEffect.Init( "effect/effect_twinkle" );
					mFavoriteEffect.AddLoadCallback(
						( o2 ) => {
							// Depth follows screen height: the effect sits at y + 0.1, between the
							// plant at y and the background at y + 1.
							mFavoriteEffect.transform.position = new UnityEngine.Vector3( mPosition.x, mPosition.y, mPosition.y + 0.1f );
							mFavoriteEffect.transform.parent = mLwf.transform;
							// Kept hidden until updateFavoriteEffect finds that the leading
							// waiting animal likes this plant.
							mFavoriteEffect.gameObject.SetActive( false );
						}
					);
				}
			);

			// 登場&引き抜き時のモデル
			mPlantAction = new UnityEngine.GameObject( "plant_action" ).AddComponent<LwfMiniGameObject>();
			mPlantAction.Init( "effect/effect_plant" );
			mPlantAction.AddLoadCallback(
				( global::LWFObject obj ) => {
					// The z value equals y, the same depth rule used for the gem and the gain
					// effect.
					mPlantAction.transform.position = new UnityEngine.Vector3( mPosition.x, mPosition.y, mPosition.y );
					mPlantAction.transform.parent = MiniGameRoot.transform;
					// Only this action object takes the mega scale; the plant collider is sized
					// against it.
					mPlantAction.transform.localScale = new UnityEngine.Vector3( bigScale, bigScale, 1 );

					// Each time the Effect movie loads, it jumps to APPEAR, the growing animation.
					mPlantAction.lwf.SetMovieEventHandler(
						"Effect", ( LWF.Movie movie ) => {
							movie.GotoLabel( "APPEAR" );
						}
					);
				}
			);
			// Attaches the plant model into the Plant slot of the action effect, so both play as
			// one.
			mPlantAction.AttachLWF( "Plant", mLwf, "plant_action" );

			// フラグ系初期化
			mIsPulledOut = false;
			mDamage = 0.0f;
			mDamageBase = 0.0f;

			// ジェム系
			mIsGem = false;
			mIsGemClear = false;
		}

		/// <summary>
		/// ジェムモデルを生成する
		/// </summary>
		private void createGem()
		{
			// A gem creates no mPlantAction; deleteModel has already nulled it, so StateIdle skips
			// the PULLED animation for gems.
			LwfMiniGameObject gem = new UnityEngine.GameObject( "target_gem" ).AddComponent<LwfMiniGameObject>();
			gem.Init( "gem/gem" );
			mLwf = gem;
			mLwf.AddLoadCallback(
				( global::LWFObject o ) => {
					mLwf.transform.position = new UnityEngine.Vector3( mPosition.x, mPosition.y, mPosition.y );
					mLwf.transform.parent = MiniGameRoot.transform;

					// コライダーサイズ設定
					UnityEngine.BoxCollider collider = mLwf.transform.gameObject.GetComponent<UnityEngine.BoxCollider>();
					// Gems are not scaled, so their tap size is used as is.
					collider.size = new UnityEngine.Vector3( GEM_TAP_SIZE, GEM_TAP_SIZE, 0.0f );
				}
			);

			// フラグ系初期化
			mIsPulledOut = false;
			mDamage = 0.0f;
			mDamageBase = 0.0f;

			// ジェム系
			mIsGem = true;
			// mScore and stamina keep their previous values, and the gem branch of StateIsPulled
			// scores nothing.
			mIsGemClear = false;
		}

		/// <summary>
		/// 背景モデルを生成する
		/// </summary>
		private void createBg()
		{
			string assetAndBossId;
			// The island id is used when it is non-zero; otherwise the event asset id names the
			// background.
			MasterMinigameModel masterData = MasterMinigameModel.Get( MinigameModel.Get( true ).MinigameMasterId );
			if( masterData.IslandMasterId != 0 ) {
				assetAndBossId = "island_" + masterData.IslandMasterId;
			} else {
				MasterMinigameEventModel eventMinigameData = MasterMinigameEventModel.Get( masterData.TypeAttr );
				assetAndBossId = "asset_" + eventMinigameData.AssetId;
			}

			mBg = new UnityEngine.GameObject( "bg" ).AddComponent<LwfMiniGameObject>();
			// The same key appears twice, as the folder and as the suffix of the asset name.
			mBg.Init( "bg/" + assetAndBossId + "/minigame_bg_plant_" + assetAndBossId );
			mBg.AddLoadCallback(
				( global::LWFObject o ) => {
					// BG_PLANT_Z_OFFSET puts the background one unit deeper than a plant at the
					// same y.
					mBg.transform.position = new UnityEngine.Vector3( mPosition.x, mPosition.y, mPosition.y + BG_PLANT_Z_OFFSET );
					mBg.transform.parent = MiniGameRoot.transform;
				}
			);
		}

		/// <summary>
		/// モデルを削除する
		/// </summary>
		private void deleteModel()
		{
			// When an action object exists, only it is destroyed; the else branch covers gems,
			// which never create one.
			if( mPlantAction != null && mPlantAction.transform.gameObject != null ) {
				UnityEngine.Object.Destroy( mPlantAction.transform.gameObject );
			} else if( mLwf != null && mLwf.transform.gameObject != null ) {
				UnityEngine.Object.Destroy( mLwf.transform.gameObject );
			}

			// Object() returns null from here until a new model is created.
			mLwf = null;
			mPlantAction = null;

			// フラグ系の初期化
			mDamage = 0;
			mDamageBase = 0;
			// Attached animals are dropped without banking their power, because the damage base is
			// cleared as well.
			mAnimals.Clear();
		}

		/// <summary>
		/// 背景モデルを削除する
		/// </summary>
		private void deleteBg()
		{
			if( mBg != null && mBg.transform.gameObject != null ) {
				UnityEngine.Object.Destroy( mBg.transform.gameObject );
			}

			mBg = null;
		}

		/// <summary>
		/// 好きアニメーション更新
		/// </summary>
		private void updateFavoriteEffect()
		{
			// Only the first waiting animal decides whether the favorite sparkle shows on each
			// target.
			if( HarvestAnimal.WaitingList.Count == 0 ) {
				return;
			}

			HarvestAnimal animal = HarvestAnimal.WaitingList[0];
			if( animal != null && mLwf != null && mFavoriteEffect != null ) {
				// The sparkle shows only while that animal is ready or heading to a target, and
				// only if it likes this plant.
				if( animal.IsReady() || animal.IsMovingToTarget() ) {
					if( Array.IndexOf( animal.FavoritePlants(), mPlantId ) >= 0 ) {
						mFavoriteEffect.gameObject.SetActive( true );
					} else {
						mFavoriteEffect.gameObject.SetActive( false );
					}
				} else {
					mFavoriteEffect.gameObject.SetActive( false );
				}
			}
		}

		/// <summary>
		/// ターゲットを抜く処理
		/// </summary>
		/// <param name="isFavoritePlant">アニマルの好きな植物か</param>
		private void pullOut( bool isFavoritePlant = false )
		{
			// Scoring uses the combo count StateIsPulled has just updated.
			updateScore( isFavoritePlant );

			mDamage = 0.0f;
			mDamageBase = 0.0f;

			mIsPulledOut = true;
			mIsFinishPullOutAction = false;

			// Without an Effect movie the animation counts as finished at once, so
			// StatePullOutAction does not wait.
			if( mPlantAction != null && mPlantAction.lwf != null && mPlantAction.lwf["Effect"] != null ) {
				mPlantAction.lwf["Effect"].GotoLabel( "COME_OUT" );
				mPlantAction.lwf.SetEventHandler(
					"ComeOutEnd", ( LWF.Movie movie, LWF.Button button ) => {
						// The ComeOutEnd event from the animation is what lets StatePullOutAction
						// remove the model.
						mIsFinishPullOutAction = true;
					}
				);
			} else {
				mIsFinishPullOutAction = true;
			}

			// This gain effect removes itself on its Done event, independent of the target's own
			// lifetime.
			LwfMiniGameObject effect = new UnityEngine.GameObject( "effect_pullout" ).AddComponent<LwfMiniGameObject>();
			effect.Init( "effect/effect_gain" );
			effect.AddLoadCallback(
				( global::LWFObject obj ) => {
					effect.transform.position = new UnityEngine.Vector3( mPosition.x, mPosition.y, mPosition.y );
					effect.transform.parent = MiniGameRoot.transform;

					effect.lwf.SetEventHandler(
						"Done", ( LWF.Movie movie, LWF.Button button ) => {
							UnityEngine.Object.Destroy( effect.transform.gameObject );
						}
					);
				}
			);
		}

		/// <summary>
		/// ジェム取得からの経過時間
		/// </summary>
		/// <returns></returns>
		private static System.TimeSpan ElapsedTimeOfUsingGem()
		{
			// Compared with GemAppearanceInterval in milliseconds.
			return new TimeModule().GetCurrentTime() - UsingGemTime;
		}

		/// <summary>
		/// コンボ更新からの経過時間
		/// </summary>
		public static System.TimeSpan ElapsedTimeFromCombo()
		{
			// While the timer is stopped this returns zero, so UpdateCombo never expires the
			// combo.
			if( IsStopComboTimer ) {
				return new System.TimeSpan();
			}

			return ( new TimeModule().GetCurrentTime() - ComboCountUpTime );
		}

		/// <summary>
		/// ターゲットが抜き取られるまでの時間
		/// </summary>
		/// <returns></returns>
		private System.TimeSpan ElapsedTimeOfIdle()
		{
			// Restarted on each growth and whenever pulling stops, so the display time counts from
			// the last idle start.
			return ( new TimeModule().GetCurrentTime() - mStartTimeOfIdle );
		}

		/// <summary>
		/// 抜けてから次のターゲットが出てくるまでの時間
		/// </summary>
		/// <returns></returns>
		private System.TimeSpan ElapsedTimeOfWaiting()
		{
			// Stamped when a model is removed, then compared in StateWaitingNewTarget.
			return ( new TimeModule().GetCurrentTime() - mStartTimeOfWaiting );
		}

		/// <summary>
		/// ステートを初期化する
		/// </summary>
		private void initState()
		{
			// Exec runs the current state method once per Update call; SwitchTo picks the state
			// for later calls.
			mStateMachine = new Jalsato.Ville.StateMachine( "HarvestTarget" );
			mStateMachine.Spawn( StateStart );
		}

		/// <summary>
		/// ステートを実行する
		/// </summary>
		private void execState()
		{
			// One state step per frame, after the favorite effect update.
			mStateMachine.Exec();
		}


		/// <summary>
		/// [State]消えるアクション
		/// </summary>
		private void StateDisappearAction()
		{
			// オブジェクト破棄
			deleteModel();

			// A plant that times out leaves the same empty wait as a pulled one, but adds no score
			// or combo.
			mStartTimeOfWaiting = ( new TimeModule() ).GetCurrentTime();
			mStateMachine.SwitchTo( StateWaitingNewTarget );
		}

		/// <summary>
		/// [State]成長する
		/// </summary>
		private void StateGrowing()
		{
			// ジェムクリア
			if( mIsGemClear ) {
				// A gem-cleared spot always regrows as a plant, and createModel clears the
				// gem-clear flag.
				createModel();
			} else {
				// ジェム未表示で出現間隔を過ぎていれば、確率でジェムを出す
				if( GemDisplayed == false &&
					ElapsedTimeOfUsingGem().TotalMilliseconds > mCommonParameters.GemAppearanceInterval &&
					UnityEngine.Random.Range( 0.0f, 1.0f ) < mStageParameters.GemAppearanceRate ) {
					// GemDisplayed is static, so other targets skip gems until this one finishes
					// in StatePullOutAction or ResetStage runs.
					GemDisplayed = true;
					createGem();
				} else {
					createModel();
				}
			}

			// Starts the display timer that StateIdle compares with PlantDisplayTimes.
			mStartTimeOfIdle = ( new TimeModule() ).GetCurrentTime();
			mStateMachine.SwitchTo( StateIdle );
		}

		/// <summary>
		/// [State]アイドル
		/// </summary>
		private void StateIdle()
		{
			// ジェム取得
			if( mIsGemClear ) {
				// A gem clear forces a pull-out with no favorite bonus and no combo change, though
				// pullOut still adds this plant's score.
				pullOut();
				mStateMachine.SwitchTo( StatePullOutAction );
			} else {
				// アニマルが抜き取ろうとしているか確認
				if( mAnimals.Count > 0 ) {
					if( mIsGem == false ) {
						// Plants switch to the PULLED animation; gems have no action object.
						mPlantAction.lwf["Effect"].GotoLabel( "PULLED" );
					}
					mStateMachine.SwitchTo( StateIsPulled );
					return;
				}

				// ターゲットが消えるまでの時間過ぎているか確認
				if( mIsGem == false ) {
					System.TimeSpan idledTime = ElapsedTimeOfIdle();
					int displayTime = mStageParameters.PlantDisplayTimes[mPlantArrayIndex];
					// Gems skip this check, so they stay until pulled.
					if( displayTime > 0 && idledTime.TotalMilliseconds > displayTime ) {
						mStateMachine.SwitchTo( StateDisappearAction );
					}
				}
			}
		}

		/// <summary>
		/// [State]抜きとろうとしている最中
		/// </summary>
		private void StateIsPulled()
		{
			// クリアジェム取得
			if( mIsGem ) {
				// A gem pull adds no score and no combo; it stops the combo timer so the current
				// combo is frozen until the next plant pull.
				if( GemAction != null ) {
					GemAction();
				}

				mIsPulledOut = true;
				mIsFinishPullOutAction = false;

				// 爆発アクション
				if( mLwf != null && mLwf.lwf != null && mLwf.lwf["Bomb"] != null ) {
					// Without a Bomb movie the gem finishes at once.
					mLwf.lwf["Bomb"].GotoLabel( "BOMB" );
					mLwf.lwf.SetEventHandler(
						"Done", ( LWF.Movie movie, LWF.Button button ) => {
							mIsFinishPullOutAction = true;
						}
					);
				} else {
					mIsFinishPullOutAction = true;
				}

				IsStopComboTimer = true;
				mStateMachine.SwitchTo( StatePullOutAction );
			} else {
				// どのアニマルもターゲットを抜こうとしていない
				if( mAnimals.Count == 0 ) {
					// When every animal has let go, the pull animation stops and the idle timer
					// restarts, so the display time counts again from now.
					if( mPlantAction.lwf["Effect"] != null ) {
						mPlantAction.lwf["Effect"].GotoLabel( "STOP" );
					}

					mStartTimeOfIdle = ( new TimeModule() ).GetCurrentTime();
					mStateMachine.SwitchTo( StateIdle );
				} else {
					bool isLastPullingAnimal = false;
					bool isFavoritePlant = false;
					bool isOnOherPlant = false;

					// Damage is rebuilt each frame from banked power plus the power of the current
					// pullers.
					mDamage = mDamageBase;

					foreach( HarvestAnimal animal in mAnimals ) {
						// 好きな植物かどうか
						if( Array.IndexOf( animal.FavoritePlants(), mPlantId ) >= 0 ) {
							isFavoritePlant = true;
						}

						// 抜きダメージカウント
						mDamage += animal.Power();
						// Capped so that DamageRate never goes above 1.
						if( mDamage > mStamina ) {
							mDamage = mStamina;
						}

						// 引っ張り終了アニメーション系
						if( animal.IsFinishedAnimationForPullout() ) {
							// One finished pull animation from any animal is enough.
							isLastPullingAnimal = true;
						}
					}

					// 植物を抜いた
					if( mAnimals.Count > 0 && isLastPullingAnimal && mDamage >= mStamina || mIsGemClear ) {
						// 初めてのコンボ
						if( ComboCount == 0 ) {
							// The pull condition above groups as (animals and finished and damage
							// >= stamina) || mIsGemClear. Combos chain only on the same id:
							// pulling A, A, B gives counts 1, 2, then 1.
							ComboCount = 1;
							ComboCountUpTime = ( new TimeModule() ).GetCurrentTime();
							ComboPlantId = mPlantId;
						} else if( ComboPlantId == mPlantId ) {
							// 連続成功した
							ComboCount += 1;
							ComboCountUpTime = ( new TimeModule() ).GetCurrentTime();
						} else {
							// 植物を変えて連続記録が止まった
							if( ComboCount > 1 ) {
								// Set only when a real chain of two or more is broken by a
								// different plant.
								isOnOherPlant = true;
							}
							ComboCount = 1;
							ComboCountUpTime = ( new TimeModule() ).GetCurrentTime();
							ComboPlantId = mPlantId;
						}

						// After a gem-triggered clear the timer stays stopped; otherwise a plant
						// pull restarts it.
						if( !mIsGemClear ) {
							IsStopComboTimer = false;
						}

						// 植物を抜いたことをゲームバトル側に通知
						if( PullOutAction != null ) {
							PullOutAction();
						}

						// 連続成功数を通知
						if( ComboAction != null ) {
							// The second argument reports whether a chain was broken by switching
							// plants.
							ComboAction( ComboCount, isOnOherPlant );
						}

						// ComboCountMax survives UpdateCombo and is the value to read when results
						// are settled.
						if( ComboCount > ComboCountMax ) {
							ComboCountMax = ComboCount;
						}

						// Called after the combo update, so acquireScore uses the new count.
						pullOut( isFavoritePlant );
						mStateMachine.SwitchTo( StatePullOutAction );
					}
				}
			}
		}

		/// <summary>
		/// [State]植物抜いた時のモデル挙動
		/// </summary>
		private void StatePullOutAction()
		{
			// 抜いた時のモデル捨てアニメーション終了後
			if( mIsFinishPullOutAction ) {
				// Releases the static gem flag so that targets can roll for a gem again.
				if( mIsGem ) {
					GemDisplayed = false;
				}

				// Also clears mAnimals, so callers must not rely on this target's animal list
				// afterwards.
				deleteModel();
				mStartTimeOfWaiting = ( new TimeModule() ).GetCurrentTime();
				mStateMachine.SwitchTo( StateWaitingNewTarget );
			}
		}

		/// <summary>
		/// [State]開始状態
		/// </summary>
		private void StateStart()
		{
			// The model already exists from the constructor, so no growth step is needed.
			mStartTimeOfIdle = ( new TimeModule() ).GetCurrentTime();
			mStateMachine.SwitchTo( StateIdle );
		}

		/// <summary>
		/// [State]新しいターゲットを待つ
		/// </summary>
		private void StateWaitingNewTarget()
		{
			System.TimeSpan time = ElapsedTimeOfWaiting();
			// The gem-clear flag still belongs to the finished target here, because createModel
			// clears it only on regrowth.
			float intervalTime = mIsGemClear ? mCommonParameters.PlantAppearanceIntervalForGem : mStageParameters.PlantAppearanceInterval;

			// 一定時間経ったら
			if( time.TotalMilliseconds > intervalTime ) {
				// StateGrowing decides between a plant and a gem and then returns to idle.
				mStateMachine.SwitchTo( StateGrowing );
			}
		}
	}
}
