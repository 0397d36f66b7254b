/*
 * Handles one tap on the neighbor's map. It reads the active map element and, for a neighbor gem
 * or random box, asks the server for the pickup. It then applies the returned status and presents
 * and plays a reward popup until that popup reports "Done". Any other target, an empty tap or a
 * failed reply ends the flow at once. NeighborGarden creates one instance per tap, steps it with
 * Update and reads IsDone.
 */
namespace Jalsato.Service.Eden
{
    using Ville;
    using Ville.LitJson;
    using System;
    using UnityEngine;

    public class NeighborMapTap
    {
        private bool mDone;
        private bool isNeighborIncentiveDataReceived;
        private bool isFriendAnimal;
        private bool mRandomBoxDone;

        private bool isNeighborRandomBoxIncentiveDataReceived;

        private long neighborId;
        private Response response;
        private int gemsBefore;
        private int gemsAfter;

        /// <summary>
        /// Public statics readable outside this instance; currentGemsToAdd is rewritten by each
        /// successful gem pickup.
        /// </summary>
        public static string currentGemNeighborColor = "Blue";
        public static int currentGemsToAdd = 0;

        public static string currentRandomBoxItemLabel = string.Empty;
        public static string currentRandomBoxItemCount = string.Empty;

        public NeighborMapTap(long neighborId)
        {
            this.neighborId = neighborId;
            initState();
        }

        public bool IsDone
        {
            get
            {
                return this.mDone;
            }
        }

        public bool IsRandomBoxDone
        {
            get
            {
                return this.mRandomBoxDone;
            }
        }

        public void Update()
        {
            this.execState();
        }

        /// <summary>
        /// Of all top-level keys in the reply, only "user_present" is used; it is passed on to
        /// update the random-box presents.
        /// </summary>
        private void LoadData(JsonData data)
        {
            foreach (string item in data.Keys)
            {
                if (item.Equals("user_present"))
                {
                    JsonData presents = data[item];
                    if (presents != null)
                    {
                        UserCommonModule userCommonModule = new UserCommonModule();
                        userCommonModule.UpdateRandomBoxPresent(presents, true);
                    }
                }
            }
        }

        /// <summary>
        /// GEM and LP map to matching labels; PLANT, DECORATION and any unlisted value give an
        /// empty label.
        /// </summary>
        private string GetLabelNameForRandomBoxEffectLwf(int itemType) {
            var labelName = string.Empty;
            switch (itemType)
            {
                case (int)RandomBoxCategoryType.PLANT:
                case (int)RandomBoxCategoryType.DECORATION:
                    break;
                case (int)RandomBoxCategoryType.GEM:
                    labelName = "GEM";
                    break;
                case (int)RandomBoxCategoryType.LP:
                    labelName = "LP";
                    break;
            }

            return labelName;

        }
        public enum RandomBoxCategoryType
        {
            PLANT = 1,
            DECORATION = 2,
            GEM = 3,
            LP = 4,
        }
        private Jalsato.Ville.StateMachine mStateMachine;

        private void initState()
        {
            this.mStateMachine = new Jalsato.Ville.StateMachine("NeighborMapTap");
            this.mStateMachine.Spawn(new Action(this.StateStart));
        }

        private void execState()
        {
            this.mStateMachine.Exec();
        }

        /// <summary>
        /// An absent model or an instance id of 0 counts as no target and ends the flow with no
        /// sound. Any real target plays the tap sound before its type is checked, even types that
        /// are then ignored. The active element is cleared before a pickup request.
        /// </summary>
        private void StateCheckTarget()
        {
            PresentationActiveMapElementModel model = PresentationActiveMapElementModel.Get(false);
            if ((model == null) || (model.InstanceId == 0L))
            {
                this.mStateMachine.SwitchTo(new Action(this.StateDone));
            }
            else
            {
                SoundEngine.GetInstance().PlaySE("Basic.Tap");
                switch (((MasterObjectTypeModel.ObjectType)model.Type))
                {
                    case MasterObjectTypeModel.ObjectType.NEIGHBOR_GEM:        // gem
                                                new ActiveMapElementModule().Clear();
                                                this.mStateMachine.SwitchTo(new Action(this.StateRequestGetBerry));
                                                break;
                    // ランダムボックス
                    case MasterObjectTypeModel.ObjectType.NEIGHBOR_RANDOMBOX:        
                                                new ActiveMapElementModule().Clear();
                                                this.mStateMachine.SwitchTo(new Action(this.StateRequestGetRandomBox));
                                                break;
                    default:
                                                this.mStateMachine.SwitchTo(new Action(this.StateDone));
                                                break;
                } //end switch
            }//end if
        }

        /// <summary>
        /// Clearing ActiveObjectUpdated stops NeighborGarden's main state from starting a new tap
        /// on the same selection.
        /// </summary>
        private void StateDone()
        {
            this.mDone = true;
            new ActiveMapElementModule().Clear();
            Interaction.Instance.ActiveObjectUpdated = false;
            this.mStateMachine.Exit();
        }

        /// <summary>
        /// The reply callback only stores the response and raises a flag; StateWaitGetBerry polls
        /// that flag.
        /// </summary>
        private void StateRequestGetBerry()
        {
            new CommunicationModule().NeighborIncentivePickup(this.neighborId, delegate (Response res) {
                this.response = res;
                this.isNeighborIncentiveDataReceived = true;
            }, null);
            this.mStateMachine.SwitchTo(new Action(this.StateWaitGetBerry));
        }

