/*
 * Plays the minigame entry effect. UpdateView binds the effect frame, the letter and message
 * texts, and the animal and plant thumbnails to PresentationPopupEffectMinigameEnterModel.
 * OnPostLoad initialises the module and starts the BGM, then attachLwf builds a background LWF
 * chosen by the current minigame's master data, with a running animal nested in it. The
 * background's RunStart and RunEnd events switch the animal between RUN and STAND, and FinishEvent
 * writes "MESSAGE" to the model's Effect and saves it. The fields activeAnimal and mBgObject are
 * shared between attachLwf and these callbacks.
 */
using UnityEngine;

using Jalsato.Ville;
using Jalsato.Service.Eden;

/// <summary>
/// ミニゲーム開始演出画面LWF
/// </summary>
public class LwfPopupEffectMinigameEnter : LwfIntegration
{
	/// <summary>
	/// 表示物更新
	/// </summary>
	public override void UpdateView()
	{
		base.UpdateView();

		SetTextMovieData<PresentationPopupEffectMinigameEnterModel> setTextMovieData = new SetTextMovieData<PresentationPopupEffectMinigameEnterModel>(this, PresentationPopupEffectMinigameEnterModel.Get);
		setTextMovieData.SetFrame( "PopupEffectMinigameEnter_Effect_Frame", "Effect" ); // 表示物のフレーム移動
		setTextMovieData.SetText( "PopupEffectMinigameEnter_Letter1_Text", "Letter1", "PopupEffectMinigameEnter_Letter1" ); // 表示物の手紙メッセージ
		setTextMovieData.SetText( "PopupEffectMinigameEnter_Letter2_Text", "Letter2", "PopupEffectMinigameEnter_Letter2" ); // 表示物の手紙メッセージ
		setTextMovieData.SetText( "PopupEffectMinigameEnter_LetterSubject_Text", "LetterSubject", "PopupEffectMinigameEnter_LetterSubject" ); // 表示物の手紙タイトル
		setTextMovieData.SetText( "PopupEffectMinigameEnter_Message_Text", "Message", "PopupEffectMinigameEnter_Message" ); // 表示物の結果メッセージ
		setTextMovieData.SetUIAnimal( "PopupEffectMinigameEnter_ThumbnailAnimal_Animal", "ThumbnailAnimal" ); // 表示物 動物
		setTextMovieData.SetUIPlant( "PopupEffectMinigameEnter_ThumbnailPlant_Plant", "ThumbnailPlant" ); // 表示物 植物
	}

	/// <summary>
	/// 使用しているModelの取得
	/// </summary>
	/// <returns>表示データModel</returns>
	public override System.Type[] GetUsePresentationModels()
	{
		return new System.Type[]
		{
			typeof(PresentationPopupEffectMinigameEnterModel)
		};
	}

    /// <summary>
    /// LWF読み込み後の処理
    /// </summary>
    /// <param name='obj'>objのデータ</param>
    public override void OnPostLoad(object obj)
    {
        base.OnPostLoad(obj);

        new PresentationPopupEffectMinigameEnterModule().Init(obj);
        
        // The opening BGM starts before the background LWF is requested.
        SoundEngine.GetInstance().PlayBGM("BGM.Opening3", true);
        
        attachLwf();
    }
    
