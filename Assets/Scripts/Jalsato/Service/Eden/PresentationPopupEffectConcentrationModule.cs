/*
 * Fills a presentation model and a medal list model that an LWF popup animation reads for a
 * box-opening concentration game, and moves that animation between named labels. Init clears both
 * models, rebuilds one list entry per stored medal that has remaining uses, then jumps to the
 * "INIT" label. Each setter loads the one presentation record, changes a field and saves it
 * straight away, so the calls can come in any order. Box labels mirror
 * ConcentrationModel.OpenedIds, where a zero entry means the box has no opened id yet.
 * UpdateIncentives fills the box thumbnails from ConcentrationModel.IncentiveIds. The static lwf
 * field must be assigned before Init or any Start method runs, because GoToLabel goes through it.
 */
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
	/// <summary>
	/// Every method here works on the shared presentation records or on the static lwf, so separate
	/// instances act on the same state.
	/// </summary>
	public class PresentationPopupEffectConcentrationModule : Module
	{
		/// <summary>
		/// Static and shared by all instances. GoToLabel casts it to LWFObject and follows it to
		/// the root movie, so a null value throws a NullReferenceException on the first label jump.
		/// </summary>
		public static LwfPopupEffectConcentration lwf = null;

		/// <summary>
		/// The steps run in a fixed order: both models are cleared first, the list is rebuilt, and
		/// the label jump comes last so the animation starts with the data already in place.
		/// </summary>
		public void Init (object obj)
		{
			PresentationPopupEffectConcentrationModel.Truncate(false);

			// 初期化
			var presentationModel = PresentationPopupEffectConcentrationModel.Get();
			// Saving straight after Get stores the record as it is after the truncate, before any
			// label, box or thumbnail field is set by the other methods.
			presentationModel.Save ();

			// PresentationPopupEffectConcentrationListModel
			PresentationPopupEffectConcentrationListModel.Truncate (false);
			// Medals with zero or negative Remains are skipped. Sorting by MedalMasterId fixes the
			// list order, for example stored medals 12, 3 and 7 are added as 3, 7, 12.
			foreach( var medal in UserAnimalMedalStoredModel.Find().Where(m => m.Remains > 0).OrderBy(m => m.MedalMasterId) )
			{
				var concentrationListModel = PresentationPopupEffectConcentrationListModel.Get (medal.MedalMasterId);
				concentrationListModel.Id = medal.MedalMasterId;
				// The count is wrapped with the arguments 3, Blank and LEFT, which are passed on
				// to DigitNum for display.
				concentrationListModel.MedalCount = new DigitNum (medal.Remains, 3, DigitNum.BlankDigitType.Blank, DigitNum.AlignType.LEFT);
				// The name comes from the medal master, so every stored medal id with remaining
				// uses needs a master record here.
				concentrationListModel.MedalName = MasterAnimalMedalModel.Get (medal.MedalMasterId).Name;
				// The thumbnail is keyed by the "animalmedal" category and the medal's master id.
				concentrationListModel.Thumbnail = new UIEdenImageData("animalmedal", medal.MedalMasterId);
				concentrationListModel.Save (false);
			}

			GoToLabel ("INIT");
		}

		public void StartNoMedalMessage ()
		{
			GoToLabel ("NO_MEDAL");
		}

		public void StartFirstTimeMessage ()
		{
			GoToLabel ("FIRST");
		}

		public void StartSelectingMedal ()
		{
			GoToLabel ("NORMAL");
		}

		/// <summary>
		/// This jumps to LIST_HIDE, while StartSelectingBoxImmidately jumps straight to the START
		/// label.
		/// </summary>
		public void StartSelectingBox ()
		{
			GoToLabel ("LIST_HIDE");
		}

		public void StartSelectingBoxImmidately ()
		{
			GoToLabel ("START");
		}
		
		public void StartConcentrationEnd ()
		{
			GoToLabel ("CONCENTRATION_END");
		}

		/// <summary>
		/// The label string is stored as given and is not checked here.
		/// </summary>
		public void SetBalloonLabel (string label)
		{
			var presentationModel = PresentationPopupEffectConcentrationModel.Get();
			presentationModel.Balloon = label;
			presentationModel.Save ();
		}

		public void SetBalloonMessage (string message)
		{
			var presentationModel = PresentationPopupEffectConcentrationModel.Get();
			presentationModel.MessageText = message;
			presentationModel.Save ();
		}

		public void SetSignalLabel (string label)
		{
			var presentationModel = PresentationPopupEffectConcentrationModel.Get();
			presentationModel.Signal = label;
			presentationModel.Save ();
		}

		/// <summary>
		/// boxid is one-based, 1 to 12, so boxid 1 sets Judgment1. Any other value changes no
		/// field, but the record is still saved.
		/// </summary>
		public void SetJudgmentLabel (int boxid, string label)
		{
			var presentationModel = PresentationPopupEffectConcentrationModel.Get();
			switch (boxid)
			{
			case 1:
				presentationModel.Judgment1 = label;
				break;
			case 2:
				presentationModel.Judgment2 = label;
				break;
			case 3:
				presentationModel.Judgment3 = label;
				break;
			case 4:
				presentationModel.Judgment4 = label;
				break;
			case 5:
				presentationModel.Judgment5 = label;
				break;
			case 6:
				presentationModel.Judgment6 = label;
				break;
			case 7:
				presentationModel.Judgment7 = label;
				break;
			case 8:
				presentationModel.Judgment8 = label;
				break;
			case 9:
				presentationModel.Judgment9 = label;
				break;
			case 10:
				presentationModel.Judgment10 = label;
				break;
			case 11:
				presentationModel.Judgment11 = label;
				break;
			case 12:
				presentationModel.Judgment12 = label;
				break;
			}
			presentationModel.Save ();
		}

		public void SetHeartIconLabel (string label)
		{
			var presentationModel = PresentationPopupEffectConcentrationModel.Get();
			presentationModel.HeartIcon = label;
			presentationModel.Save ();
		}

		public void SetMagicberryLabel (string label)
		{
			var presentationModel = PresentationPopupEffectConcentrationModel.Get();
			presentationModel.Magicberry = label;
			presentationModel.Save ();
		}

		/// <summary>
		/// Entry i of OpenedIds sets Box(i+1): zero gives "WAIT" and any other id gives "OPEN_END".
		/// For example, OpenedIds [0, 5, 0] sets Box1 "WAIT", Box2 "OPEN_END" and Box3 "WAIT".
		/// Entries past the twelfth are ignored, and boxes past the list's length keep their
		/// labels.
		/// </summary>
		public void UpdateBoxes (bool saveFlag)
		{
			var concentrationModel = ConcentrationModel.Get ();
			var presentationModel = PresentationPopupEffectConcentrationModel.Get ();
			var openedIds = concentrationModel.OpenedIds;

			for (var i = 0; i < openedIds.Count; i++)
			{
				var opendId = openedIds [i];

				switch (i)
				{
				case 0:
					presentationModel.Box1 = opendId == 0 ? "WAIT" : "OPEN_END";
					break;
				case 1:
					presentationModel.Box2 = opendId == 0 ? "WAIT" : "OPEN_END";
					break;
				case 2:
					presentationModel.Box3 = opendId == 0 ? "WAIT" : "OPEN_END";
					break;
				case 3:
					presentationModel.Box4 = opendId == 0 ? "WAIT" : "OPEN_END";
					break;
				case 4:
					presentationModel.Box5 = opendId == 0 ? "WAIT" : "OPEN_END";
					break;
				case 5:
					presentationModel.Box6 = opendId == 0 ? "WAIT" : "OPEN_END";
					break;
				case 6:
					presentationModel.Box7 = opendId == 0 ? "WAIT" : "OPEN_END";
					break;
				case 7:
					presentationModel.Box8 = opendId == 0 ? "WAIT" : "OPEN_END";
					break;
				case 8:
					presentationModel.Box9 = opendId == 0 ? "WAIT" : "OPEN_END";
					break;
				case 9:
					presentationModel.Box10 = opendId == 0 ? "WAIT" : "OPEN_END";
					break;
				case 10:
					presentationModel.Box11 = opendId == 0 ? "WAIT" : "OPEN_END";
					break;
				case 11:
					presentationModel.Box12 = opendId == 0 ? "WAIT" : "OPEN_END";
					break;
				}
			}
			
			// Unlike the other writers, this one passes the caller's flag through to Save.
			presentationModel.Save (saveFlag);
		}

		/// <summary>
		/// Returns to "CLOSE" only those boxes whose OpenedIds entry is still zero but whose label
		/// reads "OPEN_END". For example, with OpenedIds [0, 9] and both labels "OPEN_END", Box1
		/// becomes "CLOSE" and Box2 is left as it is. Boxes with any other label are not touched.
		/// </summary>
		public void CloseBoxes ()
		{
			var concentrationModel = ConcentrationModel.Get ();
			var presentationModel = PresentationPopupEffectConcentrationModel.Get ();
			var openedIds = concentrationModel.OpenedIds;

			for (var i = 0; i < openedIds.Count; i++)
			{
				var opendId = openedIds [i];
				
				// A non-zero id marks the box as opened in ConcentrationModel, so its label is
				// kept.
				if (opendId == 0)
				{
					switch (i)
					{
					case 0:
						if (presentationModel.Box1 == "OPEN_END")
						{
							presentationModel.Box1 = "CLOSE";
						}
						break;
					case 1:
						if (presentationModel.Box2 == "OPEN_END")
						{
							presentationModel.Box2 = "CLOSE";
						}
						break;
					case 2:
						if (presentationModel.Box3 == "OPEN_END")
						{
							presentationModel.Box3 = "CLOSE";
						}
						break;
					case 3:
						if (presentationModel.Box4 == "OPEN_END")
						{
							presentationModel.Box4 = "CLOSE";
						}
						break;
					case 4:
						if (presentationModel.Box5 == "OPEN_END")
						{
							presentationModel.Box5 = "CLOSE";
						}
						break;
					case 5:
						if (presentationModel.Box6 == "OPEN_END")
						{
							presentationModel.Box6 = "CLOSE";
						}
						break;
					case 6:
						if (presentationModel.Box7 == "OPEN_END")
						{
							presentationModel.Box7 = "CLOSE";
						}
						break;
					case 7:
						if (presentationModel.Box8 == "OPEN_END")
						{
							presentationModel.Box8 = "CLOSE";
						}
						break;
					case 8:
						if (presentationModel.Box9 == "OPEN_END")
						{
							presentationModel.Box9 = "CLOSE";
						}
						break;
					case 9:
						if (presentationModel.Box10 == "OPEN_END")
						{
							presentationModel.Box10 = "CLOSE";
						}
						break;
					case 10:
						if (presentationModel.Box11 == "OPEN_END")
						{
							presentationModel.Box11 = "CLOSE";
						}
						break;
					case 11:
						if (presentationModel.Box12 == "OPEN_END")
						{
							presentationModel.Box12 = "CLOSE";
						}
						break;
					}
				}
			}
			
			presentationModel.Save ();
		}

		/// <summary>
		/// Counts the boxes that CloseBoxes would close: those with a zero OpenedIds entry and an
		/// "OPEN_END" label. It writes and saves nothing. Called before CloseBoxes, it gives the
		/// number about to be closed. Called right after it, those same boxes no longer count. For
		/// example, OpenedIds [0, 0, 4] with labels "OPEN_END", "WAIT", "OPEN_END" returns 1.
		/// </summary>
		public int TemporaryOpenBoxCount ()
		{
			var concentrationModel = ConcentrationModel.Get ();
			var presentationModel = PresentationPopupEffectConcentrationModel.Get ();
			var openedIds = concentrationModel.OpenedIds;
			var openBoxCount = 0;

			for (var i = 0; i < openedIds.Count; i++)
			{
				var opendId = openedIds [i];
				
				if (opendId == 0)
				{
					switch (i)
					{
					case 0:
						if (presentationModel.Box1 == "OPEN_END")
						{
							openBoxCount++;
						}
						break;
					case 1:
						if (presentationModel.Box2 == "OPEN_END")
						{
							openBoxCount++;
						}
						break;
					case 2:
						if (presentationModel.Box3 == "OPEN_END")
						{
							openBoxCount++;
						}
						break;
					case 3:
						if (presentationModel.Box4 == "OPEN_END")
						{
							openBoxCount++;
						}
						break;
					case 4:
						if (presentationModel.Box5 == "OPEN_END")
						{
							openBoxCount++;
						}
						break;
					case 5:
						if (presentationModel.Box6 == "OPEN_END")
						{
							openBoxCount++;
						}
						break;
					case 6:
						if (presentationModel.Box7 == "OPEN_END")
						{
							openBoxCount++;
						}
						break;
					case 7:
						if (presentationModel.Box8 == "OPEN_END")
						{
							openBoxCount++;
						}
						break;
					case 8:
						if (presentationModel.Box9 == "OPEN_END")
						{
							openBoxCount++;
						}
						break;
					case 9:
						if (presentationModel.Box10 == "OPEN_END")
						{
							openBoxCount++;
						}
						break;
					case 10:
						if (presentationModel.Box11 == "OPEN_END")
						{
							openBoxCount++;
						}
						break;
					case 11:
						if (presentationModel.Box12 == "OPEN_END")
						{
							openBoxCount++;
						}
						break;
					}
				}
			}

			return openBoxCount;
		}

		/// <summary>
		/// Entry i of IncentiveIds fills the thumbnail fields of box i+1. The item type chooses the
		/// field: 1 sets the plant field, 2 the decoration field, and 3, 4 and 7 the image field.
		/// Any other type sets nothing. Fields are not cleared first, so values from an earlier
		/// call stay on the model.
		/// </summary>
		public void UpdateIncentives ()
		{
			var concentrationModel = ConcentrationModel.Get ();
			var presentationModel = PresentationPopupEffectConcentrationModel.Get ();
			var incentiveIds = concentrationModel.IncentiveIds;

			for (var i = 0; i < incentiveIds.Count; i++)
			{
				var incentiveId = incentiveIds [i];
				// Each incentive id needs a master record, because ItemType and ItemValue are read
				// from it without a check.
				var masterModel = MasterConcentrationIncentiveModel.Get (incentiveId);
				var itemType = masterModel.ItemType;
				var itemValue = masterModel.ItemValue;


				// The outer switch is zero-based and covers indexes 0 to 11, so only the first
				// twelve incentives are shown.
				switch (i)
				{
				case 0:
					switch (itemType)
					{
					case 1:
						presentationModel.ThumbnailBoxPlant1 = new UIPlantData(itemValue);
						break;
					case 2:
						// The decoration is built from ItemValue, with 1.0f passed as the second
						// argument.
						presentationModel.ThumbnailBoxDecoration1 = new UIDecorationData(itemValue, 1.0f);
						break;
					case 3:
						// Types 3 and 4 ignore ItemValue and always use image index 0 of their
						// category. Type 7 uses ItemValue as the index.
						presentationModel.ThumbnailBoxImage1 = new UIEdenImageData("gem", 0);
						break;
					case 4:
						presentationModel.ThumbnailBoxImage1 = new UIEdenImageData("lp", 0);
						break;
					case 7:
						presentationModel.ThumbnailBoxImage1 = new UIEdenImageData("charmparts", itemValue);
						break;
					}
					break;
				case 1:
					switch (itemType)
					{
					case 1:
						presentationModel.ThumbnailBoxPlant2 = new UIPlantData(itemValue);
						break;
					case 2:
						presentationModel.ThumbnailBoxDecoration2 = new UIDecorationData(itemValue, 1.0f);
						break;
					case 3:
						presentationModel.ThumbnailBoxImage2 = new UIEdenImageData("gem", 0);
						break;
					case 4:
						presentationModel.ThumbnailBoxImage2 = new UIEdenImageData("lp", 0);
						break;
					case 7:
						presentationModel.ThumbnailBoxImage2 = new UIEdenImageData("charmparts", itemValue);
						break;
					}
					break;
				case 2:
					switch (itemType)
					{
					case 1:
						presentationModel.ThumbnailBoxPlant3 = new UIPlantData(itemValue);
						break;
					case 2:
						presentationModel.ThumbnailBoxDecoration3 = new UIDecorationData(itemValue, 1.0f);
						break;
					case 3:
						presentationModel.ThumbnailBoxImage3 = new UIEdenImageData("gem", 0);
						break;
					case 4:
						presentationModel.ThumbnailBoxImage3 = new UIEdenImageData("lp", 0);
						break;
					case 7:
						presentationModel.ThumbnailBoxImage3 = new UIEdenImageData("charmparts", itemValue);
						break;
					}
					break;
				case 3:
					switch (itemType)
					{
					case 1:
						presentationModel.ThumbnailBoxPlant4 = new UIPlantData(itemValue);
						break;
					case 2:
						presentationModel.ThumbnailBoxDecoration4 = new UIDecorationData(itemValue, 1.0f);
						break;
					case 3:
						presentationModel.ThumbnailBoxImage4 = new UIEdenImageData("gem", 0);
						break;
					case 4:
						presentationModel.ThumbnailBoxImage4 = new UIEdenImageData("lp", 0);
						break;
					case 7:
						presentationModel.ThumbnailBoxImage4 = new UIEdenImageData("charmparts", itemValue);
						break;
					}
					break;
				case 4:
					switch (itemType)
					{
					case 1:
						presentationModel.ThumbnailBoxPlant5 = new UIPlantData(itemValue);
						break;
					case 2:
						presentationModel.ThumbnailBoxDecoration5 = new UIDecorationData(itemValue, 1.0f);
						break;
					case 3:
						presentationModel.ThumbnailBoxImage5 = new UIEdenImageData("gem", 0);
						break;
					case 4:
						presentationModel.ThumbnailBoxImage5 = new UIEdenImageData("lp", 0);
						break;
					case 7:
						presentationModel.ThumbnailBoxImage5 = new UIEdenImageData("charmparts", itemValue);
						break;
					}
					break;
				case 5:
					switch (itemType)
					{
					case 1:
						presentationModel.ThumbnailBoxPlant6 = new UIPlantData(itemValue);
						break;
					case 2:
						presentationModel.ThumbnailBoxDecoration6 = new UIDecorationData(itemValue, 1.0f);
						break;
					case 3:
						presentationModel.ThumbnailBoxImage6 = new UIEdenImageData("gem", 0);
						break;
					case 4:
						presentationModel.ThumbnailBoxImage6 = new UIEdenImageData("lp", 0);
						break;
					case 7:
						presentationModel.ThumbnailBoxImage6 = new UIEdenImageData("charmparts", itemValue);
						break;
					}
					break;
				case 6:
					switch (itemType)
					{
					case 1:
						presentationModel.ThumbnailBoxPlant7 = new UIPlantData(itemValue);
						break;
					case 2:
						presentationModel.ThumbnailBoxDecoration7 = new UIDecorationData(itemValue, 1.0f);
						break;
					case 3:
						presentationModel.ThumbnailBoxImage7 = new UIEdenImageData("gem", 0);
						break;
					case 4:
						presentationModel.ThumbnailBoxImage7 = new UIEdenImageData("lp", 0);
						break;
					case 7:
						presentationModel.ThumbnailBoxImage7 = new UIEdenImageData("charmparts", itemValue);
						break;
					}
					break;
				case 7:
					switch (itemType)
					{
					case 1:
						presentationModel.ThumbnailBoxPlant8 = new UIPlantData(itemValue);
						break;
					case 2:
						presentationModel.ThumbnailBoxDecoration8 = new UIDecorationData(itemValue, 1.0f);
						break;
					case 3:
						presentationModel.ThumbnailBoxImage8 = new UIEdenImageData("gem", 0);
						break;
					case 4:
						presentationModel.ThumbnailBoxImage8 = new UIEdenImageData("lp", 0);
						break;
					case 7:
						presentationModel.ThumbnailBoxImage8 = new UIEdenImageData("charmparts", itemValue);
						break;
					}
					break;
				case 8:
					switch (itemType)
					{
					case 1:
						presentationModel.ThumbnailBoxPlant9 = new UIPlantData(itemValue);
						break;
					case 2:
						presentationModel.ThumbnailBoxDecoration9 = new UIDecorationData(itemValue, 1.0f);
						break;
					case 3:
						presentationModel.ThumbnailBoxImage9 = new UIEdenImageData("gem", 0);
						break;
					case 4:
						presentationModel.ThumbnailBoxImage9 = new UIEdenImageData("lp", 0);
						break;
					case 7:
						presentationModel.ThumbnailBoxImage9 = new UIEdenImageData("charmparts", itemValue);
						break;
					}
					break;
				case 9:
					switch (itemType)
					{
					case 1:
						presentationModel.ThumbnailBoxPlant10 = new UIPlantData(itemValue);
						break;
					case 2:
						presentationModel.ThumbnailBoxDecoration10 = new UIDecorationData(itemValue, 1.0f);
						break;
					case 3:
						presentationModel.ThumbnailBoxImage10 = new UIEdenImageData("gem", 0);
						break;
					case 4:
						presentationModel.ThumbnailBoxImage10 = new UIEdenImageData("lp", 0);
						break;
					case 7:
						presentationModel.ThumbnailBoxImage10 = new UIEdenImageData("charmparts", itemValue);
						break;
					}
					break;
				case 10:
					switch (itemType)
					{
					case 1:
						presentationModel.ThumbnailBoxPlant11 = new UIPlantData(itemValue);
						break;
					case 2:
						presentationModel.ThumbnailBoxDecoration11 = new UIDecorationData(itemValue, 1.0f);
						break;
					case 3:
						presentationModel.ThumbnailBoxImage11 = new UIEdenImageData("gem", 0);
						break;
					case 4:
						presentationModel.ThumbnailBoxImage11 = new UIEdenImageData("lp", 0);
						break;
					case 7:
						presentationModel.ThumbnailBoxImage11 = new UIEdenImageData("charmparts", itemValue);
						break;
					}
					break;
				case 11:
					switch (itemType)
					{
					case 1:
						presentationModel.ThumbnailBoxPlant12 = new UIPlantData(itemValue);
						break;
					case 2:
						presentationModel.ThumbnailBoxDecoration12 = new UIDecorationData(itemValue, 1.0f);
						break;
					case 3:
						presentationModel.ThumbnailBoxImage12 = new UIEdenImageData("gem", 0);
						break;
					case 4:
						presentationModel.ThumbnailBoxImage12 = new UIEdenImageData("lp", 0);
						break;
					case 7:
						presentationModel.ThumbnailBoxImage12 = new UIEdenImageData("charmparts", itemValue);
						break;
					}
					break;
				}
			}

			presentationModel.Save ();
		}
		
		/// <summary>
		/// Negative counts are raised to zero before storing, so -3 is stored as 0. Other values
		/// are stored unchanged.
		/// </summary>
		public void SetHeartStock (int count)
		{
			if (count < 0)
			{
				count = 0;
			}
			
			var presentationModel = PresentationPopupEffectConcentrationModel.Get ();
			presentationModel.HeartStock = count;
			presentationModel.Save ();
		}
		
		/// <summary>
		/// Uses the same one-based numbering as SetJudgmentLabel, so boxid 3 sets Box3, which
		/// matches OpenedIds[2] in UpdateBoxes. Out-of-range ids change nothing, but the record is
		/// still saved.
		/// </summary>
		public void SetBoxLabel (int boxid, string label)
		{
			var presentationModel = PresentationPopupEffectConcentrationModel.Get ();
			switch (boxid)
			{
			case 1:
				presentationModel.Box1 = label;
				break;
			case 2:
				presentationModel.Box2 = label;
				break;
			case 3:
				presentationModel.Box3 = label;
				break;
			case 4:
				presentationModel.Box4 = label;
				break;
			case 5:
				presentationModel.Box5 = label;
				break;
			case 6:
				presentationModel.Box6 = label;
				break;
			case 7:
				presentationModel.Box7 = label;
				break;
			case 8:
				presentationModel.Box8 = label;
				break;
			case 9:
				presentationModel.Box9 = label;
				break;
			case 10:
				presentationModel.Box10 = label;
				break;
			case 11:
				presentationModel.Box11 = label;
				break;
			case 12:
				presentationModel.Box12 = label;
				break;
			}
			presentationModel.Save ();
		}

		/// <summary>
		/// Init and every Start method pass through here. The name goes to GotoLabel on the LWF
		/// root movie, so it must match a label in that animation.
		/// </summary>
		public void GoToLabel (string name)
		{
			((LWFObject)lwf).lwf.rootMovie.GotoLabel (name);
		}
	}
}
