/*
 * Runs the breeding evolution popup on an LWF movie. UpdateView binds the box, berry, rarity-star
 * and skip movies to keys of PresentationPopupEffectEvolutionModel. OnPostLoad initialises the
 * presentation module with the load data and then fills the animal thumbnails. The other public
 * methods ignore their argument and read AnimalBreedingModel: entry i of BreedingMasterIds drives
 * movies whose names end in i + 1, and RetryCount picks the entry the messages talk about.
 * JudgeRarity, startRarityStar and stopRarityStar each derive a rarity label from each entry's
 * bred animal and send it to a different set of movies.
 */
using System.Collections.Generic;

using UnityEngine;

using Jalsato.Ville;
using Jalsato.Service.Eden;

/// <summary>
/// 親子演出画面LWF
/// </summary>
public class LwfPopupEffectEvolution : LwfIntegration
{
	/// <summary>
	/// 表示物更新
	/// </summary>
	public override void UpdateView()
	{
		base.UpdateView();

		// Each call below pairs a movie name with a key such as "Box1"; the helper reaches the
		// model through the Get delegate passed here.
		SetTextMovieData<PresentationPopupEffectEvolutionModel> setTextMovieData = new SetTextMovieData<PresentationPopupEffectEvolutionModel>(this, PresentationPopupEffectEvolutionModel.Get);
		setTextMovieData.SetFrame( "PopupEffectEvolution_Box1_Frame", "Box1" );
		setTextMovieData.SetFrame( "PopupEffectEvolution_Box2_Frame", "Box2" );
		setTextMovieData.SetFrame( "PopupEffectEvolution_Box3_Frame", "Box3" );
		setTextMovieData.SetFrame( "PopupEffectEvolution_BoxBody_Frame", "BoxBody" );
		setTextMovieData.SetFrame( "PopupEffectEvolution_BoxLid_Frame", "BoxLid" );
		setTextMovieData.SetFrame( "PopupEffectEvolution_BoxWhite1_Frame", "BoxWhite1" );
		setTextMovieData.SetFrame( "PopupEffectEvolution_BoxWhite2_Frame", "BoxWhite2" );
		setTextMovieData.SetFrame( "PopupEffectEvolution_BoxWhite3_Frame", "BoxWhite3" );
		setTextMovieData.SetFrame( "PopupEffectEvolution_Box_Frame", "Box" );
		setTextMovieData.SetFrame( "PopupEffectEvolution_Effect_Frame", "Effect" );
		setTextMovieData.SetDigitNum( "PopupEffectEvolution_MagicberrySpend_DigitNum", "MagicberrySpend" );
		setTextMovieData.SetDigitNum( "PopupEffectEvolution_MagicberryStock_DigitNum", "MagicberryStock" );
		setTextMovieData.SetFrame( "PopupEffectEvolution_MagicberryWhite_Frame", "MagicberryWhite" );
		setTextMovieData.SetFrame( "PopupEffectEvolution_Magicberry_Frame", "Magicberry" );
		setTextMovieData.SetFrame( "PopupEffectEvolution_RarityStar1_Frame", "RarityStar1" );
		setTextMovieData.SetFrame( "PopupEffectEvolution_RarityStar2_Frame", "RarityStar2" );
		setTextMovieData.SetFrame( "PopupEffectEvolution_RarityStar3_Frame", "RarityStar3" );
		setTextMovieData.SetFrame( "PopupEffectEvolution_SkipButton_Frame", "SkipButton" );
	}

	/// <summary>
	/// 使用しているModelの取得
	/// </summary>
	/// <returns>表示データModel</returns>
	public override System.Type[] GetUsePresentationModels()
	{
		// Only the evolution model is listed, the same one UpdateView reads.
		return new System.Type[]
		{
			typeof(PresentationPopupEffectEvolutionModel)
		};
	}

	/// <summary>
	/// LWF読み込み後の処理
	/// </summary>
	/// <param name='obj'>objのデータ</param>
	public override void OnPostLoad(object obj)
	{
		base.OnPostLoad(obj);

		// The module receives the same obj handed to OnPostLoad. It runs after base.OnPostLoad and
		// before the thumbnails are set.
		new PresentationPopupEffectEvolutionModule().Init(obj);
		initAnimal();
	}
    
