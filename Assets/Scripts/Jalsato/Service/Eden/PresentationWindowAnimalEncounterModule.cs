/*
 * Drives the animal-encounter window of a hunt by writing string state labels onto
 * PresentationWindowAnimalEncounterModel and saving it, and in a few methods by jumping named
 * frames of the static lwf movie directly. Each method reads the current hunt from
 * AnimalHuntEngine (remaining hearts, hunt status, bonus hearts, item flag) and the animal's
 * master record. From these it picks labels for the animal clip (Mc), the control panel (UI), the
 * message box, the seven heart slots and the throw effects. Init resets every field before the
 * other methods build on it, and methods such as EscapeEnd, ReturnEnd and HoldUI move a label to
 * its settled _END form. A throw runs from ThrowPress, which blocks interaction, through
 * ThrowAcorn, which unlocks it, to AcornThrowEnd, which either scripts a tutorial result or calls
 * AnimalHuntModule.Hunt.
 */
namespace Jalsato.Service.Eden
{
	using System;

	/// <summary>
	/// Has no instance fields, only the static ones below. All hunt progress lives in
	/// AnimalHuntModel and all view state in the presentation model, so any instance of this module
	/// behaves the same.
	/// </summary>
	public class PresentationWindowAnimalEncounterModule : Ville.Module
	{
		/// <summary>
		/// The numbers match the raw HuntStatus integers that Approach, AnimalGet and AcornThrowEnd
		/// compare against. 2 and 99 are handled alike as a plain approach, 3 selects the critical
		/// clip, and 4 is written by the tutorial escape path.
		/// </summary>
		public enum HuntStatus
		{
			Failure = 1,
			Hit = 2,
			CriticalHit = 3,
			MissOut = 4,
			MagicBerry = 99
		}

		/// <summary>
		/// ThrowGem draws a colour index below this bound and adds one, so the spinning berry label
		/// ranges over COLOR1 to COLOR5.
		/// </summary>
		public static readonly int MAX_MAGIC_BERRY_COLOR = 5;

		/// <summary>
		/// Clip labels are numbered by progress as MAX_STEP minus RequiredRemains. For example,
		/// with 2 hearts remaining Approach picks APPROACH3.
		/// </summary>
		public static readonly int MAX_STEP = 5;

		/// <summary>
		/// Upper bound for the HEARTn label in ShowStaticHearts, matching the seven Heart1 to
		/// Heart7 slots. A RequiredCount outside 1 to 7 falls back to HEART7_END.
		/// </summary>
		public static readonly int MAX_REQUIRED = 7;

		/// <summary>
		/// Not assigned in this class. RunEnd, the AnimalGet(object) overload and every method that
		/// calls SetMovieDelegate dereference it, so it must be set before any of them run.
		/// </summary>
		public static global::LwfWindowAnimalEncounter lwf;

		/// <summary>
		/// Resets the window for a new or resumed encounter, applies a few special cases, saves,
		/// and then opens the transition. Every label is written explicitly so that no state from a
		/// previous hunt leaks into the new one.
		/// </summary>
		public void Init(object obj)
		{
			AnimalHuntModel animalHuntModel = AnimalHuntEngine.GetInstance().GetAnimalHuntModel();
			MasterAnimalModel masterAnimalModel = MasterAnimalModel.Get(animalHuntModel.AnimalMasterId);
			PresentationWindowAnimalEncounterModel presentationWindowAnimalEncounterModel = PresentationWindowAnimalEncounterModel.Get(true);
			// All seven heart slots start BLANK and the heart row stays HIDDEN until
			// AnimateBlankHeart, AnimateBonusHearts or ShowStaticHearts picks a HEARTn label.
			presentationWindowAnimalEncounterModel.GetSuccess = "HIDE";
			presentationWindowAnimalEncounterModel.Heart1 = "BLANK";
			presentationWindowAnimalEncounterModel.Heart2 = "BLANK";
			presentationWindowAnimalEncounterModel.Heart3 = "BLANK";
			presentationWindowAnimalEncounterModel.Heart4 = "BLANK";
			presentationWindowAnimalEncounterModel.Heart5 = "BLANK";
			presentationWindowAnimalEncounterModel.Heart6 = "BLANK";
			presentationWindowAnimalEncounterModel.Heart7 = "BLANK";
			presentationWindowAnimalEncounterModel.Hearts = "HIDDEN";
			// Rare animals start on a separate intro clip. ShowEnd later branches on the same
			// IsRare test.
			if (masterAnimalModel.IsRare())
			{
				presentationWindowAnimalEncounterModel.Mc = "SHOW_RARE";
			}
			else
			{
				presentationWindowAnimalEncounterModel.Mc = "SHOW";
			}
			// The gem buttons appear only before any heart has been earned (RequiredRemains still
			// equals RequiredCount) and never during a tutorial. For example, an animal needing 4
			// with 4 remaining shows them, and with 3 remaining hides them.
			if (masterAnimalModel.RequiredCount == animalHuntModel.RequiredRemains && !TutorialEngine.GetInstance().IsBusy)
			{
				// The chained assignment writes the same value to both GemButton and GemButton2.
				presentationWindowAnimalEncounterModel.GemButton2 = (presentationWindowAnimalEncounterModel.GemButton = "SHOW");
			}
			else
			{
				presentationWindowAnimalEncounterModel.GemButton2 = (presentationWindowAnimalEncounterModel.GemButton = "HIDE");
			}
			presentationWindowAnimalEncounterModel.MessageText = string.Empty;
			presentationWindowAnimalEncounterModel.IntroMessageText = string.Empty;
			presentationWindowAnimalEncounterModel.MessageRarity = masterAnimalModel.Rarity;
			presentationWindowAnimalEncounterModel.Message = "HIDDEN";
			presentationWindowAnimalEncounterModel.Rarity = masterAnimalModel.Rarity;
			presentationWindowAnimalEncounterModel.SuccessRarityStar = "HIDE";
			presentationWindowAnimalEncounterModel.SuccessHeart = "HIDDEN";
			presentationWindowAnimalEncounterModel.UI = "HIDDEN";
			presentationWindowAnimalEncounterModel.AcornThrow = "THROW_END";
			presentationWindowAnimalEncounterModel.ShowRare = "STOP";
			presentationWindowAnimalEncounterModel.EncounterRarityStar = "STOP";
			presentationWindowAnimalEncounterModel.TutorialFrame1 = "HIDDEN";
			presentationWindowAnimalEncounterModel.TutorialArrow1 = "HIDDEN";
			presentationWindowAnimalEncounterModel.TutorialArrow2 = "HIDDEN";
			// A positive PlantGimmickPropertyMasterId marks a hunt with an item. That same test
			// later chooses the ITEM_ variants of the UI and message labels.
			if (animalHuntModel.PlantGimmickPropertyMasterId > 0)
			{
				presentationWindowAnimalEncounterModel.GetItemIcon = "SHOW";
				presentationWindowAnimalEncounterModel.ItemIcon = "SHOW";
			}
			else
			{
				presentationWindowAnimalEncounterModel.ItemIcon = "HIDE";
				presentationWindowAnimalEncounterModel.GetItemIcon = "HIDE";
			}
			// Thumbnails are cleared here. For a non-rare hunt with an item, ShowPresentThumbnail
			// is called below to fill them.
			presentationWindowAnimalEncounterModel.ThumbnailDecoration = null;
			presentationWindowAnimalEncounterModel.ThumbnailImage = null;
			presentationWindowAnimalEncounterModel.ThumbnailPlant = null;
			presentationWindowAnimalEncounterModel.MagicBerry = string.Empty;
			presentationWindowAnimalEncounterModel.MagicBerryGlow = string.Empty;
			presentationWindowAnimalEncounterModel.MagicBerrySpinning = "COLOR1";
			presentationWindowAnimalEncounterModel.MagicBerryThrowing = string.Empty;
			if (!masterAnimalModel.IsRare() && animalHuntModel.PlantGimmickPropertyMasterId > 0)
			{
				AnimalHuntModule.ShowPresentThumbnail();
			}
			// A rare hunt that was saved mid-escape jumps straight to the settled escape state.
			// ContinueEscaping does not save, so the Save call that follows is what stores its
			// changes.
			if (masterAnimalModel.IsRare() && animalHuntModel.IsEscaping == 1)
			{
				this.ContinueEscaping();
			}
			presentationWindowAnimalEncounterModel.Save(true);
			// Tutorial 7 skips the appear animation. It draws the hearts statically, sets the
			// clip's end frame, shows the panel and bounces the first arrow, and then saves again.
			if (TutorialEngine.GetInstance().IsBusy)
			{
				if (TutorialEngine.GetInstance().Id == 7)
				{
					this.ShowStaticHearts();
					this.AppearEnd();
					presentationWindowAnimalEncounterModel.UI = "SHOW";
					presentationWindowAnimalEncounterModel.TutorialArrow1 = "BOUND";
					presentationWindowAnimalEncounterModel.Save(true);
				}
				// The tutorial is told the encounter has started whatever its id, but only while a
				// tutorial is running.
				TutorialEngine.GetInstance().Tutorial.Event(TutorialEvent.Animal_Start, null);
			}
			// Opening the transition and unlocking ANIMAL_HUNT_TRANSITION come last, after every
			// label has been saved.
			ViewEngine.GetInstance().OpenTransitionEffect();
			ViewEngine.GetInstance().UnlockInteraction(EdenConstants.ANIMAL_HUNT_TRANSITION, true);
		}

