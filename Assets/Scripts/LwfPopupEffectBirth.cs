/*
 * Plays the birth popup for one animal. OnPostLoad reads the animal master id from the user event
 * and initialises the module. JudgeRarity then has the module judge rarity and loads the animal's
 * own LWF, and ShowRarity or ShowRarityRare move the rarity star movie to that animal's label. The
 * animal is positioned and scaled once its LWF loads, and big animals are capped at a maximum
 * height.
 */
using UnityEngine;
using Jalsato.Service.Eden;
using Jalsato.Ville;
using LWF;
using static Jalsato.Service.Eden.Main;

public class LwfPopupEffectBirth : LwfIntegration
{
	/// <summary>
	/// Created by setAnimal, so it is null until JudgeRarity runs.
	/// </summary>
	private Jalsato.Service.Eden.LwfAnimal animal ;
	
	/// <summary>
	/// Stays 0 if OnPostLoad receives null.
	/// </summary>
	private int mAnimalMasterId;
	
	public override void UpdateView()
	{
		base.UpdateView();

		var view = new SetTextMovieData<PresentationPopupEffectBirthModel>(this, PresentationPopupEffectBirthModel.Get);
		view.SetFrame("PopupEffectBirth_BoxBody_Frame", "BoxBody");
		view.SetFrame("PopupEffectBirth_BoxLid_Frame", "BoxLid");
		view.SetFrame("PopupEffectBirth_Effect_Frame", "Effect");
		view.SetText("PopupEffectBirth_GetSuccessNameText_Text", "GetSuccessNameText", "PopupEffectBirth_GetSuccessNameText");
		view.SetText("PopupEffectBirth_GetSuccessRareNameText_Text", "GetSuccessRareNameText", "PopupEffectBirth_GetSuccessRareNameText");
		view.SetFrame("PopupEffectBirth_RarityStar_Frame", "RarityStar");
	}

	public override System.Type[] GetUsePresentationModels()
	{
		return new System.Type[] { typeof(PresentationPopupEffectBirthModel) };
	}
		
	public override void OnPostLoad(object obj)
	{
		base.OnPostLoad(obj);
		
		if(obj != null){
			UserEvent mEvent = (UserEvent)obj;
			// The Data value must be a boxed int, because other numeric boxes throw on unboxing.
			mAnimalMasterId = (int)mEvent.Data["animal_master_id"];
			PresentationPopupEffectBirthModule module = new PresentationPopupEffectBirthModule();
			module.Init(mAnimalMasterId);
		}
		
		// Escape is enabled even when obj is null.
		CanEscape = true;
	}
	
	private void setAnimal()
	{
		// For id 12 the LWF name is "12_1".
		string animalName = mAnimalMasterId + "_1";
		string tObjectName = "birth_animal";
		// Each call makes a new GameObject named birth_animal.
		animal = new GameObject(tObjectName).AddComponent<Jalsato.Service.Eden.LwfAnimal>();
		animal.Init(animalName , this, "Animal" , tObjectName , 0f , true);
		animal.AddLoadCallback( (LWFObject lwfObject) => {
			animal.lwf.SetMovieEventHandler( "Animal" , (Movie movie) => {
				float offsetY = EdenConstants.LWF_TO_SUCCESS_SCREEN_ADHOC_ANIMAL_OFFSET_Y;
				MasterAnimalModel model = MasterAnimalModel.Get(mAnimalMasterId);
				float scale = EdenConstants.LWF_TO_SUCCESS_SCREEN_ADHOC_ANIMAL_SCALE;
				// Big animals use the 2x2 offset. If the image object is found and scale times
				// height exceeds the maximum, scale becomes maximum divided by height, so the
				// drawn height equals the maximum. For example, scale 1.5, height 200 and a
				// maximum of 240 give 300 > 240, so scale becomes 1.2.
				if(model.IsBig())
				{
					offsetY = EdenConstants.LWF_TO_ENCOUNTER_SCREEN_ADHOC_ANIMAL_2x2_OFFSET_Y;
					LWF.Format.ProgramObject programObject = LwfProgramObjectUtility.GetProgramObjectData(animal, "image");
					if(programObject != null)
					{
						float height = programObject.height;
						if(scale*height > EdenConstants.LWF_TO_SUCCESS_SCREEN_MAX_HEIGHT)
						{
							scale = EdenConstants.LWF_TO_SUCCESS_SCREEN_MAX_HEIGHT/height;
						}
					}
				}
				animal.lwf.property.MoveTo(EdenConstants.LWF_TO_SUCCESS_SCREEN_ADHOC_ANIMAL_OFFSET_X, offsetY);
				animal.lwf.property.ScaleTo(scale, scale);
				movie.GotoAndPlay("STAND");
			} , null , null , null, null , null);
		});
	}

	/// <summary>
	/// These public handlers take an object that is unused here. Rarity is judged before the animal
	/// LWF is loaded.
	/// </summary>
	public void JudgeRarity(object obj)
	{
		PresentationPopupEffectBirthModule module = new PresentationPopupEffectBirthModule();
		module.JudgeRarity(mAnimalMasterId);
		setAnimal();
	}
	
	public void ShowRarity(object obj)
	{
		playRarity();
	}
	
	public void ShowRarityRare(object obj)
	{
		playRarity();
	}
	
	private void playRarity()
	{
		MasterAnimalModel masterAnimal = MasterAnimalModel.Get(mAnimalMasterId);

		LwfMovieUtility.SetMovieDelegate(this, "PopupEffectBirth_RarityStar_Frame", delegate (Movie pMovie){
			// Rarity 3 gives the label "RARITY3".
			pMovie.GotoLabel("RARITY" + masterAnimal.Rarity);
		});
	}
}
