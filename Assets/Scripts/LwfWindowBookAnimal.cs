/*
 * Runs the animal book window: a list of animals plus a detail panel that shows three stages of
 * one animal and can toggle a charm. UpdateView binds the detail model, while List and
 * OnPostInitList bind the same row fields, per row and at list initialisation, through ElementAt.
 * HitEvent records the tapped row's animal master id, and Notify plays OPEN when the detail model
 * changes. CharmPress uses the recorded id to redraw each unlocked stage with or without the
 * equipable charm. ClosePress and OnPostLoad reset the id to 0, and EscapePress closes the detail
 * only when its state is "Cleared".
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Jalsato.Ville;
using Jalsato.Service.Eden;

public class LwfWindowBookAnimal : LwfList
{
	/// <summary>
	/// Master id of the row last hit, or 0 after load or ClosePress. CharmPress looks up both the
	/// master and its charm from this value.
	/// </summary>
	private int animalMasterId;

	public override void UpdateView()
	{
		// The detail panel fields are bound here from the detail model; the per-row fields are
		// bound in List.
		base.UpdateView();
		SetTextMovieData<global::Jalsato.Service.Eden.PresentationWindowBookAnimalModel> s_window_book_animal = new SetTextMovieData<global::Jalsato.Service.Eden.PresentationWindowBookAnimalModel>(this, global::Jalsato.Service.Eden.PresentationWindowBookAnimalModel.Get);
		s_window_book_animal.SetFrame("WindowBookAnimal_AnimalStamp1_Frame", "AnimalStamp1");
		s_window_book_animal.SetFrame("WindowBookAnimal_AnimalStamp2_Frame", "AnimalStamp2");
		s_window_book_animal.SetFrame("WindowBookAnimal_AnimalStamp3_Frame", "AnimalStamp3");
		s_window_book_animal.SetUIAnimal("WindowBookAnimal_AnimalThumbnail1_Animal", "AnimalThumbnail1");
		s_window_book_animal.SetUIAnimal("WindowBookAnimal_AnimalThumbnail2_Animal", "AnimalThumbnail2");
		s_window_book_animal.SetUIAnimal("WindowBookAnimal_AnimalThumbnail3_Animal", "AnimalThumbnail3");
		s_window_book_animal.SetFrame("WindowBookAnimal_CharmButton2_Frame", "CharmButton2");
		s_window_book_animal.SetFrame("WindowBookAnimal_CharmButton_Frame", "CharmButton");
		s_window_book_animal.SetFrame("WindowBookAnimal_CharmIcon_Frame", "CharmIcon");
		s_window_book_animal.SetFrame("WindowBookAnimal_Detail_Frame", "Detail");
		s_window_book_animal.SetFrame("WindowBookAnimal_DigitNumOrQuestion_Frame", "DigitNumOrQuestion");
		s_window_book_animal.SetVisible("WindowBookAnimal_Forte1_Toggle", "Forte1");
		s_window_book_animal.SetVisible("WindowBookAnimal_Forte2_Toggle", "Forte2");
		s_window_book_animal.SetVisible("WindowBookAnimal_Forte3_Toggle", "Forte3");
		s_window_book_animal.SetUIPlant("WindowBookAnimal_ForteThumbnail1_Plant", "ForteThumbnail1");
		s_window_book_animal.SetUIPlant("WindowBookAnimal_ForteThumbnail2_Plant", "ForteThumbnail2");
		s_window_book_animal.SetUIPlant("WindowBookAnimal_ForteThumbnail3_Plant", "ForteThumbnail3");
		s_window_book_animal.SetDigitNum("WindowBookAnimal_Found_DigitNum", "Found");
		s_window_book_animal.SetText("WindowBookAnimal_GrowthAdult_Text", "GrowthAdult", "WindowBookAnimal_GrowthAdult");
		s_window_book_animal.SetText("WindowBookAnimal_GrowthBaby_Text", "GrowthBaby", "WindowBookAnimal_GrowthBaby");
		s_window_book_animal.SetText("WindowBookAnimal_GrowthChild_Text", "GrowthChild", "WindowBookAnimal_GrowthChild");
		s_window_book_animal.SetText("WindowBookAnimal_IslandName_Text", "IslandName", "WindowBookAnimal_IslandName");
		s_window_book_animal.SetText("WindowBookAnimal_Name_Text", "Name", "WindowBookAnimal_Name");
		s_window_book_animal.SetUIPlant("WindowBookAnimal_PlantThumbnail_Plant", "PlantThumbnail");
		s_window_book_animal.SetText("WindowBookAnimal_Power1_Text", "Power1", "WindowBookAnimal_Power1");
		s_window_book_animal.SetText("WindowBookAnimal_Power2_Text", "Power2", "WindowBookAnimal_Power2");
		s_window_book_animal.SetText("WindowBookAnimal_Power3_Text", "Power3", "WindowBookAnimal_Power3");
		s_window_book_animal.SetFrame("WindowBookAnimal_Rarity_Frame", "Rarity");
		s_window_book_animal.SetFrame("WindowBookAnimal_Speed1_Frame", "Speed1");
		s_window_book_animal.SetFrame("WindowBookAnimal_Speed2_Frame", "Speed2");
		s_window_book_animal.SetFrame("WindowBookAnimal_Speed3_Frame", "Speed3");
		s_window_book_animal.SetDigitNum("WindowBookAnimal_Total_DigitNum", "Total");

	}

	/// <summary>
	/// Called for each row. base.List runs first, then the row's fields are bound from the list
	/// model at pIndex via ElementAt.
	/// </summary>
	public override void List(LWF.Movie pMovie, int pIndex)
	{
		base.List(pMovie, pIndex);
		SetListTextMovieData<global::Jalsato.Service.Eden.PresentationWindowBookAnimalListModel> s_window_book_animal_list = new SetListTextMovieData<global::Jalsato.Service.Eden.PresentationWindowBookAnimalListModel>(this, pMovie, pIndex, ElementAt);
		s_window_book_animal_list.SetFrame("WindowBookAnimalList_ListAnimalStamp_Frame", "ListAnimalStamp");
		s_window_book_animal_list.SetVisible("WindowBookAnimalList_ListRarityDisplay_Toggle", "ListRarityDisplay");
		s_window_book_animal_list.SetDigitNum("WindowBookAnimalList_ListRarity_DigitNum", "ListRarity");
		s_window_book_animal_list.SetVisible("WindowBookAnimalList_NewIcon_Toggle", "NewIcon");
		s_window_book_animal_list.SetFrame("WindowBookAnimalList_Stamp_Frame", "Stamp");
		s_window_book_animal_list.SetUIAnimal("WindowBookAnimalList_Thumbnail_Animal", "Thumbnail");

	}

	public override void OnPostInitList()
	{
		base.OnPostInitList();
		// Binds the same six row fields as List, but without a movie or index, from the init hook.
		// When adding a row field, keep both lists of bindings in step.
		SetListInitTextMovieData<global::Jalsato.Service.Eden.PresentationWindowBookAnimalListModel> s_window_book_animal_list = new SetListInitTextMovieData<global::Jalsato.Service.Eden.PresentationWindowBookAnimalListModel>(this, ElementAt);
		s_window_book_animal_list.SetFrame("WindowBookAnimalList_ListAnimalStamp_Frame", "ListAnimalStamp");
		s_window_book_animal_list.SetVisible("WindowBookAnimalList_ListRarityDisplay_Toggle", "ListRarityDisplay");
		s_window_book_animal_list.SetDigitNum("WindowBookAnimalList_ListRarity_DigitNum", "ListRarity");
		s_window_book_animal_list.SetVisible("WindowBookAnimalList_NewIcon_Toggle", "NewIcon");
		s_window_book_animal_list.SetFrame("WindowBookAnimalList_Stamp_Frame", "Stamp");
		s_window_book_animal_list.SetUIAnimal("WindowBookAnimalList_Thumbnail_Animal", "Thumbnail");

	}

	public override System.Type[] GetUsePresentationModels()
	{
		// Both the row model and the detail model are declared, because this window reads both.
		return new System.Type[] {
			typeof(global::Jalsato.Service.Eden.PresentationWindowBookAnimalListModel),
			typeof(global::Jalsato.Service.Eden.PresentationWindowBookAnimalModel),
		};
	}

	public override int ItemCount()
	{
		return global::Jalsato.Service.Eden.PresentationWindowBookAnimalListModel.Count;
	}

	public override bool ScrollHorizontal()
	{
		// Returns false, so the list is not set up for horizontal scrolling.
		return false;
	}

	public global::Jalsato.Service.Eden.PresentationWindowBookAnimalListModel ElementAt(int pIndex)
	{
		// Forwards to the list model with null and true as fixed extra arguments. List and
		// OnPostInitList both use this method.
		return global::Jalsato.Service.Eden.PresentationWindowBookAnimalListModel.ElementAt(pIndex, null, true);
	}

	public override void OnPostLoad(object obj)
	{
		base.OnPostLoad(obj);
		new global::Jalsato.Service.Eden.PresentationWindowBookAnimalModule().Init(obj);
		// Jumps to SHOW without playing, and only when the LWF and its root movie exist.
		if (lwf != null && lwf.rootMovie != null) {
			lwf.rootMovie.GotoLabel ("SHOW");
		}
		CanEscape = true;
		// Clears any id left from a previous opening, so CharmPress does not start from a stale
		// selection.
		animalMasterId = 0;
	}

	public override void Notify(object pObj)
	{
		base.Notify(pObj);
		// The cast requires pObj to be a ModelNotifier; any other object throws
		// InvalidCastException.
		ModelNotifier notifier = (ModelNotifier)pObj;
		// Only changes to the detail model open the panel; other notifications go to the base
		// class alone.
		if (notifier.ModelType == typeof(global::Jalsato.Service.Eden.PresentationWindowBookAnimalModel))
		{
			this.ShowDetail ();
		}
	}

	public void ShowDetail()
	{
		if (lwf != null && lwf.rootMovie != null) {
			// Plays OPEN on the root movie when it exists; otherwise nothing happens.
			lwf.rootMovie.GotoAndPlay ("OPEN");
		}
	}

	public void HitEvent(object obj)
	{
		// The event object must be a boxed int row index, or the unboxing cast throws.
		int pIndex = (int)obj;
		// Stores the row's master id for a later CharmPress.
		animalMasterId = global::Jalsato.Service.Eden.PresentationWindowBookAnimalListModel.Get(pIndex, true).AnimalMasterId;
	}

	public void CharmPress(object obj)
	{
		// ボタンの画像切り替え
		// お守りの切り替え
		MasterAnimalModel master = MasterAnimalModel.Get (animalMasterId);
		// The charm id is fetched once and reused for the thumbnails. The WithCharm stat calls
		// below ask the master for it again.
		int animalCharmId = master.EquipableCharmId ();
		MasterAnimalCharmModel charm = MasterAnimalCharmModel.Get (animalCharmId);

		// CharmIcon holds the toggle state. Exactly "OFF" switches to ON; any other value, null
		// included, switches to OFF.
		PresentationWindowBookAnimalModel model = PresentationWindowBookAnimalModel.Get (true);

		if (model.CharmIcon == "OFF") {
			model.CharmIcon = "ON";
			// Saved before the views are redrawn, so the stored state already matches the new
			// icon.
			model.Save (false);

			Jalsato.Ville.LwfMovieUtility.SetMovieDelegate(
				this,
				"WindowBookAnimal_CharmIcon_Frame",
				pMovie => pMovie.GotoLabel("ON"));

			// Locked stages keep their current thumbnail, power and speed. Each unlocked stage n
			// in 1..3 is redrawn with that n.
			if (model.AnimalStamp1 != "LOCKED") {
				// アニカン更新
				Jalsato.Ville.LwfMovieUtility.SetUIAnimal(new UIAnimalData(animalMasterId, 1, isAdult: false, useImageDimension: true), this, "WindowBookAnimal_AnimalThumbnail1_Animal", true);
				// パワーを更新
				var power = master.CalculatePower(1, 0);
				// With the icon now ON, the thumbnail carries no charm id, and the stats come from
				// CalculatePower and CalculateSpeed with 0 as the second argument.
				var speed = master.CalculateSpeed(1, 0);
				Jalsato.Ville.LwfMovieUtility.SetText(this, "WindowBookAnimal_Power1_Text", power.ToString());
				// Speed selects a labelled frame; for example, speed 3 plays the label "SPEED3".
				// This overload names the root movie explicitly.
				Jalsato.Ville.LwfMovieUtility.SetMovieDelegate(
					this,
					this.lwf.rootMovie,
					"WindowBookAnimal_Speed1_Frame",
					movie => movie.GotoLabel("SPEED" + speed));
			}

			// Stage 2 follows the same steps as stage 1.
			if (model.AnimalStamp2 != "LOCKED") {
				// アニカン更新
				Jalsato.Ville.LwfMovieUtility.SetUIAnimal(new UIAnimalData(animalMasterId, 2, isAdult: false, useImageDimension: true), this, "WindowBookAnimal_AnimalThumbnail2_Animal", true);
				// パワーを更新
				var power = master.CalculatePower(2, 0);
				var speed = master.CalculateSpeed(2, 0);
				Jalsato.Ville.LwfMovieUtility.SetText(this, "WindowBookAnimal_Power2_Text", power.ToString());
				Jalsato.Ville.LwfMovieUtility.SetMovieDelegate(
					this,
					this.lwf.rootMovie,
					"WindowBookAnimal_Speed2_Frame",
					movie => movie.GotoLabel("SPEED" + speed));
			}

			// Stage 3 follows the same steps as stage 1.
			if (model.AnimalStamp3 != "LOCKED") {
				// アニカン更新
				Jalsato.Ville.LwfMovieUtility.SetUIAnimal(new UIAnimalData(animalMasterId, 3, isAdult: false, useImageDimension: true), this, "WindowBookAnimal_AnimalThumbnail3_Animal", true);
				// パワーを更新
				var power = master.CalculatePower(3, 0);
				var speed = master.CalculateSpeed(3, 0);
				Jalsato.Ville.LwfMovieUtility.SetText(this, "WindowBookAnimal_Power3_Text", power.ToString());
				Jalsato.Ville.LwfMovieUtility.SetMovieDelegate(
					this,
					this.lwf.rootMovie,
					"WindowBookAnimal_Speed3_Frame",
					movie => movie.GotoLabel("SPEED" + speed));
			}
		} else {
			// Turning OFF redraws each unlocked stage with the charm: the thumbnail gets
			// animalCharmId, and the stats come from the WithCharm calculations.
			model.CharmIcon = "OFF";
			model.Save (false);

			Jalsato.Ville.LwfMovieUtility.SetMovieDelegate(
				this,
				"WindowBookAnimal_CharmIcon_Frame",
				pMovie => pMovie.GotoLabel("OFF"));

			if (model.AnimalStamp1 != "LOCKED") {
				// アニカン更新
				Jalsato.Ville.LwfMovieUtility.SetUIAnimal(new UIAnimalData(animalMasterId, 1, isAdult: false, useImageDimension: true, animalCharmId: animalCharmId), this, "WindowBookAnimal_AnimalThumbnail1_Animal", true);
				// パワーを更新
				var power = master.CalculatePowerWithCharm(1, master.EquipableCharmId());
				// The speed label is built the same way as in the ON branch, here from the
				// charm-adjusted value.
				var speed = master.CalculateSpeedWithCharm (1, master.EquipableCharmId());
				Jalsato.Ville.LwfMovieUtility.SetText(this, "WindowBookAnimal_Power1_Text", power.ToString());
				Jalsato.Ville.LwfMovieUtility.SetMovieDelegate(
					this,
					this.lwf.rootMovie,
					"WindowBookAnimal_Speed1_Frame",
					movie => movie.GotoLabel("SPEED" + speed));
			}

			// Stage 2 with the charm applied.
			if (model.AnimalStamp2 != "LOCKED") {
				// アニカン更新
				Jalsato.Ville.LwfMovieUtility.SetUIAnimal(new UIAnimalData(animalMasterId, 2, isAdult: false, useImageDimension: true, animalCharmId: animalCharmId), this, "WindowBookAnimal_AnimalThumbnail2_Animal", true);
				// パワーを更新
				var power = master.CalculatePowerWithCharm(2, master.EquipableCharmId());
				var speed = master.CalculateSpeedWithCharm (2, master.EquipableCharmId());
				Jalsato.Ville.LwfMovieUtility.SetText(this, "WindowBookAnimal_Power2_Text", power.ToString());
				Jalsato.Ville.LwfMovieUtility.SetMovieDelegate(
					this,
					this.lwf.rootMovie,
					"WindowBookAnimal_Speed2_Frame",
					movie => movie.GotoLabel("SPEED" + speed));
			}

			// Stage 3 with the charm applied.
			if (model.AnimalStamp3 != "LOCKED") {
				// アニカン更新
				Jalsato.Ville.LwfMovieUtility.SetUIAnimal(new UIAnimalData(animalMasterId, 3, isAdult: false, useImageDimension: true, animalCharmId: animalCharmId), this, "WindowBookAnimal_AnimalThumbnail3_Animal", true);
				// パワーを更新
				var power = master.CalculatePowerWithCharm(3, master.EquipableCharmId());
				var speed = master.CalculateSpeedWithCharm (3, master.EquipableCharmId());
				Jalsato.Ville.LwfMovieUtility.SetText(this, "WindowBookAnimal_Power3_Text", power.ToString());
				Jalsato.Ville.LwfMovieUtility.SetMovieDelegate(
					this,
					this.lwf.rootMovie,
					"WindowBookAnimal_Speed3_Frame",
					movie => movie.GotoLabel("SPEED" + speed));
			}
		}
	}

	public void ClosePress(object obj)
	{
		// Forgets the selection, so a CharmPress before the next HitEvent looks up master id 0.
		animalMasterId = 0;
	}

	public void EscapePress()
	{
		var model = PresentationWindowBookAnimalModel.Get (true);
		// Only a detail state of "Cleared" reacts: CLOSE plays, then Detail is set to null and
		// saved. A second escape therefore does nothing until the state is "Cleared" again.
		if (model.Detail == "Cleared") {
			if (lwf != null && lwf.rootMovie != null) {
				lwf.rootMovie.GotoAndPlay ("CLOSE");
			}
			model.Detail = null;
			model.Save (false);
		}
	}
}
