/*
 * Shows the minigame confirmation window. One PresentationWindowMenuMinigameConfirmModel feeds
 * five numbered animal slots and a friend slot, each with visibility, power, rarity, recommended
 * icon, speed, stamp and thumbnail, plus several buttons. OnPostLoad expects a boxed long friend
 * id as its argument and throws EdenException when it is null. It registers this instance on the
 * module's static lwf, runs Init and then CreateList with that id, and jumps to the SHOW label
 * when the root movie exists.
 */
using System;
using Jalsato.Service.Eden;
using Jalsato.Ville;
using UnityEngine;
using LWF;

/// <summary>
/// ミニゲーム確認画面LWFクラスです。
/// </summary>
public class LwfWindowMenuMinigameConfirm : LwfIntegration
{

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public LwfWindowMenuMinigameConfirm()
        : base()
    {
    }

    /// <summary>
    /// 各ムービーに値をセットします。
    /// </summary>
    public override void UpdateView()
    {
        // The base refresh runs before any of the bindings below are applied.
        base.UpdateView();

        // Every call maps a movie name to a property of the confirm model. Slots 1 to 5 and Friend
        // repeat the same pattern in each group, so a new slot needs one entry in every group.
        SetTextMovieData<PresentationWindowMenuMinigameConfirmModel> dMovieSetter =
            new SetTextMovieData<PresentationWindowMenuMinigameConfirmModel>(this, PresentationWindowMenuMinigameConfirmModel.Get);

        // These toggles set each slot's visibility from the model's Animal properties.
        dMovieSetter.SetVisible("WindowMenuMinigameConfirm_Animal1_Toggle", "Animal1");
        dMovieSetter.SetVisible("WindowMenuMinigameConfirm_Animal2_Toggle", "Animal2");
        dMovieSetter.SetVisible("WindowMenuMinigameConfirm_Animal3_Toggle", "Animal3");
        dMovieSetter.SetVisible("WindowMenuMinigameConfirm_Animal4_Toggle", "Animal4");
        dMovieSetter.SetVisible("WindowMenuMinigameConfirm_Animal5_Toggle", "Animal5");
        dMovieSetter.SetVisible("WindowMenuMinigameConfirm_AnimalFriend_Toggle", "AnimalFriend");
        dMovieSetter.SetFrame("WindowMenuMinigameConfirm_HeartSpend_Frame", "HeartSpend");
        dMovieSetter.SetText("WindowMenuMinigameConfirm_Power1_Text", "Power1", "WindowMenuMinigameConfirm_Power1");
        dMovieSetter.SetText("WindowMenuMinigameConfirm_Power2_Text", "Power2", "WindowMenuMinigameConfirm_Power2");
        dMovieSetter.SetText("WindowMenuMinigameConfirm_Power3_Text", "Power3", "WindowMenuMinigameConfirm_Power3");
        dMovieSetter.SetText("WindowMenuMinigameConfirm_Power4_Text", "Power4", "WindowMenuMinigameConfirm_Power4");
        dMovieSetter.SetText("WindowMenuMinigameConfirm_Power5_Text", "Power5", "WindowMenuMinigameConfirm_Power5");
        dMovieSetter.SetText("WindowMenuMinigameConfirm_PowerFriend_Text", "PowerFriend", "WindowMenuMinigameConfirm_PowerFriend");
        // Rarity is drawn with digit movies, while speed and stamp further down select frames.
        dMovieSetter.SetDigitNum("WindowMenuMinigameConfirm_Rarity1_DigitNum", "Rarity1");
        dMovieSetter.SetDigitNum("WindowMenuMinigameConfirm_Rarity2_DigitNum", "Rarity2");
        dMovieSetter.SetDigitNum("WindowMenuMinigameConfirm_Rarity3_DigitNum", "Rarity3");
        dMovieSetter.SetDigitNum("WindowMenuMinigameConfirm_Rarity4_DigitNum", "Rarity4");
        dMovieSetter.SetDigitNum("WindowMenuMinigameConfirm_Rarity5_DigitNum", "Rarity5");
        dMovieSetter.SetDigitNum("WindowMenuMinigameConfirm_RarityFriend_DigitNum", "RarityFriend");
        // The three button frames (recommended, reselect, start) are driven by model properties,
        // like the slots.
        dMovieSetter.SetFrame("WindowMenuMinigameConfirm_RecommendedButton_Frame", "RecommendedButton");
        dMovieSetter.SetVisible("WindowMenuMinigameConfirm_RecommendedIcon1_Toggle", "RecommendedIcon1");
        dMovieSetter.SetVisible("WindowMenuMinigameConfirm_RecommendedIcon2_Toggle", "RecommendedIcon2");
        dMovieSetter.SetVisible("WindowMenuMinigameConfirm_RecommendedIcon3_Toggle", "RecommendedIcon3");
        dMovieSetter.SetVisible("WindowMenuMinigameConfirm_RecommendedIcon4_Toggle", "RecommendedIcon4");
        dMovieSetter.SetVisible("WindowMenuMinigameConfirm_RecommendedIcon5_Toggle", "RecommendedIcon5");
        dMovieSetter.SetVisible("WindowMenuMinigameConfirm_RecommendedIconFriend_Toggle", "RecommendedIconFriend");
        dMovieSetter.SetFrame("WindowMenuMinigameConfirm_ReselectButton_Frame", "ReselectButton");
        dMovieSetter.SetFrame("WindowMenuMinigameConfirm_Speed1_Frame", "Speed1");
        dMovieSetter.SetFrame("WindowMenuMinigameConfirm_Speed2_Frame", "Speed2");
        dMovieSetter.SetFrame("WindowMenuMinigameConfirm_Speed3_Frame", "Speed3");
        dMovieSetter.SetFrame("WindowMenuMinigameConfirm_Speed4_Frame", "Speed4");
        dMovieSetter.SetFrame("WindowMenuMinigameConfirm_Speed5_Frame", "Speed5");
        dMovieSetter.SetFrame("WindowMenuMinigameConfirm_SpeedFriend_Frame", "SpeedFriend");
        dMovieSetter.SetFrame("WindowMenuMinigameConfirm_Stamp1_Frame", "Stamp1");
        dMovieSetter.SetFrame("WindowMenuMinigameConfirm_Stamp2_Frame", "Stamp2");
        dMovieSetter.SetFrame("WindowMenuMinigameConfirm_Stamp3_Frame", "Stamp3");
        dMovieSetter.SetFrame("WindowMenuMinigameConfirm_Stamp4_Frame", "Stamp4");
        dMovieSetter.SetFrame("WindowMenuMinigameConfirm_Stamp5_Frame", "Stamp5");
        dMovieSetter.SetFrame("WindowMenuMinigameConfirm_StampFriend_Frame", "StampFriend");
        dMovieSetter.SetFrame("WindowMenuMinigameConfirm_StartButton_Frame", "StartButton");
        dMovieSetter.SetUIAnimal("WindowMenuMinigameConfirm_ThumbnailAnimal1_Animal", "ThumbnailAnimal1");
        dMovieSetter.SetUIAnimal("WindowMenuMinigameConfirm_ThumbnailAnimal2_Animal", "ThumbnailAnimal2");
        dMovieSetter.SetUIAnimal("WindowMenuMinigameConfirm_ThumbnailAnimal3_Animal", "ThumbnailAnimal3");
        dMovieSetter.SetUIAnimal("WindowMenuMinigameConfirm_ThumbnailAnimal4_Animal", "ThumbnailAnimal4");
        dMovieSetter.SetUIAnimal("WindowMenuMinigameConfirm_ThumbnailAnimal5_Animal", "ThumbnailAnimal5");
        dMovieSetter.SetUIAnimal("WindowMenuMinigameConfirm_ThumbnailAnimalFriend_Animal", "ThumbnailAnimalFriend");

    }

