/*
 * Drives the animal encounter window. UpdateView binds the encounter presentation model's frames,
 * texts, digit counters and thumbnail widgets onto LWF movies, and public handlers that take an
 * object argument react to movie events. OnPostLoad initialises the module, enables escape, clears
 * the skip flag and publishes this view through the module's static lwf field. RunStart and RunEnd
 * lazily spawn one child LWF for the running animal and switch it between RUN and STAND. AnimalGet
 * spawns a separate child for the success screen, placed and scaled by screen constants, and both
 * children take their asset name from the current hunt's animal master id.
 */
using System;
using UnityEngine;
using Jalsato.Ville;
using LWF;
using Jalsato.Service.Eden;

public class LwfWindowAnimalEncounter : LwfIntegration
{
	/// <summary>
	/// Child LWF for the animal on the encounter screen. It is created once by initializeAnimalLWF
	/// and reused by later RunStart and RunEnd calls.
	/// </summary>
	private global::Jalsato.Service.Eden.LwfAnimal  activeAnimal;
	/// <summary>
	/// Child LWF for the success screen. Each AnimalGet call replaces it with a new GameObject.
	/// </summary>
	private global::Jalsato.Service.Eden.LwfAnimal  successAnimal;
	/// <summary>
	/// Set by SKIP so that SKIP reaches AnimalGet at most once per load; OnPostLoad resets it to
	/// false.
	/// </summary>
	private bool  isSkipped;

