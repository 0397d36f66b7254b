/*
 * Fills a result popup for the concentration effect from the single
 * PresentationPopupEffectConcentrationResultModel. UpdateView binds six numbered slots each of
 * animal icon visibility, treasure decoration, image, plant, treasure frame, and closed and opened
 * treasure box frames, plus an effect frame and a result message. OnPostLoad registers this
 * instance in the result module's static lwf field and then calls Init. SetTreasureFrame moves a
 * treasures movie to a label built from a count, and Clear stops the background music.
 */
using System;
using Jalsato.Service.Eden;
using Jalsato.Ville;
using LWF;

/// <summary>
/// Extends LwfIntegration rather than LwfList. It overrides no row methods and reads only the
/// screen-wide model.
/// </summary>
public class LwfPopupEffectConcentrationResult : LwfIntegration {
	public LwfPopupEffectConcentrationResult() : base() {
	}

	/// <summary>
	/// The base refresh runs first, then a new SetTextMovieData is built on each call that pairs
	/// movie names with model member names.
	/// </summary>
	public override void UpdateView() {		base.UpdateView();
		// SetVisible drives the Toggle movies for AnimalIcon1 to AnimalIcon6. Every other numbered
		// group also runs 1 to 6, so a seventh slot needs an entry in each group.
		new SetTextMovieData<PresentationPopupEffectConcentrationResultModel>(this, PresentationPopupEffectConcentrationResultModel.Get)
		.SetVisible("PopupEffectConcentrationResult_AnimalIcon1_Toggle", "AnimalIcon1")
		.SetVisible("PopupEffectConcentrationResult_AnimalIcon2_Toggle", "AnimalIcon2")
		.SetVisible("PopupEffectConcentrationResult_AnimalIcon3_Toggle", "AnimalIcon3")
		.SetVisible("PopupEffectConcentrationResult_AnimalIcon4_Toggle", "AnimalIcon4")
		.SetVisible("PopupEffectConcentrationResult_AnimalIcon5_Toggle", "AnimalIcon5")
		.SetVisible("PopupEffectConcentrationResult_AnimalIcon6_Toggle", "AnimalIcon6")
		.SetFrame("PopupEffectConcentrationResult_Effect_Frame", "Effect")
		.SetText("PopupEffectConcentrationResult_ResultMessage_Text", "ResultMessage", "PopupEffectConcentrationResult_ResultMessage")
		.SetUIDecoration("PopupEffectConcentrationResult_ThumbnailTreasureDecoration1_Decoration", "ThumbnailTreasureDecoration1")
		.SetUIDecoration("PopupEffectConcentrationResult_ThumbnailTreasureDecoration2_Decoration", "ThumbnailTreasureDecoration2")
		.SetUIDecoration("PopupEffectConcentrationResult_ThumbnailTreasureDecoration3_Decoration", "ThumbnailTreasureDecoration3")
		.SetUIDecoration("PopupEffectConcentrationResult_ThumbnailTreasureDecoration4_Decoration", "ThumbnailTreasureDecoration4")
		.SetUIDecoration("PopupEffectConcentrationResult_ThumbnailTreasureDecoration5_Decoration", "ThumbnailTreasureDecoration5")
		.SetUIDecoration("PopupEffectConcentrationResult_ThumbnailTreasureDecoration6_Decoration", "ThumbnailTreasureDecoration6")
		.SetUIEdenImage("PopupEffectConcentrationResult_ThumbnailTreasureImage1_Image", "ThumbnailTreasureImage1")
		.SetUIEdenImage("PopupEffectConcentrationResult_ThumbnailTreasureImage2_Image", "ThumbnailTreasureImage2")
		.SetUIEdenImage("PopupEffectConcentrationResult_ThumbnailTreasureImage3_Image", "ThumbnailTreasureImage3")
		.SetUIEdenImage("PopupEffectConcentrationResult_ThumbnailTreasureImage4_Image", "ThumbnailTreasureImage4")
		.SetUIEdenImage("PopupEffectConcentrationResult_ThumbnailTreasureImage5_Image", "ThumbnailTreasureImage5")
		.SetUIEdenImage("PopupEffectConcentrationResult_ThumbnailTreasureImage6_Image", "ThumbnailTreasureImage6")
		.SetUIPlant("PopupEffectConcentrationResult_ThumbnailTreasurePlant1_Plant", "ThumbnailTreasurePlant1")
		.SetUIPlant("PopupEffectConcentrationResult_ThumbnailTreasurePlant2_Plant", "ThumbnailTreasurePlant2")
		.SetUIPlant("PopupEffectConcentrationResult_ThumbnailTreasurePlant3_Plant", "ThumbnailTreasurePlant3")
		.SetUIPlant("PopupEffectConcentrationResult_ThumbnailTreasurePlant4_Plant", "ThumbnailTreasurePlant4")
		.SetUIPlant("PopupEffectConcentrationResult_ThumbnailTreasurePlant5_Plant", "ThumbnailTreasurePlant5")
		.SetUIPlant("PopupEffectConcentrationResult_ThumbnailTreasurePlant6_Plant", "ThumbnailTreasurePlant6")
		.SetFrame("PopupEffectConcentrationResult_Treasure1_Frame", "Treasure1")
		.SetFrame("PopupEffectConcentrationResult_Treasure2_Frame", "Treasure2")
		.SetFrame("PopupEffectConcentrationResult_Treasure3_Frame", "Treasure3")
		.SetFrame("PopupEffectConcentrationResult_Treasure4_Frame", "Treasure4")
		.SetFrame("PopupEffectConcentrationResult_Treasure5_Frame", "Treasure5")
		.SetFrame("PopupEffectConcentrationResult_Treasure6_Frame", "Treasure6")
		.SetFrame("PopupEffectConcentrationResult_TreasureBox1_Frame", "TreasureBox1")
		.SetFrame("PopupEffectConcentrationResult_TreasureBox2_Frame", "TreasureBox2")
		.SetFrame("PopupEffectConcentrationResult_TreasureBox3_Frame", "TreasureBox3")
		.SetFrame("PopupEffectConcentrationResult_TreasureBox4_Frame", "TreasureBox4")
		.SetFrame("PopupEffectConcentrationResult_TreasureBox5_Frame", "TreasureBox5")
		.SetFrame("PopupEffectConcentrationResult_TreasureBox6_Frame", "TreasureBox6")
		.SetFrame("PopupEffectConcentrationResult_TreasureBoxOpened1_Frame", "TreasureBoxOpened1")
		.SetFrame("PopupEffectConcentrationResult_TreasureBoxOpened2_Frame", "TreasureBoxOpened2")
		.SetFrame("PopupEffectConcentrationResult_TreasureBoxOpened3_Frame", "TreasureBoxOpened3")
		.SetFrame("PopupEffectConcentrationResult_TreasureBoxOpened4_Frame", "TreasureBoxOpened4")
		.SetFrame("PopupEffectConcentrationResult_TreasureBoxOpened5_Frame", "TreasureBoxOpened5")
		.SetFrame("PopupEffectConcentrationResult_TreasureBoxOpened6_Frame", "TreasureBoxOpened6")
		;	}

