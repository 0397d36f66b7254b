/*
 * Schedules local push notifications for when growing plants will blossom, one per plant master
 * id, and cancels them again. SetPlantNotification collects TILE_PLANT plants from either the
 * neighbor-garden temp table or the user's own table. It keeps the largest progress per master id
 * and schedules a notification after the remaining growth seconds. The master id doubles as the
 * notification id, which ClearPlantNotification relies on when cancelling.
 */
namespace Jalsato.Ville
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using Jalsato.Service.Eden;
	using UnityEngine;
	
	public class LocalNotificationModule
	{
		///--> header
		public LocalNotificationModule ()
		{
		}
		

		///--> methods
		public void SetPlantNotification ()
		{
			// A stored value of 0, which is also GetInt's result when the key is absent, turns
			// plant notifications off.
			if (PlayerPrefs.GetInt ("ConfigLocalNotification") == 0) {
				return;
			}
			
			if (!UserPlantModel.TableExists) {
				return;
			}
			
			var plantModule = new PlantConfirmModule ();
			// <植物ID、集中する時間（秒）>
			var masterIdAndBlossomTimeDict = new Dictionary <int, int> ();
			
			// 栽培中の植物を取得
			// 近所へ行ってる間と自宅との判定用
			IEnumerable plantModelList;
			if (Game.Current.IsNeighborGarden) {
				plantModelList = 
					from m in UserPlantTempModel.Find ()
				where m.Step == (int)EdenConstants.StepType.TILE_PLANT
				select m;
			} else {
				plantModelList = 
					from m in UserPlantModel.Find ()
				where m.Step == (int)EdenConstants.StepType.TILE_PLANT
				select m;
			}
			
			foreach (UserPlantModel model in plantModelList) {

				// 咲くまでの時間
				var remainTime = plantModule.GetProgressTime (model.Id);
				int blossomTime = (int)remainTime.TotalSeconds;
				
				int tempTime;
				// Keeps the most advanced plant per master id. For example, progress of 100 s and
				// 400 s keeps 400, so the notification fires when the earliest of those plants
				// blossoms.
				if (masterIdAndBlossomTimeDict.TryGetValue (model.PlantMasterId, out tempTime)) {
					if (tempTime < blossomTime) {
						masterIdAndBlossomTimeDict [model.PlantMasterId] = blossomTime;
					}
				} else {
					masterIdAndBlossomTimeDict.Add (model.PlantMasterId, blossomTime);
				}
			}
			
			// idに対応した通知を設定
			foreach (int tmpId in masterIdAndBlossomTimeDict.Keys) {
				int id = tmpId;
				var plantMaster = MasterPlantModel.Get (id);
				var restTime = plantMaster.GrowthTime - masterIdAndBlossomTimeDict [id];
				
				// Plants that are already grown get no notification.
				if (restTime <= 0) {
					continue;
				}
				
				string title;
				string barTitle;
				string message;
				
				// Plants referenced by any gimmick row use the gimmick text set.
				if ((from lm in MasterPlantGimmickModel.Find ()
				     where lm.PlantMasterId == id
				     select lm).Count () > 0) {
					title = MasterTextModel.GetMessage ("LocalNotification_GimmikPlantBlossom_Title");
					barTitle = MasterTextModel.GetMessage ("LocalNotification_GimmikPlantBlossom_BarTitle");
					message = MasterTextModel.GetMessage ("LocalNotification_GimmikPlantBlossom_Message");
				} else {
					title = MasterTextModel.GetMessage ("LocalNotification_PlantBlossom_Title");
					barTitle = MasterTextModel.GetMessage ("LocalNotification_PlantBlossom_BarTitle");
					message = MasterTextModel.GetMessage ("LocalNotification_PlantBlossom_Message");
				}
				
							
				// Only the title and bar title get the plant name; the message is used as it is.
				title = title.Replace ("#{Name}", plantMaster.Name);
				barTitle = barTitle.Replace ("#{Name}", plantMaster.Name);
				
				SetNotification (id, title, barTitle, message, restTime);
			}
		}
		
		
		public void ClearPlantNotification ()
		{
			// 栽培中の植物を取得
			// 前回通知があったIdから、通知を撤回
			
			var plantModelList = from m in UserPlantModel.Find ()
				where m.Step == (int)EdenConstants.StepType.TILE_PLANT
				select m;
			foreach (var model in plantModelList) {
				CancelNotification (model.PlantMasterId);
			}
			// After cancelling per master id, all remaining local notifications are cancelled as
			// well.
			LocalPush.CancelAllLocalNotifications ();
		}
		
		
		private bool CancelNotification (int id)
		{
			LocalPush.CancelLocalNotification (id);
			return true;
		}
		
		
		private bool SetNotification (int id, string title, string barTitle, string message, int timer)
		{
			LocalPush.ScheduleLocalNotification (title, barTitle, message, timer, id);
			return true;
		}
	}
}
