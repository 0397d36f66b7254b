/*
 * Shows a gem on another island. It is given a random colour when built and then kept in step with
 * the model's position and visibility.
 */
using System;
using UnityEngine;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	/**
	 * 他の島の宝石勧誘
	 */
	public class MapGemNeighbor : MapElement
	{

	    public MapGemNeighbor(long pInstanceId, GameObject pParentObject = null) : base(pInstanceId, pParentObject) {

	        this.addObject(pParentObject);
	    }

	    public override void Update()
	    {
	        PresentationGemNeighborModel model = PresentationGemNeighborModel.Get(mInstanceId, false);
	        if (model == null) {
	            return;
	        }
	        if (mRoot != null)
	        {
	            this.applyTransform(model.Position);

	            // Visibility switches the whole root GameObject, rather than going through
	            // SetActive.
	            mRoot.SetActive(model.Visible);
	        }
	    }

	    private void addObject(GameObject pParentObject = null)
	    {
	        PresentationGemNeighborModel model = PresentationGemNeighborModel.Get(mInstanceId, false);
	        if (model == null)
	        {
	            return;
	        }
	        mRoot = new GameObject("GemNeighbor_" + this.mInstanceId);
	        mLwf = mRoot.AddComponent<LwfGemNeighbor>();
	        if( pParentObject != null )
	        {
	            mRoot.transform.parent = pParentObject.transform;
	        }
	        System.Random r = new System.Random();
	        // Next excludes its upper bound, so a maximum of 3 yields COLOR1 to COLOR3. The label
	        // is also stored in a static field on NeighborMapTap, which holds the colour of the
	        // gem built most recently.
	        int value = r.Next(PresentationGemNeighborModel.MAX_MAGIC_BERRY_COLOR);
	        String label = "COLOR" + (value + 1);
	        NeighborMapTap.currentGemNeighborColor = label;
			mLwf.AddAction(() => {
				Jalsato.Ville.LwfMovieUtility.SetMovieDelegate (this.mLwf, "Gem", (pMovie) => {
					pMovie.GotoLabel( label );
				});
			});
	        mLwf.AddAction(Update);
	        mLwf.Init(string.Empty);
	    }
	}
}
