/*
 * Binds a plant book window made of a list that does not scroll horizontally plus a detail pane.
 * UpdateView pushes the window model's fields onto named movies: stamps, animal and plant
 * thumbnails, counters, texts and rarity stars. List fills one row when the list places it, and
 * OnPostInitList applies the same four row bindings to the visible cells and registers the plant
 * thumbnail constructor. OnPostLoad initializes the window's module before the root jumps to SHOW,
 * and a change notice for the window model plays OPEN.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Jalsato.Ville;
using Jalsato.Service.Eden;

public class LwfWindowBookPlant : LwfList
{
	public override void UpdateView()
	{
		base.UpdateView();
		// Each Set call below reads its property afresh through Get(true); the first argument
		// names the movie to update, the second the model property.
		SetTextMovieData<global::Jalsato.Service.Eden.PresentationWindowBookPlantModel> s_window_book_plant = new SetTextMovieData<global::Jalsato.Service.Eden.PresentationWindowBookPlantModel>(this, global::Jalsato.Service.Eden.PresentationWindowBookPlantModel.Get);
		// An int stamp value selects a frame, any other non-null value a label, and null leaves
		// the stamp unchanged.
		s_window_book_plant.SetFrame("WindowBookPlant_AnimalStamp1_Frame", "AnimalStamp1");
		s_window_book_plant.SetFrame("WindowBookPlant_AnimalStamp2_Frame", "AnimalStamp2");
		s_window_book_plant.SetFrame("WindowBookPlant_AnimalStamp3_Frame", "AnimalStamp3");
		s_window_book_plant.SetFrame("WindowBookPlant_AnimalStampMask1_Frame", "AnimalStampMask1");
		s_window_book_plant.SetFrame("WindowBookPlant_AnimalStampMask2_Frame", "AnimalStampMask2");
		s_window_book_plant.SetFrame("WindowBookPlant_AnimalStampMask3_Frame", "AnimalStampMask3");
		s_window_book_plant.SetUIAnimal("WindowBookPlant_AnimalThumbnail1_Animal", "AnimalThumbnail1");
		s_window_book_plant.SetUIAnimal("WindowBookPlant_AnimalThumbnail2_Animal", "AnimalThumbnail2");
		s_window_book_plant.SetUIAnimal("WindowBookPlant_AnimalThumbnail3_Animal", "AnimalThumbnail3");
		s_window_book_plant.SetFrame("WindowBookPlant_DetailStamp_Frame", "DetailStamp");
		s_window_book_plant.SetUIPlant("WindowBookPlant_DetailThumbnail_Plant", "DetailThumbnail");
		s_window_book_plant.SetFrame("WindowBookPlant_Detail_Frame", "Detail");
		s_window_book_plant.SetFrame("WindowBookPlant_DigitNumOrQuestion_Frame", "DigitNumOrQuestion");
		// If a counter property holds CountUpData, this registers a per-frame count-up task keyed
		// by the movie name.
		s_window_book_plant.SetDigitNum("WindowBookPlant_Exp_DigitNum", "Exp");
		s_window_book_plant.SetDigitNum("WindowBookPlant_Found_DigitNum", "Found");
		// SetText takes the text name first, then the property, then the containing movie.
		s_window_book_plant.SetText("WindowBookPlant_IslandName_Text", "IslandName", "WindowBookPlant_IslandName");
		s_window_book_plant.SetDigitNum("WindowBookPlant_MasterGoal_DigitNum", "MasterGoal");
		s_window_book_plant.SetDigitNum("WindowBookPlant_MasterProgress_DigitNum", "MasterProgress");
		s_window_book_plant.SetText("WindowBookPlant_Name2_Text", "Name2", "WindowBookPlant_Name2");
		s_window_book_plant.SetText("WindowBookPlant_Name_Text", "Name", "WindowBookPlant_Name");
		s_window_book_plant.SetDigitNum("WindowBookPlant_Rarity1_DigitNum", "Rarity1");
		s_window_book_plant.SetDigitNum("WindowBookPlant_Rarity2_DigitNum", "Rarity2");
		s_window_book_plant.SetDigitNum("WindowBookPlant_Rarity3_DigitNum", "Rarity3");
		// Each star toggle changes visibility only when its property is a bool.
		s_window_book_plant.SetVisible("WindowBookPlant_RarityStar1_Toggle", "RarityStar1");
		s_window_book_plant.SetVisible("WindowBookPlant_RarityStar2_Toggle", "RarityStar2");
		s_window_book_plant.SetVisible("WindowBookPlant_RarityStar3_Toggle", "RarityStar3");
		s_window_book_plant.SetDigitNum("WindowBookPlant_Reward_DigitNum", "Reward");
		s_window_book_plant.SetText("WindowBookPlant_Time_Text", "Time", "WindowBookPlant_Time");
		s_window_book_plant.SetDigitNum("WindowBookPlant_Total_DigitNum", "Total");

	}

	public override void List(LWF.Movie pMovie, int pIndex)
	{
		base.List(pMovie, pIndex);
		// ElementAt is converted to the cell delegate, so each read fetches the item at pIndex
		// afresh.
		SetListTextMovieData<global::Jalsato.Service.Eden.PresentationWindowBookPlantListModel> s_window_book_plant_list = new SetListTextMovieData<global::Jalsato.Service.Eden.PresentationWindowBookPlantListModel>(this, pMovie, pIndex, ElementAt);
		s_window_book_plant_list.SetVisible("WindowBookPlantList_AnimalIcon_Toggle", "AnimalIcon");
		s_window_book_plant_list.SetVisible("WindowBookPlantList_NewIcon_Toggle", "NewIcon");
		s_window_book_plant_list.SetFrame("WindowBookPlantList_Stamp_Frame", "Stamp");
		// In a cell this only shows or hides the thumbnail slot; the plant thumbnail itself comes
		// from the constructor registered in OnPostInitList.
		s_window_book_plant_list.SetUIPlant("WindowBookPlantList_Thumbnail_Plant", "Thumbnail");

	}

	public override void OnPostInitList()
	{
		base.OnPostInitList();
		// Same four bindings as List, applied to cells already laid out, so both lists must be
		// changed together when a row binding is added.
		SetListInitTextMovieData<global::Jalsato.Service.Eden.PresentationWindowBookPlantListModel> s_window_book_plant_list = new SetListInitTextMovieData<global::Jalsato.Service.Eden.PresentationWindowBookPlantListModel>(this, ElementAt);
		s_window_book_plant_list.SetVisible("WindowBookPlantList_AnimalIcon_Toggle", "AnimalIcon");
		s_window_book_plant_list.SetVisible("WindowBookPlantList_NewIcon_Toggle", "NewIcon");
		s_window_book_plant_list.SetFrame("WindowBookPlantList_Stamp_Frame", "Stamp");
		s_window_book_plant_list.SetUIPlant("WindowBookPlantList_Thumbnail_Plant", "Thumbnail");

	}

	public override System.Type[] GetUsePresentationModels()
	{
		return new System.Type[] {
			typeof(global::Jalsato.Service.Eden.PresentationWindowBookPlantListModel),
			typeof(global::Jalsato.Service.Eden.PresentationWindowBookPlantModel),
		};
	}

	public override int ItemCount()
	{
		// The list length comes straight from the list model's Count; the initial cell pass stops
		// at this value.
		return global::Jalsato.Service.Eden.PresentationWindowBookPlantListModel.Count;
	}

	public override bool ScrollHorizontal()
	{
		return false;
	}

	public global::Jalsato.Service.Eden.PresentationWindowBookPlantListModel ElementAt(int pIndex)
	{
		// Serves as the row getter for both List and OnPostInitList.
		return global::Jalsato.Service.Eden.PresentationWindowBookPlantListModel.ElementAt(pIndex, null, true);
	}

	public override void OnPostLoad(object obj)
	{
		base.OnPostLoad(obj);
		// The module is initialized with the load argument after the base load step and before the
		// root movie jumps to the SHOW label.
		new global::Jalsato.Service.Eden.PresentationWindowBookPlantModule().Init(obj);
		// Without a loaded root movie the label jump is skipped.
		if (lwf != null && lwf.rootMovie != null) {
			lwf.rootMovie.GotoLabel ("SHOW");
		}
	}

	public override void Notify(object pObj)
	{
		base.Notify(pObj);
		// The cast throws for anything but a ModelNotifier, and a null argument fails on the next
		// line.
		ModelNotifier notifier = (ModelNotifier)pObj;
		// Only window-model notices play OPEN; list-model notices are handled by base.Notify alone
		// here.
		if (notifier.ModelType == typeof(global::Jalsato.Service.Eden.PresentationWindowBookPlantModel))
		{
			if (lwf != null && lwf.rootMovie != null) {
				lwf.rootMovie.GotoAndPlay ("OPEN");
			}
		}
	}
}