		/// <summary>
		/// Passes the call straight to the lwf window object, which must already be assigned.
		/// </summary>
		public void RunEnd(object obj)
		{
			PresentationWindowAnimalEncounterModule.lwf.RunEnd(obj);
		}

		/// <summary>
		/// This overload, which takes an object, only forwards to lwf. The parameterless AnimalGet
		/// below sets the labels itself.
		/// </summary>
		public void AnimalGet(object obj)
		{
			PresentationWindowAnimalEncounterModule.lwf.AnimalGet(obj);
		}

		/// <summary>
		/// Applies the same static layout Init uses for tutorial 7: hearts filled to current
		/// progress, the appear end frame, the panel shown and the first arrow bouncing.
		/// </summary>
		public void SetForTutorialAnimalMax()
		{
			this.ShowStaticHearts();
			this.AppearEnd();
			PresentationWindowAnimalEncounterModel presentationWindowAnimalEncounterModel = PresentationWindowAnimalEncounterModel.Get(true);
			presentationWindowAnimalEncounterModel.UI = "SHOW";
			presentationWindowAnimalEncounterModel.TutorialArrow1 = "BOUND";
			presentationWindowAnimalEncounterModel.Save(true);
		}

		/// <summary>
		/// Shows the timid-animal text and hides the panel only when it sits in one of its settled
		/// shown states.
		/// </summary>
		public void ShowTimidAnimalMessage()
		{
			PresentationWindowAnimalEncounterModel presentationWindowAnimalEncounterModel = PresentationWindowAnimalEncounterModel.Get(true);
			presentationWindowAnimalEncounterModel.MessageText = MasterTextModel.GetMessage("WindowAnimalEncounter_Message_Timid_Animal");
			presentationWindowAnimalEncounterModel.Message = "SHOW";
			// Only the settled labels SHOW_END, ITEM_SHOW_END and SHOW_AFTER_THROW_END switch to
			// HIDE. A panel that is hidden, throwing or still animating in keeps its label. The
			// same test recurs in EscapeEnd, ReturnEnd, HuntEnd, HideUI and
			// HeartCriticalSuccessEnd.
			if (presentationWindowAnimalEncounterModel.UI == "SHOW_END" || presentationWindowAnimalEncounterModel.UI == "ITEM_SHOW_END" || presentationWindowAnimalEncounterModel.UI == "SHOW_AFTER_THROW_END")
			{
				presentationWindowAnimalEncounterModel.UI = "HIDE";
			}
			presentationWindowAnimalEncounterModel.Save(true);
		}

		public void ShowItemMessage()
		{
			PresentationWindowAnimalEncounterModel presentationWindowAnimalEncounterModel = PresentationWindowAnimalEncounterModel.Get(true);
			presentationWindowAnimalEncounterModel.MessageText = MasterTextModel.GetMessage("WindowAnimalEncounter_Message_Item");
			presentationWindowAnimalEncounterModel.Message = "SHOW";
			presentationWindowAnimalEncounterModel.Save(true);
		}

		/// <summary>
		/// Settles the message box on the variant that matches whether the hunt has an item, and
		/// saves with false rather than true as most methods do.
		/// </summary>
		public void MessageShowEnd()
		{
			AnimalHuntModel animalHuntModel = AnimalHuntEngine.GetInstance().GetAnimalHuntModel();
			PresentationWindowAnimalEncounterModel presentationWindowAnimalEncounterModel = PresentationWindowAnimalEncounterModel.Get(true);
			if (animalHuntModel.PlantGimmickPropertyMasterId > 0)
			{
				presentationWindowAnimalEncounterModel.Message = "ITEM_SHOW_END";
			}
			else
			{
				presentationWindowAnimalEncounterModel.Message = "SHOW_END";
			}
			presentationWindowAnimalEncounterModel.Save(false);
		}

		public void MessageHideEnd()
		{
			PresentationWindowAnimalEncounterModel presentationWindowAnimalEncounterModel = PresentationWindowAnimalEncounterModel.Get(true);
			presentationWindowAnimalEncounterModel.Message = "HIDDEN";
			presentationWindowAnimalEncounterModel.Save(true);
		}

		/// <summary>
		/// Does nothing for non-rare animals. For rare ones it jumps the encounter star frame to
		/// RARITY plus the rarity value, so rarity 3 plays the RARITY3 label.
		/// </summary>
		public void JudgeRarity()
		{
			AnimalHuntModel animalHuntModel = AnimalHuntEngine.GetInstance().GetAnimalHuntModel();
			MasterAnimalModel animal = MasterAnimalModel.Get(animalHuntModel.AnimalMasterId);
			if (animal.IsRare())
			{
				Ville.LwfMovieUtility.SetMovieDelegate(PresentationWindowAnimalEncounterModule.lwf, PresentationWindowAnimalEncounterModule.lwf.lwf.rootMovie, "WindowAnimalEncounter_EncounterRarityStar_Frame", delegate(LWF.Movie movie)
				{
					movie.GotoLabel("RARITY" + animal.Rarity);
				});
			}
		}

		/// <summary>
		/// Picks the clip after the opening shows. A rare animal settles on APPEAR0_END and gets an
		/// intro line made of its name followed by the intro text. Otherwise a successful hunt
		/// starts the critical approach from step 1, and any other hunt plays APPEAR4.
		/// </summary>
		public void ShowEnd()
		{
			AnimalHuntModel animalHuntModel = AnimalHuntEngine.GetInstance().GetAnimalHuntModel();
			MasterAnimalModel masterAnimalModel = MasterAnimalModel.Get(animalHuntModel.AnimalMasterId);
			PresentationWindowAnimalEncounterModel presentationWindowAnimalEncounterModel = PresentationWindowAnimalEncounterModel.Get(true);
			if (masterAnimalModel.IsRare())
			{
				presentationWindowAnimalEncounterModel.Mc = "APPEAR0_END";
				presentationWindowAnimalEncounterModel.IntroMessageText = masterAnimalModel.Name + MasterTextModel.GetMessage("WindowAnimalEncounter_Message_Intro");
				presentationWindowAnimalEncounterModel.Message = "SHOW_INTRO";
			}
			else if (AnimalHuntEngine.GetInstance().IsSuccess())
			{
				presentationWindowAnimalEncounterModel.Mc = "CRITICAL_APPROACH1";
			}
			else
			{
				presentationWindowAnimalEncounterModel.Mc = "APPEAR4";
			}
			presentationWindowAnimalEncounterModel.Save(true);
		}

		/// <summary>
		/// Maps remaining hearts to an appear clip as 5 minus RequiredRemains. For example, 1
		/// remaining gives APPEAR4 and 5 gives APPEAR0. Any other value, including 0 or more than
		/// 5, also gives APPEAR0.
		/// </summary>
		public void ShowAppear()
		{
			AnimalHuntModel animalHuntModel = AnimalHuntEngine.GetInstance().GetAnimalHuntModel();
			int requiredRemains = animalHuntModel.RequiredRemains;
			PresentationWindowAnimalEncounterModel presentationWindowAnimalEncounterModel = PresentationWindowAnimalEncounterModel.Get(true);
			if (requiredRemains == 1)
			{
				presentationWindowAnimalEncounterModel.Mc = "APPEAR4";
			}
			else if (requiredRemains == 2)
			{
				presentationWindowAnimalEncounterModel.Mc = "APPEAR3";
			}
			else if (requiredRemains == 3)
			{
				presentationWindowAnimalEncounterModel.Mc = "APPEAR2";
			}
			else if (requiredRemains == 4)
			{
				presentationWindowAnimalEncounterModel.Mc = "APPEAR1";
			}
			else if (requiredRemains == 5)
			{
				presentationWindowAnimalEncounterModel.Mc = "APPEAR0";
			}
			else
			{
				presentationWindowAnimalEncounterModel.Mc = "APPEAR0";
			}
			// The chosen label is written to the error log before saving.
			Ville.ErrorEngine.Log(presentationWindowAnimalEncounterModel.Mc);
			presentationWindowAnimalEncounterModel.Save(true);
		}

		/// <summary>
		/// Hides both gem buttons and starts the escape clip for the current progress, using the
		/// same 5 minus RequiredRemains numbering as ShowAppear. For example, 2 remaining plays
		/// ESCAPE3.
		/// </summary>
		public void ShowFailureEscape()
		{
			AnimalHuntModel animalHuntModel = AnimalHuntEngine.GetInstance().GetAnimalHuntModel();
			int requiredRemains = animalHuntModel.RequiredRemains;
			PresentationWindowAnimalEncounterModel presentationWindowAnimalEncounterModel = PresentationWindowAnimalEncounterModel.Get(true);
			presentationWindowAnimalEncounterModel.GemButton = (presentationWindowAnimalEncounterModel.GemButton2 = "HIDE");
			if (requiredRemains == 1)
			{
				presentationWindowAnimalEncounterModel.Mc = "ESCAPE4";
			}
			else if (requiredRemains == 2)
			{
				presentationWindowAnimalEncounterModel.Mc = "ESCAPE3";
			}
			else if (requiredRemains == 3)
			{
				presentationWindowAnimalEncounterModel.Mc = "ESCAPE2";
			}
			else if (requiredRemains == 4)
			{
				presentationWindowAnimalEncounterModel.Mc = "ESCAPE1";
			}
			else if (requiredRemains == 5)
			{
				presentationWindowAnimalEncounterModel.Mc = "ESCAPE0";
			}
			else
			{
				presentationWindowAnimalEncounterModel.Mc = "ESCAPE0";
			}
			presentationWindowAnimalEncounterModel.Save(true);
		}