    /// <summary>
    /// 動物
    /// </summary>
    private void initAnimal()
    {
        // The base and material animals come from the first breeding entry only, so
        // BreedingMasterIds needs at least one element or the list indexer throws
        // ArgumentOutOfRangeException.
        MasterAnimalBreedingModel masterAnimalBreedingModel = MasterAnimalBreedingModel.Get(AnimalBreedingModel.Get().BreedingMasterIds[0]);
        
        // ベースになる動物
        LwfMovieUtility.SetMovieDelegate( this, "PopupEffectEvolution_Thumbnail1", delegate( LWF.Movie pMovie ) // サムネイル動物
        {
            // The movie name is passed again so SetUIAnimal draws into the same thumbnail given to
            // SetMovieDelegate; the material thumbnail below repeats this with MaterialAnimalId.
            LwfMovieUtility.SetUIAnimal( new UIAnimalData( masterAnimalBreedingModel.BaseAnimalId
                                                         , 3
                                        , true
                                        , true
                                        , 0)
                       , this
                       , "PopupEffectEvolution_Thumbnail1");
        });
        
        // 素材になる動物
        LwfMovieUtility.SetMovieDelegate( this, "PopupEffectEvolution_Thumbnail2", delegate( LWF.Movie pMovie ) // サムネイル動物
        {
            LwfMovieUtility.SetUIAnimal( new UIAnimalData( masterAnimalBreedingModel.MaterialAnimalId
                                                         , 3
                                        , true
                                        , true
                                        , 0)
                       , this
                       , "PopupEffectEvolution_Thumbnail2");
        });
        
        // 新しく生まれる動物
        List<int> masterIds = AnimalBreedingModel.Get().BreedingMasterIds;
        // There is one thumbnail per breeding entry: with three entries, entries 0, 1 and 2 fill
        // ThumbnailNewAnimal1, 2 and 3. Thumbnail movies for positions beyond Count are not
        // touched here.
        for (int i = 0; i < masterIds.Count; i++) {
            // animalId and suffix are declared inside the loop so every delegate captures its own
            // values. Capturing i instead would give all delegates the one shared loop variable,
            // which equals Count once the loop has ended.
            int animalId = MasterAnimalBreedingModel.Get(masterIds[i]).BreedAnimalId;
            string suffix = (i + 1).ToString();
            LwfMovieUtility.SetMovieDelegate( this, "PopupEffectEvolution_ThumbnailNewAnimal"+suffix, delegate( LWF.Movie pMovie ) // サムネイル動物
            {
                LwfMovieUtility.SetUIAnimal( new UIAnimalData( animalId
                                                             , 1
                                            , false
                                            , false
                                            , 0)
                           , this
                           , "PopupEffectEvolution_ThumbnailNewAnimal"+suffix);
            });  
        }       
    }
    
    /// <summary>
    /// スターエフェクト開始
    /// </summary>
    private void startRarityStar()
    {
        // For each entry the bred animal's rarity is appended to "RARITY", so entry 0 with rarity
        // 2 sends RarityStar1_Frame to the label "RARITY2". The label is built before
        // SetMovieDelegate and captured per iteration.
        List<int> masterIds = AnimalBreedingModel.Get().BreedingMasterIds;
        for(int i = 0; i < masterIds.Count; i++)
        {
            string suffix = (i + 1).ToString();
            int animalId = MasterAnimalBreedingModel.Get(masterIds[i]).BreedAnimalId;
            string label = "RARITY" + MasterAnimalModel.Get(animalId).Rarity;
            LwfMovieUtility.SetMovieDelegate(this, "PopupEffectEvolution_RarityStar" + suffix + "_Frame", delegate(LWF.Movie pMovie)
            {
                pMovie.GotoLabel(label);
            });
        }
    }
    
    /// <summary>
    /// スターエフェクト停止
    /// </summary>
    private void stopRarityStar()
    {
        List<int> masterIds = AnimalBreedingModel.Get().BreedingMasterIds;
        for(int i = 0; i < masterIds.Count; i++)
        {
            string suffix = (i + 1).ToString();
            int animalId = MasterAnimalBreedingModel.Get(masterIds[i]).BreedAnimalId;
            // This is the same lookup as startRarityStar with "_END" appended, so rarity 2 gives
            // "RARITY2_END" on the same RarityStar frames.
            string label = "RARITY" + MasterAnimalModel.Get(animalId).Rarity + "_END";
            LwfMovieUtility.SetMovieDelegate(this, "PopupEffectEvolution_RarityStar" + suffix + "_Frame", delegate(LWF.Movie pMovie)
            {
                pMovie.GotoLabel(label);
            });
        }
    }
    
