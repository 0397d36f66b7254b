/*
 * Holds breeding presentation records, one per Id, with their values kept in an
 * AnimalDatabaseConnector and reached by field name. Initializer must run first: it stores the
 * connector and the name-to-type field table in static fields and registers the type under
 * ROOT_KEY with Id as its key. After that, the static members query, count, create or bulk-update
 * the stored records through the connector, and each instance property reads or writes one named
 * value. Position combines the three coordinate fields into a single Vector3.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Jalsato.Ville;
using UnityEngine;

namespace Jalsato.Service.Eden
{
    public class PresentationBreedingModel : Model
    {
        public static readonly string ROOT_KEY = "Presentation.Breeding";

        /// <summary>
        /// Null until Initializer runs. Every static member and every instance of this type goes
        /// through this one connector.
        /// </summary>
        private static AnimalDatabaseConnector sConnector;
        /// <summary>
        /// Shared name-to-type table that the Fields property returns for every instance.
        /// </summary>
        private static Dictionary<string, Type> sFields;

        public static void Initializer(AnimalDatabaseConnector pConnector)
        {
            sConnector = pConnector;
            // The table is built in a local and then assigned whole, so repeated Initializer calls
            // replace it instead of hitting duplicate keys in Dictionary.Add.
            Dictionary<string, Type> lFields = new Dictionary<string, Type>();
            lFields.Add("Id", typeof(long));
            lFields.Add("Type", typeof(int));
            lFields.Add("MasterId", typeof(int));
            lFields.Add("PositionX", typeof(float));
            lFields.Add("PositionY", typeof(float));
            lFields.Add("PositionZ", typeof(float));
            lFields.Add("Active", typeof(bool));
            lFields.Add("IsDragging", typeof(bool));
            sFields = lFields;
            // The key named here matches the one PrimaryIdentifier returns, and the two should be
            // changed together.
            sConnector.RegisterModel<PresentationBreedingModel>(ROOT_KEY, new string[] { "Id" });
        }

        public override string RootIdentifier
        {
            get
            {
                return ROOT_KEY;
            }
        }

		/// <summary>
		/// Returns a fresh array on each call, so a caller's edits cannot affect other readers.
		/// </summary>
		public override string[] PrimaryIdentifier
        {
            get
            {
                return new string[] { "Id" };
            }
        }

        /// <summary>
        /// Has no null check, so it throws NullReferenceException before Initializer. TableExists,
        /// NotifyAll, Truncate, Count, IsEmpty and Find have the same precondition.
        /// </summary>
        public static ICollection Keys
        {
            get
            {
                return sConnector.GetKeys(ROOT_KEY);
            }
        }

        public void Clear(bool pNotify)
        {
            sConnector.Remove(this, pNotify);
        }

        public static bool TableExists
        {
            get
            {
                return sConnector.TableExists<PresentationBreedingModel>();
            }
        }

        public static void NotifyAll()
        {
            sConnector.NotifyAll<PresentationBreedingModel>();
        }

        public static void Truncate(bool pNotify)
        {
            sConnector.Truncate<PresentationBreedingModel>(pNotify);
        }
        protected override DatabaseConnector DBConnector
        {
            get
            {
                return sConnector;
            }
        }

        public override Dictionary<string, Type> Fields
        {
            get
            {
                return sFields;
            }
        }

        public long Id { get { return getData<long>("Id"); } set { setData("Id", value); } }

        /// <summary>
        /// The column name must equal the "Id" key added in Initializer. GetAllMasterId follows the
        /// same rule.
        /// </summary>
        public static List<long> GetAllId()
        {
            return sConnector.GetAll<long>(typeof(PresentationBreedingModel),"Id");
        }

        public int Type { get { return getData<int>("Type"); } set { setData("Type", value); } }

        public int MasterId { get { return getData<int>("MasterId"); } set { setData("MasterId", value); } }

        public static List<int> GetAllMasterId()
        {
            return sConnector.GetAll<int>(typeof(PresentationBreedingModel), "MasterId");
        }

        public float PositionX { get { return getData<float>("PositionX"); } set { setData("PositionX", value); } }

        public float PositionY { get { return getData<float>("PositionY"); } set { setData("PositionY", value); } }

        public float PositionZ { get { return getData<float>("PositionZ"); } set { setData("PositionZ", value); } }

        public bool Active { get { return getData<bool>("Active"); } set { setData("Active", value); } }

        public bool IsDragging { get { return getData<bool>("IsDragging"); } set { setData("IsDragging", value); } }

        /// <summary>
        /// Passes pId as a one-element key array in the order of the registered key. It returns
        /// null instead of throwing when no connector is set.
        /// </summary>
        public static PresentationBreedingModel Get(long pId, bool pCreateIfNotExisting = true)
        {
            if(sConnector == null)
            {
                return null; 
            }
            return sConnector.Get<PresentationBreedingModel>(new object[] { pId }, pCreateIfNotExisting);
         }

        /// <summary>
        /// Returns null without a connector. Otherwise the new record is keyed by pId.
        /// </summary>
        public static PresentationBreedingModel Create(long pId)
        {
            if (sConnector == null)
            {
                return null;
            }
            return sConnector.Create<PresentationBreedingModel>(new object[] { pId });
        }

        public static int Count
        {
            get
            {
                return sConnector.Count<PresentationBreedingModel>();
            }
        }

        public static bool IsEmpty
        {
            get
            {
                return sConnector.IsEmpty<PresentationBreedingModel>();
             }
        }
        
        public static IEnumerable<PresentationBreedingModel> Find()
        {
            IEnumerable<PresentationBreedingModel> result = sConnector.Find<PresentationBreedingModel>();
            return result;
        }

        /// <summary>
        /// The order attribute defaults to null and the direction to ascending. Both pass to the
        /// connector unchanged.
        /// </summary>
        public static PresentationBreedingModel ElementAt(int pIndex, string pOrderByAttr = null,bool pAscending = true)
        {
            if(sConnector == null)
            {
                return null;
            }
            return sConnector.ElementAt<PresentationBreedingModel>(pIndex, pOrderByAttr, pAscending);
        }

        /// <summary>
        /// Returns 0 when no connector is set, so a caller cannot tell that case from an update
        /// that touched no records. The condition arguments default to null.
        /// </summary>
        public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField = null, object pConditionValue = null)
        {
            if (sConnector == null)
            {
                return 0;
            }
            return sConnector.UpdateAll<PresentationBreedingModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
        }

		/// <summary>
		/// A read returns a new Vector3, so editing its x, y or z does not write back to the model.
		/// A set stores the components as three separate writes, x first.
		/// </summary>
		public Vector3 Position
		{
            get
            {
				return new Vector3(PositionX, PositionY, PositionZ);
			}
            set
            {
				PositionX = value.x;
				PositionY = value.y;
				PositionZ = value.z;
			}
		}
    }
}
