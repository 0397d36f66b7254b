/*
 * Builds and refreshes the map view of one plant from its PresentationPlantModel. addObject
 * creates a GameObject named from the master and instance ids, with an LwfPlant component, under
 * the given parent. Update, queued as an LWF action, syncs the active flag and transform. When the
 * model's resource identifier differs from the loaded one, Update destroys the object and rebuilds
 * it under the same parent.
 */
namespace Jalsato.Service.Eden {
	public class MapPlant : MapElement {
		public MapPlant(long pInstanceId, UnityEngine.GameObject pParentObject = null) : base (pInstanceId, pParentObject) {
			addObject(pParentObject);
		}

		public override void Update() {
			PresentationPlantModel plantModel = PresentationPlantModel.Get(mInstanceId);
			// With no model the current view is left as it is.
			if (plantModel == null) {
				return;
			}

			SetActive(plantModel.Active);

			if (mRoot != null) {
				applyTransform(plantModel.Position, MapElement.DirectionType.DEFAULT, 1, 1, plantModel.IsDragging);
				
				// mResourceIdentifier is the asset loaded in addObject, so a difference means the
				// model now points to another asset.
				if (mResourceIdentifier != plantModel.ResourceIdentifier) {
					applyAssetChange();
				}
			}
		}

		private void addObject(UnityEngine.GameObject pParentObject = null) {
			PresentationPlantModel plantModel = PresentationPlantModel.Get(mInstanceId);
			if (plantModel == null) {
				return;
			}
			mRoot = new UnityEngine.GameObject("Plant_" + plantModel.MasterId + "_" + mInstanceId);
			mResourceIdentifier = plantModel.ResourceIdentifier;
			mLwf = mRoot.AddComponent<LwfPlant>();

			// Newly created plants have EnabledOnBecameInvisible turned off; the others get their
			// "Seed" movie sent to the "STOP" label once the LWF runs its actions.
			if (plantModel.IsCreatedFirst) {
				mLwf.EnabledOnBecameInvisible = false;
			} else {
				mLwf.AddAction(() => {
					Jalsato.Ville.LwfMovieUtility.SetMovieDelegate(
						mLwf,
						"Seed",
						(LWF.Movie pMovie) => { pMovie.GotoLabel("STOP"); }
					);
				});
			}

			if (pParentObject != null) {
				mRoot.transform.parent = pParentObject.transform;
			}
			
			// Actions are queued before Init, so they are in place before loading starts.
			mLwf.AddAction(Update);
			mLwf.Init(mResourceIdentifier, null);
		}

		private void applyAssetChange() {
			UnityEngine.GameObject parent = mRoot.transform.parent != null ? mRoot.transform.parent.gameObject : null;

			// DestroyImmediate removes the old root before addObject builds its replacement under
			// the saved parent.
			UnityEngine.Object.DestroyImmediate(mRoot);

			addObject(parent);
		}
	}
}