    /// <summary>
    /// SKIPボタンを押した時
    /// </summary>
    /// <param name='obj'>objのデータ</param>
    public void SkipPressEvent(object obj)
    {
        // Skipping first moves every box to its rarity label, then sends the stars to their end
        // labels.
        JudgeRarity(null);
        stopRarityStar();
    }

    /// <summary>
    /// 結果メッセージを見る時
    /// </summary>
    /// <param name='obj'>objのデータ</param>
    public void Accept(object obj)
    {
        // Unlike SkipPressEvent, this only sets the boxes and leaves the star movies as they are.
        JudgeRarity(null);
    }

    /// <summary>
    /// 星を出す
    /// </summary>
    /// <param name='obj'>objのデータ</param>
    public void JudgeRarityStar(object obj)
    {
        // The argument is ignored; the stars are driven entirely from AnimalBreedingModel.
        startRarityStar();
    }

    /// <summary>
    /// 箱を変える
    /// </summary>
    /// <param name='obj'>objのデータ</param>
    public void JudgeRarity(object obj)
    {
        // For each entry, Box{n}_Frame and BoxWhite{n}_Frame both go to the same label. For
        // example, entry 1 with rarity 3 sets Box2_Frame and BoxWhite2_Frame to "RARITY3". The
        // unnumbered BoxBody, BoxLid and Box frames are set only in Message4.
        List<int> masterIds = AnimalBreedingModel.Get().BreedingMasterIds;
        for(int i = 0; i < masterIds.Count; i++)
        {
            string suffix = (i + 1).ToString();
            int animalId = MasterAnimalBreedingModel.Get(masterIds[i]).BreedAnimalId;
            string label = "RARITY" + MasterAnimalModel.Get(animalId).Rarity;
            LwfMovieUtility.SetMovieDelegate(this, "PopupEffectEvolution_Box" + suffix + "_Frame", delegate(LWF.Movie pMovie)
            {
                pMovie.GotoLabel(label);
            });
            LwfMovieUtility.SetMovieDelegate(this, "PopupEffectEvolution_BoxWhite" + suffix + "_Frame", delegate(LWF.Movie pMovie)
            {
                pMovie.GotoLabel(label);
            });
        }       
    }

    /// <summary>
    /// 初期で表示
    /// </summary>
    /// <param name='obj'>objのデータ</param>
    public void Message1(object obj)
    {
        // Shows a fixed master text with no placeholders; Message5 and the MessageFirst methods
        // follow the same pattern with other text keys.
        LwfMovieUtility.SetText(this, "PopupEffectEvolution_MessageText", MasterTextModel.GetMessage("PopupEffectEvolution2_Message1EventText"));
    }

    /// <summary>
    /// 子供が出来たら表示
    /// </summary>
    /// <param name='obj'>objのデータ</param>
    public void Message2(object obj)
    {
        // During evolution the boxes and stars are first brought to their final state, as in
        // SkipPressEvent, before the message is written.
        if(AnimalBreedingModel.Get().IsInEvolution)
        {
            JudgeRarity(null);
            stopRarityStar();            
        }
        string message = MasterTextModel.GetMessage("PopupEffectEvolution2_Message2EventText");
        int retryCount = AnimalBreedingModel.Get().RetryCount;
        // The message names the entry at RetryCount and the one after it, so BreedingMasterIds
        // must hold at least RetryCount + 2 entries. For example, RetryCount 1 with three entries
        // uses entries 1 and 2, while with only two entries the second lookup throws.
        int animalId = MasterAnimalBreedingModel.Get(AnimalBreedingModel.Get().BreedingMasterIds[retryCount]).BreedAnimalId;
        int animalId2 = MasterAnimalBreedingModel.Get(AnimalBreedingModel.Get().BreedingMasterIds[retryCount + 1]).BreedAnimalId;
        // Replace substitutes every occurrence of the placeholder; if the placeholder is absent
        // the text stays unchanged.
        message = message.Replace("#{Name}",MasterAnimalModel.Get(animalId).Name);
        message = message.Replace("#{NextName}",MasterAnimalModel.Get(animalId2).Name);
        LwfMovieUtility.SetText(this, "PopupEffectEvolution_MessageText", message);
    }