		/// <summary>
		/// Settles the fail clip at its end frame for the current progress, with unlisted counts
		/// falling back to FAIL0_END. It then brings the panel back with the after-throw variant.
		/// </summary>
		public void FailEnd()
		{
			AnimalHuntModel animalHuntModel = AnimalHuntEngine.GetInstance().GetAnimalHuntModel();
			int requiredRemains = animalHuntModel.RequiredRemains;
			PresentationWindowAnimalEncounterModel presentationWindowAnimalEncounterModel = PresentationWindowAnimalEncounterModel.Get(true);
			if (requiredRemains == 1)
			{
				presentationWindowAnimalEncounterModel.Mc = "FAIL4_END";
			}
			else if (requiredRemains == 2)
			{
				presentationWindowAnimalEncounterModel.Mc = "FAIL3_END";
			}
			else if (requiredRemains == 3)
			{
				presentationWindowAnimalEncounterModel.Mc = "FAIL2_END";
			}
			else if (requiredRemains == 4)
			{
				presentationWindowAnimalEncounterModel.Mc = "FAIL1_END";
			}
			else if (requiredRemains == 5)
			{
				presentationWindowAnimalEncounterModel.Mc = "FAIL0_END";
			}
			else
			{
				presentationWindowAnimalEncounterModel.Mc = "FAIL0_END";
			}
			presentationWindowAnimalEncounterModel.UI = "SHOW_AFTER_THROW";
			presentationWindowAnimalEncounterModel.Save(true);
		}

		/// <summary>
		/// Unlike the other mappings, this one accepts 0 remaining and maps it to APPROACH5_END,
		/// the fully approached pose. Values of 4 or more all settle on APPROACH1_END.
		/// </summary>
		public void ApproachEnd()
		{
			AnimalHuntModel animalHuntModel = AnimalHuntEngine.GetInstance().GetAnimalHuntModel();
			int requiredRemains = animalHuntModel.RequiredRemains;
			PresentationWindowAnimalEncounterModel presentationWindowAnimalEncounterModel = PresentationWindowAnimalEncounterModel.Get(true);
			if (requiredRemains == 0)
			{
				presentationWindowAnimalEncounterModel.Mc = "APPROACH5_END";
			}
			else if (requiredRemains == 1)
			{
				presentationWindowAnimalEncounterModel.Mc = "APPROACH4_END";
			}
			else if (requiredRemains == 2)
			{
				presentationWindowAnimalEncounterModel.Mc = "APPROACH3_END";
			}
			else if (requiredRemains == 3)
			{
				presentationWindowAnimalEncounterModel.Mc = "APPROACH2_END";
			}
			else if (requiredRemains == 4)
			{
				presentationWindowAnimalEncounterModel.Mc = "APPROACH1_END";
			}
			else
			{
				presentationWindowAnimalEncounterModel.Mc = "APPROACH1_END";
			}
			presentationWindowAnimalEncounterModel.UI = "SHOW_AFTER_THROW";
			presentationWindowAnimalEncounterModel.Save(true);
		}

		/// <summary>
		/// Settles the appear clip for the current progress. HeartCriticalSuccessEnd later reads
		/// these APPEARn_END labels to decide where the critical approach starts.
		/// </summary>
		public void AppearEnd()
		{
			AnimalHuntModel animalHuntModel = AnimalHuntEngine.GetInstance().GetAnimalHuntModel();
			int requiredRemains = animalHuntModel.RequiredRemains;
			PresentationWindowAnimalEncounterModel presentationWindowAnimalEncounterModel = PresentationWindowAnimalEncounterModel.Get(true);
			if (requiredRemains == 1)
			{
				presentationWindowAnimalEncounterModel.Mc = "APPEAR4_END";
			}
			else if (requiredRemains == 2)
			{
				presentationWindowAnimalEncounterModel.Mc = "APPEAR3_END";
			}
			else if (requiredRemains == 3)
			{
				presentationWindowAnimalEncounterModel.Mc = "APPEAR2_END";
			}
			else if (requiredRemains == 4)
			{
				presentationWindowAnimalEncounterModel.Mc = "APPEAR1_END";
			}
			else if (requiredRemains == 5)
			{
				presentationWindowAnimalEncounterModel.Mc = "APPEAR0_END";
			}
			else
			{
				presentationWindowAnimalEncounterModel.Mc = "APPEAR0_END";
			}
			presentationWindowAnimalEncounterModel.Save(true);
		}

		public void ShowDroppingMessage()
		{
			PresentationWindowAnimalEncounterModel presentationWindowAnimalEncounterModel = PresentationWindowAnimalEncounterModel.Get(true);
			presentationWindowAnimalEncounterModel.MessageText = MasterTextModel.GetMessage("WindowAnimalEncounter_Message_Drop");
			presentationWindowAnimalEncounterModel.Message = "SHOW";
			presentationWindowAnimalEncounterModel.Save(true);
		}

		/// <summary>
		/// Appends _END to whatever label Mc currently holds, so an ESCAPE3 clip becomes
		/// ESCAPE3_END. It therefore has to run while Mc still holds the escape clip that just
		/// played.
		/// </summary>
		public void EscapeEnd()
		{
			PresentationWindowAnimalEncounterModel presentationWindowAnimalEncounterModel = PresentationWindowAnimalEncounterModel.Get(true);
			presentationWindowAnimalEncounterModel.Mc += "_END";
			presentationWindowAnimalEncounterModel.IntroMessageText = string.Empty;
			// The miss message is suppressed during tutorials. The panel check below still
			// applies.
			if (!TutorialEngine.GetInstance().IsBusy)
			{
				presentationWindowAnimalEncounterModel.MessageText = MasterTextModel.GetMessage("WindowAnimalEncounter_Message_Miss");
				presentationWindowAnimalEncounterModel.Message = "SHOW";
			}
			if (presentationWindowAnimalEncounterModel.UI == "SHOW_END" || presentationWindowAnimalEncounterModel.UI == "ITEM_SHOW_END" || presentationWindowAnimalEncounterModel.UI == "SHOW_AFTER_THROW_END")
			{
				presentationWindowAnimalEncounterModel.UI = "HIDE";
			}
			presentationWindowAnimalEncounterModel.Save(true);
		}

		/// <summary>
		/// Restores a rare hunt that was saved mid-escape by setting the settled ESCAPEn_END frame
		/// directly, using the same 5 minus RequiredRemains numbering. It also shows the miss
		/// message, parks the panel at THROW_END and hides the gem buttons. It changes labels only,
		/// and Init saves them afterwards.
		/// </summary>
		public void ContinueEscaping()
		{
			AnimalHuntModel animalHuntModel = AnimalHuntEngine.GetInstance().GetAnimalHuntModel();
			int requiredRemains = animalHuntModel.RequiredRemains;
			PresentationWindowAnimalEncounterModel presentationWindowAnimalEncounterModel = PresentationWindowAnimalEncounterModel.Get(true);
			if (requiredRemains == 1)
			{
				presentationWindowAnimalEncounterModel.Mc = "ESCAPE4_END";
			}
			else if (requiredRemains == 2)
			{
				presentationWindowAnimalEncounterModel.Mc = "ESCAPE3_END";
			}
			else if (requiredRemains == 3)
			{
				presentationWindowAnimalEncounterModel.Mc = "ESCAPE2_END";
			}
			else if (requiredRemains == 4)
			{
				presentationWindowAnimalEncounterModel.Mc = "ESCAPE1_END";
			}
			else if (requiredRemains == 5)
			{
				presentationWindowAnimalEncounterModel.Mc = "ESCAPE0_END";
			}
			else
			{
				presentationWindowAnimalEncounterModel.Mc = "ESCAPE0_END";
			}
			presentationWindowAnimalEncounterModel.MessageText = MasterTextModel.GetMessage("WindowAnimalEncounter_Message_Miss");
			presentationWindowAnimalEncounterModel.Message = "SHOW";
			presentationWindowAnimalEncounterModel.UI = "THROW_END";
			presentationWindowAnimalEncounterModel.GemButton = (presentationWindowAnimalEncounterModel.GemButton2 = "HIDE");
		}

		/// <summary>
		/// Shows the success panel and plays the normal capture sound without touching Mc. Both the
		/// plain and the rare name fields receive the same animal name.
		/// </summary>
		public void SkipAnimalGet()
		{
			AnimalHuntModel animalHuntModel = AnimalHuntEngine.GetInstance().GetAnimalHuntModel();
			PresentationWindowAnimalEncounterModel presentationWindowAnimalEncounterModel = PresentationWindowAnimalEncounterModel.Get(true);
			presentationWindowAnimalEncounterModel.GetSuccess = "SHOW";
			presentationWindowAnimalEncounterModel.GetSuccessNameText = MasterAnimalModel.Get(animalHuntModel.AnimalMasterId).Name;
			presentationWindowAnimalEncounterModel.GetSuccessRareNameText = MasterAnimalModel.Get(animalHuntModel.AnimalMasterId).Name;
			presentationWindowAnimalEncounterModel.Save(true);
			SoundEngine.GetInstance().PlaySE("Code.NormalAnimalGet");
		}

