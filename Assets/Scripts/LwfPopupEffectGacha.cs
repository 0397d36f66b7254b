/*
 * Shows an item won from the gacha on top of an LWF presentation. OnPostLoad casts its argument to
 * GachaEffectInfo and keeps the item id and type, so it has to run before JudgeRarity, which
 * builds the item's LWF through setItemEffect. The item type chooses the asset key, the LwfBase
 * subclass and the scale; for animals and decorations the scale also depends on the master
 * category. PlayBgm and StopBgm switch the background music.
 */
using System;

using UnityEngine;

using Jalsato.Ville;
using Jalsato.Service.Eden;
using static Jalsato.Service.Eden.Gacha;

/// <summary>
/// アイテムゲット演出画面LWF
/// </summary>
public class LwfPopupEffectGacha : LwfIntegration
{
	/// <summary>
	/// Assigned by getLwfBase and kept after setItemEffect, so it holds the most recently created
	/// item LWF.
	/// </summary>
	private LwfBase lwfBase; // 表示するアイテムのLWF

	private int itemId; // アイテムID

	private ItemType itemType; // アイテム種別

	/// <summary>
	/// 表示物更新
	/// </summary>
	public override void UpdateView()
	{
		base.UpdateView();

		SetTextMovieData<PresentationPopupEffectGachaModel> setTextMovieData = new SetTextMovieData<PresentationPopupEffectGachaModel>(this, PresentationPopupEffectGachaModel.Get);
		setTextMovieData.SetFrame( "PopupEffectGacha_Effect_Frame", "Effect" ); // 演出のフレーム移動
		setTextMovieData.SetText( "PopupEffectGacha_GetSuccessNameText_Text", "GetSuccessNameText", "PopupEffectGacha_GetSuccessNameText" ); // ゲットの演出画面名
		setTextMovieData.SetText( "PopupEffectGacha_GetSuccessRareNameText_Text", "GetSuccessRareNameText", "PopupEffectGacha_GetSuccessRareNameText" ); // ゲットの演出画面名
	}

	/// <summary>
	/// 使用しているModelの取得
	/// </summary>
	/// <returns>表示データModel</returns>
	public override System.Type[] GetUsePresentationModels()
	{
		return new System.Type[]
		{
			typeof(PresentationPopupEffectGachaModel)
		};
	}
	
	/// <summary>
	/// LWF読み込み後の処理
	/// </summary>
	/// <param name='obj'>objのデータ</param>
	public override void OnPostLoad(object obj)
	{
		base.OnPostLoad(obj);

		// The explicit cast throws InvalidCastException when obj is not a GachaEffectInfo.
		GachaEffectInfo gachaEffectInfo = (GachaEffectInfo)obj;
		itemId = gachaEffectInfo.itemId;
		itemType = gachaEffectInfo.itemType;
		
        new PresentationPopupEffectGachaModule().Init(obj);
		CanEscape = true;
	}
    
    /// <summary>
    /// Item表示
    /// </summary>
    private void setItemEffect()
    {
        string assetKey = getAssetKey();
        string attachedMoveName = "gacha_effect";
        // The object is created and scaled before Init is called on it with the asset key and this
        // view.
        lwfBase = getLwfBase(attachedMoveName);
        float scale = getScale();
        lwfBase.SetScale( scale );
        lwfBase.Init(assetKey, this, "item", attachedMoveName, 0f, true); 	
    }
    
    /// <summary>
    /// Assetのkeyを取得する
    /// </summary>
    /// <returns>assetのkey</returns>
    private string getAssetKey()
    {
        // ANIMAL keys get "_1" and PLANT keys "_3", so item 1203 becomes "1203_1" or "1203_3",
        // while DECORATION uses the bare id. GEM and any other type return an empty string.
        string assetKey = string.Empty;
        string key = itemId.ToString();
        switch (itemType)
        {
            case ItemType.ANIMAL:
                assetKey = key + "_1";
                break;
            case ItemType.DECORATION:
                assetKey = key;
                break;
            case ItemType.PLANT:
                assetKey = key + "_3";
                break;
            default:
                break;
        }
        return assetKey;
    }
    
