/*
 * Builds and updates the minigame stage menu by writing display state into presentation models
 * that the LWF window reads. Init resets the shared window model, picks the stages for an event or
 * an island, and writes one list row per stage with its grade, lock text and NEW icon. SelectStage
 * then copies one row into the window model and stores the chosen stage in MinigameModel, which
 * MinigameStartTapped reads to charge hearts. UpdateTimer refreshes the heart recovery timer, and
 * the remaining setters change button state and the stage-type label. GoToLabel,
 * MinigameStartTapped and UpdateTimer all use the static lwf field, so it must be set before they
 * run.
 */
using System;
using UnityEngine;
using Jalsato.Ville;
using static Jalsato.Service.Eden.Garden;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Jalsato.Service.Eden
{
    /// <summary>
    /// <para>CLASS</para>
    /// <para>PresentationWindowMenuMinigameModule</para>
    /// 
    /// <para>DESCRIPTION</para>
    /// <para>Presentationレイヤーのミニゲームの表示処理を行うclass</para>
    /// </summary>
    public class PresentationWindowMenuMinigameModule : Module
    {
        /// <summary>
        /// Static LWF window shared by every instance of this module; GoToLabel,
        /// MinigameStartTapped and updateByTime dereference it with no null check, so it must be
        /// assigned before any of them is called.
        /// </summary>
        public static LwfWindowMenuMinigame lwf = null;
        /// <summary>
        /// <para>METHOD</para>
        /// <para>PresentationWindowMenuMinigameModule::Init(Object)</para>
        /// 
        /// <para>DESCRIPTION</para>
        /// <para>PresentationWindowMenuMinigameListModelの初期化を行う</para>
        /// 
        /// </summary>
        public int Init(object obj)
        {
            // The argument must be a Hashtable holding isEvent, id, isEnabledButton and isSpecial;
            // a missing key or a value of another type makes these unboxing casts throw. The id is
            // used as an event id when isEvent is true and as an island master id otherwise.
            var obj_hash   = (Hashtable)obj;
            var is_event   = (bool)obj_hash["isEvent"];
            var event_id   = (int)obj_hash["id"];
            var is_enabled = (bool)obj_hash["isEnabledButton"];
            var is_special = (bool)obj_hash["isSpecial"];

            // クライアント画像の初期化
            var model = PresentationWindowMenuMinigameModel.Get(true);
            // The shared window model is reset on every Init so nothing from a previous stage
            // selection survives: the heart icon is cleared here, and the thumbnails and text
            // fields are cleared below.
            model.HeartIcon = String.Empty;
            // Both stage buttons start DISABLED and become ENABLED only when isEnabledButton is
            // true.
            model.RegularButton = model.SpecialButton = Enum.GetName(typeof(PresentationModelBase.ButtonEnabledType), PresentationModelBase.ButtonEnabledType.DISABLED);
            if(is_enabled)
            {
                model.RegularButton = model.SpecialButton = Enum.GetName(typeof(PresentationModelBase.ButtonEnabledType), PresentationModelBase.ButtonEnabledType.ENABLED);
            }
            // The stage-type label is the opposite of the flag: REGULAR when isSpecial is true,
            // SPECIAL when it is false. For event lists it is replaced with NONE below.
            if(is_special)
            {
                model.StageTypeButton = Enum.GetName(typeof(PresentationWindowMenuMinigameModel.StageTypeButtonDisplayType), PresentationWindowMenuMinigameModel.StageTypeButtonDisplayType.REGULAR);
            }
            else
            {
                model.StageTypeButton = Enum.GetName(typeof(PresentationWindowMenuMinigameModel.StageTypeButtonDisplayType), PresentationWindowMenuMinigameModel.StageTypeButtonDisplayType.SPECIAL);
            }

            model.ClientThumbnail = null;
            model.PlantThumbnail2 = null;
            model.UnlockStageIcon = model.Grade = model.Reward = model.StageName = model.HighScore = String.Empty;
           
            // Minigameリストから，表示するものを取得する
            var list = new List<int>();
            // Event lists take the SPECIAL minigames whose TypeAttr equals the id; other lists
            // take every non-SPECIAL minigame whose island matches the id. Row order follows the
            // order MasterMinigameModel.Find returns.
            if(is_event)
            {
                list = MasterMinigameModel.Find().Where(m => m.Type == (int)MINIGAMETYPE.SPECIAL).Where(m => m.TypeAttr == event_id).Select(m => m.Id).ToList();
                model.StageTypeButton = Enum.GetName(typeof(PresentationWindowMenuMinigameModel.StageTypeButtonDisplayType), PresentationWindowMenuMinigameModel.StageTypeButtonDisplayType.NONE);
            }
            else
            {
                list = MasterMinigameModel.Find().Where(m => m.IslandMasterId == event_id).Where(m => m.Type != (int)MINIGAMETYPE.SPECIAL).Select(m => m.Id).ToList();
            }
            
            // The window model is saved before the rows are rebuilt, so the reset above is already
            // stored even if a lookup in the loop throws.
            model.Save(true);

            // データリストを削除
            PresentationWindowMenuMinigameListModel.Truncate(false);

            // 非ロックのミニゲームリストを取得する
            var unlockList = UserUnlockModel.Find().Where(i => i.TargetType == 4).Select(i => i.Targetvalue).ToList();

            // Rows are keyed by a zero-based index that is also returned, so callers get the row
            // count and can pass 0 to count minus 1 to SelectStage. noticeIdx collects the master
            // ids whose notifications are consumed in this pass.
            int index = 0;
            var noticeIdx = new List<int>();
            foreach (var mId in list)
            {
                var minigameMaster = MasterMinigameModel.Get(mId);
                // The reward item is the ItemValue of the incentive with ConditionValue 1, and the
                // plant is the one with Type 1. First throws InvalidOperationException when a
                // stage has no such row, which aborts the whole Init. The item id is then looked
                // up as a plant master to get the reward name.
                var itemId = MasterMinigameIncentiveModel.Find().Where(i => i.MinigameMasterId == mId).Where(i => i.ConditionValue == 1).Select(i => i.ItemValue).First();
                var plantId = MasterMinigamePlantModel.Find().Where(i => i.MinigameMasterId == minigameMaster.Id).Where(i => i.Type == 1).Select(i => i.PlantMasterId).First();
                var userMinigameModel = UserMinigameModel.Get(mId, true);
                var listModel = PresentationWindowMenuMinigameListModel.Get(index, true);
                listModel.Id = index;
                listModel.MinigameMasterId = mId;
                listModel.StageName = minigameMaster.Name;
                listModel.Reward = MasterPlantModel.Get(itemId).Name;
                listModel.ThumbnailAnimal = new UIAnimalData(minigameMaster.AnimalMasterId, 3);
                listModel.PlantThumbnail = new UIPlantData(plantId);
                listModel.HeartRequiredIcon = true;
                listModel.HeartRequired = new Jalsato.Ville.DigitNum(minigameMaster.RequiredHeart, 2, DigitNum.BlankDigitType.Blank, DigitNum.AlignType.LEFT);

                // A pending notification marks the row NEW and is removed locally right away, so a
                // later Init shows no NEW icon unless a new notification is stored; the consumed
                // ids are reported after the loop.
                var noticeModel = NotificationMinigameModel.Get(mId, false);
                if(noticeModel != null)
                {
                    listModel.NewIcon = true;
                    noticeIdx.Add(mId);
                    noticeModel.Remove(false);
                }
                else
                {
                    listModel.NewIcon = false;
                }

                // The unlock-stage icon names cross over: ISLAND gives AREA, BIGISLAND gives
                // ISLAND, LUCKY gives CHARM, and any other type gives NONE.
                if(minigameMaster.Type == (int)MINIGAMETYPE.ISLAND)
                {
                    listModel.UnlockStageIcon = Enum.GetName(typeof(PresentationWindowMenuMinigameListModel.UnlockStageIconEnumType), PresentationWindowMenuMinigameListModel.UnlockStageIconEnumType.AREA);
                }
                else if(minigameMaster.Type == (int)MINIGAMETYPE.BIGISLAND)
                {
                    listModel.UnlockStageIcon = Enum.GetName(typeof(PresentationWindowMenuMinigameListModel.UnlockStageIconEnumType), PresentationWindowMenuMinigameListModel.UnlockStageIconEnumType.ISLAND);
                }
                else if(minigameMaster.Type == (int)MINIGAMETYPE.LUCKY)
                {
                    listModel.UnlockStageIcon = Enum.GetName(typeof(PresentationWindowMenuMinigameListModel.UnlockStageIconEnumType), PresentationWindowMenuMinigameListModel.UnlockStageIconEnumType.CHARM);
                }
                else
                {
                    listModel.UnlockStageIcon = Enum.GetName(typeof(PresentationWindowMenuMinigameListModel.UnlockStageIconEnumType), PresentationWindowMenuMinigameListModel.UnlockStageIconEnumType.NONE);
                }

                // Grades are tested from highest to lowest and the first threshold reached wins.
                // For example, with ScoreS 1000, ScoreA 500 and ScoreB 200, a MaxScore of 600
                // fails S and passes A, so it gets A, while 150 gets NONE.
                if(userMinigameModel.MaxScore >= minigameMaster.ScoreS)
                {
                    listModel.Grade = Enum.GetName(typeof(PresentationWindowMenuMinigameListModel.GradeType), PresentationWindowMenuMinigameListModel.GradeType.S);
                }
                else if(userMinigameModel.MaxScore >= minigameMaster.ScoreA)
                {
                    listModel.Grade = Enum.GetName(typeof(PresentationWindowMenuMinigameListModel.GradeType), PresentationWindowMenuMinigameListModel.GradeType.A);
                }
                else if(userMinigameModel.MaxScore >= minigameMaster.ScoreB)
                {
                    listModel.Grade = Enum.GetName(typeof(PresentationWindowMenuMinigameListModel.GradeType), PresentationWindowMenuMinigameListModel.GradeType.B);
                }
                else
                {
                    listModel.Grade = Enum.GetName(typeof(PresentationWindowMenuMinigameListModel.GradeType), PresentationWindowMenuMinigameListModel.GradeType.NONE);
                }

                // unlock for minigame
                listModel.Locked = true;
                // Rows start locked and are unlocked only when the user's unlock records with
                // TargetType 4 contain this master id; otherwise the master unlock condition picks
                // the hint text.
                if(unlockList.Contains(mId))
                {
                    listModel.Locked = false;
                }
                else
                {
                    var unlockMinigameModel = MasterUnlockModel.Get((int)MasterUnlockModel.UnlockType.MINIGAME, mId);
                    // Condition type 1 compares the user's level. Below ConditionValue, the text
                    // states the level needed; for example, ConditionValue 15 replaces #{Level}
                    // with 15. At or above it, the related-condition text is used. Type 5 uses the
                    // animal collection text, and any other type leaves UnlockLevel unchanged.
                    if(unlockMinigameModel.ConditionType == 1)
                    {
                        if(EdenUserModel.Get(true).Level < unlockMinigameModel.ConditionValue)
                        {
                            var conditionMessage = MasterTextModel.GetMessage("WindowMenuMinigame_UnlockLevel");
                            listModel.UnlockLevel = conditionMessage.Replace("#{Level}", unlockMinigameModel.ConditionValue.ToString());
                        }
                        else
                        {
                            listModel.UnlockLevel = MasterTextModel.GetMessage("WindowMenuMinigame_UnlockRelated");
                        }
                    }
                    else if(unlockMinigameModel.ConditionType == 5)
                    {
                        listModel.UnlockLevel = MasterTextModel.GetMessage("WindowMenuMinigame_UnlockAnimalCollection");
                    }
                }

                listModel.Save(false);
                index++;
            }

            // ResetNotification is called once with every consumed id and is not called at all
            // when none were found.
            if(noticeIdx.Count > 0)
            {
                CommunicationModule comm = new CommunicationModule();
                comm.ResetNotification("minigame", noticeIdx);
            }
            return index;
        }

        /// <summary>
        /// Copies the row at index into the window model and stores its master id in MinigameModel,
        /// which MinigameStartTapped later reads. It throws EdenException when no row has that
        /// index and returns false with nothing changed for a locked row. The plant lookup runs
        /// before any save, so a stage with no Type 1 plant throws before MinigameModel is written.
        /// </summary>
        public bool SelectStage(int index)
        {
            var selected_model = PresentationWindowMenuMinigameListModel.Get(index);
            if(selected_model == null)
            {
                throw new EdenException("Selected PresentationWindowMenuMinigameListModel is not found.");
            }
            if(selected_model.Locked)
            {
                return false;
            }

            var minigameMasterId = selected_model.MinigameMasterId;
            var plantId = MasterMinigamePlantModel.Find().Where(i => i.MinigameMasterId == minigameMasterId).Where(i => i.Type == 1).Select(i => i.PlantMasterId).First();
            var model = MinigameModel.Get(true);
            model.MinigameMasterId = minigameMasterId;
            model.Save(false);

            var masterMinigame = MasterMinigameModel.Get(minigameMasterId);
            var userMinigameModel = UserMinigameModel.Get(minigameMasterId, true);
            var profileModel = PresentationWindowMenuMinigameModel.Get(true);
            profileModel.ClientThumbnail = new UIAnimalData(masterMinigame.AnimalMasterId, 3);
            profileModel.PlantThumbnail2 = new UIPlantData(plantId);
            // The high score text comes from a message template whose #{Score} tag is replaced by
            // the user's best score for this stage.
            profileModel.HighScore = MasterTextModel.GetMessage("WindowMenuMinigame_HighScore").Replace("#{Score}", userMinigameModel.MaxScore.ToString());
            profileModel.StageName = selected_model.StageName;
            profileModel.Reward = selected_model.Reward;
            profileModel.Grade = selected_model.Grade;
            profileModel.UnlockStageIcon = selected_model.UnlockStageIcon;
            // Once a stage is chosen, the stage-type label is set to NONE.
            profileModel.StageTypeButton = Enum.GetName(typeof(PresentationWindowMenuMinigameModel.StageTypeButtonDisplayType), PresentationWindowMenuMinigameModel.StageTypeButtonDisplayType.NONE);
            
            profileModel.Save(true);

            return true;
        }

        /// <summary>
        /// <para>METHOD</para>
        /// <para>PresentationWindowMenuMinigameModule.GoToLabel(string)</para>
        /// 
        /// <para>DESCRIPTION</para>
        /// <para>引数で指定したラベルへ移動する。</para>
        /// </summary>
        public void GoToLabel(string name)
        {
            lwf.lwf.rootMovie.GotoLabel(name);
        }

        /// <summary>
        /// <para>METHOD</para>
        /// <para>PresentationWindowMenuMinigameModule.MinigameStartTapped()</para>
        /// 
        /// <para>DESCRIPTION</para>
        /// <para>START操作でボタンが光ったりするLWFを動かす</para>
        /// </summary>
        public void MinigameStartTapped()
        {
            // Charges the selected stage's RequiredHeart to the user's heart count, using the
            // stage stored by SelectStage. No balance check is made here, so callers must confirm
            // that the user can pay before calling.
            var user = UserStatusModel.Get(true);
            var model = MinigameModel.Get(true);
            var master = MasterMinigameModel.Get(model.MinigameMasterId);
            user.HeartCount -= master.RequiredHeart;
            user.Save(true);

            // The LWF side is then updated: the heart icon frame jumps to its SPEND label, and the
            // heart max and heart timer displays are hidden.
            LwfMovieUtility.SetMovieDelegate(lwf, lwf.lwf.rootMovie, "WindowMenuMinigame_HeartIcon_Frame", movie => { movie.GotoLabel("SPEND"); });
            LwfMovieUtility.SetMovieDelegate(lwf, "WindowMenuMinigame_HeartMax", pMovie => { pMovie.SetVisible(false); });
            LwfMovieUtility.SetMovieDelegate(lwf, "WindowMenuMinigame_HeartTimer", pMovie => { pMovie.SetVisible(false); });
        }

        /// <summary>
        /// <para>METHOD</para>
        /// <para>PresentationWindowMenuMinigameModule.UpdateTimer()</para>
        /// 
        /// <para>DESCRIPTION</para>
        /// <para>回復タイムの更新処理</para>
        /// </summary>
        public void UpdateTimer()
        {
            // updateByTime only sets fields on the model, so the Save after it is needed for the
            // new timer digits to be stored.
            var model = PresentationWindowMenuMinigameModel.Get(true);
            updateByTime(model);
            model.Save(false);
        }

        /// <summary>
        /// <para>METHOD</para>
        /// <para>PresentationWindowMenuMinigameModule.updateByTime(PresentationWindowMenuMinigameModel)</para>
        /// 
        /// <para>DESCRIPTION</para>
        /// <para>回復時間の表示に使うオブジェクトの更新処理</para>
        /// </summary>
        private void updateByTime(PresentationWindowMenuMinigameModel pModel)
        {
            // The rest time is treated as seconds: minutes are taken within the hour and seconds
            // within the minute, so whole hours are dropped. For example, 3725 gives 3725 % 3600 =
            // 125 and 125 / 60 = 2 minutes, and 3725 % 60 = 5 seconds, shown zero-padded as 02 and
            // 05.
            MinigameHeartConfirmModule module = new MinigameHeartConfirmModule();
            int restTime = module.GetRestTime();
            pModel.HeartTimerMinute = new Jalsato.Ville.DigitNum((restTime % 3600) / 60, 2, DigitNum.BlankDigitType.Zero, DigitNum.AlignType.RIGHT);
            pModel.HeartTimerSecond = new Jalsato.Ville.DigitNum(restTime % 60, 2, DigitNum.BlankDigitType.Zero, DigitNum.AlignType.RIGHT);

            // ミニゲームのハートの値を更新
            UserStatusModel model = UserStatusModel.Get(true);
            // The heart stock is written straight into the LWF digit object rather than the model,
            // so it needs the static lwf to be set.
            LwfMovieUtility.SetDigitNumObject(lwf, "WindowMenuMinigame_HeartStock", model.HeartCount, DigitNum.BlankDigitType.Blank, 10, DigitNum.AlignType.RIGHT);
        }

        /// <summary>
        /// <para>METHOD</para>
        /// <para>PresentationWindowMenuMinigameModule.SetButtonEnabled()</para>
        /// 
        /// <para>DESCRIPTION</para>
        /// <para>Stageボタンを押せるようにする</para>
        /// </summary>
        public void SetButtonEnabled()
        {
            // Turns both stage buttons back on, undoing the DISABLED state that SetChangeStageType
            // leaves.
            var model = PresentationWindowMenuMinigameModel.Get(true);
            model.RegularButton = model.SpecialButton = Enum.GetName(typeof(PresentationModelBase.ButtonEnabledType), PresentationModelBase.ButtonEnabledType.ENABLED);
            model.Save(true);
        }

        /// <summary>
        /// <para>METHOD</para>
        /// <para>PresentationWindowMenuMinigameModule.SetChangeStageType(label)</para>
        /// 
        /// <para>DESCRIPTION</para>
        /// <para>ChangeStageTypeButtonのラベルの変化</para>
        /// </summary>
        public void SetChangeStageType(string label)
        {
            // Changing the stage type also disables both stage buttons, and they stay disabled
            // until SetButtonEnabled runs.
            var model = PresentationWindowMenuMinigameModel.Get(true);
            model.StageTypeButton = label;
            model.RegularButton = model.SpecialButton = Enum.GetName(typeof(PresentationModelBase.ButtonEnabledType), PresentationModelBase.ButtonEnabledType.DISABLED);
            model.Save(true);
        }
        
        /// <summary>
        /// <para>METHOD</para>
        /// <para>PresentationWindowMenuMinigameModule.SetStageButton()</para>
        /// 
        /// <para>DESCRIPTION</para>
        /// <para>COMINGSOON,FINISHED,NONE表示の切り替え</para>
        /// </summary>
        public void SetStageButton(string label)
        {
            // Unlike SetChangeStageType, this leaves the button states as they are.
            var model = PresentationWindowMenuMinigameModel.Get(true);
            model.StageTypeButton = label;
            model.Save(true);
        }
    }
}