		/// <summary>
		/// Sets the clip's final pose for a capture, shows the success panel with the animal's name
		/// and plays the sound for its rarity.
		/// </summary>
		public void AnimalGet()
		{
			AnimalHuntModel animalHuntModel = AnimalHuntEngine.GetInstance().GetAnimalHuntModel();
			MasterAnimalModel masterAnimalModel = MasterAnimalModel.Get(animalHuntModel.AnimalMasterId);
			PresentationWindowAnimalEncounterModel presentationWindowAnimalEncounterModel = PresentationWindowAnimalEncounterModel.Get(true);
			// Non-rare captures always end on the critical pose. Rare captures pick between the
			// plain and critical approach by HuntStatus, and statuses other than 2, 3 and 99 keep
			// the current Mc.
			if (!masterAnimalModel.IsRare())
			{
				presentationWindowAnimalEncounterModel.Mc = "CRITICAL_APPROACH5_END";
			}
			else
			{
				if (animalHuntModel.HuntStatus == 2 || animalHuntModel.HuntStatus == 99)
				{
					presentationWindowAnimalEncounterModel.Mc = "APPROACH5_END";
				}
				else if (animalHuntModel.HuntStatus == 3)
				{
					presentationWindowAnimalEncounterModel.Mc = "CRITICAL_APPROACH5_END";
				}
			}
			presentationWindowAnimalEncounterModel.GetSuccess = "SHOW";
			presentationWindowAnimalEncounterModel.GetSuccessNameText = MasterAnimalModel.Get(animalHuntModel.AnimalMasterId).Name;
			presentationWindowAnimalEncounterModel.GetSuccessRareNameText = MasterAnimalModel.Get(animalHuntModel.AnimalMasterId).Name;
			presentationWindowAnimalEncounterModel.Save(true);
			if (masterAnimalModel.IsRare())
			{
				SoundEngine.GetInstance().PlaySE("Code.RareAnimalGet");
			}
			else
			{
				SoundEngine.GetInstance().PlaySE("Code.NormalAnimalGet");
			}
		}

		/// <summary>
		/// Chooses the rare or normal success panel. It enables that panel's close button except
		/// while a tutorial is running, then unlocks ANIMAL_HUNT interaction. Only the close button
		/// of the matching panel is written.
		/// </summary>
		public void JudgeRarityGet1()
		{
			AnimalHuntModel animalHuntModel = AnimalHuntEngine.GetInstance().GetAnimalHuntModel();
			MasterAnimalModel masterAnimalModel = MasterAnimalModel.Get(animalHuntModel.AnimalMasterId);
			PresentationWindowAnimalEncounterModel presentationWindowAnimalEncounterModel = PresentationWindowAnimalEncounterModel.Get(true);
			if (masterAnimalModel.IsRare())
			{
				presentationWindowAnimalEncounterModel.GetSuccess = "RARE";
			}
			else
			{
				presentationWindowAnimalEncounterModel.GetSuccess = "NORMAL";
			}
			if (TutorialEngine.GetInstance().IsBusy)
			{
				if (masterAnimalModel.IsRare())
				{
					presentationWindowAnimalEncounterModel.GetSuccessCloseButtonRare = "DISABLED";
				}
				else
				{
					presentationWindowAnimalEncounterModel.GetSuccessCloseButton = "DISABLED";
				}
			}
			else
			{
				if (masterAnimalModel.IsRare())
				{
					presentationWindowAnimalEncounterModel.GetSuccessCloseButtonRare = "ENABLED";
				}
				else
				{
					presentationWindowAnimalEncounterModel.GetSuccessCloseButton = "ENABLED";
				}
			}
			presentationWindowAnimalEncounterModel.Save(true);
			ViewEngine.GetInstance().UnlockInteraction(EdenConstants.ANIMAL_HUNT, true);
		}

		/// <summary>
		/// Jumps the success star frame on the movie directly rather than through the model, using
		/// the RARITY_RARE prefix. Rarity 2, for example, plays RARITY_RARE2.
		/// </summary>
		public void ShowRarityRare()
		{
			AnimalHuntModel animalHuntModel = AnimalHuntEngine.GetInstance().GetAnimalHuntModel();
			MasterAnimalModel animal = MasterAnimalModel.Get(animalHuntModel.AnimalMasterId);
			Ville.LwfMovieUtility.SetMovieDelegate(PresentationWindowAnimalEncounterModule.lwf, PresentationWindowAnimalEncounterModule.lwf.lwf.rootMovie, "WindowAnimalEncounter_SuccessRarityStar_Frame", delegate(LWF.Movie movie)
			{
				movie.GotoLabel("RARITY_RARE" + animal.Rarity);
			});
		}

		/// <summary>
		/// Same as ShowRarityRare but with the plain RARITY prefix, for example RARITY2.
		/// </summary>
		public void ShowRarity()
		{
			AnimalHuntModel animalHuntModel = AnimalHuntEngine.GetInstance().GetAnimalHuntModel();
			MasterAnimalModel animal = MasterAnimalModel.Get(animalHuntModel.AnimalMasterId);
			Ville.LwfMovieUtility.SetMovieDelegate(PresentationWindowAnimalEncounterModule.lwf, PresentationWindowAnimalEncounterModule.lwf.lwf.rootMovie, "WindowAnimalEncounter_SuccessRarityStar_Frame", delegate(LWF.Movie movie)
			{
				movie.GotoLabel("RARITY" + animal.Rarity);
			});
		}

		/// <summary>
		/// The tutorial frame and arrow methods below act on the movie frames directly and leave
		/// the matching model fields, such as TutorialFrame1 and TutorialArrow1, unchanged.
		/// </summary>
		public void ShowTutorialFrame1()
		{
			Ville.LwfMovieUtility.SetMovieDelegate(PresentationWindowAnimalEncounterModule.lwf, PresentationWindowAnimalEncounterModule.lwf.lwf.rootMovie, "WindowAnimalEncounter_TutorialFrame1_Frame", delegate(LWF.Movie movie)
			{
				movie.GotoLabel("SHOW");
			});
		}

		public void DismissTutorialFrame1()
		{
			Ville.LwfMovieUtility.SetMovieDelegate(PresentationWindowAnimalEncounterModule.lwf, PresentationWindowAnimalEncounterModule.lwf.lwf.rootMovie, "WindowAnimalEncounter_TutorialFrame1_Frame", delegate(LWF.Movie movie)
			{
				movie.GotoLabel("HIDDEN");
			});
		}

		public void ShowTutorialArrow1()
		{
			Ville.LwfMovieUtility.SetMovieDelegate(PresentationWindowAnimalEncounterModule.lwf, PresentationWindowAnimalEncounterModule.lwf.lwf.rootMovie, "WindowAnimalEncounter_TutorialArrow1_Frame", delegate(LWF.Movie movie)
			{
				movie.GotoLabel("BOUND");
			});
		}

		public void DismissTutorialArrow1()
		{
			Ville.LwfMovieUtility.SetMovieDelegate(PresentationWindowAnimalEncounterModule.lwf, PresentationWindowAnimalEncounterModule.lwf.lwf.rootMovie, "WindowAnimalEncounter_TutorialArrow1_Frame", delegate(LWF.Movie movie)
			{
				movie.GotoLabel("HIDDEN");
			});
		}

		public void ShowTutorialArrow2()
		{
			Ville.LwfMovieUtility.SetMovieDelegate(PresentationWindowAnimalEncounterModule.lwf, PresentationWindowAnimalEncounterModule.lwf.lwf.rootMovie, "WindowAnimalEncounter_TutorialArrow2_Frame", delegate(LWF.Movie movie)
			{
				movie.GotoLabel("BOUND");
			});
		}

		public void DismissTutorialArrow2()
		{
			Ville.LwfMovieUtility.SetMovieDelegate(PresentationWindowAnimalEncounterModule.lwf, PresentationWindowAnimalEncounterModule.lwf.lwf.rootMovie, "WindowAnimalEncounter_TutorialArrow2_Frame", delegate(LWF.Movie movie)
			{
				movie.GotoLabel("HIDDEN");
			});
		}

		/// <summary>
		/// Enables the normal close button on the movie itself, apart from the
		/// GetSuccessCloseButton value JudgeRarityGet1 stores on the model.
		/// </summary>
		public void EnableGetSuccessCloseButton()
		{
			Ville.LwfMovieUtility.SetMovieDelegate(PresentationWindowAnimalEncounterModule.lwf, PresentationWindowAnimalEncounterModule.lwf.lwf.rootMovie, "WindowAnimalEncounter_GetSuccessCloseButton_Frame", delegate(LWF.Movie movie)
			{
				movie.GotoLabel("ENABLED");
			});
		}

		public void EnableGetSuccessCloseButtonRare()
		{
			Ville.LwfMovieUtility.SetMovieDelegate(PresentationWindowAnimalEncounterModule.lwf, PresentationWindowAnimalEncounterModule.lwf.lwf.rootMovie, "WindowAnimalEncounter_GetSuccessCloseButtonRare_Frame", delegate(LWF.Movie movie)
			{
				movie.GotoLabel("ENABLED");
			});
		}

		/// <summary>
		/// Clears the success heart effect, then fills the heart slot for the current progress
		/// through animateLightingHeart.
		/// </summary>
		public void HeartSuccessEnd()
		{
			PresentationWindowAnimalEncounterModel presentationWindowAnimalEncounterModel = PresentationWindowAnimalEncounterModel.Get(true);
			presentationWindowAnimalEncounterModel.SuccessHeart = "HIDDEN";
			presentationWindowAnimalEncounterModel.Save(true);
			this.animateLightingHeart();
		}

