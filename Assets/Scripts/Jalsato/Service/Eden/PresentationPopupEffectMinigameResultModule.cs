/*
 * Builds the minigame result popup from the current minigame and its master data. Init first
 * resets every slot field. It then fills up to six treasure slots from the acquired incentive ids
 * and derives a grade from the score. Last, it fills either the clear branch (score count-up,
 * letter, reward plant) or the game-over branch (continue cost and gem total) and saves.
 * SetEffectFrame and SetResultFrame later change the Effect and Result labels on the same model as
 * the popup plays. calcTreasureBoxColor maps an incentive's condition score to a box color using
 * the same thresholds as the grade.
 */
using System;
using Jalsato.Ville;
using System.Linq;

namespace Jalsato.Service.Eden
{
    public class PresentationPopupEffectMinigameResultModule : Module
    {
        /// <summary>
        /// Takes no argument, unlike the Init(object) overrides in the other modules, so it is
        /// called through its own signature.
        /// </summary>
        public void Init()
        {
            var model = PresentationPopupEffectMinigameResultModel.Get(true);

            // Every slot field is reset first, so a slot that the loop below leaves unfilled shows
            // no thumbnail, no animal icon and the base box color, whatever the model held before.
            model.ThumbnailTreasurePlant6 = null;
            model.ThumbnailTreasurePlant5 = null;
            model.ThumbnailTreasurePlant4 = null;
            model.ThumbnailTreasurePlant3 = null;
            model.ThumbnailTreasurePlant2 = null;
            model.ThumbnailTreasurePlant1 = null;
            model.ThumbnailTreasureDecoration6 = null;
            model.ThumbnailTreasureDecoration5 = null;
            model.ThumbnailTreasureDecoration4 = null;
            model.ThumbnailTreasureDecoration3 = null;
            model.ThumbnailTreasureDecoration2 = null;
            model.ThumbnailTreasureDecoration1 = null;
            model.ThumbnailTreasureImage6 = null;
            model.ThumbnailTreasureImage5 = null;
            model.ThumbnailTreasureImage4 = null;
            model.ThumbnailTreasureImage3 = null;
            model.ThumbnailTreasureImage2 = null;
            model.ThumbnailTreasureImage1 = null;
            model.AnimalIcon6 = false;
            model.AnimalIcon5 = false;
            model.AnimalIcon4 = false;
            model.AnimalIcon3 = false;
            model.AnimalIcon2 = false;
            model.AnimalIcon1 = false;
            // COLOR1 is the same value calcTreasureBoxColor returns for a score below ScoreB, so
            // an empty slot looks like the lowest box.
            model.TreasureBox6 = "COLOR1";
            model.TreasureBox5 = "COLOR1";
            model.TreasureBox4 = "COLOR1";
            model.TreasureBox3 = "COLOR1";
            model.TreasureBox2 = "COLOR1";
            model.TreasureBox1 = "COLOR1";
            model.TreasureBoxOpened6 = "COLOR1";
            model.TreasureBoxOpened5 = "COLOR1";
            model.TreasureBoxOpened4 = "COLOR1";
            model.TreasureBoxOpened3 = "COLOR1";
            model.TreasureBoxOpened2 = "COLOR1";
            model.TreasureBoxOpened1 = "COLOR1";
            // Treasure texts are cleared here and not set anywhere in this method.
            model.Treasure6 = string.Empty;
            model.Treasure5 = string.Empty;
            model.Treasure4 = string.Empty;
            model.Treasure3 = string.Empty;
            model.Treasure2 = string.Empty;
            model.Treasure1 = string.Empty;
            // Result and Effect start empty. The clear or game-over branch below sets Result, and
            // SetEffectFrame sets Effect later.
            model.Result = string.Empty;
            model.Effect = string.Empty;
            var minigame = MinigameModel.Get(true);
            var masterMinigame = MasterMinigameModel.Get(minigame.MinigameMasterId);
            // This query is lazy and only enumerated in the clear branch, where it supplies the
            // reward plant.
            var masterMinigameIncentives = MasterMinigameIncentiveModel.Find().Where(m => (m.MinigameMasterId == minigame.MinigameMasterId));      
            
            // Each acquired incentive id fills the slot matching its position, so index 0 goes to
            // slot 1. Only six slots exist, so ids past the sixth reach no case and are skipped.
            for (int i = 0; i < minigame.AcquireIncentive.Count; i++)
            {
                // ElementAt(i) takes the i-th id, so the order of AcquireIncentive decides which
                // slot each incentive lands in.
                var masterIncentiveModel = MasterMinigameIncentiveModel.Get(minigame.AcquireIncentive.ElementAt(i));
                switch (i + 1)
                {
                    case 1:
                        // The closed and opened box get the same color, taken from the incentive's
                        // condition score against the grade thresholds.
                        model.TreasureBoxOpened1 = model.TreasureBox1 = calcTreasureBoxColor(masterIncentiveModel.ConditionValue, masterMinigame);
                        // ItemType picks the thumbnail field: 1 fills the plant, 2 the decoration,
                        // 3 the gem image and 4 the lp image. Any other type sets only the box
                        // color.
                        switch (masterIncentiveModel.ItemType)
                        {
                            case 2:
                                model.ThumbnailTreasureDecoration1 = new UIDecorationData(masterIncentiveModel.ItemValue, 1f);
                                break;
                            case 3:
                                model.ThumbnailTreasureImage1 = new UIEdenImageData("gem");
                                break;
                            case 4:
                                model.ThumbnailTreasureImage1 = new UIEdenImageData("lp");
                                break;
                            case 1:
                                model.ThumbnailTreasurePlant1 = new UIPlantData(masterIncentiveModel.ItemValue);
                                // The animal icon is turned on only when the rewarded plant has at
                                // least one MasterPlantGimmickModel row.
                                if (MasterPlantGimmickModel.Find().Where(m => (m.PlantMasterId == masterIncentiveModel.ItemValue)).Any())
                                {
                                    model.AnimalIcon1 = true;
                                }
                                break;
                        }
                        break;
                    case 2:
                        // Slots 2 to 6 repeat the slot 1 logic with their own numbered fields. A
                        // change to one slot has to be made in all six.
                        model.TreasureBoxOpened2 = model.TreasureBox2 = calcTreasureBoxColor(masterIncentiveModel.ConditionValue, masterMinigame);
                        switch (masterIncentiveModel.ItemType)
                        {
                            case 2:
                                model.ThumbnailTreasureDecoration2 = new UIDecorationData(masterIncentiveModel.ItemValue, 1f);
                                break;
                            case 3:
                                model.ThumbnailTreasureImage2 = new UIEdenImageData("gem");
                                break;
                            case 4:
                                model.ThumbnailTreasureImage2 = new UIEdenImageData("lp");
                                break;
                            case 1:
                                model.ThumbnailTreasurePlant2 = new UIPlantData(masterIncentiveModel.ItemValue);
                                if (MasterPlantGimmickModel.Find().Where(m => (m.PlantMasterId == masterIncentiveModel.ItemValue)).Any())
                                {
                                    model.AnimalIcon2 = true;
                                }
                                break;
                        }
                        break;
                    case 3:
                        model.TreasureBoxOpened3 = model.TreasureBox3 = calcTreasureBoxColor(masterIncentiveModel.ConditionValue, masterMinigame);
                        switch (masterIncentiveModel.ItemType)
                        {
                            case 2:
                                model.ThumbnailTreasureDecoration3 = new UIDecorationData(masterIncentiveModel.ItemValue, 1f);
                                break;
                            case 3:
                                model.ThumbnailTreasureImage3 = new UIEdenImageData("gem");
                                break;
                            case 4:
                                model.ThumbnailTreasureImage3 = new UIEdenImageData("lp");
                                break;
                            case 1:
                                model.ThumbnailTreasurePlant3 = new UIPlantData(masterIncentiveModel.ItemValue);
                                if (MasterPlantGimmickModel.Find().Where(m => (m.PlantMasterId == masterIncentiveModel.ItemValue)).Any())
                                {
                                    model.AnimalIcon3 = true;
                                }
                                break;
                        }
                        break;
                    case 4:
                        model.TreasureBoxOpened4 = model.TreasureBox4 = calcTreasureBoxColor(masterIncentiveModel.ConditionValue, masterMinigame);
                        switch (masterIncentiveModel.ItemType)
                        {
                            case 2:
                                model.ThumbnailTreasureDecoration4 = new UIDecorationData(masterIncentiveModel.ItemValue, 1f);
                                break;
                            case 3:
                                model.ThumbnailTreasureImage4 = new UIEdenImageData("gem");
                                break;
                            case 4:
                                model.ThumbnailTreasureImage4 = new UIEdenImageData("lp");
                                break;
                            case 1:
                                model.ThumbnailTreasurePlant4 = new UIPlantData(masterIncentiveModel.ItemValue);
                                if (MasterPlantGimmickModel.Find().Where(m => (m.PlantMasterId == masterIncentiveModel.ItemValue)).Any())
                                {
                                    model.AnimalIcon4 = true;
                                }
                                break;
                        }
                        break;
                    case 5:
                        model.TreasureBoxOpened5 = model.TreasureBox5 = calcTreasureBoxColor(masterIncentiveModel.ConditionValue, masterMinigame);
                        switch (masterIncentiveModel.ItemType)
                        {
                            case 2:
                                model.ThumbnailTreasureDecoration5 = new UIDecorationData(masterIncentiveModel.ItemValue, 1f);
                                break;
                            case 3:
                                model.ThumbnailTreasureImage5 = new UIEdenImageData("gem");
                                break;
                            case 4:
                                model.ThumbnailTreasureImage5 = new UIEdenImageData("lp");
                                break;
                            case 1:
                                model.ThumbnailTreasurePlant5 = new UIPlantData(masterIncentiveModel.ItemValue);
                                if (MasterPlantGimmickModel.Find().Where(m => (m.PlantMasterId == masterIncentiveModel.ItemValue)).Any())
                                {
                                    model.AnimalIcon5 = true;
                                }
                                break;
                        }
                        break;
                    case 6:
                        model.TreasureBoxOpened6 = model.TreasureBox6 = calcTreasureBoxColor(masterIncentiveModel.ConditionValue, masterMinigame);
                        switch (masterIncentiveModel.ItemType)
                        {
                            case 2:
                                model.ThumbnailTreasureDecoration6 = new UIDecorationData(masterIncentiveModel.ItemValue, 1f);
                                break;
                            case 3:
                                model.ThumbnailTreasureImage6 = new UIEdenImageData("gem");
                                break;
                            case 4:
                                model.ThumbnailTreasureImage6 = new UIEdenImageData("lp");
                                break;
                            case 1:
                                model.ThumbnailTreasurePlant6 = new UIPlantData(masterIncentiveModel.ItemValue);
                                if (MasterPlantGimmickModel.Find().Where(m => (m.PlantMasterId == masterIncentiveModel.ItemValue)).Any())
                                {
                                    model.AnimalIcon6 = true;
                                }
                                break;
                        }
                        break;
                }

                
            }
            // The grade is the highest threshold the score reaches. With ScoreS 1000, ScoreA 500
            // and ScoreB 200, a score of 600 gives A and 150 gives C.
            if (minigame.Score >= masterMinigame.ScoreS)
            {
                model.GradeReward = "S";
            }
            else if (minigame.Score >= masterMinigame.ScoreA)
            {
                model.GradeReward = "A";
            }
            else if (minigame.Score >= masterMinigame.ScoreB)
            {
                model.GradeReward = "B";
            }
            else
            {
                model.GradeReward = "C";
            }

            // IsClear alone decides the branch; the grade above is set either way.
            if (minigame.IsClear)
            {
                model.Result = "CLEAR";

                // The count-up starts from CountUpData(0), and To is assigned only for a nonzero
                // score, so a zero score keeps the To that the constructor gave.
                model.Score = new CountUpData(0);
                if (minigame.Score != 0)
                {
                    model.Score.To = (int)minigame.Score;
                }

                // The clear letter uses story texts 4 to 6, after the 1 to 3 that the entry popup
                // shows.
                model.ResultMessage = MasterTextModel.GetMessage("PopupEffectMinigameResult_ResultMessage");
                model.LetterSubject = masterMinigame.StoryText4;
                model.Letter1 = masterMinigame.StoryText5;
                model.Letter2 = masterMinigame.StoryText6;
                // The guest animal thumbnail is built with the same arguments as in the entry
                // popup.
                model.ThumbnailAnimal = new UIAnimalData(masterMinigame.AnimalMasterId, 3, false, true);
                // This is the same type-1 plant lookup as in the entry popup, and it throws on a
                // null row in the same way.
                var masterPlantId = MasterMinigamePlantModel.Find().Where(m => (m.MinigameMasterId == minigame.MinigameMasterId && m.Type == 1)).FirstOrDefault().PlantMasterId;
                model.ThumbnailPlant = new UIPlantData(masterPlantId);
                // The reward is the incentive with condition type 1 and condition value 1. Its
                // ItemValue serves as a plant id for the thumbnail and the name below, so that row
                // must exist in the master data.
                var masterRewardPluantId = masterMinigameIncentives.Where(m => (m.ConditionType == 1 && m.ConditionValue == 1)).FirstOrDefault().ItemValue;
                model.ThumbnailPlantReward = new UIPlantData(masterRewardPluantId);
                model.MessageAnimal = MasterTextModel.GetMessage("PopupEffectMinigameResult_MessageAnimal");
                // The #{Name} placeholder in the reward text becomes the reward plant's name.
                model.Reward = MasterTextModel.GetMessage("PopupEffectMinigameResult_Reward").Replace("#{Name}", MasterPlantModel.Get(masterRewardPluantId).Name);
            }
            else
            {
                // On game over only the game-over texts and the gem count are filled. Clear-only
                // fields such as Score, the letters and the reward thumbnails keep whatever the
                // model held.
                model.Result = "GAME_OVER";
                model.GameOverTreasure = MasterTextModel.GetMessage("PopupEffectMinigameResult_GameOverTreasure");
                // The text's #{Quantity} is replaced by ContinueGem from the balance model,
                // written with ToString().
                model.ContinueMagicberry = MasterTextModel.GetMessage("PopupEffectMinigameResult_ContinueMagicberry").Replace("#{Quantity}", MinigameBalanceModel.Get(true).ContinueGem.ToString());
                // The user's current gem total goes into a right-aligned DigitNum built with 8 as
                // its size argument.
                model.Magicberry = new DigitNum(UserStatusModel.Get(true).Gem, 8, DigitNum.BlankDigitType.Blank, DigitNum.AlignType.RIGHT);
            }
            model.Save(true);
        }

