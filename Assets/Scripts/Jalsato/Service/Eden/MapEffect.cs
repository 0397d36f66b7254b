/*
 * Plays one map effect animation named by its presentation model and keeps it at the model's
 * position, raised by the effect height. Once loaded, it hands itself to
 * PresentationMapEffectModule, which is also told to end the effect when the animation fires its
 * Done event.
 */
using UnityEngine;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	public class MapEffect : MapElement
	{

	    public MapEffect(long pInstanceId, GameObject pParentObject = null) : base(pInstanceId, pParentObject) {
	        PresentationMapEffectModel model = PresentationMapEffectModel.Get(pInstanceId, false);
	        // Without a model, no object is created and mRoot stays null.
	        if (model == null) {
	            return;
	        }
	        mResourceIdentifier = model.LwfName;
	        mRoot = new GameObject("Effect_" + model.LwfName + "_" + mInstanceId);
	        mLwf = mRoot.AddComponent<LwfEffect>();
	        if (pParentObject != null)
	        {
	            mRoot.transform.parent = pParentObject.transform;
	        }
	        mLwf.AddAction(initEventHandler);
	        mLwf.AddAction(Update);
	        mLwf.Init(mResourceIdentifier);
	    }

	    private void initEventHandler()
	    {
	        if (mLwf.lwf != null)
	        {
	            new PresentationMapEffectModule().PostLoad(this.mInstanceId, this.mLwf);
	            mLwf.lwf.SetEventHandler("Done", (movie, button) =>
	            {
	                new PresentationMapEffectModule().EndEffect(this.mInstanceId, this.mLwf);
	            });
	        }
	    }

	    public override void Update()
	    {
	        PresentationMapEffectModel model = PresentationMapEffectModel.Get(mInstanceId, false);
	        if (model == null) {
	            return;
	        }
	        // PositionY 1 and EffectHeight 0.5 put the effect at y 1.5.
	        applyTransform(new Vector3(model.PositionX, model.PositionY + model.EffectHeight, model.PositionZ));
	    }
	}
}
