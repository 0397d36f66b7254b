/*
 * Registers the eight beginner tutorials under their TutorialId keys, then calls UpdateResult for
 * every tutorial whose id is below the saved tutorial's Id. Example: with a saved Id of 4, ids 1
 * to 3 run UpdateResult. The loop casts i to TutorialId, so it depends on those ids being numbered
 * from 1.
 */
using Jalsato.Service.Eden;
using Jalsato.Service.Eden.Tutorial;
using UnityEngine;

namespace Jalsato.Service.Eden.Tutorial
{
	public class TutorialBeginner : TutorialSet
	{
		public TutorialBeginner (): base()
		{
			mTutorials.Add(TutorialId.BeginnerIntroduction, new TutorialBeginnerIntroduction());
			mTutorials.Add(TutorialId.BeginnerPlanting, new TutorialBeginnerPlanting());
			mTutorials.Add(TutorialId.BeginnerPlantGem, new TutorialBeginnerPlantGem());
			mTutorials.Add(TutorialId.BeginnerHarvesting, new TutorialBeginnerHarvesting());
			mTutorials.Add(TutorialId.BeginnerAnimalEncounter,new TutorialBeginnerAnimalEncounter());
			mTutorials.Add(TutorialId.BeginnerRareAnimal, new TutorialBeginnerRareAnimal());
			mTutorials.Add(TutorialId.BeginnerAnimalMax, new TutorialBeginnerAnimalMax());
			mTutorials.Add(TutorialId.BeginnerEnding, new TutorialBeginnerEnding());
			var tutorial = TutorialModel.Get(true);
			for (int i = 1; i < tutorial.Id; i++)
			{
				mTutorials[(TutorialId)i].UpdateResult();
			}
		}
	}
}
