/*
 * Builds the result popup's presentation model from the incentives opened in ConcentrationModel
 * and tells the LWF how many treasures to frame. Init clears the model, then calls
 * updateThumbnails, then passes the opened count to lwf. updateThumbnails first resets all six
 * treasure slots to fixed defaults. It then fills slot i+1 from the i-th opened incentive,
 * choosing a thumbnail kind and a box colour from the item type. Because of this reset, slots
 * without an incentive show the defaults rather than data from an earlier call.
 */
using System;
using System.Linq;
using UnityEngine;
using Jalsato.Ville;
using Jalsato.Ville.Util;
using Jalsato.Ville.Download;
using Jalsato.Ville.Master;
using Jalsato.Ville.Scene;
using Jalsato.Ville.TaskQueue;
using Jalsato.Ville.WebAPI;

namespace Jalsato.Service.Eden
{
	public class PresentationPopupEffectConcentrationResultModule : Module
	{
		/// <summary>
		/// Static and shared. Init calls SetTreasureFrame on it, so it must be assigned before Init
		/// runs.
		/// </summary>
		public static LwfPopupEffectConcentrationResult lwf = null;

		public void Init (object obj)
		{
			// The record is truncated before updateThumbnails loads it, so every save starts from
			// a cleared model.
			PresentationPopupEffectConcentrationResultModel.Truncate (false);
			updateThumbnails ();
			// The frame count is the length of OpenedIncentiveIds, read again here. For example,
			// four opened incentives call SetTreasureFrame(4), even though updateThumbnails fills
			// at most six slots.
			lwf.SetTreasureFrame (ConcentrationModel.Get ().OpenedIncentiveIds ().Count);
		}

		public void SetResultMessage (string message)
		{
			var presetationModel = PresentationPopupEffectConcentrationResultModel.Get ();
			presetationModel.ResultMessage = message;
			presetationModel.Save ();
		}