		/// <summary>
		/// Only hunt statuses 2 and 99 move the animal closer. Other statuses change no labels, but
		/// the approach sound plays in every case.
		/// </summary>
		public void Approach()
		{
			AnimalHuntModel animalHuntModel = AnimalHuntEngine.GetInstance().GetAnimalHuntModel();
			int requiredRemains = animalHuntModel.RequiredRemains;
			if (animalHuntModel.HuntStatus == 2 || animalHuntModel.HuntStatus == 99)
			{
				PresentationWindowAnimalEncounterModel presentationWindowAnimalEncounterModel = PresentationWindowAnimalEncounterModel.Get(true);
				// The step shown is MAX_STEP minus remaining hearts. For example, 3 remaining
				// gives APPROACH2. With 5 or more remaining the step is not positive, so no clip
				// plays and the panel returns with the after-throw variant.
				int num = PresentationWindowAnimalEncounterModule.MAX_STEP - requiredRemains;
				if (num > 0)
				{
					presentationWindowAnimalEncounterModel.Mc = "APPROACH" + num;
					presentationWindowAnimalEncounterModel.Save(true);
				}
				else
				{
					presentationWindowAnimalEncounterModel.UI = "SHOW_AFTER_THROW";
					presentationWindowAnimalEncounterModel.Save(true);
				}
			}
			SoundEngine.GetInstance().PlaySE("Code.AnimalApproaching");
		}

		/// <summary>
		/// Finishes a critical hit. Every slot still at BLANK_END becomes FILL, and the settled
		/// clip moves into the critical approach one step further on.
		/// </summary>
		public void HeartCriticalSuccessEnd()
		{
			PresentationWindowAnimalEncounterModel presentationWindowAnimalEncounterModel = PresentationWindowAnimalEncounterModel.Get(true);
			presentationWindowAnimalEncounterModel.SuccessHeart = "HIDDEN";
			if (presentationWindowAnimalEncounterModel.Heart1 == "BLANK_END")
			{
				presentationWindowAnimalEncounterModel.Heart1 = "FILL";
			}
			if (presentationWindowAnimalEncounterModel.Heart2 == "BLANK_END")
			{
				presentationWindowAnimalEncounterModel.Heart2 = "FILL";
			}
			if (presentationWindowAnimalEncounterModel.Heart3 == "BLANK_END")
			{
				presentationWindowAnimalEncounterModel.Heart3 = "FILL";
			}
			if (presentationWindowAnimalEncounterModel.Heart4 == "BLANK_END")
			{
				presentationWindowAnimalEncounterModel.Heart4 = "FILL";
			}
			if (presentationWindowAnimalEncounterModel.Heart5 == "BLANK_END")
			{
				presentationWindowAnimalEncounterModel.Heart5 = "FILL";
			}
			if (presentationWindowAnimalEncounterModel.Heart6 == "BLANK_END")
			{
				presentationWindowAnimalEncounterModel.Heart6 = "FILL";
			}
			if (presentationWindowAnimalEncounterModel.Heart7 == "BLANK_END")
			{
				presentationWindowAnimalEncounterModel.Heart7 = "FILL";
			}
			// A settled frame numbered k (APPEAR, APPROACH, FAIL or RETURN) becomes
			// CRITICAL_APPROACH k+1, so FAIL2_END leads to CRITICAL_APPROACH3. The new label never
			// matches a later test, so at most one of these checks changes Mc. Any other label,
			// such as an ESCAPE frame, is left as it is.
			if (presentationWindowAnimalEncounterModel.Mc == "APPEAR0_END" || presentationWindowAnimalEncounterModel.Mc == "FAIL0_END" || presentationWindowAnimalEncounterModel.Mc == "RETURN0_END")
			{
				presentationWindowAnimalEncounterModel.Mc = "CRITICAL_APPROACH1";
			}
			if (presentationWindowAnimalEncounterModel.Mc == "APPEAR1_END" || presentationWindowAnimalEncounterModel.Mc == "APPROACH1_END" || presentationWindowAnimalEncounterModel.Mc == "FAIL1_END" || presentationWindowAnimalEncounterModel.Mc == "RETURN1_END")
			{
				presentationWindowAnimalEncounterModel.Mc = "CRITICAL_APPROACH2";
			}
			if (presentationWindowAnimalEncounterModel.Mc == "APPEAR2_END" || presentationWindowAnimalEncounterModel.Mc == "APPROACH2_END" || presentationWindowAnimalEncounterModel.Mc == "FAIL2_END" || presentationWindowAnimalEncounterModel.Mc == "RETURN2_END")
			{
				presentationWindowAnimalEncounterModel.Mc = "CRITICAL_APPROACH3";
			}
			if (presentationWindowAnimalEncounterModel.Mc == "APPEAR3_END" || presentationWindowAnimalEncounterModel.Mc == "APPROACH3_END" || presentationWindowAnimalEncounterModel.Mc == "FAIL3_END" || presentationWindowAnimalEncounterModel.Mc == "RETURN3_END")
			{
				presentationWindowAnimalEncounterModel.Mc = "CRITICAL_APPROACH4";
			}
			if (presentationWindowAnimalEncounterModel.Mc == "APPEAR4_END" || presentationWindowAnimalEncounterModel.Mc == "APPROACH4_END" || presentationWindowAnimalEncounterModel.Mc == "FAIL4_END" || presentationWindowAnimalEncounterModel.Mc == "RETURN4_END")
			{
				presentationWindowAnimalEncounterModel.Mc = "CRITICAL_APPROACH5";
			}
			if (presentationWindowAnimalEncounterModel.UI == "SHOW_END" || presentationWindowAnimalEncounterModel.UI == "ITEM_SHOW_END" || presentationWindowAnimalEncounterModel.UI == "SHOW_AFTER_THROW_END")
			{
				presentationWindowAnimalEncounterModel.UI = "HIDE";
			}
			presentationWindowAnimalEncounterModel.Save(true);
		}

		/// <summary>
		/// Starts the fail clip for the current progress. Like Init, it shows the gem buttons only
		/// while no heart has been earned, but unlike Init it does not check for a tutorial.
		/// </summary>
		public void ShowFailure()
		{
			AnimalHuntModel animalHuntModel = AnimalHuntEngine.GetInstance().GetAnimalHuntModel();
			MasterAnimalModel masterAnimalModel = MasterAnimalModel.Get(animalHuntModel.AnimalMasterId);
			int requiredRemains = animalHuntModel.RequiredRemains;
			PresentationWindowAnimalEncounterModel presentationWindowAnimalEncounterModel = PresentationWindowAnimalEncounterModel.Get(true);
			if (masterAnimalModel.RequiredCount == animalHuntModel.RequiredRemains)
			{
				presentationWindowAnimalEncounterModel.GemButton2 = (presentationWindowAnimalEncounterModel.GemButton = "SHOW");
			}
			else
			{
				presentationWindowAnimalEncounterModel.GemButton2 = (presentationWindowAnimalEncounterModel.GemButton = "HIDE");
			}
			if (requiredRemains == 1)
			{
				presentationWindowAnimalEncounterModel.Mc = "FAIL4";
			}
			else if (requiredRemains == 2)
			{
				presentationWindowAnimalEncounterModel.Mc = "FAIL3";
			}
			else if (requiredRemains == 3)
			{
				presentationWindowAnimalEncounterModel.Mc = "FAIL2";
			}
			else if (requiredRemains == 4)
			{
				presentationWindowAnimalEncounterModel.Mc = "FAIL1";
			}
			else if (requiredRemains == 5)
			{
				presentationWindowAnimalEncounterModel.Mc = "FAIL0";
			}
			else
			{
				presentationWindowAnimalEncounterModel.Mc = "FAIL0";
			}
			presentationWindowAnimalEncounterModel.Save(true);
		}

		/// <summary>
		/// Brings the panel in only from HIDDEN or THROW_END, choosing the ITEM_SHOW variant when
		/// the hunt has an item. From any other state it does nothing, not even a save.
		/// </summary>
		public void ShowUI()
		{
			AnimalHuntModel animalHuntModel = AnimalHuntModel.Get(true);
			PresentationWindowAnimalEncounterModel presentationWindowAnimalEncounterModel = PresentationWindowAnimalEncounterModel.Get(true);
			if (presentationWindowAnimalEncounterModel.UI == "HIDDEN" || presentationWindowAnimalEncounterModel.UI == "THROW_END")
			{
				if (animalHuntModel.PlantGimmickPropertyMasterId > 0)
				{
					presentationWindowAnimalEncounterModel.UI = "ITEM_SHOW";
				}
				else
				{
					presentationWindowAnimalEncounterModel.UI = "SHOW";
				}
				presentationWindowAnimalEncounterModel.Save(true);
			}
		}

		/// <summary>
		/// Hides only a settled shown panel but saves in every case.
		/// </summary>
		public void HideUI()
		{
			PresentationWindowAnimalEncounterModel presentationWindowAnimalEncounterModel = PresentationWindowAnimalEncounterModel.Get(true);
			if (presentationWindowAnimalEncounterModel.UI == "SHOW_END" || presentationWindowAnimalEncounterModel.UI == "ITEM_SHOW_END" || presentationWindowAnimalEncounterModel.UI == "SHOW_AFTER_THROW_END")
			{
				presentationWindowAnimalEncounterModel.UI = "HIDE";
			}
			presentationWindowAnimalEncounterModel.Save(true);
		}

		/// <summary>
		/// Settles the panel on its shown end state, matching the item variant. In tutorial 7 it
		/// also re-binds the first arrow, which ThrowPress hides.
		/// </summary>
		public void HoldUI()
		{
			AnimalHuntModel animalHuntModel = AnimalHuntModel.Get(true);
			PresentationWindowAnimalEncounterModel presentationWindowAnimalEncounterModel = PresentationWindowAnimalEncounterModel.Get(true);
			if (TutorialEngine.GetInstance().IsBusy && TutorialEngine.GetInstance().Id == 7)
			{
				presentationWindowAnimalEncounterModel.TutorialArrow1 = "BOUND";
			}
			if (animalHuntModel.PlantGimmickPropertyMasterId > 0)
			{
				presentationWindowAnimalEncounterModel.UI = "ITEM_SHOW_END";
			}
			else
			{
				presentationWindowAnimalEncounterModel.UI = "SHOW_END";
			}
			presentationWindowAnimalEncounterModel.Save(true);
		}

