/*
 * Draws the island backdrop and a separate vacant-area grid mesh, and sets up the map camera for
 * the island's master id. Update places both from the model once the animation has loaded. Expand
 * fades in newly unlocked sections and calls back once the last fade has finished.
 */
using System;
using Jalsato.Ville;
using UnityEngine;

namespace Jalsato.Service.Eden
{
	/**
	 * 島
	 */
	public class MapIsland : MapElement
	{
	    /// <summary>
	    /// A sibling of mRoot, not its child, so Destroy removes it separately and Update moves it
	    /// itself.
	    /// </summary>
	    private GameObject mVacant;

	    private int mMasterId;
	    private int mPrevExpandNum;

	    private bool mIsLoaded;
	    public bool IsLoaded{
	    	get{return mIsLoaded;}
	    }

	    public MapIsland(long pInstanceId, GameObject pParentObject = null) : base(pInstanceId, pParentObject) {

	        PresentationIslandModel model = PresentationIslandModel.Get(pInstanceId, true);
	        if (model == null) {
	            return;
	        }
	        mMasterId = model.MasterId;
	        mPrevExpandNum = model.ExpandNum;

	        mRoot = new GameObject("Island_" + mMasterId);
	        mVacant = new GameObject("Vacant_" + mMasterId);

	        if (pParentObject != null)
	        {
	            mRoot.transform.parent = pParentObject.transform;
	            mVacant.transform.parent = pParentObject.transform;
	        }

	        mRoot.transform.localRotation = Camera.main.gameObject.transform.rotation;

	        mLwf = mRoot.AddComponent<LwfIsland>();
	        mLwf.AddAction(Update);
	        mLwf.Init(mMasterId);

	        // Registered after Init. It shows the frame for the expansion count at construction
	        // time and marks the island loaded.
	        mLwf.AddAction(() =>
	        {
				LwfMovieUtility.SetMovieDelegate(mLwf, "island", (pMovie) => {
					pMovie.GotoLabel("EXPAND_" + model.ExpandNum);
				});
				mIsLoaded = true;
	        });

	        UnityMeshGrid meshGrid = mVacant.AddComponent<UnityMeshGrid>();
	        meshGrid.MainColor = new Color(1f, 1f, 1f, 1f);
	        MapCamera.Instance.Init(model.MasterId);
	    }

	    public override void Update()
	    {
	        if (mLwf.lwf == null || mLwf.lwf.rootMovie == null)
	        {
	            return;
	        }
	        PresentationIslandModel model = PresentationIslandModel.Get(this.mInstanceId, true);
	        mRoot.transform.position = model.Position;
	        // SizeX 5 and SizeY 4 give the mesh a scale of 10 by 8, placed at x -5 and y -4 plus
	        // two grid heights.
	        mVacant.transform.position = new Vector3(-model.SizeX, -model.SizeY + GridPosition.MAP_GRID_HEIGHT * 2, 0);
	        mVacant.transform.localScale = new Vector3(model.SizeX * 2, model.SizeY * 2, 1);
	    }

	    /// <summary>
	    /// 拡張アニメーション
	    /// </summary>
	    public void Expand(Action completed)
	    {
	    	(mLwf as LwfIsland).IsAnimated = true;
	        PresentationIslandModel model = PresentationIslandModel.Get(this.mInstanceId, true);
	        if (model.ExpandNum > this.mPrevExpandNum)
	        {
	            SoundEngine.GetInstance().PlaySE("Code.Expand");
	            // Each newly unlocked section fades: rising from 1 to 3 sends expand_2 and
	            // expand_3 to FADE.
	            for (int i = this.mPrevExpandNum; i < model.ExpandNum; i++)
	            {
	                Jalsato.Ville.LwfMovieUtility.SetMovieDelegate(this.mLwf, "expand_" + (i + 1), (pMovie) => {
	                    pMovie.GotoLabel("FADE");
	                });
	            }
	            this.mLwf.lwf.SetEventHandler("FadeEnd", (movie, button) =>
	            {
	                // Each FadeEnd counts one finished section. Only when the count reaches
	                // ExpandNum is completed called and IsAnimated cleared.
	                this.mPrevExpandNum++;
	                if (model.ExpandNum == this.mPrevExpandNum)
	                {
	                    completed();
	                    (this.mLwf as LwfIsland).IsAnimated = false;
	                }
	            });
	        }
	    }

	public override void Destroy()
	    {
	        base.Destroy();
	        UnityEngine.Object.Destroy(this.mVacant);
	    }
	}
}