		/// <summary>
		/// Public and self-resetting, so it can be called again to rebuild all six slots from the
		/// current opened incentives.
		/// </summary>
		public void updateThumbnails ()
		{
			// treasure
			var presentationModel = PresentationPopupEffectConcentrationResultModel.Get ();
			// These chained assignments put every slot back to its default first. Without them, a
			// slot whose incentive has gone would keep its old thumbnail, icon or colour.
			presentationModel.ThumbnailTreasurePlant1 =	presentationModel.ThumbnailTreasurePlant2 =	presentationModel.ThumbnailTreasurePlant3 =
				presentationModel.ThumbnailTreasurePlant4 = presentationModel.ThumbnailTreasurePlant5 = presentationModel.ThumbnailTreasurePlant6 = null;
			presentationModel.ThumbnailTreasureDecoration1 = presentationModel.ThumbnailTreasureDecoration2 = presentationModel.ThumbnailTreasureDecoration3 = 
				presentationModel.ThumbnailTreasureDecoration4 = presentationModel.ThumbnailTreasureDecoration5 = presentationModel.ThumbnailTreasureDecoration6 = null;
			presentationModel.ThumbnailTreasureImage1 = presentationModel.ThumbnailTreasureImage2 = presentationModel.ThumbnailTreasureImage3 =
				presentationModel.ThumbnailTreasureImage4 = presentationModel.ThumbnailTreasureImage5 = presentationModel.ThumbnailTreasureImage6 = null;
			presentationModel.AnimalIcon1 = presentationModel.AnimalIcon2 = presentationModel.AnimalIcon3 =
				presentationModel.AnimalIcon4 =	presentationModel.AnimalIcon5 = presentationModel.AnimalIcon6 = false;
			presentationModel.TreasureBox1 = presentationModel.TreasureBox2 = presentationModel.TreasureBox3 = 
				presentationModel.TreasureBox4 = presentationModel.TreasureBox5 = presentationModel.TreasureBox6 = "COLOR1";
			presentationModel.TreasureBoxOpened1 = presentationModel.TreasureBoxOpened2 = presentationModel.TreasureBoxOpened3 =
				presentationModel.TreasureBoxOpened4 = presentationModel.TreasureBoxOpened5 = presentationModel.TreasureBoxOpened6 = "COLOR1";
			presentationModel.Treasure1 = presentationModel.Treasure2 = presentationModel.Treasure3 = 
				presentationModel.Treasure4 = presentationModel.Treasure5 = presentationModel.Treasure6 = string.Empty;
			presentationModel.Effect = "CLEAR";

			// Index i maps to slot i+1, and only cases 1 to 6 exist, so any opened incentive after
			// the sixth is not shown.
			var incentiveIds = ConcentrationModel.Get ().OpenedIncentiveIds ();
			for (int i = 0; i < incentiveIds.Count; i++)
			{
				var masterIncentiveModel = MasterConcentrationIncentiveModel.Get (incentiveIds [i]);

				switch (i + 1)
				{
				case 1:
					// Both the closed and the opened box fields get the same colour, taken from
					// the item type.
					presentationModel.TreasureBox1 = presentationModel.TreasureBoxOpened1 = calcTreasureBoxColor (masterIncentiveModel.ItemType);
					switch (masterIncentiveModel.ItemType)
					{
					case 2:
						presentationModel.ThumbnailTreasureDecoration1 = new UIDecorationData(masterIncentiveModel.ItemValue, 1.0f);
						break;
					case 3:
						presentationModel.ThumbnailTreasureImage1 = new UIEdenImageData("gem", 0);
						break;
					case 4:
						presentationModel.ThumbnailTreasureImage1 = new UIEdenImageData("lp", 0);
						break;
					// Plant rewards turn on the animal icon when any MasterPlantGimmickModel row
					// has PlantMasterId equal to ItemValue. For example, a plant 40 with one
					// matching row sets AnimalIcon1 to true. With no matching row, the icon stays
					// false from the reset.
					case 1:
						presentationModel.ThumbnailTreasurePlant1 = new UIPlantData(masterIncentiveModel.ItemValue);
						if (MasterPlantGimmickModel.Find().Where(m => m.PlantMasterId == masterIncentiveModel.ItemValue).Any())
						{
							presentationModel.AnimalIcon1 = true;
						}
						break;
					case 7:
						presentationModel.ThumbnailTreasureImage1 = new UIEdenImageData("charmparts", masterIncentiveModel.ItemValue);
						break;
					}
					break;
				case 2:
					presentationModel.TreasureBox2 = presentationModel.TreasureBoxOpened2 = calcTreasureBoxColor (masterIncentiveModel.ItemType);
					switch (masterIncentiveModel.ItemType)
					{
					case 2:
						presentationModel.ThumbnailTreasureDecoration2 = new UIDecorationData(masterIncentiveModel.ItemValue, 1.0f);
						break;
					case 3:
						presentationModel.ThumbnailTreasureImage2 = new UIEdenImageData("gem", 0);
						break;
					case 4:
						presentationModel.ThumbnailTreasureImage2 = new UIEdenImageData("lp", 0);
						break;
					case 1:
						presentationModel.ThumbnailTreasurePlant2 = new UIPlantData(masterIncentiveModel.ItemValue);
						if (MasterPlantGimmickModel.Find().Where(m => m.PlantMasterId == masterIncentiveModel.ItemValue).Any())
						{
							presentationModel.AnimalIcon2 = true;
						}
						break;
					case 7:
						presentationModel.ThumbnailTreasureImage2 = new UIEdenImageData("charmparts", masterIncentiveModel.ItemValue);
						break;
					}
					break;
				case 3:
					presentationModel.TreasureBox3 = presentationModel.TreasureBoxOpened3 = calcTreasureBoxColor (masterIncentiveModel.ItemType);
					switch (masterIncentiveModel.ItemType)
					{
					case 2:
						presentationModel.ThumbnailTreasureDecoration3 = new UIDecorationData(masterIncentiveModel.ItemValue, 1.0f);
						break;
					case 3:
						presentationModel.ThumbnailTreasureImage3 = new UIEdenImageData("gem", 0);
						break;
					case 4:
						presentationModel.ThumbnailTreasureImage3 = new UIEdenImageData("lp", 0);
						break;
					case 1:
						presentationModel.ThumbnailTreasurePlant3 = new UIPlantData(masterIncentiveModel.ItemValue);
						if (MasterPlantGimmickModel.Find().Where(m => m.PlantMasterId == masterIncentiveModel.ItemValue).Any())
						{
							presentationModel.AnimalIcon3 = true;
						}
						break;
					case 7:
						presentationModel.ThumbnailTreasureImage3 = new UIEdenImageData("charmparts", masterIncentiveModel.ItemValue);
						break;
					}
					break;
				case 4:
					presentationModel.TreasureBox4 = presentationModel.TreasureBoxOpened4 = calcTreasureBoxColor (masterIncentiveModel.ItemType);
					switch (masterIncentiveModel.ItemType)
					{
					case 2:
						presentationModel.ThumbnailTreasureDecoration4 = new UIDecorationData(masterIncentiveModel.ItemValue, 1.0f);
						break;
					case 3:
						presentationModel.ThumbnailTreasureImage4 = new UIEdenImageData("gem", 0);
						break;
					case 4:
						presentationModel.ThumbnailTreasureImage4 = new UIEdenImageData("lp", 0);
						break;
					case 1:
						presentationModel.ThumbnailTreasurePlant4 = new UIPlantData(masterIncentiveModel.ItemValue);
						if (MasterPlantGimmickModel.Find().Where(m => m.PlantMasterId == masterIncentiveModel.ItemValue).Any())
						{
							presentationModel.AnimalIcon4 = true;
						}
						break;
					case 7:
						presentationModel.ThumbnailTreasureImage4 = new UIEdenImageData("charmparts", masterIncentiveModel.ItemValue);
						break;
					}
					break;
				case 5:
					presentationModel.TreasureBox5 = presentationModel.TreasureBoxOpened5 = calcTreasureBoxColor (masterIncentiveModel.ItemType);
					switch (masterIncentiveModel.ItemType)
					{
					case 2:
						presentationModel.ThumbnailTreasureDecoration5 = new UIDecorationData(masterIncentiveModel.ItemValue, 1.0f);
						break;
					case 3:
						presentationModel.ThumbnailTreasureImage5 = new UIEdenImageData("gem", 0);
						break;
					case 4:
						presentationModel.ThumbnailTreasureImage5 = new UIEdenImageData("lp", 0);
						break;
					case 1:
						presentationModel.ThumbnailTreasurePlant5 = new UIPlantData(masterIncentiveModel.ItemValue);
						if (MasterPlantGimmickModel.Find().Where(m => m.PlantMasterId == masterIncentiveModel.ItemValue).Any())
						{
							presentationModel.AnimalIcon5 = true;
						}
						break;
					case 7:
						presentationModel.ThumbnailTreasureImage5 = new UIEdenImageData("charmparts", masterIncentiveModel.ItemValue);
						break;
					}
					break;
				case 6:
					presentationModel.TreasureBox6 = presentationModel.TreasureBoxOpened6 = calcTreasureBoxColor (masterIncentiveModel.ItemType);
					switch (masterIncentiveModel.ItemType)
					{
					case 2:
						presentationModel.ThumbnailTreasureDecoration6 = new UIDecorationData(masterIncentiveModel.ItemValue, 1.0f);
						break;
					case 3:
						presentationModel.ThumbnailTreasureImage6 = new UIEdenImageData("gem", 0);
						break;
					case 4:
						presentationModel.ThumbnailTreasureImage6 = new UIEdenImageData("lp", 0);
						break;
					case 1:
						presentationModel.ThumbnailTreasurePlant6 = new UIPlantData(masterIncentiveModel.ItemValue);
						if (MasterPlantGimmickModel.Find().Where(m => m.PlantMasterId == masterIncentiveModel.ItemValue).Any())
						{
							presentationModel.AnimalIcon6 = true;
						}
						break;
					case 7:
						presentationModel.ThumbnailTreasureImage6 = new UIEdenImageData("charmparts", masterIncentiveModel.ItemValue);
						break;
					}
					break;
				}
			}

			presentationModel.Save ();
		}

		/// <summary>
		/// Only type 7 gives "COLOR3". Every other type, including unknown ones, gives "COLOR1".
		/// For example, type 1 returns "COLOR1" and type 7 returns "COLOR3".
		/// </summary>
		private string calcTreasureBoxColor (int incentiveType)
		{
			string ret = "COLOR1";
			
			switch (incentiveType)
			{
			case 7:
				ret = "COLOR3";
				break;
			}
			
			return ret;
		}
	}
}