		/// <summary>
		/// Forces the panel to HIDDEN and saves with false, so ShowUI can bring it back later.
		/// </summary>
		public void HoldHiddenUI()
		{
			PresentationWindowAnimalEncounterModel presentationWindowAnimalEncounterModel = PresentationWindowAnimalEncounterModel.Get(true);
			presentationWindowAnimalEncounterModel.UI = "HIDDEN";
			presentationWindowAnimalEncounterModel.Save(false);
		}

		public void PrepareToThrowGem()
		{
			PresentationWindowAnimalEncounterModel presentationWindowAnimalEncounterModel = PresentationWindowAnimalEncounterModel.Get(true);
			presentationWindowAnimalEncounterModel.UI = "THROW";
			presentationWindowAnimalEncounterModel.Save(true);
		}

		/// <summary>
		/// Clears the berry effects, then sends a gem-continue request for this hunt with the
		/// argument 9. Only when the request's callback runs does it unlock interaction, play the
		/// animal's return clip and redraw the hearts from the updated hunt model.
		/// </summary>
		public void ThrowGemEnd()
		{
			PresentationWindowAnimalEncounterModel presentationWindowAnimalEncounterModel = PresentationWindowAnimalEncounterModel.Get(true);
			presentationWindowAnimalEncounterModel.MagicBerry = string.Empty;
			presentationWindowAnimalEncounterModel.MagicBerryGlow = string.Empty;
			presentationWindowAnimalEncounterModel.Save(false);
			AnimalHuntModel animalHuntModel = AnimalHuntModel.Get(true);
			new GemContinueAnimalhuntModule().Request(animalHuntModel.HuntId, 9, delegate
			{
				ViewEngine.GetInstance().UnlockInteraction(EdenConstants.ANIMAL_HUNT, true);
				this.ShowReturn();
				this.ShowStaticHearts();
			}, null);
		}

		/// <summary>
		/// Picks the return clip as MAX_STEP minus remaining hearts. For example, 2 remaining gives
		/// RETURN3. Exactly 5 remaining, or any count outside 1 to 5, gives RETURN0.
		/// </summary>
		public void ShowReturn()
		{
			PresentationWindowAnimalEncounterModel presentationWindowAnimalEncounterModel = PresentationWindowAnimalEncounterModel.Get(true);
			AnimalHuntModel animalHuntModel = AnimalHuntEngine.GetInstance().GetAnimalHuntModel();
			int requiredRemains = animalHuntModel.RequiredRemains;
			if (requiredRemains > 0 && requiredRemains <= PresentationWindowAnimalEncounterModule.MAX_STEP)
			{
				int num = PresentationWindowAnimalEncounterModule.MAX_STEP - requiredRemains;
				if (num > 0)
				{
					presentationWindowAnimalEncounterModel.Mc = "RETURN" + num;
				}
				else
				{
					presentationWindowAnimalEncounterModel.Mc = "RETURN0";
				}
			}
			else
			{
				presentationWindowAnimalEncounterModel.Mc = "RETURN0";
			}
			presentationWindowAnimalEncounterModel.Save(true);
		}

		/// <summary>
		/// Only a RETURN clip gets the _END suffix, so a second call or an unrelated Mc is left
		/// alone. The return message still shows and the settled panel still hides.
		/// </summary>
		public void ReturnEnd()
		{
			PresentationWindowAnimalEncounterModel presentationWindowAnimalEncounterModel = PresentationWindowAnimalEncounterModel.Get(true);
			if (presentationWindowAnimalEncounterModel.Mc.StartsWith("RETURN"))
			{
				presentationWindowAnimalEncounterModel.Mc += "_END";
			}
			presentationWindowAnimalEncounterModel.MessageText = MasterTextModel.GetMessage("WindowAnimalEncounter_Message_Animal_Return");
			presentationWindowAnimalEncounterModel.Message = "SHOW";
			if (presentationWindowAnimalEncounterModel.UI == "SHOW_END" || presentationWindowAnimalEncounterModel.UI == "ITEM_SHOW_END" || presentationWindowAnimalEncounterModel.UI == "SHOW_AFTER_THROW_END")
			{
				presentationWindowAnimalEncounterModel.UI = "HIDE";
			}
			presentationWindowAnimalEncounterModel.Save(true);
		}

		/// <summary>
		/// Uses up one required heart in the hunt model before lighting a slot. The decrement has
		/// to come first because animateLightingHeart picks the slot from RequiredCount minus
		/// RequiredRemains.
		/// </summary>
		public void AddLightingHeart()
		{
			AnimalHuntModel animalHuntModel = AnimalHuntEngine.GetInstance().GetAnimalHuntModel();
			animalHuntModel.RequiredRemains--;
			animalHuntModel.Save(false);
			this.animateLightingHeart();
		}

		/// <summary>
		/// Blocks ANIMAL_HUNT interaction for the throw. ThrowAcorn, JudgeRarityGet1 and the
		/// ThrowGemEnd callback are the calls here that unlock it again.
		/// </summary>
		public void ThrowPress()
		{
			ViewEngine.GetInstance().BlockInteraction(EdenConstants.ANIMAL_HUNT, false);
			PresentationWindowAnimalEncounterModel presentationWindowAnimalEncounterModel = PresentationWindowAnimalEncounterModel.Get(true);
			presentationWindowAnimalEncounterModel.UI = "THROW";
			presentationWindowAnimalEncounterModel.TutorialArrow1 = "HIDDEN";
			presentationWindowAnimalEncounterModel.Save(true);
		}

		/// <summary>
		/// Parks the panel at THROW_END, starts the berry throw with its glow, and picks the
		/// spinning colour at random.
		/// </summary>
		public void ThrowGem()
		{
			PresentationWindowAnimalEncounterModel presentationWindowAnimalEncounterModel = PresentationWindowAnimalEncounterModel.Get(true);
			presentationWindowAnimalEncounterModel.UI = "THROW_END";
			Random random = new Random();
			// Next(5) returns 0 to 4, so adding one gives COLOR1 to COLOR5. The Random object is
			// created on each call.
			int num = random.Next(PresentationWindowAnimalEncounterModule.MAX_MAGIC_BERRY_COLOR);
			presentationWindowAnimalEncounterModel.MagicBerrySpinning = "COLOR" + (num + 1);
			presentationWindowAnimalEncounterModel.MagicBerry = "THROW";
			presentationWindowAnimalEncounterModel.MagicBerryGlow = "SHOW";
			presentationWindowAnimalEncounterModel.Save(true);
			SoundEngine.GetInstance().PlaySE("Code.ThrowMagicBerry");
		}

		/// <summary>
		/// Unlocks interaction, hides both gem buttons and starts the acorn throw. AcornThrowEnd
		/// resolves the result once the throw finishes.
		/// </summary>
		public void ThrowAcorn()
		{
			ViewEngine.GetInstance().UnlockInteraction(EdenConstants.ANIMAL_HUNT, true);
			PresentationWindowAnimalEncounterModel presentationWindowAnimalEncounterModel = PresentationWindowAnimalEncounterModel.Get(true);
			presentationWindowAnimalEncounterModel.GemButton = (presentationWindowAnimalEncounterModel.GemButton2 = "HIDE");
			presentationWindowAnimalEncounterModel.UI = "THROW_END";
			presentationWindowAnimalEncounterModel.AcornThrow = "THROW";
			presentationWindowAnimalEncounterModel.Save(true);
		}

		/// <summary>
		/// Marks the acorn throw finished, then resolves it. In a tutorial the result is scripted
		/// locally; otherwise AnimalHuntModule.Hunt decides it.
		/// </summary>
		public void AcornThrowEnd()
		{
			PresentationWindowAnimalEncounterModel presentationWindowAnimalEncounterModel = PresentationWindowAnimalEncounterModel.Get(true);
			presentationWindowAnimalEncounterModel.AcornThrow = "THROW_END";
			presentationWindowAnimalEncounterModel.Save(true);
			if (TutorialEngine.GetInstance().IsBusy)
			{
				AnimalHuntModel animalHuntModel = AnimalHuntEngine.GetInstance().GetAnimalHuntModel();
				MasterAnimalModel masterAnimalModel = MasterAnimalModel.Get(animalHuntModel.AnimalMasterId);
				// The scripted tutorial hit lands while no heart is earned and escapes once
				// exactly one is. For example, with RequiredCount 3 and 3 remaining, the count
				// drops to 2 with status 2 and ThrowHeart runs. With 2 remaining, the status
				// becomes 4 and the escape clip plays.
				if (animalHuntModel.RequiredRemains == masterAnimalModel.RequiredCount - 1)
				{
					animalHuntModel.HuntStatus = 4;
					this.ShowFailureEscape();
				}
				else
				{
					// The decrement comes before ThrowHeart because ThrowHeart picks its label
					// from the already reduced RequiredRemains.
					animalHuntModel.RequiredRemains--;
					animalHuntModel.HuntStatus = 2;
					this.ThrowHeart();
				}
				// Both tutorial branches store the changed status, and the remaining count where
				// it changed, with a single save.
				animalHuntModel.Save(false);
			}
			else
			{
				new AnimalHuntModule().Hunt();
			}
		}