	/// <summary>
	/// Only the result model is declared, matching the single Get source bound in UpdateView.
	/// </summary>
	public override Type[] GetUsePresentationModels() {
		return new Type[] {
			typeof(PresentationPopupEffectConcentrationResultModel),
		};
	}

	/// <summary>
	/// The static lwf is set before Init so it refers to this instance while Init runs, and each
	/// load overwrites it. Unlike the concentration popup, CanEscape is not set here.
	/// </summary>
	public override void OnPostLoad(object obj) {
		base.OnPostLoad(obj);
		PresentationPopupEffectConcentrationResultModule.lwf = this;
		new PresentationPopupEffectConcentrationResultModule().Init(obj);
	}

	/// <summary>
	/// Builds a label from the count, so 3 gives TREASURE3. It then registers a delegate on the
	/// PopupEffectConcentrationResult_Treasures movie that jumps to that label with GotoLabel.
	/// </summary>
	public void SetTreasureFrame(int treasureCount) {
		// label is a local captured by the delegate, so the label used is the one built in this
		// call even if the delegate runs later.
		string label = "TREASURE" + treasureCount.ToString();
		LwfMovieUtility.SetMovieDelegate((LWFObject)this, "PopupEffectConcentrationResult_Treasures", delegate (Movie pMovie) {
			pMovie.GotoLabel(label);
		});
	}

	/// <summary>
	/// Stops the background music through the SoundEngine instance; obj is not read.
	/// </summary>
	public void Clear(object obj) {
		SoundEngine.GetInstance().StopBGM();
	}
}