	public override void UpdateView()
	{
		base.UpdateView();
		SetTextMovieData<global::Jalsato.Service.Eden.PresentationWindowAnimalEncounterModel> s_window_animal_encounter = new SetTextMovieData<global::Jalsato.Service.Eden.PresentationWindowAnimalEncounterModel>(this, global::Jalsato.Service.Eden.PresentationWindowAnimalEncounterModel.Get);
		s_window_animal_encounter.SetFrame("WindowAnimalEncounter_AcornThrow_Frame", "AcornThrow");
		s_window_animal_encounter.SetFrame("WindowAnimalEncounter_EncounterRarityStar_Frame", "EncounterRarityStar");
		s_window_animal_encounter.SetFrame("WindowAnimalEncounter_GemButton2_Frame", "GemButton2");
		s_window_animal_encounter.SetFrame("WindowAnimalEncounter_GemButton_Frame", "GemButton");
		s_window_animal_encounter.SetFrame("WindowAnimalEncounter_GetItemIcon_Frame", "GetItemIcon");
		s_window_animal_encounter.SetFrame("WindowAnimalEncounter_GetSuccessCloseButtonRare_Frame", "GetSuccessCloseButtonRare");
		s_window_animal_encounter.SetFrame("WindowAnimalEncounter_GetSuccessCloseButton_Frame", "GetSuccessCloseButton");
		s_window_animal_encounter.SetText("WindowAnimalEncounter_GetSuccessNameText_Text", "GetSuccessNameText", "WindowAnimalEncounter_GetSuccessNameText");
		s_window_animal_encounter.SetText("WindowAnimalEncounter_GetSuccessRareNameText_Text", "GetSuccessRareNameText", "WindowAnimalEncounter_GetSuccessRareNameText");
		s_window_animal_encounter.SetFrame("WindowAnimalEncounter_GetSuccess_Frame", "GetSuccess");
		s_window_animal_encounter.SetFrame("WindowAnimalEncounter_Heart1_Frame", "Heart1");
		s_window_animal_encounter.SetFrame("WindowAnimalEncounter_Heart2_Frame", "Heart2");
		s_window_animal_encounter.SetFrame("WindowAnimalEncounter_Heart3_Frame", "Heart3");
		s_window_animal_encounter.SetFrame("WindowAnimalEncounter_Heart4_Frame", "Heart4");
		s_window_animal_encounter.SetFrame("WindowAnimalEncounter_Heart5_Frame", "Heart5");
		s_window_animal_encounter.SetFrame("WindowAnimalEncounter_Heart6_Frame", "Heart6");
		s_window_animal_encounter.SetFrame("WindowAnimalEncounter_Heart7_Frame", "Heart7");
		s_window_animal_encounter.SetFrame("WindowAnimalEncounter_Hearts_Frame", "Hearts");
		s_window_animal_encounter.SetText("WindowAnimalEncounter_IntroMessageText_Text", "IntroMessageText", "WindowAnimalEncounter_IntroMessageText");
		s_window_animal_encounter.SetFrame("WindowAnimalEncounter_ItemIcon_Frame", "ItemIcon");
		s_window_animal_encounter.SetFrame("WindowAnimalEncounter_MagicBerryGlow_Frame", "MagicBerryGlow");
		s_window_animal_encounter.SetFrame("WindowAnimalEncounter_MagicBerrySpinning_Frame", "MagicBerrySpinning");
		s_window_animal_encounter.SetFrame("WindowAnimalEncounter_MagicBerryThrowing_Frame", "MagicBerryThrowing");
		s_window_animal_encounter.SetFrame("WindowAnimalEncounter_MagicBerry_Frame", "MagicBerry");
		s_window_animal_encounter.SetFrame("WindowAnimalEncounter_Mc_Frame", "Mc");
		s_window_animal_encounter.SetDigitNum("WindowAnimalEncounter_MessageRarity_DigitNum", "MessageRarity");
		s_window_animal_encounter.SetText("WindowAnimalEncounter_MessageText_Text", "MessageText", "WindowAnimalEncounter_MessageText");
		s_window_animal_encounter.SetFrame("WindowAnimalEncounter_Message_Frame", "Message");
		s_window_animal_encounter.SetFrame("WindowAnimalEncounter_RarityStar2_Frame", "RarityStar2");
		s_window_animal_encounter.SetFrame("WindowAnimalEncounter_RarityStar3_Frame", "RarityStar3");
		s_window_animal_encounter.SetFrame("WindowAnimalEncounter_RarityStar4_Frame", "RarityStar4");
		s_window_animal_encounter.SetFrame("WindowAnimalEncounter_RarityStar5_Frame", "RarityStar5");
		s_window_animal_encounter.SetFrame("WindowAnimalEncounter_RarityStarRare1_Frame", "RarityStarRare1");
		s_window_animal_encounter.SetFrame("WindowAnimalEncounter_RarityStarRare2_Frame", "RarityStarRare2");
		s_window_animal_encounter.SetFrame("WindowAnimalEncounter_RarityStarRare3_Frame", "RarityStarRare3");
		s_window_animal_encounter.SetFrame("WindowAnimalEncounter_RarityStarRare4_Frame", "RarityStarRare4");
		s_window_animal_encounter.SetFrame("WindowAnimalEncounter_RarityStarRare5_Frame", "RarityStarRare5");
		s_window_animal_encounter.SetDigitNum("WindowAnimalEncounter_Rarity_DigitNum", "Rarity");
		s_window_animal_encounter.SetFrame("WindowAnimalEncounter_ShowRare_Frame", "ShowRare");
		s_window_animal_encounter.SetFrame("WindowAnimalEncounter_SuccessHeart_Frame", "SuccessHeart");
		s_window_animal_encounter.SetFrame("WindowAnimalEncounter_SuccessRarityStar_Frame", "SuccessRarityStar");
		s_window_animal_encounter.SetUIDecoration("WindowAnimalEncounter_ThumbnailDecoration_Decoration", "ThumbnailDecoration");
		s_window_animal_encounter.SetUIEdenImage("WindowAnimalEncounter_ThumbnailImage_Image", "ThumbnailImage");
		s_window_animal_encounter.SetUIPlant("WindowAnimalEncounter_ThumbnailPlant_Plant", "ThumbnailPlant");
		s_window_animal_encounter.SetFrame("WindowAnimalEncounter_TutorialArrow1_Frame", "TutorialArrow1");
		s_window_animal_encounter.SetFrame("WindowAnimalEncounter_TutorialArrow2_Frame", "TutorialArrow2");
		s_window_animal_encounter.SetFrame("WindowAnimalEncounter_TutorialFrame1_Frame", "TutorialFrame1");
		s_window_animal_encounter.SetFrame("WindowAnimalEncounter_UI_Frame", "UI");

	}

