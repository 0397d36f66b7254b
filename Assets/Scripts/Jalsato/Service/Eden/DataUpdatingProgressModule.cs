/*
 * Keeps a 0–100 loading percentage in a saved DataUpdatingProgressModel. Init resets it to 0.
 * After that, start-up asset installation and the named Progress milestones each raise the value,
 * and both ignore any report lower than the stored one.
 */
using UnityEngine;

using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
	public class DataUpdatingProgressModule
	{
		public enum Progress
		{
			/// <summary>
			/// Each member's value is the percentage stored when that step is reached, so
			/// milestones must keep rising in the order the loading steps happen.
			/// </summary>
			Started = 0,
			FinishedSecondaryAssetDownload = 40,
			FinishedJalsatoLogin = 45,
			FinishedApiServerLoad = 55,
			FinishedAppLogin = 60,
			FinishedApiConfigLoad = 65,
			FinishedApiMasterVersionLoad = 70,
			StartedAssetDownload = 80,
			FinishedAssetDownload = 100,
		}

		public DataUpdatingProgressModule ()
		{
		}

		public void Init()
		{
			var model = DataUpdatingProgressModel.Get (true);
			model.Total = 100;
			model.Progress = 0;
			model.Save (true);
		}

		public void InstallingStartUpAssets(float progress)
		{
			// Start-up asset installation fills the 0–40 band. For example, progress 0.5 gives 20,
			// and the int cast truncates, so 0.99 gives 39 rather than 40.
			int percentage = (int)(progress * 40);
			var model = DataUpdatingProgressModel.Get(true);
			// A value lower than the stored one is dropped so the bar never moves back; an equal
			// value is saved again.
			if (model.Progress > percentage)
				return;
			model.Total = 100;
			model.Progress = percentage;
			model.Save (true);
		}

		public void UpdateProgress(Progress progress)
		{
			var model = DataUpdatingProgressModel.Get(true);
			if (model.Progress > (int)progress)
				return;
			model.Total = 100;
			model.Progress = (int)progress;
			model.Save (true);
		}
	}
}
