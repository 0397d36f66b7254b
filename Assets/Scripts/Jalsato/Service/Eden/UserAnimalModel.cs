/*
 * Represents each animal the user owns, keyed by a long Id and stored under the "UserAnimal" root.
 * Each row holds the animal's island, grid position, direction, species (AnimalMasterId), growth
 * step and equipped charm. Initializer must run first to set the shared static connector, build
 * the field map and register "Id" as the key. Instance methods combine these columns with master
 * tables: MasterAnimalModel for power, speed, rarity and size, MasterAnimalCharmModel for charms,
 * and MasterAnimalBreedingModel with MasterAnimalBreedingEventModel for evolution. The growth-step
 * rules rest on Step values 1 and 3, which match the StepType enum.
 */
namespace Jalsato.Service.Eden
{
    using Jalsato.Ville;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    public class UserAnimalModel : Model
    {
        private static AnimalDatabaseConnector sConnector;
        private static Dictionary<string, Type> sFields;
        public static readonly string ROOT_KEY = "UserAnimal";

        public void Clear(bool pNotify)
        {
            sConnector.Remove(this, pNotify);
        }

        public bool CanEquipCharm()
        {
            // True when at least one charm master row names this animal's species.
            // EquipableCharmId picks from the same rows.
            return MasterAnimalCharmModel.Find().Where<MasterAnimalCharmModel>(m => (m.AnimalMasterId == AnimalMasterId)).Any<MasterAnimalCharmModel>();
        }

        public bool CanEvolve()
        {
            // Checks breeding rows in both roles, with this species as base or as material. A row
            // counts only while MasterAnimalBreedingEventModel.IsOpen reports its Id as open. The
            // second scan runs only if the first finds nothing.
            return (MasterAnimalBreedingModel.Find().Where<MasterAnimalBreedingModel>(m => ((m.BaseAnimalId == AnimalMasterId) && MasterAnimalBreedingEventModel.IsOpen(m.Id))).Any<MasterAnimalBreedingModel>() || MasterAnimalBreedingModel.Find().Where<MasterAnimalBreedingModel>(m => ((m.MaterialAnimalId == AnimalMasterId) && MasterAnimalBreedingEventModel.IsOpen(m.Id))).Any<MasterAnimalBreedingModel>());
        }

        /// <summary>
        /// Needs an evolvable adult plus a partner. For each open breeding row with this species as
        /// base, the partner is any other adult of the material species; the check is then repeated
        /// with the roles swapped. The partner search covers every row from Find() and does not
        /// compare IslandMasterId. Example: a row with base 5 and material 5 and a single adult of
        /// species 5 gives false, because m.Id != Id excludes the animal itself. A second adult of
        /// species 5 makes it true.
        /// </summary>
        public bool CanEvolveInCurrentGarden()
        {
            if (!CanEvolve() || !IsAdult())
            {
                return false;
            }
            foreach (MasterAnimalBreedingModel model in MasterAnimalBreedingModel.Find().Where<MasterAnimalBreedingModel>(m => ((m.BaseAnimalId == AnimalMasterId) && MasterAnimalBreedingEventModel.IsOpen(m.Id))))
            {
                MasterAnimalBreedingModel breedingModel = model;
                if (Find().Where<UserAnimalModel>(m => (((m.AnimalMasterId == breedingModel.MaterialAnimalId) && (m.Id != Id)) && m.IsAdult())).Any<UserAnimalModel>())
                {
                    return true;
                }
            }
            foreach (MasterAnimalBreedingModel model2 in MasterAnimalBreedingModel.Find().Where<MasterAnimalBreedingModel>(m => ((m.MaterialAnimalId == AnimalMasterId) && MasterAnimalBreedingEventModel.IsOpen(m.Id))))
            {
                MasterAnimalBreedingModel breedingModel = model2;
                if (Find().Where<UserAnimalModel>(m => (((m.AnimalMasterId == breedingModel.BaseAnimalId) && (m.Id != Id)) && m.IsAdult())).Any<UserAnimalModel>())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True for any Step other than 3, so steps 1 and 2 can grow.
        /// </summary>
        public bool CanGrow()
        {
            return !IsAdult();
        }

        public bool CanGrowInCurrentGarden()
        {
            // Also needs another baby (Step 1) of the same species with a different Id among all
            // user animals.
            return (CanGrow() && Find().Where<UserAnimalModel>(m => (((m.AnimalMasterId == AnimalMasterId) && (m.Id != Id)) && m.IsBaby())).Any<UserAnimalModel>());
        }

        /// <summary>
        /// When the charm id is above 0, the master model's charm-aware formula is used with Step
        /// and the charm id. Otherwise the plain formula is used, with 0 as its second argument.
        /// CalculateSpeed follows the same split.
        /// </summary>
        public int CalculatePower()
        {
            MasterAnimalModel model = MasterAnimalModel.Get(AnimalMasterId);
            if (CharmMasterId > 0)
            {
                return model.CalculatePowerWithCharm(Step, CharmMasterId);
            }
            return model.CalculatePower(Step, 0);
        }

        public int CalculateSpeed()
        {
            MasterAnimalModel model = MasterAnimalModel.Get(AnimalMasterId);
            if (CharmMasterId > 0)
            {
                return model.CalculateSpeedWithCharm(Step, CharmMasterId);
            }
            return model.CalculateSpeed(Step, 0);
        }

        public static UserAnimalModel Create(long pId)
        {
            if (sConnector == null)
            {
                return null;
            }
            return sConnector.Create<UserAnimalModel>(new object[] { pId });
        }

        /// <summary>
        /// Returns the Id of the first matching charm master row in the order Find returns them, or
        /// 0 when there is none. 0 is also the CharmMasterId value UnequipAnimalCharm writes when
        /// removing a charm.
        /// </summary>
        public int EquipableCharmId()
        {
            List<MasterAnimalCharmModel> source = (from m in MasterAnimalCharmModel.Find()
                                                   where m.AnimalMasterId == AnimalMasterId
                                                   select m).ToList<MasterAnimalCharmModel>();
            if (source.Count > 0)
            {
                return source.ElementAt<MasterAnimalCharmModel>(0).Id;
            }
            return 0;
        }

        /// <summary>
        /// The id is passed as a long. Keep it long to match the "Id" type in sFields and the
        /// List&lt;long&gt; returned by GetAllId.
        /// </summary>
        public static UserAnimalModel Get(long pId, bool pCreateIfNotExisting = true)
        {
            if (sConnector == null)
            {
                return null;
            }
            return sConnector.Get<UserAnimalModel>(new object[] { pId }, pCreateIfNotExisting);
        }

        public static List<long> GetAllId()
        {
            return sConnector.GetAll<long>(typeof(UserAnimalModel), "Id");
        }

        public static List<int> GetAllAnimalMasterId()
        {
            return sConnector.GetAll<int>(typeof(UserAnimalModel), "AnimalMasterId");
        }

        public static List<int> GetAllCharmMasterId()
        {
            return sConnector.GetAll<int>(typeof(UserAnimalModel), "CharmMasterId");
        }

        public static List<int> GetAllIslandMasterId()
        {
            return sConnector.GetAll<int>(typeof(UserAnimalModel), "IslandMasterId");
        }

        /// <summary>
        /// Compares IslandMasterId with the active island of the user record, which is fetched with
        /// the create flag set to true.
        /// </summary>
        public bool InGarden()
        {
            return (EdenUserModel.Get(true).ActiveIslandId == IslandMasterId);
        }

        public static void Initializer(AnimalDatabaseConnector pConnector)
        {
            sConnector = pConnector;
            sFields = new Dictionary<string, Type>();
            // Id is the only long column and the others are int. Each name here must match the
            // string used by its property.
            sFields.Add("Id", typeof(long));
            sFields.Add("IslandMasterId", typeof(int));
            sFields.Add("X", typeof(int));
            sFields.Add("Y", typeof(int));
            sFields.Add("AnimalMasterId", typeof(int));
            sFields.Add("Direction", typeof(int));
            sFields.Add("Step", typeof(int));
            sFields.Add("CharmMasterId", typeof(int));
            sConnector.RegisterModel<UserAnimalModel>("UserAnimal", new string[] { "Id" });
        }

        public bool IsRare()
        {
            // Rarity 3 or higher counts as rare: Rarity 2 gives false and 3 gives true.
            return (MasterAnimalModel.Get(AnimalMasterId).Rarity >= 3);
        }

        public bool IsBig()
        {
            MasterAnimalModel model = MasterAnimalModel.Get(AnimalMasterId);
            return model.IsBig();
        }

        /// <summary>
        /// Only Step 3 (StepType.Step3) is adult and only Step 1 is baby, so Step 2 is neither.
        /// </summary>
        public bool IsAdult()
        {
            return (Step == 3);
        }

        public bool IsBaby()
        {
            return (Step == 1);
        }

        public static void NotifyAll()
        {
            sConnector.NotifyAll<UserAnimalModel>();
        }

        /// <summary>
        /// Writes and saves only when a charm is equipped, so calling it on an animal without a
        /// charm triggers no save.
        /// </summary>
        public void UnequipAnimalCharm()
        {
            if (CharmMasterId > 0)
            {
                CharmMasterId = 0;
                Save(true);
            }
        }

        public static UserAnimalModel ElementAt(int pIndex, string pOrderByAttr = null, bool pAscending = true)
        {
            if (sConnector == null)
            {
                return null;
            }
            return sConnector.ElementAt<UserAnimalModel>(pIndex, pOrderByAttr, pAscending);
        }

        public static IEnumerable<UserAnimalModel> Find()
        {
            IEnumerable<UserAnimalModel> enumerable = sConnector.Find<UserAnimalModel>();
            return enumerable;
        }

        /// <summary>
        /// Any stops at the first row whose master animal reports IsLimited, and an empty table
        /// gives false.
        /// </summary>
        public static bool HasLimitedAnimal()
        {
            return (from m in Find()
                    where MasterAnimalModel.Get(m.AnimalMasterId).IsLimited()
                    select m).Any<UserAnimalModel>();
        }

        public static void Truncate(bool pNotify)
        {
            sConnector.Truncate<UserAnimalModel>(pNotify);
        }

        public static int UpdateAll(string pUpdateField, object pUpdateValue, string pConditionField = null, object pConditionValue = null)
        {
            if (sConnector == null)
            {
                return 0;
            }
            return sConnector.UpdateAll<UserAnimalModel>(pUpdateField, pUpdateValue, pConditionField, pConditionValue);
        }

        public int AnimalMasterId
        {
            get
            {
                return getData<int>("AnimalMasterId");
            }
            set
            {
                setData("AnimalMasterId", value);
            }
        }

        public int CharmMasterId
        {
            get
            {
                return getData<int>("CharmMasterId");
            }
            set
            {
                setData("CharmMasterId", value);
            }
        }

        public static int Count
        {
            get
            {
                return sConnector.Count<UserAnimalModel>();
            }
        }

        public int Direction
        {
            get
            {
                return getData<int>("Direction");
            }
            set
            {
                setData("Direction", value);
            }
        }

        /// <summary>
        /// A new GridPosition is built from X and Y on each read, so changes to the returned value
        /// reach the model only by assigning it back. The setter writes X, then Y, through separate
        /// setData calls.
        /// </summary>
        public GridPosition GridPosition
        {
            get
            {
                return new GridPosition(X, Y);
            }
            set
            {
                X = value.x;
                Y = value.y;
            }
        }

        public long Id
        {
            get
            {
                return getData<long>("Id");
            }
            set
            {
                setData("Id", value);
            }
        }

        public static bool IsEmpty
        {
            get
            {
                return sConnector.IsEmpty<UserAnimalModel>();
            }
        }

        public int IslandMasterId
        {
            get
            {
                return getData<int>("IslandMasterId");
            }
            set
            {
                setData("IslandMasterId", value);
            }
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

        public static ICollection Keys
        {
            get
            {
                return sConnector.GetKeys(ROOT_KEY);
            }
        }

        public override string[] PrimaryIdentifier
        {
            get
            {
                return new string[] { "Id" };
            }
        }

        public override string RootIdentifier
        {
            get
            {
                return "UserAnimal";
            }
        }

        public int Step
        {
            get
            {
                return getData<int>("Step");
            }
            set
            {
                setData("Step", value);
            }
        }

        /// <summary>
        /// Looks up the text key built from the step number; for example, Step 2 gives
        /// "Animal_Step_2".
        /// </summary>
        public string StepName
        {
            get
            {
                return MasterTextModel.GetMessage("Animal_Step_" + Step);
            }
        }

        public static bool TableExists
        {
            get
            {
                return sConnector.TableExists<UserAnimalModel>();
            }
        }

        public int X
        {
            get
            {
                return getData<int>("X");
            }
            set
            {
                setData("X", value);
            }
        }

        public int Y
        {
            get
            {
                return getData<int>("Y");
            }
            set
            {
                setData("Y", value);
            }
        }

        /// <summary>
        /// The values equal the numbers stored in Step, which IsBaby and IsAdult compare against as
        /// literals.
        /// </summary>
        public enum StepType
        {
            Step1 = 1,
            Step2 = 2,
            Step3 = 3
        }
    }
}