    /// <summary>
    /// ムービーで使用するプレゼンテーションモデルを取得します。
    /// </summary>
    /// <returns>使用するプレゼンテーションモデルのリスト。</returns>
    public override Type[] GetUsePresentationModels()
    {
        // Only the confirm model is declared, because this window has no list rows.
        return new Type[] { 
            typeof(PresentationWindowMenuMinigameConfirmModel)
        };
    }

    /// <summary>
    /// Load完遂後の処理
    /// </summary>
    /// <param name="obj">渡されたHashTable</param>
    public override void OnPostLoad(object obj)
    {
        // Base handling runs before the null check, so it has already happened even if the
        // exception below is thrown.
        base.OnPostLoad(obj);

        // A null argument stops loading here, before the module or the static lwf is touched.
        if (obj == null)
            throw new EdenException("mSelectedFriendId is null.");

        // The unbox requires a boxed long specifically; a boxed int would throw
        // InvalidCastException.
        long selectedFriendId = (long)obj;
        
        // LWF(インスタンス)を格納
        PresentationWindowMenuMinigameConfirmModule.lwf = this;

        // プレゼンテーションモデルを元にしているインスタンスを取得
        PresentationWindowMenuMinigameConfirmModule mModule = new PresentationWindowMenuMinigameConfirmModule();

        //初期化処理
        mModule.Init();

        // プレゼンテーションリストモデルを初期化
        mModule.CreateList(selectedFriendId);
        
        // ここから表示処理
        if(lwf != null && lwf.rootMovie != null){
            // By this point Init has run before CreateList, so the model has been built from
            // selectedFriendId before the SHOW label is reached.
            lwf.rootMovie.GotoLabel("SHOW");
        }
    }

}