        private void StateRequestGetRandomBox()
        {
            new CommunicationModule().NeighborRandomBoxIncentivePickup(this.neighborId, delegate(Response res)
            {
                this.response = res;
                this.isNeighborRandomBoxIncentiveDataReceived = true;
            }, null);
            this.mStateMachine.SwitchTo(new Action(this.StateWaitGetRandomBox));
        }

        private void StateStart()
        {
            this.mStateMachine.SwitchTo(new Action(this.StateCheckTarget));
        }

        private void StateStartEffect()
        {
            // Interaction stays blocked under the gem effect key until StateWaitEffect sees
            // "Done".
            ViewEngine.GetInstance().AddView("Popup.Effect.Gem.Neighbor", null, -1, null);
            SoundEngine.GetInstance().PlaySE("Code.GetGemSE");
            ViewEngine.GetInstance().BlockInteraction(EdenConstants.EFFECT_GEM_NEIGHBOR, false);
            this.mStateMachine.SwitchTo(new Action(this.StateWaitEffect));
        }
        private void StateStartRandomBoxEffect()
        {
            ViewEngine.GetInstance().AddView("Popup.Effect.Box.Neighbor", null, -1, null);
            SoundEngine.GetInstance().PlaySE("Code.GetGemSE");
            ViewEngine.GetInstance().BlockInteraction(EdenConstants.EFFECT_RANDOMBOX_NEIGHBOR, false);
            // The box is looked up through the island id stored by
            // NeighborGarden.changeNeighborData. This has to happen before the Truncate below,
            // which removes the box model.
            var randomBoxModel = RandomBoxNeighborModel.Get(NeighborGarden.mFriendGardenIslandMasterId, true);
            if (randomBoxModel.IsFriendAnimal == true)
            {
                // Setting this flag changes how NeighborGarden reloads garden data: it hides the
                // friend animal at home and finishes the icon animation in the next neighbor
                // garden.
                Game.Current.IsFriendRandomBoxOpen = true;
            }
            RandomBoxNeighborModel.Truncate(true);
            this.mStateMachine.SwitchTo(new Action(this.StateWaitRandomBoxEffect));
        }

        private void StateWaitEffect()
        {
            EventInfo info;
            while (ViewEngine.GetInstance().TryPopEvent("Popup.Effect.Gem.Neighbor", out info))
            {
                string name = info.Name;
                if (name == "Done")
                {
                    ViewEngine.GetInstance().RemoveView("Popup.Effect.Gem.Neighbor", false);
                    ViewEngine.GetInstance().UnlockInteraction(EdenConstants.EFFECT_GEM_NEIGHBOR, true);
                    this.mStateMachine.SwitchTo(new Action(this.StateDone));
                }
            }
        }

        /// <summary>
        /// On a good reply, presents and status are applied before the gem model is cleared and the
        /// effect starts.
        /// </summary>
        private void StateWaitGetBerry()
        {
            if (this.isNeighborIncentiveDataReceived)
            {
                if ((this.response == null) || (this.response.ErrorCode != 200))
                {
                    this.mStateMachine.SwitchTo(new Action(this.StateDone));
                }
                else
                {
                    this.LoadData(this.response.Data);
                    this.UpdateBerriesDisplay();
                    GemNeighborModel.Truncate(true);
                    this.mStateMachine.SwitchTo(new Action(this.StateStartEffect));
                }
            }
        }

        /// <summary>
        /// Reads the gem count before and after the status update to get the amount gained. For
        /// example, 120 before and 125 after sets currentGemsToAdd to 5.
        /// </summary>
        private void UpdateBerriesDisplay()
        {
            UserCommonModule module = new UserCommonModule();
            this.gemsBefore = UserStatusModel.Get(true).Gem;
            module.UpdateStatus(this.response.Data, true);
            this.gemsAfter = UserStatusModel.Get(true).Gem;
            currentGemsToAdd = this.gemsAfter - this.gemsBefore;
        }

        private void StateWaitGetRandomBox()
        {
            if (this.isNeighborRandomBoxIncentiveDataReceived)
            {
                // The flag is cleared as soon as it is seen, so the reply is handled only once.
                isNeighborRandomBoxIncentiveDataReceived = false;
                if ((this.response == null) || (this.response.ErrorCode != 200))
                {
                    this.mStateMachine.SwitchTo(new Action(this.StateDone));
                }
                else
                {
                    this.LoadData(this.response.Data);
                    this.UpdateRandomBoxDisplay();

                    this.mStateMachine.SwitchTo(new Action(this.StateStartRandomBoxEffect));
                }
            }
        }

        private void UpdateRandomBoxDisplay()
        {
            var module = new UserCommonModule();
            module.UpdateStatus(this.response.Data, true);
        }

        private void StateWaitRandomBoxEffect()
        {
            EventInfo info;
            while (ViewEngine.GetInstance().TryPopEvent("Popup.Effect.Box.Neighbor", out info))
            {
                string name = info.Name;
                if (name == "Done")
                {
                    ViewEngine.GetInstance().RemoveView("Popup.Effect.Box.Neighbor", false);
                    ViewEngine.GetInstance().UnlockInteraction(EdenConstants.EFFECT_RANDOMBOX_NEIGHBOR, true);
                    this.mStateMachine.SwitchTo(new Action(this.StateDone));
                }
            }
        }
    }
}