    /// <summary>
    /// Lwfを取得する
    /// </summary>
    /// <param name='tAttachedMovieName'>t attached movie name.</param>
    private LwfBase getLwfBase(string tAttachedMovieName)
    {
        // Each listed type adds its matching component to a new GameObject named after
        // tAttachedMovieName. For any other type nothing is created, and the field's previous
        // value is returned, which is null on a first call.
        switch (itemType)
        {
            case ItemType.ANIMAL:
                lwfBase = new GameObject(tAttachedMovieName).AddComponent<LwfAnimal>();
                break;
            case ItemType.DECORATION:
                lwfBase = new GameObject(tAttachedMovieName).AddComponent<LwfDecoration>();
                break;
            case ItemType.GEM:
                lwfBase = new GameObject(tAttachedMovieName).AddComponent<LwfGemNeighbor>();
                break;
            case ItemType.PLANT:
                lwfBase = new GameObject(tAttachedMovieName).AddComponent<LwfPlant>();
                break;
            default:
                break;
        }
        return lwfBase;   
    }
    
    /// <summary>
    /// Lwf表示サイズを取得する
    /// </summary>
    private float getScale()
    {
        // GEM uses 1.5 and PLANT uses 1. Animals and decorations look up their category, and
        // unlisted types keep 1.
        float scale = 1f;
        switch (itemType)
        {
            case ItemType.ANIMAL:
                scale = getScaleAnimal();
                break;
            case ItemType.DECORATION:
                scale = getScaleDecoration();
                break;
            case ItemType.GEM:
                scale = 1.5f;
                break;
            case ItemType.PLANT:
                scale = 1f;
                break;
            default:
                break;
        }
        return scale;   
    }
    
    /// <summary>
    /// 動物のカテゴリ別の表示サイズを取得
    /// </summary>
    private float getScaleAnimal()
    {
        // Category 31 shrinks the animal to 0.8; category 30 and every other category stay at 1.
        MasterAnimalModel masterAnimalModel = MasterAnimalModel.Get(itemId);
        string typeId = masterAnimalModel.TypeMasterId.ToString();
        float scale = 1f;
        switch (int.Parse(typeId))
        {
            case 30:
                scale = 1f;
                break;
            case 31:
                scale = 0.8f;
                break;
            default:
                break;
        }
        return scale;   
    }

    /// <summary>
    /// 装飾品のカテゴリ別の表示サイズを取得
    /// </summary>
    private float getScaleDecoration()
    {
        // Decorations default to 0.9, so category 42 gives 0.9; 43 gives 0.7, 44 gives 0.5, and
        // 45, 47 or 48 give 0.3.
        MasterDecorationModel masterDecorationModel = MasterDecorationModel.Get(itemId);
        string typeId = masterDecorationModel.TypeMasterId.ToString();
        float scale = 0.9f;
        switch (int.Parse(typeId))
        {
            case 40:
            case 41:
                scale = 0.9f;
                break;
            case 43:
                scale = 0.7f;
                break;
            case 44:
                scale = 0.5f;
                break;
            case 45:
            case 47:
            case 48:
                scale = 0.3f;
                break;
            default:
                break;
        }
        return scale; 
    }
    
    /// <summary>
    /// 箱を変える
    /// </summary>
    /// <param name='obj'>objのデータ</param>
    public void JudgeRarity(object obj)
    {
        // Each call builds a new item LWF, so two calls leave two objects and the field points at
        // the second.
        setItemEffect();
    }
    
    /// <summary>
    /// 親子演出BGM再生
    /// </summary>
    /// <param name='obj'>objのデータ</param>
    public void PlayBgm(object obj)
    {
        SoundEngine.GetInstance().PlayBGM("BGM.Gacha.Effecft", true);
    }
    
    /// <summary>
    /// 親子演出BGM停止
    /// </summary>
    /// <param name='obj'>objのデータ</param>
    public void StopBgm(object obj)
    {
        // Rather than silencing the music, this switches to a set of four home tracks.
        SoundEngine.GetInstance().PlayBGM(new string[] { "BGM.Home1", "BGM.Home3", "BGM.Home2", "BGM.Home4" }, true, null);
    }
}
