/*
 * Drives a vertically listed popup view for the concentration effect. UpdateView pushes fields of
 * the single PresentationPopupEffectConcentrationModel into twelve numbered box, judgment,
 * decoration, image and plant slots, plus a balloon, heart stock counter, message text and signal.
 * List and OnPostInitList bind each row of PresentationPopupEffectConcentrationListModel to a
 * medal count, name and thumbnail, with ElementAt as the row source. OnPostLoad hands this
 * instance to PresentationPopupEffectConcentrationModule through its static lwf field before
 * calling Init. The remaining public methods rewrite the message text from a master text key, or
 * start or stop background music.
 */
using System;
using Jalsato.Ville;
using Jalsato.Service.Eden;
using System.Collections.Generic;
using LWF;

/// <summary>
/// Extends LwfList; the List, OnPostInitList, ItemCount and ScrollHorizontal overrides below plug
/// into its row handling.
/// </summary>
public class LwfPopupEffectConcentration : LwfList {
	public LwfPopupEffectConcentration() : base() {
	}

	/// <summary>
	/// The base refresh runs first. A new SetTextMovieData is then built on every call over the
	/// screen-wide model, and each Set call pairs a movie element name with a model member name.
	/// </summary>
	public override void UpdateView() {		base.UpdateView();
		// Entries follow string order of the names, so slots 10 to 12 come before slot 1. Each
		// slot keeps its number on both sides, for example Box7_Frame to Box7. SetText is given
		// PopupEffectConcentration_MessageText, the same movie the Message methods write, so a
		// later refresh and those methods touch the same text.
		new SetTextMovieData<PresentationPopupEffectConcentrationModel>(this, PresentationPopupEffectConcentrationModel.Get)
		.SetFrame("PopupEffectConcentration_Balloon_Frame", "Balloon")
		.SetFrame("PopupEffectConcentration_Box10_Frame", "Box10")
		.SetFrame("PopupEffectConcentration_Box11_Frame", "Box11")
		.SetFrame("PopupEffectConcentration_Box12_Frame", "Box12")
		.SetFrame("PopupEffectConcentration_Box1_Frame", "Box1")
		.SetFrame("PopupEffectConcentration_Box2_Frame", "Box2")
		.SetFrame("PopupEffectConcentration_Box3_Frame", "Box3")
		.SetFrame("PopupEffectConcentration_Box4_Frame", "Box4")
		.SetFrame("PopupEffectConcentration_Box5_Frame", "Box5")
		.SetFrame("PopupEffectConcentration_Box6_Frame", "Box6")
		.SetFrame("PopupEffectConcentration_Box7_Frame", "Box7")
		.SetFrame("PopupEffectConcentration_Box8_Frame", "Box8")
		.SetFrame("PopupEffectConcentration_Box9_Frame", "Box9")
		.SetFrame("PopupEffectConcentration_HeartIcon_Frame", "HeartIcon")
		.SetDigitNum("PopupEffectConcentration_HeartStock_DigitNum", "HeartStock")
		.SetFrame("PopupEffectConcentration_Judgment10_Frame", "Judgment10")
		.SetFrame("PopupEffectConcentration_Judgment11_Frame", "Judgment11")
		.SetFrame("PopupEffectConcentration_Judgment12_Frame", "Judgment12")
		.SetFrame("PopupEffectConcentration_Judgment1_Frame", "Judgment1")
		.SetFrame("PopupEffectConcentration_Judgment2_Frame", "Judgment2")
		.SetFrame("PopupEffectConcentration_Judgment3_Frame", "Judgment3")
		.SetFrame("PopupEffectConcentration_Judgment4_Frame", "Judgment4")
		.SetFrame("PopupEffectConcentration_Judgment5_Frame", "Judgment5")
		.SetFrame("PopupEffectConcentration_Judgment6_Frame", "Judgment6")
		.SetFrame("PopupEffectConcentration_Judgment7_Frame", "Judgment7")
		.SetFrame("PopupEffectConcentration_Judgment8_Frame", "Judgment8")
		.SetFrame("PopupEffectConcentration_Judgment9_Frame", "Judgment9")
		.SetFrame("PopupEffectConcentration_MagicberryWhite_Frame", "MagicberryWhite")
		.SetFrame("PopupEffectConcentration_Magicberry_Frame", "Magicberry")
		.SetText("PopupEffectConcentration_MessageText_Text", "MessageText", "PopupEffectConcentration_MessageText")
		.SetFrame("PopupEffectConcentration_Signal_Frame", "Signal")
		.SetUIDecoration("PopupEffectConcentration_ThumbnailBoxDecoration10_Decoration", "ThumbnailBoxDecoration10")
		.SetUIDecoration("PopupEffectConcentration_ThumbnailBoxDecoration11_Decoration", "ThumbnailBoxDecoration11")
		.SetUIDecoration("PopupEffectConcentration_ThumbnailBoxDecoration12_Decoration", "ThumbnailBoxDecoration12")
		.SetUIDecoration("PopupEffectConcentration_ThumbnailBoxDecoration1_Decoration", "ThumbnailBoxDecoration1")
		.SetUIDecoration("PopupEffectConcentration_ThumbnailBoxDecoration2_Decoration", "ThumbnailBoxDecoration2")
		.SetUIDecoration("PopupEffectConcentration_ThumbnailBoxDecoration3_Decoration", "ThumbnailBoxDecoration3")
		.SetUIDecoration("PopupEffectConcentration_ThumbnailBoxDecoration4_Decoration", "ThumbnailBoxDecoration4")
		.SetUIDecoration("PopupEffectConcentration_ThumbnailBoxDecoration5_Decoration", "ThumbnailBoxDecoration5")
		.SetUIDecoration("PopupEffectConcentration_ThumbnailBoxDecoration6_Decoration", "ThumbnailBoxDecoration6")
		.SetUIDecoration("PopupEffectConcentration_ThumbnailBoxDecoration7_Decoration", "ThumbnailBoxDecoration7")
		.SetUIDecoration("PopupEffectConcentration_ThumbnailBoxDecoration8_Decoration", "ThumbnailBoxDecoration8")
		.SetUIDecoration("PopupEffectConcentration_ThumbnailBoxDecoration9_Decoration", "ThumbnailBoxDecoration9")
		.SetUIEdenImage("PopupEffectConcentration_ThumbnailBoxImage10_Image", "ThumbnailBoxImage10")
		.SetUIEdenImage("PopupEffectConcentration_ThumbnailBoxImage11_Image", "ThumbnailBoxImage11")
		.SetUIEdenImage("PopupEffectConcentration_ThumbnailBoxImage12_Image", "ThumbnailBoxImage12")
		.SetUIEdenImage("PopupEffectConcentration_ThumbnailBoxImage1_Image", "ThumbnailBoxImage1")
		.SetUIEdenImage("PopupEffectConcentration_ThumbnailBoxImage2_Image", "ThumbnailBoxImage2")
		.SetUIEdenImage("PopupEffectConcentration_ThumbnailBoxImage3_Image", "ThumbnailBoxImage3")
		.SetUIEdenImage("PopupEffectConcentration_ThumbnailBoxImage4_Image", "ThumbnailBoxImage4")
		.SetUIEdenImage("PopupEffectConcentration_ThumbnailBoxImage5_Image", "ThumbnailBoxImage5")
		.SetUIEdenImage("PopupEffectConcentration_ThumbnailBoxImage6_Image", "ThumbnailBoxImage6")
		.SetUIEdenImage("PopupEffectConcentration_ThumbnailBoxImage7_Image", "ThumbnailBoxImage7")
		.SetUIEdenImage("PopupEffectConcentration_ThumbnailBoxImage8_Image", "ThumbnailBoxImage8")
		.SetUIEdenImage("PopupEffectConcentration_ThumbnailBoxImage9_Image", "ThumbnailBoxImage9")
		.SetUIPlant("PopupEffectConcentration_ThumbnailBoxPlant10_Plant", "ThumbnailBoxPlant10")
		.SetUIPlant("PopupEffectConcentration_ThumbnailBoxPlant11_Plant", "ThumbnailBoxPlant11")
		.SetUIPlant("PopupEffectConcentration_ThumbnailBoxPlant12_Plant", "ThumbnailBoxPlant12")
		.SetUIPlant("PopupEffectConcentration_ThumbnailBoxPlant1_Plant", "ThumbnailBoxPlant1")
		.SetUIPlant("PopupEffectConcentration_ThumbnailBoxPlant2_Plant", "ThumbnailBoxPlant2")
		.SetUIPlant("PopupEffectConcentration_ThumbnailBoxPlant3_Plant", "ThumbnailBoxPlant3")
		.SetUIPlant("PopupEffectConcentration_ThumbnailBoxPlant4_Plant", "ThumbnailBoxPlant4")
		.SetUIPlant("PopupEffectConcentration_ThumbnailBoxPlant5_Plant", "ThumbnailBoxPlant5")
		.SetUIPlant("PopupEffectConcentration_ThumbnailBoxPlant6_Plant", "ThumbnailBoxPlant6")
		.SetUIPlant("PopupEffectConcentration_ThumbnailBoxPlant7_Plant", "ThumbnailBoxPlant7")
		.SetUIPlant("PopupEffectConcentration_ThumbnailBoxPlant8_Plant", "ThumbnailBoxPlant8")
		.SetUIPlant("PopupEffectConcentration_ThumbnailBoxPlant9_Plant", "ThumbnailBoxPlant9")
		;	}

