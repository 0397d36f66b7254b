/*
 * Holds per-animal presentation records, one per Id, as a Model whose values live in an
 * AnimalDatabaseConnector rather than in instance fields. Initializer stores the connector and a
 * table of field names and types in static fields, then registers the type under ROOT_KEY with Id
 * as its key. Initializer has to run first: most static members dereference sConnector with no
 * check and would throw NullReferenceException, while Get, Create, ElementAt and UpdateAll return
 * null or 0 instead. Each typed property reads or writes one named value through getData and
 * setData, and ResourceIdentifier and Position each combine several of those values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Jalsato.Ville;
using UnityEngine;

namespace Jalsato.Service.Eden
{
    public class PresentationAnimalModel : Model
    {
        public static readonly string ROOT_KEY = "Presentation.Animal";
        /// <summary>
        /// The values are implicit, so STAND is 0 and RUN is 1.
        /// </summary>
        public enum AnimationState
        {
            STAND,
            RUN
        }
        /// <summary>
        /// The values are implicit, so LEFT is 0 and RIGHT is 1.
        /// </summary>
        public enum DirectionParam
        {
            LEFT,
            RIGHT
        }

        /// <summary>
        /// Numbering starts at 1, so Baby is 1, Child 2 and Adult 3. A GrowthProcess holding 0,
        /// such as its default value, matches no named member.
        /// </summary>
        public enum GrowthProcess
        {
            Baby = 1,
            Child,
            Adult
        }

        /// <summary>
        /// Shared by every instance and every static member of this type, and null until
        /// Initializer assigns it.
        /// </summary>
        private static AnimalDatabaseConnector sConnector;
        /// <summary>
        /// Maps each stored field name to its value type. It is shared by all instances through
        /// Fields.
        /// </summary>
        private static Dictionary<string, Type> sFields;

        public static void Initializer(AnimalDatabaseConnector pConnector)
        {
            sConnector = pConnector;
            // The table is filled in a local and only then assigned to sFields. A second
            // Initializer call therefore builds a fresh table instead of adding the same keys
            // again, which Dictionary.Add would reject with an ArgumentException.
            Dictionary<string, Type> lFields = new Dictionary<string, Type>();
            lFields.Add("Id", typeof(long));
            lFields.Add("Type", typeof(int));
            lFields.Add("MasterId", typeof(int));
            lFields.Add("PositionX", typeof(float));
            lFields.Add("PositionY", typeof(float));
            lFields.Add("PositionZ", typeof(float));
            lFields.Add("Width", typeof(int));
            lFields.Add("Height", typeof(int));
            lFields.Add("Direction", typeof(int));
            lFields.Add("State", typeof(int));
            lFields.Add("Step", typeof(int));
            lFields.Add("Active", typeof(bool));
            lFields.Add("IsDragging", typeof(bool));
            lFields.Add("CharmMasterId", typeof(int));
            sFields = lFields;
            // The key list given here names the same single field that PrimaryIdentifier returns,
            // so the two should stay in step if the key ever changes.
            sConnector.RegisterModel<PresentationAnimalModel>(ROOT_KEY, new string[] { "Id" });
        }

        public override string RootIdentifier
        {
            get
            {
                return ROOT_KEY;
            }
        }

		/// <summary>
		/// A new array is built on every read, so a caller that edits the result changes nothing
		/// shared.
		/// </summary>
		public override string[] PrimaryIdentifier
        {
            get
            {
                return new string[] { "Id" };
            }
        }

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
                return sConnector.TableExists<PresentationAnimalModel>();
            }
        }

        public static void NotifyAll()
        {
            sConnector.NotifyAll<PresentationAnimalModel>();
        }

        public static void Truncate(bool pNotify)
        {
            sConnector.Truncate<PresentationAnimalModel>(pNotify);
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
        /// The column name passed here must equal the "Id" entry added in Initializer. The same
        /// holds for the other GetAll helpers below.
        /// </summary>
        public static List<long> GetAllId()
        {
            return sConnector.GetAll<long>(typeof(PresentationAnimalModel),"Id");
        }

        public int Type { get { return getData<int>("Type"); } set { setData("Type", value); } }

        public int MasterId { get { return getData<int>("MasterId"); } set { setData("MasterId", value); } }

        public static List<int> GetAllMasterId()
        {
            return sConnector.GetAll<int>(typeof(PresentationAnimalModel), "MasterId");
        }

        public float PositionX { get { return getData<float>("PositionX"); } set { setData("PositionX", value); } }

        public float PositionY { get { return getData<float>("PositionY"); } set { setData("PositionY", value); } }

        public float PositionZ { get { return getData<float>("PositionZ"); } set { setData("PositionZ", value); } }

		public int Width { get { return getData<int>("Width"); } set { setData("Width", value); } }
		
		public int Height { get { return getData<int>("Height"); } set { setData("Height", value); } }

        public int Direction { get { return getData<int>("Direction"); } set { setData("Direction", value); } }

        public int State { get { return getData<int>("State"); } set { setData("State", value); } }

        public int Step { get { return getData<int>("Step"); } set { setData("Step", value); } }

        public bool Active { get { return getData<bool>("Active"); } set { setData("Active", value); } }

        public bool IsDragging { get { return getData<bool>("IsDragging"); } set { setData("IsDragging", value); } }

        public int CharmMasterId { get { return getData<int>("CharmMasterId"); } set { setData("CharmMasterId", value); } }

        public static List<int> GetAllCharmMasterId()
        {
            return sConnector.GetAll<int>(typeof(PresentationAnimalModel), "CharmMasterId");
        }

        /// <summary>
        /// Wraps pId in a one-element key array, matching the single key field registered for this
        /// type. Without a connector it returns null instead of throwing.
        /// </summary>
        public static PresentationAnimalModel Get(long pId, bool pCreateIfNotExisting = true)
        {
            if(sConnector == null)
            {
                return null; 
            }
            return sConnector.Get<PresentationAnimalModel>(new object[] { pId }, pCreateIfNotExisting);
         }

        public static PresentationAnimalModel Create(long pId)
        {
            if (sConnector == null)
            {
                return null;
            }
            return sConnector.Create<PresentationAnimalModel>(new object[] { pId });
        }

        /// <summary>
        /// Unlike Get, this has no null check, so reading it before Initializer throws
        /// NullReferenceException. IsEmpty and Find behave the same way.
        /// </summary>
        public static int Count
        {
            get
            {
                return sConnector.Count<PresentationAnimalModel>();
            }
        }

        public static bool IsEmpty
        {
            get
            {
                return sConnector.IsEmpty<PresentationAnimalModel>();
             }
        }
        
        public static IEnumerable<PresentationAnimalModel> Find()
        {
            IEnumerable<PresentationAnimalModel> result = sConnector.Find<PresentationAnimalModel>();
            return result;
        }

        /// <summary>
        /// pOrderByAttr defaults to null and pAscending to true, and both go to the connector
        /// unchanged.
        /// </summary>
        public static PresentationAnimalModel ElementAt(int pIndex, string pOrderByAttr = null,bool pAscending = true)
        {
            if(sConnector == null)
            {
                return null;
            }
            return sConnector.ElementAt<PresentationAnimalModel>(pIndex, pOrderByAttr, pAscending);
        }

        /// <summary>
        /// Returns 0 when no connector has been supplied, and otherwise the connector's result. The
        /// condition field and value both default to null.
        /// </summary>
        public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField = null, object pConditionValue = null)
        {
            if (sConnector == null)
            {
                return 0;
            }
            return sConnector.UpdateAll<PresentationAnimalModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
        }

        /// <summary>
        /// Joins MasterId and Step with an underscore and adds CharmMasterId as a third part only
        /// when it is above zero. With MasterId 1203 and Step 2, this gives "1203_2" when
        /// CharmMasterId is 0 or -1, and "1203_2_5" when it is 5.
        /// </summary>
        public string ResourceIdentifier
        {
            get
            {
                if (CharmMasterId > 0)
                {
                    return   ""+MasterId+"_"+Step+"_"+CharmMasterId;
                }
                return "" + MasterId + "_" + Step;
            }
        }

		/// <summary>
		/// Each read builds a new Vector3 from the three stored floats, so changing a component of
		/// the returned value leaves the model as it was; assign a whole Vector3 instead. A set
		/// performs three separate field writes, in the order x, y, z.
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