		/// <summary>
		/// Plays the ESCAPE4 clip whatever the remaining count.
		/// </summary>
		public void EscapeForNonRareHunt()
		{
			PresentationWindowAnimalEncounterModel presentationWindowAnimalEncounterModel = PresentationWindowAnimalEncounterModel.Get(true);
			presentationWindowAnimalEncounterModel.Mc = "ESCAPE4";
			presentationWindowAnimalEncounterModel.Save(true);
		}

		/// <summary>
		/// If no escape clip is set yet, starts the one that matches progress, using the same 5
		/// minus RequiredRemains numbering. If Mc already begins with ESCAPE, it instead shows the
		/// miss message and hides a settled panel.
		/// </summary>
		public void HuntEnd()
		{
			AnimalHuntModel animalHuntModel = AnimalHuntEngine.GetInstance().GetAnimalHuntModel();
			PresentationWindowAnimalEncounterModel presentationWindowAnimalEncounterModel = PresentationWindowAnimalEncounterModel.Get(true);
			if (!presentationWindowAnimalEncounterModel.Mc.StartsWith("ESCAPE"))
			{
				int requiredRemains = animalHuntModel.RequiredRemains;
				if (requiredRemains == 1)
				{
					presentationWindowAnimalEncounterModel.Mc = "ESCAPE4";
				}
				else if (requiredRemains == 2)
				{
					presentationWindowAnimalEncounterModel.Mc = "ESCAPE3";
				}
				else if (requiredRemains == 3)
				{
					presentationWindowAnimalEncounterModel.Mc = "ESCAPE2";
				}
				else if (requiredRemains == 4)
				{
					presentationWindowAnimalEncounterModel.Mc = "ESCAPE1";
				}
				else if (requiredRemains == 5)
				{
					presentationWindowAnimalEncounterModel.Mc = "ESCAPE0";
				}
				else
				{
					presentationWindowAnimalEncounterModel.Mc = "ESCAPE0";
				}
			}
			else
			{
				presentationWindowAnimalEncounterModel.MessageText = MasterTextModel.GetMessage("WindowAnimalEncounter_Message_Miss");
				presentationWindowAnimalEncounterModel.Message = "SHOW";
				if (presentationWindowAnimalEncounterModel.UI == "SHOW_END" || presentationWindowAnimalEncounterModel.UI == "ITEM_SHOW_END" || presentationWindowAnimalEncounterModel.UI == "SHOW_AFTER_THROW_END")
				{
					presentationWindowAnimalEncounterModel.UI = "HIDE";
				}
			}
			presentationWindowAnimalEncounterModel.Save(true);
		}

		public void GiveUp()
		{
			int num = 3;
			PresentationWindowAnimalEncounterModel presentationWindowAnimalEncounterModel = PresentationWindowAnimalEncounterModel.Get(true);
			if (num == 1)
			{
				presentationWindowAnimalEncounterModel.Mc = "GIVE_UP4";
			}
			else if (num == 2)
			{
				presentationWindowAnimalEncounterModel.Mc = "GIVE_UP3";
			}
			else if (num == 3)
			{
				presentationWindowAnimalEncounterModel.Mc = "GIVE_UP2";
			}
			else if (num == 4)
			{
				presentationWindowAnimalEncounterModel.Mc = "GIVE_UP1";
			}
			else if (num == 5)
			{
				presentationWindowAnimalEncounterModel.Mc = "GIVE_UP0";
			}
			else
			{
				presentationWindowAnimalEncounterModel.Mc = "GIVE_UP0";
			}
			presentationWindowAnimalEncounterModel.Save(true);
		}

		/// <summary>
		/// Starts the critical heart effect, hides both gem buttons and plays the critical sound.
		/// HeartCriticalSuccessEnd later clears the effect and fills the hearts.
		/// </summary>
		public void ShowCriticalHeart()
		{
			PresentationWindowAnimalEncounterModel presentationWindowAnimalEncounterModel = PresentationWindowAnimalEncounterModel.Get(true);
			presentationWindowAnimalEncounterModel.SuccessHeart = "CRITICAL_SUCCESS";
			presentationWindowAnimalEncounterModel.GemButton = (presentationWindowAnimalEncounterModel.GemButton2 = "HIDE");
			presentationWindowAnimalEncounterModel.Save(true);
			SoundEngine.GetInstance().PlaySE("Code.CriticalHunting");
		}

		/// <summary>
		/// Hides the gem buttons and chooses the flying-heart label from the animal's RequiredCount
		/// and the already reduced RequiredRemains.
		/// </summary>
		public void ThrowHeart()
		{
			AnimalHuntModel animalHuntModel = AnimalHuntEngine.GetInstance().GetAnimalHuntModel();
			MasterAnimalModel masterAnimalModel = MasterAnimalModel.Get(animalHuntModel.AnimalMasterId);
			int requiredCount = masterAnimalModel.RequiredCount;
			int requiredRemains = animalHuntModel.RequiredRemains;
			PresentationWindowAnimalEncounterModel presentationWindowAnimalEncounterModel = PresentationWindowAnimalEncounterModel.Get(true);
			presentationWindowAnimalEncounterModel.GemButton2 = (presentationWindowAnimalEncounterModel.GemButton = "HIDE");
			// Each pair of RequiredCount and RequiredRemains maps to one fixed SUCCESSn label.
			// Even counts draw from one series of labels and odd counts from another. A smaller
			// count reuses the labels the larger count uses for its middle hearts, so count 5 with
			// 4 remaining uses SUCCESS8, as count 7 does with 5 remaining. A pair not listed, such
			// as a count above 7, leaves SuccessHeart unchanged, but the save and the sound still
			// happen.
			if (requiredCount == 6)
			{
				switch (requiredRemains)
				{
				case 5:
					presentationWindowAnimalEncounterModel.SuccessHeart = "SUCCESS10";
					break;
				case 4:
					presentationWindowAnimalEncounterModel.SuccessHeart = "SUCCESS6";
					break;
				case 3:
					presentationWindowAnimalEncounterModel.SuccessHeart = "SUCCESS2";
					break;
				case 2:
					presentationWindowAnimalEncounterModel.SuccessHeart = "SUCCESS3";
					break;
				case 1:
					presentationWindowAnimalEncounterModel.SuccessHeart = "SUCCESS7";
					break;
				case 0:
					presentationWindowAnimalEncounterModel.SuccessHeart = "SUCCESS11";
					break;
				}
			}
			else if (requiredCount == 4)
			{
				switch (requiredRemains)
				{
				case 3:
					presentationWindowAnimalEncounterModel.SuccessHeart = "SUCCESS6";
					break;
				case 2:
					presentationWindowAnimalEncounterModel.SuccessHeart = "SUCCESS2";
					break;
				case 1:
					presentationWindowAnimalEncounterModel.SuccessHeart = "SUCCESS3";
					break;
				case 0:
					presentationWindowAnimalEncounterModel.SuccessHeart = "SUCCESS7";
					break;
				}
			}
			else if (requiredCount == 2)
			{
				switch (requiredRemains)
				{
				case 1:
					presentationWindowAnimalEncounterModel.SuccessHeart = "SUCCESS2";
					break;
				case 0:
					presentationWindowAnimalEncounterModel.SuccessHeart = "SUCCESS3";
					break;
				}
			}
			else if (requiredCount == 7)
			{
				switch (requiredRemains)
				{
				case 6:
					presentationWindowAnimalEncounterModel.SuccessHeart = "SUCCESS12";
					break;
				case 5:
					presentationWindowAnimalEncounterModel.SuccessHeart = "SUCCESS8";
					break;
				case 4:
					presentationWindowAnimalEncounterModel.SuccessHeart = "SUCCESS4";
					break;
				case 3:
					presentationWindowAnimalEncounterModel.SuccessHeart = "SUCCESS1";
					break;
				case 2:
					presentationWindowAnimalEncounterModel.SuccessHeart = "SUCCESS5";
					break;
				case 1:
					presentationWindowAnimalEncounterModel.SuccessHeart = "SUCCESS9";
					break;
				case 0:
					presentationWindowAnimalEncounterModel.SuccessHeart = "SUCCESS13";
					break;
				}
			}
			else if (requiredCount == 5)
			{
				switch (requiredRemains)
				{
				case 4:
					presentationWindowAnimalEncounterModel.SuccessHeart = "SUCCESS8";
					break;
				case 3:
					presentationWindowAnimalEncounterModel.SuccessHeart = "SUCCESS4";
					break;
				case 2:
					presentationWindowAnimalEncounterModel.SuccessHeart = "SUCCESS1";
					break;
				case 1:
					presentationWindowAnimalEncounterModel.SuccessHeart = "SUCCESS5";
					break;
				case 0:
					presentationWindowAnimalEncounterModel.SuccessHeart = "SUCCESS9";
					break;
				}
			}
			else if (requiredCount == 3)
			{
				switch (requiredRemains)
				{
				case 2:
					presentationWindowAnimalEncounterModel.SuccessHeart = "SUCCESS4";
					break;
				case 1:
					presentationWindowAnimalEncounterModel.SuccessHeart = "SUCCESS1";
					break;
				case 0:
					presentationWindowAnimalEncounterModel.SuccessHeart = "SUCCESS5";
					break;
				}
			}
			else if (requiredCount == 1)
			{
				if (requiredRemains == 0)
				{
					presentationWindowAnimalEncounterModel.SuccessHeart = "SUCCESS0";
				}
			}
			presentationWindowAnimalEncounterModel.Save(true);
			SoundEngine.GetInstance().PlaySE("Code.GotHeart");
		}