	/// <summary>
	/// Binds one row: base.List runs first, then the row movie pMovie is filled from the list model
	/// that ElementAt returns for pIndex.
	/// </summary>
	public override void List(Movie pMovie, int pIndex) {
		base.List(pMovie, pIndex);
		// These are the same three element-to-member pairs used in OnPostInitList, so a field
		// added to a row belongs in both chains.
		new SetListTextMovieData<PresentationPopupEffectConcentrationListModel>(this, pMovie, pIndex, ElementAt)
		.SetDigitNum("PopupEffectConcentrationList_MedalCount_DigitNum", "MedalCount")
		.SetText("PopupEffectConcentrationList_MedalName_Text", "MedalName", "PopupEffectConcentrationList_MedalName")
		.SetUIEdenImage("PopupEffectConcentrationList_Thumbnail_Image", "Thumbnail")
		;	}

	/// <summary>
	/// Runs after list setup and binds the same row fields through SetListInitTextMovieData, which
	/// gets ElementAt but no row movie or index.
	/// </summary>
	public override void OnPostInitList() {
		base.OnPostInitList();
		new SetListInitTextMovieData<PresentationPopupEffectConcentrationListModel>(this, ElementAt)
		.SetDigitNum("PopupEffectConcentrationList_MedalCount_DigitNum", "MedalCount")
		.SetText("PopupEffectConcentrationList_MedalName_Text", "MedalName", "PopupEffectConcentrationList_MedalName")
		.SetUIEdenImage("PopupEffectConcentrationList_Thumbnail_Image", "Thumbnail")
		;	}

