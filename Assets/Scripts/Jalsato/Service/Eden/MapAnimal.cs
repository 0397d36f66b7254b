/*
 * Shows one animal on the map and keeps it in step with its presentation model. The constructor
 * builds the animation object through addObject. Update then copies the model's active flag,
 * animation state, facing, position and resource, and rebuilds the object when the resource
 * changes.
 */
using System;
using UnityEngine;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	/**
	 * ペット
	 */
	public class MapAnimal : MapElement
	{

	    /// <summary>
	    /// The last state sent to the animation, so a state is replayed only when it changes.
	    /// </summary>
	    private PresentationAnimalModel.AnimationState mAnimationState;

	    public MapAnimal(long pInstanceId, GameObject pParentObject = null) : base(pInstanceId, pParentObject) {
	        this.addObject(pParentObject);
	    }

	    public override void Update()
	    {
	        PresentationAnimalModel model = PresentationAnimalModel.Get(mInstanceId, false);
	        if (model == null) {
	            return;
	        }
	        SetActive(model.Active);
	        if (mRoot != null)
	        {
	            this.applyState((PresentationAnimalModel.AnimationState)model.State);
	            this.applyDirection((DirectionType)model.Direction);
	            this.applyTransform(model.Position, (DirectionType)model.Direction, model.Width, model.Height, model.IsDragging);
	            if (mResourceIdentifier != model.ResourceIdentifier)
	            {
	                this.applyAssetChange();
	            }
	        }
	    }

	    private void addObject(GameObject pParentObject = null)
	    {
	        PresentationAnimalModel model = PresentationAnimalModel.Get(mInstanceId, false);
	        if (model == null)
	        {
	            return;
	        }

	        // The friend placeholder animal is not built while the game disallows locating it. No
	        // object is created, and Update's mRoot check then skips the visual updates.
	        if (model.Id == EdenConstants.FRIEND_MODEL_INSTANCEID && !Game.Current.IsFriendAnimalLocatable)
	        {
	            return;
	        }

	        mRoot = new GameObject("Animal_" + model.MasterId + "_" + mInstanceId);
	        mResourceIdentifier = model.ResourceIdentifier;
	        mLwf = mRoot.AddComponent<LwfAnimal>();
	        if( pParentObject != null )
	        {
	            mRoot.transform.parent = pParentObject.transform;
	        }
	        mLwf.AddAction(Update);
	        mLwf.Init(mResourceIdentifier);
	    }

	    private void applyAssetChange()
	    {
	        // The parent is read before the immediate destroy, so the rebuilt object lands at the
	        // same place in the hierarchy.
	        GameObject parent = mRoot.transform.parent != null ? mRoot.transform.parent.gameObject : null;
	        UnityEngine.Object.DestroyImmediate(mRoot);
	        this.addObject(parent);
	        // The caches are reset to match the fresh object. This means a FLIPPED facing, or a
	        // state other than STAND, is sent again on the next Update instead of being skipped as
	        // unchanged.
	        this.mDirection = DirectionType.DEFAULT;
	        this.mAnimationState = PresentationAnimalModel.AnimationState.STAND;
	    }

	    private void applyState(PresentationAnimalModel.AnimationState animationState)
	    {
	        // Nothing is cached until the movie has loaded, so a change made earlier is still
	        // played once it is ready.
	        if (mLwf.lwf == null || mLwf.lwf.rootMovie == null) return;

	        if (animationState != this.mAnimationState)
	        {
	            // The cache is updated even if the Animal child movie is missing. States other
	            // than STAND and RUN only update the cache.
	            this.mAnimationState = animationState;
	            switch (this.mAnimationState)
	            {
	                case PresentationAnimalModel.AnimationState.STAND:
	                    if (this.mLwf.lwf.rootMovie["Animal"] != null)
	                    {
	                        this.mLwf.lwf.rootMovie["Animal"].GotoAndPlay("STAND");
	                    }
	                    break;
	                case PresentationAnimalModel.AnimationState.RUN:
	                    if (this.mLwf.lwf.rootMovie["Animal"] != null)
	                    {
	                        this.mLwf.lwf.rootMovie["Animal"].GotoAndPlay("RUN");
	                    }
	                    break;
	            }
	        }
	    }

	}
}