        /// <summary>
        /// Sets the Effect label as the result popup plays. Both label changes are written in the
        /// single Save at the end.
        /// </summary>
        public void SetEffectFrame(string label)
        {
            var model = PresentationPopupEffectMinigameResultModel.Get(true);
            model.Effect = label;
            // Only LETTER has side effects: Result becomes CLEAR_HIDE and the BGM.Opening3 track
            // starts before the model is saved.
            if (label == "LETTER")
            {
                model.Result = "CLEAR_HIDE";

                // ファンファーレのBGMを再生
                SoundEngine.GetInstance().PlayBGM("BGM.Opening3", true);
            }
            model.Save(true);
        }

        /// <summary>
        /// Overwrites Result only, for example to replace CLEAR or GAME_OVER with another frame
        /// label; Effect is left unchanged.
        /// </summary>
        public void SetResultFrame(string label)
        {
            var model = PresentationPopupEffectMinigameResultModel.Get(true);
            model.Result = label;
            model.Save(true);
        }

        /// <summary>
        /// A score at or above ScoreS gives COLOR4, at or above ScoreA gives COLOR3, at or above
        /// ScoreB gives COLOR2, and anything lower gives COLOR1. With ScoreS 1000, ScoreA 500 and
        /// ScoreB 200, an incentive at 500 gives COLOR3 and one at 100 gives COLOR1.
        /// </summary>
        private string calcTreasureBoxColor(int incentiveScore, MasterMinigameModel masterMinigame)
        {
            if (incentiveScore >= masterMinigame.ScoreS)
            {
                return "COLOR4";
            }
            else if (incentiveScore >= masterMinigame.ScoreA)
            {
                return "COLOR3";
            }
            else if (incentiveScore >= masterMinigame.ScoreB)
            {
                return "COLOR2";
            }
            else
            {
                return "COLOR1";
            }
        }
    }
}