	/// <summary>
	/// Names the two model types this view reads, matching the Get and ElementAt sources bound
	/// above.
	/// </summary>
	public override Type[] GetUsePresentationModels() {
		return new Type[] {
			typeof(PresentationPopupEffectConcentrationListModel),
			typeof(PresentationPopupEffectConcentrationModel),
		};
	}

	/// <summary>
	/// The row count comes straight from the list model's static Count, so a Count of zero gives an
	/// empty list.
	/// </summary>
	public override int ItemCount() {
		return PresentationPopupEffectConcentrationListModel.Count;
	}

	/// <summary>
	/// Returning false keeps this list from scrolling horizontally.
	/// </summary>
	public override bool ScrollHorizontal() {
		return false;
	}

	/// <summary>
	/// Passed as the row source to both binders; it forwards pIndex with fixed null and true
	/// arguments to the list model's static ElementAt.
	/// </summary>
	public PresentationPopupEffectConcentrationListModel ElementAt(int pIndex) {
		return PresentationPopupEffectConcentrationListModel.ElementAt(pIndex, null, true);
	}

	/// <summary>
	/// Order matters: the base load runs first, and the static lwf is set before Init so it already
	/// points at this view while Init runs. CanEscape is set only after Init returns. Each load
	/// overwrites the static field.
	/// </summary>
	public override void OnPostLoad(object obj) {
		base.OnPostLoad(obj);
		PresentationPopupEffectConcentrationModule.lwf = this;
		new PresentationPopupEffectConcentrationModule().Init(obj);
		CanEscape = true;
	}


	/// <summary>
	/// Message1, Message2 and the three MessageFirst methods each replace the message text movie
	/// with the master text for one fixed key; obj is not read.
	/// </summary>
	public void Message1(object obj) {
		LwfMovieUtility.SetText(this, "PopupEffectConcentration_MessageText", MasterTextModel.GetMessage("PopupEffectConcentraion_Start_Message"));
	}

	public void Message2(object obj) {
		LwfMovieUtility.SetText(this, "PopupEffectConcentration_MessageText", MasterTextModel.GetMessage("PopupEffectConcentraion_NoMedal_Message"));
	}

	/// <summary>
	/// The three MessageFirst variants differ only in the key's numeric suffix, 1 to 3.
	/// </summary>
	public void MessageFirst1(object obj) {
		LwfMovieUtility.SetText(this, "PopupEffectConcentration_MessageText", MasterTextModel.GetMessage("PopupEffectConcentraion_FirstTime_Message1"));
	}

	public void MessageFirst2(object obj) {
		LwfMovieUtility.SetText(this, "PopupEffectConcentration_MessageText", MasterTextModel.GetMessage("PopupEffectConcentraion_FirstTime_Message2"));
	}

	public void MessageFirst3(object obj) {
		LwfMovieUtility.SetText(this, "PopupEffectConcentration_MessageText", MasterTextModel.GetMessage("PopupEffectConcentraion_FirstTime_Message3"));
	}

	/// <summary>
	/// Plays the BGM.Concentration track through the shared SoundEngine instance; obj is not read.
	/// </summary>
	public void StartBGM(object obj) {
		SoundEngine.GetInstance().PlayBGM("BGM.Concentration", true);
	}

	/// <summary>
	/// Stops whatever background music the same SoundEngine instance is playing.
	/// </summary>
	public void GameoverME(object obj) {
		SoundEngine.GetInstance().StopBGM();
	}
}
