/*
 * A single-record model for the presentation camera state, stored through an
 * AnimalDatabaseConnector under ROOT_KEY. It holds the current CameraData, a stack of CameraData,
 * look-at X/Z and an in-transition flag. Initializer must run first to set the static connector
 * and field table and register the model; before that, Get and Create return null, and the other
 * statics use a null connector. The metadata marks the model and each field as not persistent. Get
 * caches one instance in sInstance, and both Truncate and Initializer reset that cache.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Jalsato.Service.Eden;

namespace Jalsato.Ville
{
    public class PresentationCameraModel : Model
    {
        public static readonly string ROOT_KEY = "Presentation.Camera";

        /// <summary>
        /// Shared by every instance; null until Initializer runs.
        /// </summary>
        private static AnimalDatabaseConnector sConnector = null;

        /// <summary>
        /// Maps each field name to its type for the connector. The property accessors use the same
        /// names.
        /// </summary>
        private static Dictionary<string, Type> sFields;

        /// <summary>
        /// Per-instance metadata that marks the model, and each of its five fields, as not
        /// persistent.
        /// </summary>
        private readonly Dictionary<string, object> mMetaData = new Dictionary<string, object>()
        {
            { Constants.MODEL_METADATA_KEY_IS_PERSISTENT, false },
            { Constants.MODEL_METADATA_KEY_FIELD_PERSISTENCE, new Dictionary<string, bool>()
                                                              {
                                                                    {"Current", false},
                                                                    {"Stack", false},
                                                                    {"LookAtX", false},
                                                                    {"LookAtZ", false},
                                                                    {"InTransition", false}
                                                              }
            }
        };

        public static void Initializer(AnimalDatabaseConnector pConnector)
        {
            // Clearing the cache first makes the next Get query the new connector instead of
            // returning a record from the previous one.
            sInstance = null;
            sConnector = pConnector;
            sFields = new Dictionary<string, Type>
            {
                {"Current", typeof(CameraData)},
                {"Stack", typeof(List<>) },
                {"LookAtX", typeof(float)},
                {"LookAtZ", typeof(float)},
                {"InTransition", typeof(bool)}
            };
            sConnector.RegisterModel< PresentationCameraModel >( ROOT_KEY, new string[1] );
        }
        public override string RootIdentifier{ get{ return ROOT_KEY; } }

        public static bool TableExists { get{ return sConnector.TableExists< PresentationCameraModel >();} }

        public static System.Collections.ICollection Keys { get{ return sConnector.GetKeys( ROOT_KEY ); } }

        public static void NotifyAll()
        {
            sConnector.NotifyAll<PresentationCameraModel>();
        }

        public static void Truncate( bool pNotify )
        {
            sConnector.Truncate<PresentationCameraModel>( pNotify );
            // Cleared after the truncate so the next Get asks the connector again instead of
            // returning the removed record.
            sInstance = null;
        }

        public void Clear( bool pNotify )
        {
            // Removes this record through the connector. sInstance is not cleared here, so
            // Get(true) can still return this object afterwards.
            sConnector.Remove( this, pNotify );
        }

        protected override DatabaseConnector DBConnector{ get {return sConnector;} }

        public override Dictionary<string, Type> Fields{ get{ return sFields; } }

        public override Dictionary<string, object> MetaData{ get{ return mMetaData; } }

        public CameraData Current{
            get {
                return getData<CameraData>("Current");
            }

            set {
                setData("Current",value);
            }
        }

        public List<CameraData> Stack{
            get {
                return getData<List<CameraData>>("Stack");
            }

            set {
                setData("Stack",value);
            }
        }
        public float LookAtX{
            get {
                return getData<float>("LookAtX");
            }

            set {
                setData("LookAtX",value);
            }
        }
        public float LookAtZ{
            get {
                return getData<float>("LookAtZ");
            }

            set {
                setData("LookAtZ",value);
            }
        }
        public bool InTransition{
            get {
                return getData<bool>("InTransition");
            }

            set {
                setData("InTransition",value);
            }
        }

        private static PresentationCameraModel sInstance = null;

        public static PresentationCameraModel Get(bool pCreateIfNotExisting = true)
        {
            if (sConnector != null)
            {
                // With pCreateIfNotExisting true, the cached instance is reused once set. With
                // false, the connector is queried every time and its answer, possibly null,
                // replaces the cache.
                if (sInstance == null || !pCreateIfNotExisting)
                {
                    sInstance = sConnector.Get<PresentationCameraModel>(pCreateIfNotExisting);
                }
            }
            
            return sInstance;
        }

        public static PresentationCameraModel Create()
        {
            if (sConnector == null)
            {
                return null;
            }
            // Neither reads nor updates the sInstance cache, so a later Get may return a different
            // record than the one created here.
            return sConnector.Create<PresentationCameraModel>();
        }
    }
}
