/*
 * Keeps on-map visual elements in step with the database's presentation models. The constructor
 * creates a "MapRoot" GameObject and attaches this object to the database as an observer. Notify
 * filters each notification by model type and passes it to updateMapElement, which builds,
 * refreshes or destroys the element stored under a key made of the type name plus instance id.
 * createMapElement picks the MapElement subclass for the model type, then hands any callbacks
 * queued for that key through AddCallBack to the element's LWF load callback. The finalizer
 * detaches from the database.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Jalsato.Service.Eden {
	public class LwfViewMap : Jalsato.Ville.IObserver {
		private UnityEngine.GameObject mRoot = null;
		public Dictionary<string, MapElement> MapElements {
			get { 
                return mMapElements; 
            }
		}
		/// <summary>
		/// Keyed by getMapElementsKey, so each pair of model type and instance id has one entry.
		/// </summary>
		private Dictionary<string, MapElement> mMapElements = new Dictionary<string, MapElement>();
        /// <summary>
        /// Callbacks wait here until the element with the same key exists; they are then moved onto
        /// its LWF load callback and the list is cleared.
        /// </summary>
        private Dictionary<string, List<Action>> mOnPostLoadActions = new Dictionary<string, List<Action>>();

		private Jalsato.Ville.Database mDB = null;

		public LwfViewMap(Jalsato.Ville.Database db) {
			mRoot = new UnityEngine.GameObject("MapRoot");
			mDB = db;
			// Attaching makes the database call Notify on this object when models change.
			mDB.Attach(this);
		}

		public UnityEngine.GameObject MapRoot {
			get {
				return mRoot;
			}
		}

		/// <summary>
		/// Detaching runs only when the garbage collector finalizes this object.
		/// </summary>
		~LwfViewMap() {
			mDB.Detach(this);
		}

		public void Notify(object pObj) {
			if (pObj == null) {
				return;
			}
			// Unchecked cast: a non-null pObj that is not a ModelNotifier throws
			// InvalidCastException.
			Jalsato.Ville.ModelNotifier mn = (Jalsato.Ville.ModelNotifier)pObj;
			Type mnType = mn.ModelType;
			// These models are lists, so each notification carries its instance id in
			// PrimaryValues[0].
			if (mnType == typeof(PresentationIslandModel) ||
			    mnType == typeof(PresentationPlantModel) ||
			    mnType == typeof(PresentationDecorationModel) ||
			    mnType == typeof(PresentationAnimalModel) ||
			    mnType == typeof(PresentationGemNeighborModel) ||
			    mnType == typeof(PresentationRandomBoxNeighborModel) ||
			    mnType == typeof(PresentationMapEffectModel) ||
			    mnType == typeof(PresentationTutorialElementModel) ||
			    mnType == typeof(PresentationBreedingModel)) {
				updateMapElement(mnType, mn);
			} else if (mnType == typeof(PresentationActiveMapElementModel)) {
				// The active map element model is handled as a single instance: id stays 0, so it
				// always uses one map key.
				updateMapElement(mnType, mn, false);
			}
		}

		protected void updateMapElement(Type presentationModelType, Ville.ModelNotifier pMN, bool isList = true) {
			if (pMN == null) {
				Jalsato.Ville.ErrorEngine.LogWarning("Warning: null parameter (pMN) passed into LwfViewMap.updateMapElement();");
				return;
			}
			// Stays 0 for non-list models, so every notification of such a type resolves to the
			// same key.
			long elementId = 0;
			if (isList) {
				// Unboxing cast, so PrimaryValues[0] must hold a boxed long.
				elementId = (long)pMN.PrimaryValues[0];
			}

			string key = getMapElementsKey(presentationModelType, elementId);
			// The model decides the outcome: present and already built gives Update, present and
			// not built gives a new element, absent gives removal (a no-op if it was never built).
			if (MapElement.ExistPresentationModel(presentationModelType, elementId)) {
				if (mMapElements.ContainsKey(key)) {
					mMapElements[key].Update();
				} else {
					createMapElement(key, presentationModelType, elementId);
				}
			} else {
				removeMapElement(key);
			}
		}

		protected void removeMapElement(string key) {
			if (mMapElements.ContainsKey(key)) {
				// The element is destroyed before its entry is dropped from the map.
				mMapElements[key].Destroy();
				mMapElements[key] = null;
				mMapElements.Remove(key);
			}
		}

		protected void createMapElement(string key, Type presentationModelType, long id) {
			// A type matched by none of these branches stores nothing, so the callback flush below
			// finds no element and returns.
			if (presentationModelType == typeof(PresentationIslandModel)) {
				mMapElements[key] = new MapIsland(id, mRoot);
			} else if (presentationModelType == typeof(PresentationPlantModel)) {
				mMapElements[key] = new MapPlant(id, mRoot);
			} else if (presentationModelType == typeof(PresentationDecorationModel)) {
				mMapElements[key] = new MapDecoration(id, mRoot);
			} else if (presentationModelType == typeof(PresentationAnimalModel)) {
				mMapElements[key] = new MapAnimal(id, mRoot);
			} else if (presentationModelType == typeof(PresentationGemNeighborModel)) {
				mMapElements[key] = new MapGemNeighbor(id, mRoot);
			} else if (presentationModelType == typeof(PresentationRandomBoxNeighborModel)) {
				mMapElements[key] = new MapRandomBoxNeighbor(id, mRoot);
			} else if (presentationModelType == typeof(PresentationMapEffectModel)) {
				mMapElements[key] = new MapEffect(id, mRoot);
			} else if (presentationModelType == typeof(PresentationTutorialElementModel)) {
				mMapElements[key] = new TutorialElement(id, mRoot);
			} else if (presentationModelType == typeof(PresentationActiveMapElementModel)) {
				mMapElements[key] = new MapCursor(id, mRoot);
			} else if (presentationModelType == typeof(PresentationBreedingModel)) {
				mMapElements[key] = new MapBreeding(id, mRoot);
			}

			// Runs callbacks that AddCallBack queued before this element existed.
			callOnPostCallBack(key);
		}

		private string getMapElementsKey(Type type, long id) {
			// No separator: PresentationPlantModel with id 5 gives the type's full name
			// immediately followed by "5".
			return type.ToString() + id;
		}

		/// <summary>
		/// Returns null when no element has been built for this type and id.
		/// </summary>
		public MapElement GetMapElement(Type type, long id) {
			string key = getMapElementsKey(type, id);
			if (MapElements.ContainsKey(key) == false) {
				return null;
			}
			MapElement mapElement = MapElements[key];
			return mapElement;
		}

        /// <summary>
        /// If the element already exists the queue is flushed at once; otherwise createMapElement
        /// flushes it when the element is built.
        /// </summary>
        public void AddCallBack(System.Type type, long instanceId, Action pCallback)
        {
            string key = getMapElementsKey(type, instanceId);
            if (!mOnPostLoadActions.ContainsKey(key))
            {
                mOnPostLoadActions[key] = new List<Action>();
            }
            mOnPostLoadActions[key].Add(pCallback);
            if (mMapElements.ContainsKey(key))
            {
                callOnPostCallBack(key);
            }
        }

        private void callOnPostCallBack(string key)
        {
            if (key == string.Empty)
            {
                return;
            }
            MapElement mapElement;
            // Without a built element nothing is flushed and the callbacks stay queued.
            if (mMapElements.ContainsKey(key))
            {
                mapElement = mMapElements[key];
            }
            else
            {
                return;
            }

            if (mOnPostLoadActions.ContainsKey(key))
            {
                foreach (Action pAct in mOnPostLoadActions[key])
                {
                    // A local copy gives each delegate its own callback instead of the shared loop
                    // variable.
                    Action callback = pAct;
                    // When the element has no Lwf, this callback is not registered, yet the list
                    // is still cleared below, so it is dropped.
                    if (mapElement.Lwf != null)
                    {
                        // The callback runs when the LWF reports loading, not now; the LWFObject
                        // argument is ignored.
                        mapElement.Lwf.AddLoadCallback(delegate(LWFObject lwfObject)
                        {
                            if (callback != null)
                            {
                                callback();
                            }
                        });
                    }
                }
                // Clearing ensures each queued callback is handed over only once.
                mOnPostLoadActions[key].Clear();
            }
        }
    }
}