	public override System.Type[] GetUsePresentationModels()
	{
		return new System.Type[] {
			typeof(global::Jalsato.Service.Eden.PresentationWindowAnimalEncounterModel),
		};
	}

	public override void OnPostLoad(object obj)
	{
		base.OnPostLoad(obj);
		new global::Jalsato.Service.Eden.PresentationWindowAnimalEncounterModule().Init(obj);
		// Escape is enabled and the skip flag cleared on every load, so a reopened window can be
		// skipped again.
		CanEscape = true;
		isSkipped = false;
		// Publishing this instance on the static field lets the module reach the current window. A
		// later load overwrites the field with the newer view.
		global::Jalsato.Service.Eden.PresentationWindowAnimalEncounterModule.lwf = this;
	}

	/// <summary>
	/// Only the first call builds activeAnimal, so defaultLabel takes effect only from that call;
	/// later calls return without touching the existing child. For example, RunStart first creates
	/// the child with "RUN", and a later RunEnd's "STAND" is applied by RunEnd's own GotoAndPlay
	/// instead.
	/// </summary>
	private void initializeAnimalLWF (string defaultLabel = "RUN")
	{
		AnimalHuntModel hunt = AnimalHuntEngine.GetInstance().GetAnimalHuntModel();
		// The asset name is the master id with "_1" appended; for example, id 305 gives "305_1".
		var lwfModel = hunt.AnimalMasterId + "_1";

		if (activeAnimal == null) {
			var lwfName = "active_animal";
			var go = new GameObject(lwfName);
			activeAnimal = go.AddComponent<LwfAnimal>();
			activeAnimal.Init (lwfModel, this, "Animal", lwfName);
			// Positioning waits for the load callback and then the Animal movie handler, because
			// the child's lwf and its movie only exist after loading.
			activeAnimal.AddLoadCallback (lwfObject => {
				activeAnimal.lwf.SetMovieEventHandler("Animal", m => {
					// This is the default placement for normal-sized animals. IsBig switches only
					// the Y offset to the 2x2 constant; X and scale stay the same.
					var y = global::Jalsato.Service.Eden.EdenConstants.LWF_TO_ENCOUNTER_SCREEN_ADHOC_ANIMAL_OFFSET_Y;
					var animalMaster = MasterAnimalModel.Get(hunt.AnimalMasterId);
					if (animalMaster.IsBig ()) {
						y = global::Jalsato.Service.Eden.EdenConstants.LWF_TO_ENCOUNTER_SCREEN_ADHOC_ANIMAL_2x2_OFFSET_Y;
					}
					activeAnimal.lwf.property.MoveTo (
						global::Jalsato.Service.Eden.EdenConstants.LWF_TO_ENCOUNTER_SCREEN_ADHOC_ANIMAL_OFFSET_X,
						y);
					activeAnimal.lwf.property.ScaleTo (
						global::Jalsato.Service.Eden.EdenConstants.LWF_TO_ENCOUNTER_SCREEN_ADHOC_ANIMAL_SCALE,
						global::Jalsato.Service.Eden.EdenConstants.LWF_TO_ENCOUNTER_SCREEN_ADHOC_ANIMAL_SCALE
					);

					// Plays the label captured from the first call, so the child starts in RUN or
					// STAND once it has loaded.
					m.GotoAndPlay(defaultLabel);
				});
			});
		}
	}

	public void RunEnd(object obj)
	{
		initializeAnimalLWF ("STAND");
		// If the child has not finished loading, these checks fail and the label is left to the
		// load callback. Once the child is loaded, its Animal movie is switched directly.
		if (activeAnimal.lwf != null &&
			activeAnimal.lwf.rootMovie != null &&
			activeAnimal.lwf.rootMovie["Animal"] != null) {
				activeAnimal.lwf.rootMovie["Animal"].GotoAndPlay("STAND");
		}
	}