    /// <summary>
    /// 周期スキップを適用した時
    /// </summary>
    /// <param name='obj'>objのデータ</param>
    public void Message3(object obj)
    {
        // Unlike Message2, this only ends the stars and does not call JudgeRarity.
        if(AnimalBreedingModel.Get().IsInEvolution)
        {
            stopRarityStar();            
        }
        string message = string.Empty;
        int breedingCount = AnimalBreedingModel.Get().BreedingMasterIds.Count;
        int retryCount = AnimalBreedingModel.Get().RetryCount;
        // A single breeding entry selects the Message3_2 text, and any other count selects
        // Message3_1. In both cases only #{Name} is filled, from the entry at RetryCount.
        if(breedingCount == 1)
        {
            message = MasterTextModel.GetMessage("PopupEffectEvolution2_Message3_2EventText");
        }
        else
        {
            message = MasterTextModel.GetMessage("PopupEffectEvolution2_Message3_1EventText");
        }
            
        int animalId = MasterAnimalBreedingModel.Get(AnimalBreedingModel.Get().BreedingMasterIds[retryCount]).BreedAnimalId;
        message = message.Replace("#{Name}",MasterAnimalModel.Get(animalId).Name);
        LwfMovieUtility.SetText(this, "PopupEffectEvolution_MessageText", message);
    }

    /// <summary>
    /// 親子演出終了時
    /// </summary>
    /// <param name='obj'>objのデータ</param>
    public void Message4(object obj)
    {
        // Only the entry at RetryCount is used. Its label, for example "RARITY4" for rarity 4,
        // goes to the body, lid and whole-box frames, none of which carry a numeric suffix.
        int retryCount = AnimalBreedingModel.Get().RetryCount;
        int animalId = MasterAnimalBreedingModel.Get(AnimalBreedingModel.Get().BreedingMasterIds[retryCount]).BreedAnimalId;
        string label = "RARITY" + MasterAnimalModel.Get(animalId).Rarity;
        LwfMovieUtility.SetMovieDelegate(this, "PopupEffectEvolution_BoxBody_Frame", delegate(LWF.Movie pMovie)
        {
            pMovie.GotoLabel(label);
        });
        LwfMovieUtility.SetMovieDelegate(this, "PopupEffectEvolution_BoxLid_Frame", delegate(LWF.Movie pMovie)
        {
            pMovie.GotoLabel(label);
        });
        LwfMovieUtility.SetMovieDelegate(this, "PopupEffectEvolution_Box_Frame", delegate(LWF.Movie pMovie)
        {
            pMovie.GotoLabel(label);
        });
        LwfMovieUtility.SetText(this, "PopupEffectEvolution_MessageText", MasterTextModel.GetMessage("PopupEffectEvolution2_Message4EventText"));
    }

    /// <summary>
    /// 成長終了
    /// </summary>
    /// <param name='obj'>objのデータ</param>
    public void Message5(object obj)
    {
        LwfMovieUtility.SetText(this, "PopupEffectEvolution_MessageText", MasterTextModel.GetMessage("PopupEffectEvolution2_Message5EventText"));
    }

    /// <summary>
    /// 初回遺伝チュートリアル
    /// </summary>
    /// <param name='obj'>objのデータ</param>
    public void MessageFirst1(object obj)
    {
        // The three MessageFirst methods differ only in the text key they show.
        LwfMovieUtility.SetText(this, "PopupEffectEvolution_MessageText", MasterTextModel.GetMessage("PopupEffectEvolution2_MessageFirst1EventText"));
    }

    /// <summary>
    /// 初回遺伝チュートリアル
    /// </summary>
    /// <param name='obj'>objのデータ</param>
    public void MessageFirst2(object obj)
    {
        LwfMovieUtility.SetText(this, "PopupEffectEvolution_MessageText", MasterTextModel.GetMessage("PopupEffectEvolution2_MessageFirst2EventText"));
    }
 
    /// <summary>
    /// 初回遺伝チュートリアル
    /// </summary>
    /// <param name='obj'>objのデータ</param>
    public void MessageFirst3(object obj)
    {
        LwfMovieUtility.SetText(this, "PopupEffectEvolution_MessageText", MasterTextModel.GetMessage("PopupEffectEvolution2_MessageFirst3EventText"));
    }
}
