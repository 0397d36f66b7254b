/*
 * Keeps a decoration's scene object in step with its presentation model, looked up by instance id.
 * The constructor builds the object, and Update applies the model's active state, direction and
 * transform, then rebuilds the object when the model's master id differs from the loaded resource.
 */
using System;
using UnityEngine;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	/**
	 * 置物
	 */
	public class MapDecoration : MapElement
	{

	    public MapDecoration(long pInstanceId, GameObject pParentObject = null) : base(pInstanceId, pParentObject) {
	        this.addObject(pParentObject);
	    }

	    public override void Update()
	    {
	        PresentationDecorationModel model = PresentationDecorationModel.Get(mInstanceId, false);
	        // With no model for this instance, Update changes nothing.
	        if (model == null) {
	            return;
	        }
	        SetActive(model.Active);
	        // mRoot stays null if addObject found no model.
	        if (mRoot != null)
	        {
	            this.applyDirection((DirectionType)model.Direction);
	            this.applyTransform(model.Position, (DirectionType)model.Direction, model.Width, model.Height, model.IsDragging);
	            // A new master id means a different asset.
	            if (mResourceIdentifier != model.MasterId.ToString())
	            {
	                this.applyAssetChange();
	            }
	        }
	    }

	    private void addObject(GameObject pParentObject = null)
	    {
	        PresentationDecorationModel model = PresentationDecorationModel.Get(mInstanceId, false);
	        if (model == null)
	        {
	            return;
	        }
	        mRoot = new GameObject("Decoration_" + model.MasterId + "_" + mInstanceId);
	        mResourceIdentifier = model.MasterId.ToString();
	        mLwf = mRoot.AddComponent<LwfDecoration>();
	        if( pParentObject != null )
	        {
	            mRoot.transform.parent = pParentObject.transform;
	        }
	        // Each rebuilt object registers Update afresh on its own component.
	        mLwf.AddAction(Update);
	        mLwf.Init(mResourceIdentifier);
	    }

	    private void applyAssetChange()
	    {
	        // The parent is read before destruction so the rebuilt object keeps its place in the
	        // hierarchy.
	        var parent = mRoot.transform.parent != null ? mRoot.transform.parent.gameObject : null;
	        UnityEngine.Object.DestroyImmediate(mRoot);
	        this.addObject(parent);
	        this.mDirection = DirectionType.DEFAULT;
	    }
	}
}