    /// <summary>
    /// LWF追加
    /// </summary>
    private void attachLwf()
    {
        // A nonzero IslandMasterId selects "island_" + id, so 5 gives
        // effect/minigameui_effect_island_5. Otherwise the event master looked up by TypeAttr
        // supplies "asset_" + AssetId.
        MasterMinigameModel masterMinigameModel = MasterMinigameModel.Get(MinigameModel.Get().MinigameMasterId);
        string attachedMovieName;
        if (masterMinigameModel.IslandMasterId != 0)
        {
            attachedMovieName = "island_" + masterMinigameModel.IslandMasterId;
        }
        else
        {
            MasterMinigameEventModel masterMinigameEventModel = MasterMinigameEventModel.Get(masterMinigameModel.TypeAttr);
            attachedMovieName = "asset_" + masterMinigameEventModel.AssetId;
        }
        int animalMasterId = masterMinigameModel.AnimalMasterId;
        // Animal asset keys use the "_3" suffix, so master id 1203 gives "1203_3".
        string animalAssetName = animalMasterId.ToString() + "_3";

        mBgObject = new GameObject("bg").AddComponent<LwfMiniGameUiObject>();
        mBgObject.Init("effect/minigameui_effect_" + attachedMovieName , this, "EffectBg", "EnterBg", 0f, true);
        mBgObject.UseDrawMeshRenderer();
        // The animal and all event handlers are set up inside this load callback, and the animal
        // is attached to the loaded background object passed in.
        mBgObject.AddLoadCallback (
                delegate(LWFObject lwfBgObject) {
                    string attachedLwfMovieName = "active_animal";
                    activeAnimal = new GameObject(attachedLwfMovieName).AddComponent<LwfAnimal>();
                    activeAnimal.Init(animalAssetName, lwfBgObject, "Animal", attachedLwfMovieName, 0f, true);
                    activeAnimal.UseDrawMeshRenderer();
                    activeAnimal.AddLoadCallback(delegate(LWFObject lwfObject) {
                        // When the animal's Animal movie becomes available it starts running, and
                        // big animals are also moved by a fixed Y offset.
                        activeAnimal.lwf.SetMovieEventHandler("Animal", delegate(LWF.Movie movie) {
                            movie.GotoAndPlay("RUN");
                            MasterAnimalModel masterAnimalModel = MasterAnimalModel.Get(animalMasterId);
                            if(masterAnimalModel.IsBig())
                            {
                                activeAnimal.transform.localPosition = new Vector3(0,EdenConstants.LWF_TO_MINIGAME_SCREEN_ADHOC_ANIMAL_OFFSET_Y,0);
                            }
                        });
                    });
                    mBgObject.lwf.SetEventHandler( "RunEnd", delegate( LWF.Movie movie, LWF.Button button){
                        // These checks make the handler do nothing while the animal LWF, its root
                        // movie or its Animal movie is still null; RunStart below repeats them.
                        if (activeAnimal.lwf != null && activeAnimal.lwf.rootMovie != null && activeAnimal.lwf.rootMovie["Animal"] != null)
                        {
                            activeAnimal.lwf.rootMovie["Animal"].GotoAndPlay("STAND");
                        }
                    });
                    mBgObject.lwf.SetEventHandler( "RunStart", delegate( LWF.Movie movie, LWF.Button button){
                        if (activeAnimal.lwf != null && activeAnimal.lwf.rootMovie != null && activeAnimal.lwf.rootMovie["Animal"] != null)
                        {
                            activeAnimal.lwf.rootMovie["Animal"].GotoAndPlay("RUN");
                        }
                    });
                    mBgObject.lwf.SetEventHandler( "FinishEvent", delegate( LWF.Movie movie, LWF.Button AddButtonEventHandler ) {
                        PresentationPopupEffectMinigameEnterModel presentationPopupEffectMinigameEnterModel = PresentationPopupEffectMinigameEnterModel.Get();
                        // Effect is the key that UpdateView binds to
                        // PopupEffectMinigameEnter_Effect_Frame; Save stores the change on the
                        // model.
                        presentationPopupEffectMinigameEnterModel.Effect = "MESSAGE";
                        presentationPopupEffectMinigameEnterModel.Save();                        
                    });
                }
        );
    }
    
   	/// <summary>
   	/// Created in the background's load callback and read by the RunStart and RunEnd handlers.
   	/// </summary>
   	private LwfAnimal activeAnimal; // アクティブな動物
    
    /// <summary>
    /// The background LWF built by attachLwf; its event handlers are registered once it has loaded.
    /// </summary>
    private LwfMiniGameUiObject mBgObject; // 背景のLWFオブジェクト
}
