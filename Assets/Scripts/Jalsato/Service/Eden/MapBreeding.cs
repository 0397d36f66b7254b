/*
 * Shows one breeding egg on the map, with its box set to a rarity label taken from the animal that
 * the breeding entry produces. Update keeps the egg's active flag and position in step with the
 * model, as a 1x1 element with default facing.
 */
using UnityEngine;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	/**
	 * 繁殖卵
	 */
	public class MapBreeding : MapElement
	{

	    public MapBreeding(long pInstanceId, GameObject pParentObject = null) : base(pInstanceId, pParentObject) {
	        this.addObject(pParentObject);
	    }

	    public override void Update()
	    {
	        PresentationBreedingModel model = PresentationBreedingModel.Get(mInstanceId, false);
	        if (model == null) {
	            return;
	        }
	        SetActive(model.Active);
	        if (mRoot != null)
	        {
	            this.applyTransform(model.Position, DirectionType.DEFAULT, 1, 1, model.IsDragging);
	        }
	    }

	    private void addObject(GameObject pParentObject = null)
	    {
	        PresentationBreedingModel model = PresentationBreedingModel.Get(mInstanceId, false);
	        if (model == null)
	        {
	            return;
	        }

	        // Rarity is found by following the breeding master to its animal. A rarity of 3 gives
	        // the root name Breeding_3_<id> and the label RARITY3.
	        int rarity = MasterAnimalModel.Get(MasterAnimalBreedingModel.Get (model.MasterId).BreedAnimalId).Rarity;

	        mRoot = new GameObject("Breeding_" + rarity + "_" + mInstanceId);
	        mLwf = mRoot.AddComponent<LwfBreeding>();
	        mLwf.AddAction(() => {
				Jalsato.Ville.LwfMovieUtility.SetMovieDelegate (this.mLwf, "Box", (pMovie) =>{
					pMovie.GotoLabel("RARITY" + rarity);
				});
	        });
	        if( pParentObject != null )
	        {
	            mRoot.transform.parent = pParentObject.transform;
	        }
	        mLwf.AddAction(Update);
	        mLwf.Init(string.Empty);
	    }
	}
}