		/// <summary>
		/// Fills the slot at RequiredCount minus RequiredRemains. For example, count 5 with 3
		/// remaining fills Heart2. A difference outside 1 to 7 fills nothing, yet the model is
		/// still saved and the shining sound still plays.
		/// </summary>
		private void animateLightingHeart()
		{
			AnimalHuntModel animalHuntModel = AnimalHuntEngine.GetInstance().GetAnimalHuntModel();
			MasterAnimalModel masterAnimalModel = MasterAnimalModel.Get(animalHuntModel.AnimalMasterId);
			int requiredCount = masterAnimalModel.RequiredCount;
			int requiredRemains = animalHuntModel.RequiredRemains;
			PresentationWindowAnimalEncounterModel presentationWindowAnimalEncounterModel = PresentationWindowAnimalEncounterModel.Get(true);
			switch (requiredCount - requiredRemains)
			{
			case 1:
				presentationWindowAnimalEncounterModel.Heart1 = "FILL";
				break;
			case 2:
				presentationWindowAnimalEncounterModel.Heart2 = "FILL";
				break;
			case 3:
				presentationWindowAnimalEncounterModel.Heart3 = "FILL";
				break;
			case 4:
				presentationWindowAnimalEncounterModel.Heart4 = "FILL";
				break;
			case 5:
				presentationWindowAnimalEncounterModel.Heart5 = "FILL";
				break;
			case 6:
				presentationWindowAnimalEncounterModel.Heart6 = "FILL";
				break;
			case 7:
				presentationWindowAnimalEncounterModel.Heart7 = "FILL";
				break;
			}
			presentationWindowAnimalEncounterModel.Save(true);
			SoundEngine.GetInstance().PlaySE("Code.GotHeartShining");
		}

		/// <summary>
		/// Resets every slot to BLANK_END, then marks the first BonusHearts slots with SPECIALFILL,
		/// up to seven. With 2 bonus hearts, Heart1 and Heart2 become SPECIALFILL. The row label
		/// becomes HEART plus RequiredCount plus _END, such as HEART4_END.
		/// </summary>
		public void AnimateBonusHearts()
		{
			PresentationWindowAnimalEncounterModel presentationWindowAnimalEncounterModel = PresentationWindowAnimalEncounterModel.Get(true);
			AnimalHuntModel animalHuntModel = AnimalHuntEngine.GetInstance().GetAnimalHuntModel();
			presentationWindowAnimalEncounterModel.Heart1 = "BLANK_END";
			presentationWindowAnimalEncounterModel.Heart2 = "BLANK_END";
			presentationWindowAnimalEncounterModel.Heart3 = "BLANK_END";
			presentationWindowAnimalEncounterModel.Heart4 = "BLANK_END";
			presentationWindowAnimalEncounterModel.Heart5 = "BLANK_END";
			presentationWindowAnimalEncounterModel.Heart6 = "BLANK_END";
			presentationWindowAnimalEncounterModel.Heart7 = "BLANK_END";
			if (animalHuntModel.BonusHearts > 0)
			{
				presentationWindowAnimalEncounterModel.Heart1 = "SPECIALFILL";
			}
			if (animalHuntModel.BonusHearts > 1)
			{
				presentationWindowAnimalEncounterModel.Heart2 = "SPECIALFILL";
			}
			if (animalHuntModel.BonusHearts > 2)
			{
				presentationWindowAnimalEncounterModel.Heart3 = "SPECIALFILL";
			}
			if (animalHuntModel.BonusHearts > 3)
			{
				presentationWindowAnimalEncounterModel.Heart4 = "SPECIALFILL";
			}
			if (animalHuntModel.BonusHearts > 4)
			{
				presentationWindowAnimalEncounterModel.Heart5 = "SPECIALFILL";
			}
			if (animalHuntModel.BonusHearts > 5)
			{
				presentationWindowAnimalEncounterModel.Heart6 = "SPECIALFILL";
			}
			if (animalHuntModel.BonusHearts > 6)
			{
				presentationWindowAnimalEncounterModel.Heart7 = "SPECIALFILL";
			}
			MasterAnimalModel masterAnimalModel = MasterAnimalModel.Get(animalHuntModel.AnimalMasterId);
			presentationWindowAnimalEncounterModel.Hearts = "HEART" + masterAnimalModel.RequiredCount + "_END";
			presentationWindowAnimalEncounterModel.Save(true);
			SoundEngine.GetInstance().PlaySE("Code.GotHeartShining");
		}

		/// <summary>
		/// Runs only while the heart row is still HIDDEN, so the row's opening animation starts
		/// once. It uses the unsettled HEARTn label, such as HEART5 for a count of 5.
		/// </summary>
		public void AnimateBlankHeart()
		{
			PresentationWindowAnimalEncounterModel presentationWindowAnimalEncounterModel = PresentationWindowAnimalEncounterModel.Get(true);
			if (presentationWindowAnimalEncounterModel.Hearts != "HIDDEN")
			{
				return;
			}
			AnimalHuntModel animalHuntModel = AnimalHuntEngine.GetInstance().GetAnimalHuntModel();
			MasterAnimalModel masterAnimalModel = MasterAnimalModel.Get(animalHuntModel.AnimalMasterId);
			presentationWindowAnimalEncounterModel.Hearts = "HEART" + masterAnimalModel.RequiredCount;
			presentationWindowAnimalEncounterModel.Save(true);
		}

		/// <summary>
		/// Redraws the heart row directly in its settled state, as used on resume, in the tutorial
		/// shortcut and after a gem continue.
		/// </summary>
		public void ShowStaticHearts()
		{
			AnimalHuntModel animalHuntModel = AnimalHuntEngine.GetInstance().GetAnimalHuntModel();
			MasterAnimalModel masterAnimalModel = MasterAnimalModel.Get(animalHuntModel.AnimalMasterId);
			int requiredCount = masterAnimalModel.RequiredCount;
			int requiredRemains = animalHuntModel.RequiredRemains;
			PresentationWindowAnimalEncounterModel presentationWindowAnimalEncounterModel = PresentationWindowAnimalEncounterModel.Get(true);
			// A count of 0, a negative count or a count above 7 falls back to HEART7_END, so the
			// row label always names an existing layout from 1 to 7.
			if (requiredCount >= 1 && requiredCount <= PresentationWindowAnimalEncounterModule.MAX_REQUIRED)
			{
				presentationWindowAnimalEncounterModel.Hearts = "HEART" + requiredCount.ToString() + "_END";
			}
			else
			{
				presentationWindowAnimalEncounterModel.Hearts = "HEART" + PresentationWindowAnimalEncounterModule.MAX_REQUIRED + "_END";
			}
			presentationWindowAnimalEncounterModel.Heart1 = "BLANK_END";
			presentationWindowAnimalEncounterModel.Heart2 = "BLANK_END";
			presentationWindowAnimalEncounterModel.Heart3 = "BLANK_END";
			presentationWindowAnimalEncounterModel.Heart4 = "BLANK_END";
			presentationWindowAnimalEncounterModel.Heart5 = "BLANK_END";
			presentationWindowAnimalEncounterModel.Heart6 = "BLANK_END";
			presentationWindowAnimalEncounterModel.Heart7 = "BLANK_END";
			// Earned hearts are RequiredCount minus RequiredRemains, and that many leading slots
			// become FULL. With count 6 and 2 remaining, Heart1 to Heart4 are FULL and the rest
			// stay BLANK_END.
			if (requiredCount - requiredRemains > 0)
			{
				presentationWindowAnimalEncounterModel.Heart1 = "FULL";
			}
			if (requiredCount - requiredRemains > 1)
			{
				presentationWindowAnimalEncounterModel.Heart2 = "FULL";
			}
			if (requiredCount - requiredRemains > 2)
			{
				presentationWindowAnimalEncounterModel.Heart3 = "FULL";
			}
			if (requiredCount - requiredRemains > 3)
			{
				presentationWindowAnimalEncounterModel.Heart4 = "FULL";
			}
			if (requiredCount - requiredRemains > 4)
			{
				presentationWindowAnimalEncounterModel.Heart5 = "FULL";
			}
			if (requiredCount - requiredRemains > 5)
			{
				presentationWindowAnimalEncounterModel.Heart6 = "FULL";
			}
			if (requiredCount - requiredRemains > 6)
			{
				presentationWindowAnimalEncounterModel.Heart7 = "FULL";
			}
			// Bonus hearts then overwrite the leading slots with SPECIALFULL. In the example
			// above, 1 bonus heart turns Heart1 into SPECIALFULL and leaves Heart2 to Heart4 FULL.
			if (animalHuntModel.BonusHearts > 0)
			{
				presentationWindowAnimalEncounterModel.Heart1 = "SPECIALFULL";
			}
			if (animalHuntModel.BonusHearts > 1)
			{
				presentationWindowAnimalEncounterModel.Heart2 = "SPECIALFULL";
			}
			if (animalHuntModel.BonusHearts > 2)
			{
				presentationWindowAnimalEncounterModel.Heart3 = "SPECIALFULL";
			}
			if (animalHuntModel.BonusHearts > 3)
			{
				presentationWindowAnimalEncounterModel.Heart4 = "SPECIALFULL";
			}
			if (animalHuntModel.BonusHearts > 4)
			{
				presentationWindowAnimalEncounterModel.Heart5 = "SPECIALFULL";
			}
			if (animalHuntModel.BonusHearts > 5)
			{
				presentationWindowAnimalEncounterModel.Heart6 = "SPECIALFULL";
			}
			if (animalHuntModel.BonusHearts > 6)
			{
				presentationWindowAnimalEncounterModel.Heart7 = "SPECIALFULL";
			}
			presentationWindowAnimalEncounterModel.Save(true);
		}
	}
}
