/*
 * Shows a random box neighbor on the map. addObject creates a GameObject with an
 * LwfRandomBoxNeighbor component and a BoxCollider under the parent. It then queues an action that
 * sends the "Box" movie to the random box color label, followed by Update. Update moves the object
 * to the model's position and shows or hides it according to the model's Visible flag.
 */
namespace Jalsato.Service.Eden {
	public class MapRandomBoxNeighbor : MapElement {
		public MapRandomBoxNeighbor(long pInstanceId, UnityEngine.GameObject pParentObject = null) : base (pInstanceId, pParentObject) {
			addObject(pParentObject);
		}

		public override void Update() {
			PresentationRandomBoxNeighborModel randomBoxNeighborModel = PresentationRandomBoxNeighborModel.Get(mInstanceId);
			// With no model the view is left unchanged.
			if (randomBoxNeighborModel == null) {
				return;
			}
            
			if (mRoot != null) {
				applyTransform(randomBoxNeighborModel.Position);

                // Visibility is applied to the whole GameObject after positioning.
                mRoot.SetActive(randomBoxNeighborModel.Visible);
			}
		}

		private void addObject(UnityEngine.GameObject pParentObject = null) {
			PresentationRandomBoxNeighborModel randomBoxNeighborModel = PresentationRandomBoxNeighborModel.Get(mInstanceId);
			if (randomBoxNeighborModel == null) {
				return;
			}
			mRoot = new UnityEngine.GameObject("RandomBoxNeighbor_" + mInstanceId);
			mLwf = mRoot.AddComponent<LwfRandomBoxNeighbor>();
			// The collider gives the object a physics shape for hit tests.
			mRoot.AddComponent<UnityEngine.BoxCollider>();
            
			if (pParentObject != null) {
				mRoot.transform.parent = pParentObject.transform;
			}
            
			// This is a static shared with NeighborMapTap, so the element created last sets its
			// value.
			NeighborMapTap.currentGemNeighborColor = EdenConstants.RANDOM_BOX_COLOR;
			mLwf.AddAction(() => {
				Jalsato.Ville.LwfMovieUtility.SetMovieDelegate(
					mLwf,
					"Box",
					(LWF.Movie pMovie) => {
						pMovie.GotoLabel(EdenConstants.RANDOM_BOX_COLOR);
					}
				);
			});
			mLwf.AddAction(Update);

			mLwf.Init(string.Empty, null);
		}
	}
}
