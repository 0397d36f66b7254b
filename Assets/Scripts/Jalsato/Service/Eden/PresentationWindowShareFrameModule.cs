/*
 * Prepares the share frame window. It picks a random background, decoration and pattern, and shows
 * the animal's thumbnail in the slot for its growth step.
 */
namespace Jalsato.Service.Eden
{
	using System;
	using System.Collections;
	
	using UnityEngine;
	
	using Jalsato.Ville;
	
	
	public class PresentationWindowShareFrameModule : Jalsato.Ville.Module
	{
		public const int BG_COUNT = 3;
		public const int DECORATION_COUNT = 3;
		public const int PATTERN_COUNT = 3;
		
		public void Init(object obj)
		{
			// obj must be a Hashtable with boxed int entries under masterId and step; a missing
			// key or another type throws when unboxed.
			Hashtable data = (Hashtable)obj;
			int masterId = (int)data["masterId"];
			int step = (int)data["step"];
			
			// Integer Random.Range excludes its upper bound, so each pick is 1 to 3, giving names
			// BG1 to BG3 and the like.
			int random1 = UnityEngine.Random.Range(1, BG_COUNT+1);
			int random2 = UnityEngine.Random.Range(1, DECORATION_COUNT+1);
			int random3 = UnityEngine.Random.Range(1, PATTERN_COUNT+1);
			
			PresentationWindowShareFrameModel model = PresentationWindowShareFrameModel.Get(true);
			// All three thumbnails are nulled first, so only the slot matching step 1, 2 or 3 is
			// filled. Any other step leaves all three empty.
			model.AnimalThumbnail1 = null;
			model.AnimalThumbnail2 = null;
			model.AnimalThumbnail3 = null;
			switch(step)
			{
			case 1:
				model.AnimalThumbnail1 = new UIAnimalData(masterId, step, false, true, 0);
				break;
			case 2:
				model.AnimalThumbnail2 = new UIAnimalData(masterId, step, false, true, 0);
				break;
			case 3:
				model.AnimalThumbnail3 = new UIAnimalData(masterId, step, false, true, 0);
				break;
			}
			model.Bg = string.Format("BG{0}", random1);
			model.Decoration = string.Format("DECORATION{0}", random2);
			model.Pattern = string.Format("PATTERN{0}", random3);
			
			model.Save(true);
		}
	}
}
