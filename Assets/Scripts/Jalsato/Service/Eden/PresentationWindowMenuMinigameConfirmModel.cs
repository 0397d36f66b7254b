/*
 * Holds a single record under the root key "Presentation.WindowMenuMinigameConfirm", whose 46
 * named fields are read and written through the base Model's getData and setData. Most fields come
 * in seven parallel groups (Animal, Rarity, ThumbnailAnimal, Power, Speed, Stamp,
 * RecommendedIcon), each with slots 1 to 5 plus a Friend slot, alongside three button strings and
 * HeartSpend. Initializer must run before anything else. It stores the connector in a static field
 * shared by every instance, builds the name-to-type map that Fields returns, and registers the
 * type. Get then caches one instance in sInstance, while Create, Clear and the static helpers pass
 * the call to the connector.
 */
namespace Jalsato.Service.Eden
{
    using Jalsato.Ville;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    public class PresentationWindowMenuMinigameConfirmModel : Model
    {
        /// <summary>
        /// Set only by Initializer. Keys, TableExists, NotifyAll, Truncate and Clear dereference it
        /// without a null check, so they need Initializer to have run with a connector first,
        /// whereas Create and Get return null instead.
        /// </summary>
        private static AnimalDatabaseConnector sConnector;
        /// <summary>
        /// Rebuilt on each Initializer call and returned by Fields for every instance, so all
        /// instances share one map.
        /// </summary>
        private static Dictionary<string, System.Type> sFields;
        /// <summary>
        /// Cache used only by Get; Initializer resets it to null.
        /// </summary>
        private static PresentationWindowMenuMinigameConfirmModel sInstance;

        /// <summary>
        /// Slot 1 of the Animal group. Slots 2 to 5 and AnimalFriend follow the same pattern, and
        /// each slot number also appears in the Rarity, ThumbnailAnimal, Power, Speed, Stamp and
        /// RecommendedIcon groups, so changing a slot means touching every group. The bool passed
        /// to getData matches the type registered for "Animal1" in Initializer.
        /// </summary>
        public bool Animal1
        {
            get
            {
                return base.getData<bool>("Animal1");
            }
            set
            {
                base.setData("Animal1", value);
            }
        }

        public bool Animal2
        {
            get
            {
                return base.getData<bool>("Animal2");
            }
            set
            {
                base.setData("Animal2", value);
            }
        }

        public bool Animal3
        {
            get
            {
                return base.getData<bool>("Animal3");
            }
            set
            {
                base.setData("Animal3", value);
            }
        }

        public bool Animal4
        {
            get
            {
                return base.getData<bool>("Animal4");
            }
            set
            {
                base.setData("Animal4", value);
            }
        }

        public bool Animal5
        {
            get
            {
                return base.getData<bool>("Animal5");
            }
            set
            {
                base.setData("Animal5", value);
            }
        }

        public bool AnimalFriend
        {
            get
            {
                return base.getData<bool>("AnimalFriend");
            }
            set
            {
                base.setData("AnimalFriend", value);
            }
        }

        /// <summary>
        /// Returns the shared static dictionary itself rather than a copy, so a change made through
        /// it is seen by every instance.
        /// </summary>
        public override Dictionary<string, System.Type> Fields
        {
            get
            {
                return sFields;
            }
        }

        /// <summary>
        /// A lone string field with no slot number; it is the last entry Initializer registers.
        /// </summary>
        public string HeartSpend
        {
            get
            {
                return base.getData<string>("HeartSpend");
            }
            set
            {
                base.setData("HeartSpend", value);
            }
        }

        /// <summary>
        /// Power, Speed and Stamp are strings in every slot, while Rarity is an int, so the getData
        /// type argument in each accessor has to stay in step with the type registered in
        /// Initializer.
        /// </summary>
        public string Power1
        {
            get
            {
                return base.getData<string>("Power1");
            }
            set
            {
                base.setData("Power1", value);
            }
        }

        public string Power2
        {
            get
            {
                return base.getData<string>("Power2");
            }
            set
            {
                base.setData("Power2", value);
            }
        }

        public string Power3
        {
            get
            {
                return base.getData<string>("Power3");
            }
            set
            {
                base.setData("Power3", value);
            }
        }

        public string Power4
        {
            get
            {
                return base.getData<string>("Power4");
            }
            set
            {
                base.setData("Power4", value);
            }
        }

        public string Power5
        {
            get
            {
                return base.getData<string>("Power5");
            }
            set
            {
                base.setData("Power5", value);
            }
        }

        public string PowerFriend
        {
            get
            {
                return base.getData<string>("PowerFriend");
            }
            set
            {
                base.setData("PowerFriend", value);
            }
        }

        /// <summary>
        /// RecommendedIcon slots are bools with the same 1 to 5 plus Friend numbering as the other
        /// groups, but Initializer registers them after the button fields rather than with the
        /// Friend slots.
        /// </summary>
        public bool RecommendedIcon1
        {
            get
            {
                return base.getData<bool>("RecommendedIcon1");
            }
            set
            {
                base.setData("RecommendedIcon1", value);
            }
        }

        public bool RecommendedIcon2
        {
            get
            {
                return base.getData<bool>("RecommendedIcon2");
            }
            set
            {
                base.setData("RecommendedIcon2", value);
            }
        }

        public bool RecommendedIcon3
        {
            get
            {
                return base.getData<bool>("RecommendedIcon3");
            }
            set
            {
                base.setData("RecommendedIcon3", value);
            }
        }

        public bool RecommendedIcon4
        {
            get
            {
                return base.getData<bool>("RecommendedIcon4");
            }
            set
            {
                base.setData("RecommendedIcon4", value);
            }
        }

        public bool RecommendedIcon5
        {
            get
            {
                return base.getData<bool>("RecommendedIcon5");
            }
            set
            {
                base.setData("RecommendedIcon5", value);
            }
        }

        public bool RecommendedIconFriend
        {
            get
            {
                return base.getData<bool>("RecommendedIconFriend");
            }
            set
            {
                base.setData("RecommendedIconFriend", value);
            }
        }

        /// <summary>
        /// RecommendedButton, ReselectButton and StartButton are the only button fields; all three
        /// are strings with no slot number.
        /// </summary>
        public string RecommendedButton
        {
            get
            {
                return base.getData<string>("RecommendedButton");
            }
            set
            {
                base.setData("RecommendedButton", value);
            }
        }

        /// <summary>
        /// Rarity is the only int group; each slot is registered with typeof(int) to match the
        /// getData&lt;int&gt; call here.
        /// </summary>
        public int Rarity1
        {
            get
            {
                return base.getData<int>("Rarity1");
            }
            set
            {
                base.setData("Rarity1", value);
            }
        }

        public int Rarity2
        {
            get
            {
                return base.getData<int>("Rarity2");
            }
            set
            {
                base.setData("Rarity2", value);
            }
        }

        public int Rarity3
        {
            get
            {
                return base.getData<int>("Rarity3");
            }
            set
            {
                base.setData("Rarity3", value);
            }
        }

        public int Rarity4
        {
            get
            {
                return base.getData<int>("Rarity4");
            }
            set
            {
                base.setData("Rarity4", value);
            }
        }

        public int Rarity5
        {
            get
            {
                return base.getData<int>("Rarity5");
            }
            set
            {
                base.setData("Rarity5", value);
            }
        }

        public int RarityFriend
        {
            get
            {
                return base.getData<int>("RarityFriend");
            }
            set
            {
                base.setData("RarityFriend", value);
            }
        }

        public string ReselectButton
        {
            get
            {
                return base.getData<string>("ReselectButton");
            }
            set
            {
                base.setData("ReselectButton", value);
            }
        }

        /// <summary>
        /// Returns the same literal as ROOT_KEY, Keys and the RegisterModel call in Initializer, so
        /// the four have to be changed together.
        /// </summary>
        public override string RootIdentifier
        {
            get
            {
                return "Presentation.WindowMenuMinigameConfirm";
            }
        }

        /// <summary>
        /// Static copy of the root key, usable without an instance.
        /// </summary>
        public static readonly string ROOT_KEY = "Presentation.WindowMenuMinigameConfirm";

        /// <summary>
        /// Speed slots mirror the Power slots: five numbered strings plus SpeedFriend, each
        /// registered with typeof(string).
        /// </summary>
        public string Speed1
        {
            get
            {
                return base.getData<string>("Speed1");
            }
            set
            {
                base.setData("Speed1", value);
            }
        }

        public string Speed2
        {
            get
            {
                return base.getData<string>("Speed2");
            }
            set
            {
                base.setData("Speed2", value);
            }
        }

        public string Speed3
        {
            get
            {
                return base.getData<string>("Speed3");
            }
            set
            {
                base.setData("Speed3", value);
            }
        }

        public string Speed4
        {
            get
            {
                return base.getData<string>("Speed4");
            }
            set
            {
                base.setData("Speed4", value);
            }
        }

        public string Speed5
        {
            get
            {
                return base.getData<string>("Speed5");
            }
            set
            {
                base.setData("Speed5", value);
            }
        }

        public string SpeedFriend
        {
            get
            {
                return base.getData<string>("SpeedFriend");
            }
            set
            {
                base.setData("SpeedFriend", value);
            }
        }

        /// <summary>
        /// Stamp slots, like Power and Speed, are strings numbered 1 to 5 plus StampFriend.
        /// </summary>
        public string Stamp1
        {
            get
            {
                return base.getData<string>("Stamp1");
            }
            set
            {
                base.setData("Stamp1", value);
            }
        }

        public string Stamp2
        {
            get
            {
                return base.getData<string>("Stamp2");
            }
            set
            {
                base.setData("Stamp2", value);
            }
        }

        public string Stamp3
        {
            get
            {
                return base.getData<string>("Stamp3");
            }
            set
            {
                base.setData("Stamp3", value);
            }
        }

        public string Stamp4
        {
            get
            {
                return base.getData<string>("Stamp4");
            }
            set
            {
                base.setData("Stamp4", value);
            }
        }

        public string Stamp5
        {
            get
            {
                return base.getData<string>("Stamp5");
            }
            set
            {
                base.setData("Stamp5", value);
            }
        }

        public string StampFriend
        {
            get
            {
                return base.getData<string>("StampFriend");
            }
            set
            {
                base.setData("StampFriend", value);
            }
        }

        public string StartButton
        {
            get
            {
                return base.getData<string>("StartButton");
            }
            set
            {
                base.setData("StartButton", value);
            }
        }

        /// <summary>
        /// ThumbnailAnimal is the only group typed UIAnimalData, and each of its slots is
        /// registered with typeof(UIAnimalData) in Initializer.
        /// </summary>
        public UIAnimalData ThumbnailAnimal1
        {
            get
            {
                return base.getData<UIAnimalData>("ThumbnailAnimal1");
            }
            set
            {
                base.setData("ThumbnailAnimal1", value);
            }
        }

        public UIAnimalData ThumbnailAnimal2
        {
            get
            {
                return base.getData<UIAnimalData>("ThumbnailAnimal2");
            }
            set
            {
                base.setData("ThumbnailAnimal2", value);
            }
        }

        public UIAnimalData ThumbnailAnimal3
        {
            get
            {
                return base.getData<UIAnimalData>("ThumbnailAnimal3");
            }
            set
            {
                base.setData("ThumbnailAnimal3", value);
            }
        }

        public UIAnimalData ThumbnailAnimal4
        {
            get
            {
                return base.getData<UIAnimalData>("ThumbnailAnimal4");
            }
            set
            {
                base.setData("ThumbnailAnimal4", value);
            }
        }

        public UIAnimalData ThumbnailAnimal5
        {
            get
            {
                return base.getData<UIAnimalData>("ThumbnailAnimal5");
            }
            set
            {
                base.setData("ThumbnailAnimal5", value);
            }
        }

        public UIAnimalData ThumbnailAnimalFriend
        {
            get
            {
                return base.getData<UIAnimalData>("ThumbnailAnimalFriend");
            }
            set
            {
                base.setData("ThumbnailAnimalFriend", value);
            }
        }

        public PresentationWindowMenuMinigameConfirmModel()
        {
        }



        /// <summary>
        /// Asks the connector for the keys stored under this model's root; reading it before
        /// Initializer sets a connector throws NullReferenceException.
        /// </summary>
        public static ICollection Keys
        {
            get
            {
                return sConnector.GetKeys("Presentation.WindowMenuMinigameConfirm");
            }
        }

        /// <summary>
        /// Resetting sInstance before swapping the connector keeps Get from returning an instance
        /// obtained from a previous connector.
        /// </summary>
        public static void Initializer(AnimalDatabaseConnector pConnector)
        {
            sInstance = null;
            sConnector = pConnector;
            Dictionary<string, System.Type> dictionary = new Dictionary<string, System.Type>();
            // Registration runs group by group for slots 1 to 5 (Animal, Rarity, ThumbnailAnimal,
            // Power, Speed, Stamp), then the Friend slots, the buttons, the RecommendedIcon slots
            // and HeartSpend. That order differs from the property order above. Dictionary.Add
            // throws ArgumentException on a repeated name, so each name appears once.
            dictionary.Add("Animal1", typeof(bool));
            dictionary.Add("Animal2", typeof(bool));
            dictionary.Add("Animal3", typeof(bool));
            dictionary.Add("Animal4", typeof(bool));
            dictionary.Add("Animal5", typeof(bool));
            dictionary.Add("Rarity1", typeof(int));
            dictionary.Add("Rarity2", typeof(int));
            dictionary.Add("Rarity3", typeof(int));
            dictionary.Add("Rarity4", typeof(int));
            dictionary.Add("Rarity5", typeof(int));
            dictionary.Add("ThumbnailAnimal1", typeof(UIAnimalData));
            dictionary.Add("ThumbnailAnimal2", typeof(UIAnimalData));
            dictionary.Add("ThumbnailAnimal3", typeof(UIAnimalData));
            dictionary.Add("ThumbnailAnimal4", typeof(UIAnimalData));
            dictionary.Add("ThumbnailAnimal5", typeof(UIAnimalData));
            dictionary.Add("Power1", typeof(string));
            dictionary.Add("Power2", typeof(string));
            dictionary.Add("Power3", typeof(string));
            dictionary.Add("Power4", typeof(string));
            dictionary.Add("Power5", typeof(string));
            dictionary.Add("Speed1", typeof(string));
            dictionary.Add("Speed2", typeof(string));
            dictionary.Add("Speed3", typeof(string));
            dictionary.Add("Speed4", typeof(string));
            dictionary.Add("Speed5", typeof(string));
            dictionary.Add("Stamp1", typeof(string));
            dictionary.Add("Stamp2", typeof(string));
            dictionary.Add("Stamp3", typeof(string));
            dictionary.Add("Stamp4", typeof(string));
            dictionary.Add("Stamp5", typeof(string));
            // The Friend slot of every group except RecommendedIcon is registered here;
            // RecommendedIconFriend comes later, together with the other icons.
            dictionary.Add("AnimalFriend", typeof(bool));
            dictionary.Add("RarityFriend", typeof(int));
            dictionary.Add("ThumbnailAnimalFriend", typeof(UIAnimalData));
            dictionary.Add("PowerFriend", typeof(string));
            dictionary.Add("SpeedFriend", typeof(string));
            dictionary.Add("StampFriend", typeof(string));
            // The three button names are the only entries with no slot number apart from
            // HeartSpend.
            dictionary.Add("ReselectButton", typeof(string));
            dictionary.Add("RecommendedButton", typeof(string));
            dictionary.Add("StartButton", typeof(string));
            dictionary.Add("RecommendedIcon1", typeof(bool));
            dictionary.Add("RecommendedIcon2", typeof(bool));
            dictionary.Add("RecommendedIcon3", typeof(bool));
            dictionary.Add("RecommendedIcon4", typeof(bool));
            dictionary.Add("RecommendedIcon5", typeof(bool));
            dictionary.Add("RecommendedIconFriend", typeof(bool));
            dictionary.Add("HeartSpend", typeof(string));
            // The previous map stays in sFields until this assignment replaces it whole.
            sFields = dictionary;
            // Registers under the same root literal. The key-name array has one element, which is
            // null, as in the other single-record models, whereas the friend list model passes {
            // "Id" }.
            sConnector.RegisterModel<PresentationWindowMenuMinigameConfirmModel>("Presentation.WindowMenuMinigameConfirm", new string[1]);
        }
        /// <summary>
        /// Removes this instance through the shared connector and passes pNotify on. sInstance is
        /// not cleared here, so a later Get() with the default argument still returns the cached
        /// object.
        /// </summary>
        public void Clear(bool pNotify)
        {
            sConnector.Remove(this, pNotify);
        }

        /// <summary>
        /// Returns null when Initializer has not set a connector; otherwise it returns what the
        /// connector's Create gives and does not update the sInstance cache.
        /// </summary>
        public static PresentationWindowMenuMinigameConfirmModel Create()
        {
            if (sConnector == null)
            {
                return null;
            }
            return sConnector.Create<PresentationWindowMenuMinigameConfirmModel>();
        }

        /// <summary>
        /// Example: the first Get() finds sInstance null, queries the connector and caches the
        /// result, and a second Get() returns the cache without a query. Get(false) queries every
        /// time and overwrites the cache with what the connector returns. With no connector set,
        /// sInstance is returned unchanged.
        /// </summary>
        public static PresentationWindowMenuMinigameConfirmModel Get(bool pCreateIfNotExisting = true)
        {
            if ((sConnector != null) && ((sInstance == null) || !pCreateIfNotExisting))
            {
                sInstance = sConnector.Get<PresentationWindowMenuMinigameConfirmModel>(pCreateIfNotExisting);
            }
            return sInstance;
        }



        /// <summary>
        /// Passes the call to the connector for this type with no null check.
        /// </summary>
        public static bool TableExists
        {
            get
            {
                return sConnector.TableExists<PresentationWindowMenuMinigameConfirmModel>();
            }
        }

        /// <summary>
        /// Gives the base Model the static connector, so every instance works through the one set
        /// by Initializer.
        /// </summary>
        protected override DatabaseConnector DBConnector
        {
            get
            {
                return sConnector;
            }
        }
        /// <summary>
        /// Asks the connector to notify for this type; it needs Initializer to have run first.
        /// </summary>
        public static void NotifyAll()
        {
            sConnector.NotifyAll<PresentationWindowMenuMinigameConfirmModel>();
        }

        /// <summary>
        /// Passes pNotify to the connector's Truncate for this type. sInstance is left as it is, so
        /// Get() may still return the previous object afterwards.
        /// </summary>
        public static void Truncate(bool pNotify)
        {
            sConnector.Truncate<PresentationWindowMenuMinigameConfirmModel>(pNotify);
        }
    }
}
