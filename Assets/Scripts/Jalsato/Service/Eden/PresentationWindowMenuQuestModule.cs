/*
 * Fills the presentation models behind the quest menu window and several message popups, reading
 * master and user data and saving each model for the view to show. The quest module's Init resets
 * the list rows and window fields, counts quests with notification records per tab, picks a tab,
 * builds one row per uncleared, unexpired quest, then resets the notifications it collected.
 * HoldHighlightedHelpIcon, Activate and FlipEnd then rework the saved rows, matching them by row
 * Id, and ChangeActiveTab stores the tab the next Init lists. Each popup module reads an event
 * payload or hashtable, fills its model's texts and thumbnails, and saves; the quest-complete
 * popup also marks its quest cleared, which keeps it out of the next quest list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Jalsato.Ville;
using static LwfPopupWindow;
using UnityEngine;

namespace Jalsato.Service.Eden {
	public class PresentationWindowMenuQuestModule : Module {
		/// <summary>
		/// Condition groups per tab: Init and getNewQuestCount keep only quests whose master
		/// ConditionType is in the group, so a condition in none of the four arrays is never listed
		/// or counted, even though conditionTypeToTabType still maps it to Other.
		/// </summary>
		private int[] PLANT_RELATED_CONDITIONS = new int[] {
			(int)MasterQuestModel.Condition.HARVEST_PLANT,
			(int)MasterQuestModel.Condition.PLANT_COLLECTION,
			(int)MasterQuestModel.Condition.PLANT_GROWTH,
			(int)MasterQuestModel.Condition.PLANT_MASTER_COLLECTION,
		};
		private int[] ANIMAL_RELATED_CONDITIONS = new int[] {
			(int)MasterQuestModel.Condition.GET_ANIMAL_BABY,
			(int)MasterQuestModel.Condition.GET_ANIMAL_CHILD,
			(int)MasterQuestModel.Condition.GET_ANIMAL_ADULT,
		};
		private int[] DECORATION_RELATED_CONDITIONS = new int[] {
			(int)MasterQuestModel.Condition.PUT_DECORATION,
		};
		private int[] OTHER_RELATED_CONDITIONS = new int[] {
			(int)MasterQuestModel.Condition.INVITE_ACCEPT,
			(int)MasterQuestModel.Condition.LEVEL_UP,
			(int)MasterQuestModel.Condition.TUTORIAL_INVITE_ACCEPT,
			(int)MasterQuestModel.Condition.CHARM_PIECE,
		};

		/// <summary>
		/// Help-button states written to each row; HIDDEN marks a row whose hint is empty, and
		/// IsValid reads it.
		/// </summary>
		private const string HELP_ACTIVE = "ACTIVE";
		private const string HELP_ACTIVE_STOP = "ACTIVE_STOP";
		private const string HELP_STOP = "STOP";
		private const string HELP_HIDDEN = "HIDDEN";

		/// <summary>
		/// Window balloon states: Activate sets FLIP when the chosen row has a hint, and FlipEnd
		/// sets STOP once it has copied the hint in.
		/// </summary>
		private const string BALLOON_FLIP = "FLIP";
		private const string BALLOON_STOP = "STOP";

		/// <summary>
		/// Reward icon labels returned by GetRewardLabel; reward types outside its cases get
		/// HELP_HIDDEN instead.
		/// </summary>
		private const string ICON_POINT = "POINT";
		private const string ICON_EXP = "EXP";
		private const string ICON_PRESENT = "PRESENT";
		private const string ICON_MAGICBERRY = "MAGICBERRY";
		/// <summary>
		/// Values stored as ActiveTab; Init's switch compares against them and falls back to Plant
		/// for any other number.
		/// </summary>
		public enum TabType {
			Plant = 0,
			Animal = 1,
			Decoration = 2,
			Other = 3,
		};

		/// <summary>
		/// Orders quest master ids for the limited-quest list, looking up each id in both the user
		/// and the master quest models.
		/// </summary>
		class SortQuest : IComparer {
			public int Compare(object x, object y) {
				DateTime dtx = UserQuestModel.Get((int)x).GetCreatedTime();
				DateTime dty = UserQuestModel.Get((int)y).GetCreatedTime();
				// Creation times within 3 seconds of each other count as simultaneous: for times 2
				// seconds apart both bounds hold, so Priority decides and then Id, both ascending.
				// Outside that window the earlier creation sorts first.
				if ((dtx.AddSeconds(3) >= dty) && (dtx.AddSeconds(-3) <= dty)) {
					MasterQuestModel tempx = MasterQuestModel.Get((int)x);
					MasterQuestModel tempy = MasterQuestModel.Get((int)y);
					if (tempx.Priority == tempy.Priority) {
						return tempx.Id - tempy.Id;
					} else {
						return tempx.Priority - tempy.Priority;
					}
				}
				return (dtx > dty) ? 1 : -1;
			}
		}

		public PresentationWindowMenuQuestModule() {}

		/// <summary>
		/// A focusQuestMasterId of 0, or one without a master record, keeps the ActiveTab already
		/// stored in the model; any other id switches to that quest's tab.
		/// </summary>
		public void Init(int focusQuestMasterId) {
			string msgText = MasterTextModel.GetMessage("WindowMenuQuest_MessageTextNew");
			string subjText = MasterTextModel.GetMessage("WindowMenuQuest_SubjectText");

			// Clears the rows left from a previous call, so the list holds only the rows written
			// below at indexes 0, 1, 2 and so on.
			PresentationWindowMenuQuestListModel.Truncate(false);
			PresentationWindowMenuQuestModel PWMQModel = PresentationWindowMenuQuestModel.Get();

			//init tab button values
			PWMQModel.OthersTab = PWMQModel.DecorationTab = PWMQModel.AnimalTab = PWMQModel.PlantTab = "NORMAL";
			PWMQModel.CountOthers = PWMQModel.CountDecoration = PWMQModel.CountAnimal  = PWMQModel.CountPlant  = string.Empty;
			PWMQModel.CountOthersNumber = PWMQModel.CountDecorationNumber = PWMQModel.CountAnimalNumber  = PWMQModel.CountPlantNumber  = 0;
			PWMQModel.Balloon = PWMQModel.MessageText = PWMQModel.SubjectText = string.Empty;
	
			//set number of new quests of each tab
			int countPlant = getNewQuestCount(PLANT_RELATED_CONDITIONS);
			int countAnimal = getNewQuestCount(ANIMAL_RELATED_CONDITIONS);
			int countDecoration = getNewQuestCount(DECORATION_RELATED_CONDITIONS);
			int countOthers = getNewQuestCount(OTHER_RELATED_CONDITIONS);
			
			// getNewQuestCount returns -1 when a user quest has no master record, after requesting
			// the restart popup; Init then saves the model with the reset values above and builds
			// no rows.
			if (countPlant == -1 || countAnimal == -1 || countDecoration == -1 || countOthers == -1) {
				PWMQModel.Save(false);
				return;
			}

			// Each tab gets a badge size label plus the raw count; for example 12 new plant quests
			// give DOUBLE and 12.
			PWMQModel.CountPlant = getCountLabel(countPlant);
			PWMQModel.CountPlantNumber = countPlant;
			PWMQModel.CountAnimal = getCountLabel(countAnimal);
			PWMQModel.CountAnimalNumber = countAnimal;
			PWMQModel.CountDecoration = getCountLabel(countDecoration);
			PWMQModel.CountDecorationNumber = countDecoration;
			PWMQModel.CountOthers = getCountLabel(countOthers);
			PWMQModel.CountOthersNumber = countOthers;

			if (focusQuestMasterId != 0) {
				MasterQuestModel tempQuest = MasterQuestModel.Get(focusQuestMasterId);
				if (tempQuest != null) {
					PWMQModel.ActiveTab = conditionTypeToTabType((MasterQuestModel.Condition)tempQuest.ConditionType);
				}
			}

			// Marks the chosen tab SELECTED and picks its condition group; the other three tabs
			// keep NORMAL from the reset above.
			int[] conditions;
			switch (PWMQModel.ActiveTab) {
				case (int)TabType.Plant:
					conditions = PLANT_RELATED_CONDITIONS;
					PWMQModel.PlantTab = "SELECTED";
					break;
				case (int)TabType.Animal:
					conditions = ANIMAL_RELATED_CONDITIONS;
					PWMQModel.AnimalTab = "SELECTED";
					break;
				case (int)TabType.Decoration:
					conditions = DECORATION_RELATED_CONDITIONS;
					PWMQModel.DecorationTab = "SELECTED";
					break;
				case (int)TabType.Other:
					conditions = OTHER_RELATED_CONDITIONS;
					PWMQModel.OthersTab = "SELECTED";
					break;
				default:
					conditions = PLANT_RELATED_CONDITIONS;
					PWMQModel.ActiveTab = (int)TabType.Plant;
					PWMQModel.PlantTab = "SELECTED";
					break;
			}
			

			// 期限付きクエストと期限なしクエストを分離するための処理
			
			// 現在対象になっているクエストリストを取得
			ArrayList questlist = new ArrayList();
			// Collects only limited quests. MasterQuestModel.Get is used here without a null
			// check; this holds because the count step has already returned early if any user
			// quest lacked a master record.
			questlist.AddRange(UserQuestModel.Find().Where(m => {
				return conditions.Contains(MasterQuestModel.Get(m.QuestMasterId).ConditionType) && MasterQuestModel.Get(m.QuestMasterId).IsLimited();
			} ).Select(m => {return m.QuestMasterId;}).ToArray());
			
			// 新しく取得したクエストを壊れないようにQuestマスタの値で比較する
			questlist.Sort(new SortQuest());
			List<int> templist = new List<int>();
			foreach (int item in questlist) {
				templist.Add(item);
			}

			// Collects unlimited quests in the order UserQuestModel.Find returns them.
			List<int> clist = UserQuestModel.Find().Where(m => {
				return conditions.Contains(MasterQuestModel.Get(m.QuestMasterId).ConditionType) && !MasterQuestModel.Get(m.QuestMasterId).IsLimited();
			} ).Select(m => {return m.QuestMasterId;}).ToList();
			clist.AddRange(templist);
			// Appending and then reversing puts limited quests first, newest first, and unlimited
			// quests after them in reverse Find order: unlimited [A,B] plus sorted limited [C,D]
			// gives [D,C,B,A].
			clist.Reverse();

			string navText = string.Empty;
			// Cleared before the expiry check below, so an uncleared quest that has expired still
			// keeps the "none" message from being shown.
			bool noActiveQuest = true;
			int i = 0;
			// Ids whose notification records are reset and removed after the loop.
			List<int> reseted = new List<int>();

			// The current time is read once, so every quest in the loop is compared against the
			// same instant.
			long tempTicks = (new TimeModule()).GetCurrentTime().Ticks;

			//for not repeatable quests
			foreach (int questId in clist) {
				MasterQuestModel mq = MasterQuestModel.Get(questId);
				UserQuestModel uq = UserQuestModel.Get(questId);
				NotificationQuestModel nq = NotificationQuestModel.Get(questId, false);

				// Cleared quests get no row, but their notifications are still collected below.
				if (uq.IsClear != 1) {
					noActiveQuest = false;
					navText = msgText;
					DateTime closedAt;
					// Tutorial invite quests close at the user's tutorial end time plus the
					// configured TutorialLimitTime seconds, not at the master close time.
					if (mq.ConditionType == (int)MasterQuestModel.Condition.TUTORIAL_INVITE_ACCEPT) {
						EdenUserModel UserModel = EdenUserModel.Get();
						UserQuestConfigModel qConfig = UserQuestConfigModel.Get(true);
						closedAt = UserModel.GetTutorialEndTime().AddSeconds(qConfig.TutorialLimitTime);
					} else {
						closedAt = mq.GetClosedAtTime();
					}
					long ticks = closedAt.Ticks;

					// DateTime.MinValue has 0 ticks and means no deadline. A positive close time
					// at or before now skips the quest, and this continue also skips the
					// notification collection below, so the quest's notification record stays.
					if (0 < ticks && ticks <= tempTicks) {
						continue;
					}

					// Row index i counts only the quests actually shown, so rows stay contiguous
					// when quests are skipped.
					PresentationWindowMenuQuestListModel ml = PresentationWindowMenuQuestListModel.Get(i);
					ml.Id = i;
					ml.DateText = ml.EventDescText = ml.DescText = string.Empty;
					ml.GoalProgress = uq.Progress;
					ml.Goal = new DigitNum(mq.ConditionCount, 3, DigitNum.BlankDigitType.Blank, DigitNum.AlignType.LEFT);
					ml.SubjectText = subjText;
					ml.MessageText = mq.Hint;
					// A quest with an empty hint hides its help button; otherwise the button
					// starts in the idle STOP state.
					ml.HelpButton = string.IsNullOrEmpty(ml.MessageText) ? HELP_HIDDEN : HELP_STOP;
					// Undated quests put their description in DescText on the plain background.
					// Dated ones use EventDescText, the event background, and a date line
					// formatted in local time as month/day hours:minutes.
					if (closedAt == DateTime.MinValue) {
						ml.DescText = mq.Description;
						ml.EventBg = false;
					} else {
						ml.EventDescText = mq.Description;
						ml.EventBg = true;
						ml.DateText = MasterTextModel.GetMessage("WindowMenuQuest_DateText").Replace("{#Date}", closedAt.ToLocalTime().ToString("MM/dd HH:mm"));
					}
					// Rewards of a type GetRewardText does not handle give empty text and the
					// HIDDEN icon.
					ml.Reward1 = GetRewardText((MasterQuestModel.IncentiveType)mq.IncentiveType1, mq.IncentiveValue1);
					ml.RewardIcon1 = GetRewardLabel((MasterQuestModel.IncentiveType)mq.IncentiveType1);
					ml.Reward2 = GetRewardText((MasterQuestModel.IncentiveType)mq.IncentiveType2, mq.IncentiveValue2);
					ml.RewardIcon2 = GetRewardLabel((MasterQuestModel.IncentiveType)mq.IncentiveType2);
					// All thumbnails are cleared first, so each row carries only the single kind
					// that its condition sets below.
					ml.ThumbnailPlant = null;
					ml.ThumbnailDecoration = null;
					ml.ThumbnailImage = null;
					ml.ThumbnailAnimal = null;
					// Plant, decoration and animal conditions show the ConditionValue item, with
					// the animal stage given as 1, 2 or 3. Collection, invite and level conditions
					// show a fixed image numbered by ConditionCount or a constant.
					switch ((MasterQuestModel.Condition)mq.ConditionType) {
						case MasterQuestModel.Condition.HARVEST_PLANT:
						case MasterQuestModel.Condition.PLANT_GROWTH:
							ml.ThumbnailPlant = new UIPlantData(mq.ConditionValue);
							break;
						case MasterQuestModel.Condition.PUT_DECORATION:
							ml.ThumbnailDecoration = new UIDecorationData(mq.ConditionValue, 1.0f);
							break;
						case MasterQuestModel.Condition.PLANT_COLLECTION:
						case MasterQuestModel.Condition.PLANT_MASTER_COLLECTION:
							ml.ThumbnailImage = new UIEdenImageData("book", 3);
							break;
						case MasterQuestModel.Condition.INVITE_ACCEPT:
						case MasterQuestModel.Condition.TUTORIAL_INVITE_ACCEPT:
							ml.ThumbnailImage = new UIEdenImageData("invitation", mq.ConditionCount);
							break;
						case MasterQuestModel.Condition.GET_ANIMAL_BABY:
							ml.ThumbnailAnimal = new UIAnimalData(mq.ConditionValue, 1, false, true);
							break;
						case MasterQuestModel.Condition.LEVEL_UP:
							ml.ThumbnailImage = new UIEdenImageData("level", mq.ConditionCount);
							break;
						case MasterQuestModel.Condition.GET_ANIMAL_CHILD:
							ml.ThumbnailAnimal = new UIAnimalData(mq.ConditionValue, 2, false, true);
							break;
						case MasterQuestModel.Condition.GET_ANIMAL_ADULT:
							ml.ThumbnailAnimal = new UIAnimalData(mq.ConditionValue, 3, false, true);
							break;
						case MasterQuestModel.Condition.CHARM_PIECE:
							ml.ThumbnailImage = new UIEdenImageData("charmparts", mq.ConditionValue);
							break;
						default:
							ml.ThumbnailPlant = null;
							ml.ThumbnailDecoration = null;
							ml.ThumbnailImage = null;
							ml.ThumbnailAnimal = null;
							break;
					}

					// The New icon marks quests that still have a notification record, which is
					// removed at the end of this method.
					if (nq != null) {
						ml.NewIcon = true;
					} else {
						ml.NewIcon = false;
					}
					ml.Save(false);
					i++;
				}

				// Collected for cleared quests too, so opening the window resets their
				// notifications as well.
				if (nq != null) {
					reseted.Add(questId);
				}
			}

			if (noActiveQuest) {
				navText = MasterTextModel.GetMessage("WindowMenuQuest_MessageTextNone");
			}
			
			PWMQModel.SubjectText = subjText;
			PWMQModel.MessageText = navText;
			PWMQModel.Balloon = "STOP";
			PWMQModel.Save();

			// The server reset is skipped only when the tutorial engine is busy and says to skip
			// ResetNotification. The local records are removed in every case, so the tab counts
			// and New icons drop on the next Init.
			if (reseted.Count > 0) {
				if (!TutorialEngine.GetInstance().IsBusy || !TutorialEngine.GetInstance().ShouldSkip(TutorialEvent.ResetNotification, null)) {
					(new CommunicationModule()).ResetNotification("quest", reseted);
				}

				foreach (int qid in reseted) {
					NotificationQuestModel nq = NotificationQuestModel.Get(qid, false);
					if (nq != null) {
						nq.Remove(false);
					}
				}
			}
		}

		/// <summary>
		/// Sets ACTIVE_STOP on the row with the given Id and STOP on every other row; rows without
		/// a hint stay HIDDEN. FlipEnd does not match ACTIVE_STOP, so it copies nothing after this
		/// call.
		/// </summary>
		public void HoldHighlightedHelpIcon(int id) {
			foreach (PresentationWindowMenuQuestListModel model in PresentationWindowMenuQuestListModel.Find()) {
				if (id == model.Id) {
					model.HelpButton = string.IsNullOrEmpty(model.MessageText) ? HELP_HIDDEN : HELP_ACTIVE_STOP;
				} else {
					model.HelpButton = string.IsNullOrEmpty(model.MessageText) ? HELP_HIDDEN : HELP_STOP;
				}
				model.Save();
			}
		}

		/// <summary>
		/// Makes the row with the given Id the active one: the window texts are cleared and its
		/// balloon set to FLIP when that row has a hint, ready for FlipEnd. Every other row goes
		/// back to STOP or HIDDEN.
		/// </summary>
		public void Activate(int id) {
			foreach (PresentationWindowMenuQuestListModel model in PresentationWindowMenuQuestListModel.Find()) {
				if (id == model.Id) {
					PresentationWindowMenuQuestModel PWMQModel = PresentationWindowMenuQuestModel.Get();
					PWMQModel.MessageText = string.Empty;
					PWMQModel.SubjectText = string.Empty;
					PWMQModel.Balloon = string.IsNullOrEmpty(model.MessageText) ? BALLOON_STOP : BALLOON_FLIP;
					PWMQModel.Save(false);
					model.HelpButton = string.IsNullOrEmpty(model.MessageText) ? HELP_HIDDEN : HELP_ACTIVE;
				} else {
					model.HelpButton = string.IsNullOrEmpty(model.MessageText) ? HELP_HIDDEN : HELP_STOP;
				}
				model.Save();
			}
		}

		/// <summary>
		/// Expected after the flip started by Activate. Copies the hint and subject of each row
		/// marked ACTIVE into the window and stops the balloon; with no ACTIVE row, nothing
		/// changes.
		/// </summary>
		public void FlipEnd() {
			foreach (PresentationWindowMenuQuestListModel model in PresentationWindowMenuQuestListModel.Find()) {
				if (!string.IsNullOrEmpty(model.HelpButton) && model.HelpButton.Equals(HELP_ACTIVE)) {
					PresentationWindowMenuQuestModel PWMQModel = PresentationWindowMenuQuestModel.Get();
					PWMQModel.MessageText = model.MessageText;
					PWMQModel.SubjectText = model.SubjectText;
					PWMQModel.Balloon = BALLOON_STOP;
					PWMQModel.Save();
				}
			}
		}

		/// <summary>
		/// False only when the row's help button is HIDDEN, which Init, Activate and
		/// HoldHighlightedHelpIcon set exactly when the row's hint is empty.
		/// </summary>
		public bool IsValid(int id) {
			PresentationWindowMenuQuestListModel model = PresentationWindowMenuQuestListModel.Get(id);
			if (model.HelpButton.Equals(HELP_HIDDEN)) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// Count rewards become a signed number, e.g. 50 points gives "+50"; item rewards become
		/// the master record's name. Types not handled here return an empty string.
		/// </summary>
		public string GetRewardText(MasterQuestModel.IncentiveType incentiveType, int val) {
			string retString = string.Empty;
			switch (incentiveType) {
				case MasterQuestModel.IncentiveType.POINT:
				case MasterQuestModel.IncentiveType.EXP:
				case MasterQuestModel.IncentiveType.GEM:
					retString = ("+" + val.ToString());
					break;
				case MasterQuestModel.IncentiveType.PLANT:
					MasterPlantModel plant = MasterPlantModel.Get(val); 
					if (plant == null) {
						// A missing master record is logged and turned into visible error text
						// instead of throwing, so the row or popup still builds.
						ErrorEngine.LogError("no master plant for id=" + val);
						retString = "ERROR: illegal master id=" + val;
					} else {
						retString = plant.Name;
					}
					break;
				case MasterQuestModel.IncentiveType.DECORATION:
					MasterDecorationModel decoration = MasterDecorationModel.Get(val);
					if (decoration == null) {
						ErrorEngine.LogError("no master decoration for id=" + val);
						retString = "ERROR: illegal master id=" + val;
					} else {
						retString = decoration.Name;
					}
					break;
				case MasterQuestModel.IncentiveType.ANIMAL:
					MasterAnimalModel animal = MasterAnimalModel.Get(val);
					if (animal == null) {
						ErrorEngine.LogError("no master animal for id=" + val);
						retString = "ERROR: illegal master id=" + val;
					} else {
						retString = animal.Name;
					}
					break;
				case MasterQuestModel.IncentiveType.MEDAL:
					MasterAnimalMedalModel medal = MasterAnimalMedalModel.Get(val);
					if (medal == null) {
						ErrorEngine.LogError("no master animal medal for id=" + val);
						retString = "ERROR: illegal master id=" + val;
					} else {
						retString = medal.Name;
					}
					break;
				default:
					break;
			}
			return retString;
		}

		/// <summary>
		/// Maps a reward type to its icon state: GEM uses the MAGICBERRY icon, and every item
		/// reward shares PRESENT.
		/// </summary>
		public string GetRewardLabel(MasterQuestModel.IncentiveType incentiveType) {
			string label = string.Empty;
			switch (incentiveType) {
				case MasterQuestModel.IncentiveType.POINT:
					label = ICON_POINT;
					break;
				case MasterQuestModel.IncentiveType.EXP:
					label = ICON_EXP;
					break;
				case MasterQuestModel.IncentiveType.GEM:
					label = ICON_MAGICBERRY;
					break;
				case MasterQuestModel.IncentiveType.PLANT:
				case MasterQuestModel.IncentiveType.DECORATION:
				case MasterQuestModel.IncentiveType.ANIMAL:
				case MasterQuestModel.IncentiveType.MEDAL:
					label = ICON_PRESENT;
					break;
				default:
					// Unknown types reuse the HIDDEN string, so the icon is not shown.
					label = HELP_HIDDEN;
					break;
			}
			return label;
		}

		/// <summary>
		/// Only stores the tab; the list is rebuilt for it on the next Init.
		/// </summary>
		public void ChangeActiveTab(TabType type) {
			PresentationWindowMenuQuestModel model = PresentationWindowMenuQuestModel.Get();
			model.ActiveTab = (int)type;
			model.Save(false);
		}

		/// <summary>
		/// Badge size by count: 0 gives HIDDEN, 1 to 9 SINGLE, 10 to 99 DOUBLE, and 100 or more
		/// MAX.
		/// </summary>
		private string getCountLabel(int count) {
			string retLabel = string.Empty;
			if (count == 0) {
				retLabel = "HIDDEN";
			} else if (count > 99) {
				retLabel = "MAX";
			} else if (count >= 10) {
				retLabel = "DOUBLE";
			} else {
				retLabel = "SINGLE";
			}
			return retLabel;
		}

		/// <summary>
		/// Counts the quests in the given condition group that are uncleared, unexpired and still
		/// have a notification record. It returns -1 as soon as any user quest lacks a master
		/// record, whatever its condition.
		/// </summary>
		private int getNewQuestCount(int[] conditions) {
			long ticks = (new TimeModule()).GetCurrentTime().Ticks;

			List<int> CountedQuestList = new List<int>();
			foreach(UserQuestModel uq in UserQuestModel.Find()) {

				MasterQuestModel mq = MasterQuestModel.Get(uq.QuestMasterId);
				if (mq == null) {
					// こちらからキャッシュ更新処理を行う.
					VersionModule.Save("master_quest", "0");
					ViewEngine.GetInstance().ShowPopup(
						WindowType.M, 
						BackgroundType.NORMAL, 
						Label.SHOW_OK, 
						MasterTextModel.GetErrorMessage(1002),
						string.Empty,
						string.Empty,
						string.Empty,
						0, 0, 0, 
						0, 0, 0,
						-1, -1, 
						null,
						null,
						null,
						() => {
							AnimalMain.Instance.Restart();
						},
						null, null, null);
					// -1 tells Init to stop. The popup set up above restarts the app when OK is
					// pressed, after the quest master cache version has been set to "0".
					return -1;
				}
				DateTime closedAt = mq.GetClosedAtTime();
				// Expiry here uses only the master close time, including for tutorial invite
				// quests, which Init dates from the tutorial end instead.
				if (closedAt != DateTime.MinValue && closedAt.Ticks <= ticks) {
					continue;
				}

				//特定の状況に当てはまるかどうか
				if (!conditions.Contains(mq.ConditionType)) {
					continue;
				}

				if (uq.IsClear != 1) {
					CountedQuestList.Add(uq.QuestMasterId);
				}
			}
			
			int resultCount = 0;
			foreach (int qmid in CountedQuestList) {
				NotificationQuestModel nq = NotificationQuestModel.Get(qmid, false);

				if (nq != null) {
					resultCount++;
				}
			}

			return resultCount;
		}

		/// <summary>
		/// Used only to pick the tab for a focused quest; every condition that is not plant,
		/// decoration or animal maps to Other.
		/// </summary>
		private int conditionTypeToTabType(MasterQuestModel.Condition conditionType) {
			switch (conditionType) {
				case MasterQuestModel.Condition.HARVEST_PLANT:
				case MasterQuestModel.Condition.PLANT_COLLECTION:
				case MasterQuestModel.Condition.PLANT_GROWTH:
				case MasterQuestModel.Condition.PLANT_MASTER_COLLECTION:
					return (int)TabType.Plant;
				case MasterQuestModel.Condition.PUT_DECORATION:
					return (int)TabType.Decoration;
				case MasterQuestModel.Condition.GET_ANIMAL_BABY:
				case MasterQuestModel.Condition.GET_ANIMAL_CHILD:
				case MasterQuestModel.Condition.GET_ANIMAL_ADULT:
					return (int)TabType.Animal;
				default:
					return (int)TabType.Other;
			}
		}
	}


	public class PresentationWindowMessageAnimalCharmModule : Module {
		public PresentationWindowMessageAnimalCharmModule() {}

		/// <summary>
		/// The charm id defaults to 1 unless obj is exactly a Main.UserEvent whose Data holds
		/// charm_master_id.
		/// </summary>
		public void Init(object obj) {
			int charmId = 1;
			if (obj != null) {
				if (obj.GetType() == typeof(Main.UserEvent)) {
					Main.UserEvent ev = (Main.UserEvent)obj;
					Hashtable data = ev.Data;
					if (data != null) {
						if (data.ContainsKey("charm_master_id")) {
							// Converting through ToString accepts the id whether the payload
							// stores it as a number or as digit text.
							charmId = Convert.ToInt32(data["charm_master_id"].ToString());
						}
					}
				}
			}

			PresentationWindowMessageAnimalCharmModel model = PresentationWindowMessageAnimalCharmModel.Get();
			model.MessageText = MasterTextModel.GetMessage("WindowMessageAnimalCharm_Message");
			// Both thumbnails use the same id, one from the charm parts images and one from the
			// charm images.
			model.ThumbnailImage = new UIEdenImageData("charmparts", charmId);
			model.ThumbnailImage2 = new UIEdenImageData("charm", charmId);

			model.Save();
		}
	}

	
	public class PresentationWindowMessageAnimalGrowthModule : Module {
		public PresentationWindowMessageAnimalGrowthModule() {}

		/// <summary>
		/// The payload values are cast straight to int, so Data must hold boxed ints under
		/// animal_master_id and step.
		/// </summary>
		public void Init(Main.UserEvent userEvent) {
			int animalMasterId = (int)userEvent.Data["animal_master_id"];
			int step = (int)userEvent.Data["step"];

			PresentationWindowMessageAnimalGrowthModel model = PresentationWindowMessageAnimalGrowthModel.Get();
			// ネーム取得
			MasterAnimalModel mAnimal = MasterAnimalModel.Get(animalMasterId);
			model.Mc = "SHOW";
			// The label is built from the rarity number, e.g. rarity 3 gives RARITY3.
			model.Rarity = "RARITY" + mAnimal.Rarity.ToString();
			// Fills the #{Name} and #{Step} placeholders; the step text comes from the key
			// Animal_Step_ plus the step number.
			model.MessageText = MasterTextModel.GetMessage("WindowMessageAnimalGrowth_MessageText").Replace("#{Name}", mAnimal.Name).Replace("#{Step}", MasterTextModel.GetMessage("Animal_Step_" + step.ToString()));
			model.Thumbnail = new UIAnimalData(animalMasterId, step, true, true);
			model.Save();
		}
	}

	
	public class PresentationWindowMessageExpandModule : Module {
		public PresentationWindowMessageExpandModule() {}

		/// <summary>
		/// obj must be a Hashtable. A popupType other than expand or new_island leaves the fields
		/// as they were and saves them unchanged.
		/// </summary>
		public void Init(object obj) {
			PresentationWindowMessageExpandModel model = PresentationWindowMessageExpandModel.Get();
			Hashtable hash = (Hashtable)obj;
			string popupType = (string)hash["popupType"];
			if (popupType == "expand") {
				int addAnimalMax = (int)hash["addAnimalMax"];
				int expandIslandMasterId = (int)hash["expandIslandMasterId"];
				model.Mc = "SHOW";
				string temp = MasterTextModel.GetMessage("WindowMessageExpand_Message1");
				// The area name key joins the island id and that island's current ExpandNum, e.g.
				// island 2 with ExpandNum 1 reads ExpandArea_2_1.
				string area_name = MasterTextModel.GetMessage("ExpandArea_" + expandIslandMasterId.ToString() + "_" + UserIslandModel.Get(expandIslandMasterId).ExpandNum.ToString());
				model.Message1 = temp.Replace("{#Name}", area_name);
				// The second line appears only when the expansion raises the animal limit.
				if (addAnimalMax > 0) {
					model.Message2 = MasterTextModel.GetMessage("WindowMessageExpand_Message2");
				} else {
					model.Message2 = string.Empty;
				}
			} else if (popupType == "new_island") {
				string message1 = MasterTextModel.GetMessage("WindowMessageExpand_NewIsland_Message1");
				string message2 = MasterTextModel.GetMessage("WindowMessageExpand_NewIsland_Message2");
				model.Mc = "SHOW2";
				model.Message1 = message1;
				model.Message2 = message2;
			}
			
			model.Save();
		}
	}


	public class PresentationWindowMessagePlantMaxexpModule : Module {
		public PresentationWindowMessagePlantMaxexpModule() {}

		public void Init(Main.UserEvent ev) {
			// Any other event type is logged and the model is left unsaved.
			if (ev.Type != Main.UserEvent.EVENT_TYPE.MAX_EXP) {
				ErrorEngine.LogError("User Event Type error.");
				return;
			}
			
			int plantMasterId = (int)ev.Data["plant_master_id"];
			MasterPlantModel mPlant = MasterPlantModel.Get(plantMasterId); 
			string plantName = MasterTextModel.GetMessage("WindowMessagePlantMaxexp_Name").Replace("#{PlantName}",mPlant.Name);
			
			PresentationWindowMessagePlantMaxexpModel model = PresentationWindowMessagePlantMaxexpModel.Get();
			model.Mc	= "SHOW";
			model.Name = plantName;
			model.Stamp	= "MASTER";
			model.Window = string.Empty;
			model.Thumbnail = new UIPlantData(plantMasterId);
			model.Save();
		}
	}


	public class PresentationWindowMessagePresentModule : Module {
		public PresentationWindowMessagePresentModule() {}

		/// <summary>
		/// Only empty fields get defaults, so texts and an arrow set earlier through SetMessage
		/// survive into the popup.
		/// </summary>
		public void Init(object obj) {
			PresentationWindowMessagePresentModel model = PresentationWindowMessagePresentModel.Get();
			model.Mc = "SHOW";
			if (string.IsNullOrEmpty(model.Message1Text)) {
				model.Message1Text = string.Empty;
			}
			if (string.IsNullOrEmpty(model.Message2Text)) {
				model.Message2Text = string.Empty;
			}
			if (string.IsNullOrEmpty(model.TutorialArrow1)) {
				model.TutorialArrow1 = "HIDDEN";
			}
			model.Save();
		}

		/// <summary>
		/// arrow1 shows the tutorial arrow as BOUND; false hides it.
		/// </summary>
		public void SetMessage(string message1, string message2, bool arrow1 = true) {
			PresentationWindowMessagePresentModel model = PresentationWindowMessagePresentModel.Get();
			model.Message1Text = message1;
			model.Message2Text = message2;
			model.TutorialArrow1 = arrow1 ? "BOUND" : "HIDDEN";
			model.Save();
		}
	}


	public class PresentationWindowMessageQuestCompleteModule : Module {
	
		public PresentationWindowMessageQuestCompleteModule() {}

		/// <summary>
		/// Every text and icon is cleared first, so the early exit below saves an empty popup.
		/// </summary>
		public void Init(Main.UserEvent pEvent) {
			PresentationWindowMessageQuestCompleteModel model = PresentationWindowMessageQuestCompleteModel.Get();
			model.Mc = model.RewardIcon2 = model.RewardIcon1 = model.Reward2Text = model.Reward1Text = model.Reward1Text = model.Message2Text = model.Message1Text = string.Empty;

			int questMasterId = (int)pEvent.Data["quest_master_id"];

			MasterQuestModel mq = MasterQuestModel.Get(questMasterId);
			// A missing master record saves the cleared model and shows the same restart popup
			// used by getNewQuestCount.
			if (mq == null) {
				// モデルを保存して
				model.Save(false);
				// こちらからキャッシュ更新処理を行う
				VersionModule.Save("master_quest", "0");
				ViewEngine.GetInstance().ShowPopup(
					WindowType.M, 
					BackgroundType.NORMAL, 
					Label.SHOW_OK, 
					MasterTextModel.GetErrorMessage(1002),
					string.Empty,
					string.Empty,
					string.Empty,
					0, 0, 0, 
					0, 0, 0,
					-1, -1, 
					null,
					null,
					null,
					() => {
						AnimalMain.Instance.Restart();
					},
					null, null, null);
				return;
			}

			// A fresh quest module is used only for its reward text and icon helpers, which read
			// no instance state.
			PresentationWindowMenuQuestModule QMes = new PresentationWindowMenuQuestModule();

			model.Mc = "SHOW";
			model.Message1Text = mq.Title;
			model.Message2Text = mq.RewardDescription;
			model.Reward1Text = QMes.GetRewardText((MasterQuestModel.IncentiveType)mq.IncentiveType1, mq.IncentiveValue1);
			model.RewardIcon1 = QMes.GetRewardLabel((MasterQuestModel.IncentiveType)mq.IncentiveType1);
			model.Reward2Text = QMes.GetRewardText((MasterQuestModel.IncentiveType)mq.IncentiveType2, mq.IncentiveValue2);
			model.RewardIcon2 = QMes.GetRewardLabel((MasterQuestModel.IncentiveType)mq.IncentiveType2);
			
			model.Save();
			
			// Marking the quest cleared here removes it from the quest list the next time Init
			// runs.
			UserQuestModel uq = UserQuestModel.Get(questMasterId);
			uq.IsClear = 1;
			uq.Save(false);
		}
	}
	

	
	public class PresentationWindowMessageShareModule : Module {
		public PresentationWindowMessageShareModule() {}

		/// <summary>
		/// obj must be a Hashtable whose animalMasterId, step and shareIncentiveGem entries are
		/// boxed ints.
		/// </summary>
		public void Init(object obj) {
			Hashtable hash = (Hashtable)obj;
			int animalMasterId = (int)hash["animalMasterId"];
			int step = (int)hash["step"];
			int shareIncentiveGem = (int)hash["shareIncentiveGem"];

			string animalName = string.Empty;
			// A missing animal record leaves the name empty instead of failing.
			MasterAnimalModel animals = MasterAnimalModel.Get(animalMasterId);
			if (animals != null) {
				animalName = animals.Name;
			}

			string animalStep = MasterTextModel.GetMessage(string.Format("Animal_Step_{0}", step));

			PresentationWindowMessageShareModel model = PresentationWindowMessageShareModel.Get();
			model.Attention = MasterTextModel.GetMessage("WindowMessageShare_Attention");
			// Fills the #{Animal}, #{Step} and #{Gem} placeholders in the share text.
			model.Content = MasterTextModel.GetMessage("WindowMessageShare_Content")
				.Replace("#{Animal}", animalName)
				.Replace("#{Step}", animalStep)
				.Replace("#{Gem}", shareIncentiveGem.ToString());
			model.AnimalThumbnail = new UIAnimalData(animalMasterId, step, false, true);
			model.Save();
		}
	}

	
	public class PresentationWindowMessageUserLevelupunlockModule : Module {
		public PresentationWindowMessageUserLevelupunlockModule() {}

		public void Init(object obj) {
			EdenUserModel eden = EdenUserModel.Get(true);

			PresentationWindowMessageUserLevelupunlockModel model = PresentationWindowMessageUserLevelupunlockModel.Get(true);
			// Keeps an arrow state set earlier through SetArrow and falls back to HIDDEN only when
			// none is set.
			bool arrow1 = string.IsNullOrEmpty(model.TutorialArrow1);
			model.TutorialArrow1 = arrow1 ? "HIDDEN" : model.TutorialArrow1;
			model.UnlockMessage = levelupMessage(eden.Level);
			model.Save(true);
		}

		public void SetArrow(bool show) {
			PresentationWindowMessageUserLevelupunlockModel model = PresentationWindowMessageUserLevelupunlockModel.Get();
			model.TutorialArrow1 = show ? "BOUND" : "HIDDEN";
			model.Save();
		}

		/// <summary>
		/// Picks the unlock message by level band: up to 30 uses the base text, 31 to 50, 51 to 70
		/// and 71 to 90 each have their own key; for example level 45 gives the 31_50 text.
		/// </summary>
		private string levelupMessage(int level) {
			string unlockMessageKey = string.Empty;
			if (level > 70 && level <= 90) {
				unlockMessageKey = MasterTextModel.GetMessage("WindowMessageUserLevelupunlock_UnlockMessage_71_90");
			} else if (level > 50) {
				unlockMessageKey = MasterTextModel.GetMessage("WindowMessageUserLevelupunlock_UnlockMessage_51_70");
			} else if (level > 30) {
				unlockMessageKey = MasterTextModel.GetMessage("WindowMessageUserLevelupunlock_UnlockMessage_31_50");
			} else {
				unlockMessageKey = MasterTextModel.GetMessage("WindowMessageUserLevelupunlock_UnlockMessage");
			}
			
			return unlockMessageKey;
		}
	}
}