	public void RunStart(object obj)
	{
		initializeAnimalLWF ("RUN");
		// Same guarded switch as RunEnd, but to RUN.
		if (activeAnimal.lwf != null &&
			activeAnimal.lwf.rootMovie != null &&
			activeAnimal.lwf.rootMovie["Animal"] != null) {
				activeAnimal.lwf.rootMovie["Animal"].GotoAndPlay("RUN");
		}
	}

	public void SKIP(object obj)
	{
		// Ignored while the tutorial engine is busy or after a skip has already happened, so
		// repeated skip events produce one success animal per load.
		if (!global::Jalsato.Service.Eden.TutorialEngine.GetInstance().IsBusy && !isSkipped)
		{
			isSkipped = true;
			this.AnimalGet (obj);
		}
	}

	public void AnimalGet(object obj)
	{
		// Reads the hunt at call time. The lambdas below capture this hunt model and use its
		// master id when the child finishes loading.
		AnimalHuntModel hunt = AnimalHuntEngine.GetInstance().GetAnimalHuntModel();
		var lwfModel = hunt.AnimalMasterId + "_1";

		var lwfName = "success_animal";
		var go = new GameObject(lwfName);
		// Each call builds a new GameObject and overwrites successAnimal, so this field only holds
		// the latest child.
		successAnimal = go.AddComponent<LwfAnimal>();
		successAnimal.Init(lwfModel, this, "SuccessAnimal", lwfName);
		successAnimal.AddLoadCallback(lwfObject => {
			successAnimal.lwf.SetMovieEventHandler("Animal", movie => {
				var y = global::Jalsato.Service.Eden.EdenConstants.LWF_TO_SUCCESS_SCREEN_ADHOC_ANIMAL_OFFSET_Y;
				var animalMaster = MasterAnimalModel.Get(hunt.AnimalMasterId);
				var scale = global::Jalsato.Service.Eden.EdenConstants.LWF_TO_SUCCESS_SCREEN_ADHOC_ANIMAL_SCALE;
				// Big animals take the 2x2 Y offset, and their scale may be capped by image
				// height.
				if (animalMaster.IsBig()) {
					y = global::Jalsato.Service.Eden.EdenConstants.LWF_TO_ENCOUNTER_SCREEN_ADHOC_ANIMAL_2x2_OFFSET_Y;

					LWF.Format.ProgramObject imageData = global::Jalsato.Service.Eden.LwfProgramObjectUtility.GetProgramObjectData(successAnimal, "image");
					if (imageData != null) {
						var height = imageData.height;
						// Caps the drawn height at the maximum. For example, with scale 1.5,
						// height 200 and a maximum of 240, the product 300 exceeds 240, so scale
						// becomes 240 / 200 = 1.2. If imageData is null, the default scale stays.
						if (scale * height > global::Jalsato.Service.Eden.EdenConstants.LWF_TO_SUCCESS_SCREEN_MAX_HEIGHT) {
							scale = global::Jalsato.Service.Eden.EdenConstants.LWF_TO_SUCCESS_SCREEN_MAX_HEIGHT / height;
						}
					}
				}
				successAnimal.lwf.property.MoveTo(
					global::Jalsato.Service.Eden.EdenConstants.LWF_TO_SUCCESS_SCREEN_ADHOC_ANIMAL_OFFSET_X,
					y);
				// The same factor is used on both axes, so a capped animal keeps its aspect ratio.
				successAnimal.lwf.property.ScaleTo(
					scale,
					scale
				);

				// The success animal always starts on STAND, whichever label the encounter child
				// is playing.
				movie.GotoAndPlay("STAND");
			});
		});
	}

	public void BackPress(object obj)
	{
		// Plays HIDE on this window's own root movie, not on either animal child.
		lwf.rootMovie.GotoAndPlay("HIDE");
	}

	public void JudgeRarity(object obj)
	{
		// The judgement is delegated to a fresh module instance; this view keeps no rarity state
		// of its own.
		var module = new global::Jalsato.Service.Eden.PresentationWindowAnimalEncounterModule();
		module.JudgeRarity();
	}
}
