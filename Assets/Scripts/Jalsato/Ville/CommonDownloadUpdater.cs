/*
 * Turns database notifications into a download progress gauge. DatabaseUpdater registers itself
 * with the presentation database on construction and unregisters through Detach or the finalizer;
 * CommonDownloadUpdater reacts to asset bundle and progress model changes by writing a combined
 * percentage into PresentationCommonDownloadModel.
 */
using System;
using Jalsato.Service.Eden;
using Jalsato.Ville;

namespace Jalsato.Ville
{
	//ダウンローダーのアップデート
	public class DatabaseUpdater : IObserver
	{
		public DatabaseUpdater()
		{
			AnimalDatabaseConnector database = AnimalDatabaseConnector.GetInstance(AnimalMain.PRESENTATION_DATABASE_ENGINE);
			database.AttachToDatabase(this);
		}
		~DatabaseUpdater()
		{
			Detach();
		}
		public void Detach()
		{
			AnimalDatabaseConnector database = AnimalDatabaseConnector.GetInstance(AnimalMain.PRESENTATION_DATABASE_ENGINE);
			database.DetachFromDatabase(this);
		}
		public virtual void Notify(object pObj)
		{
		}
		public virtual void Update(bool pIsNotify)
		{
		}
	}
	//共通ダウンロードのアップデート
	public class CommonDownloadUpdater : DatabaseUpdater
	{
		public CommonDownloadUpdater()
		{
		}
		public override void Notify(object pObj)
		{
			//通知先で更新処理を実施 モデルだけを直接参照したいが
			ModelNotifier gn = (ModelNotifier)pObj;
			
			// The explicit cast above throws if the notification is not a ModelNotifier; only the
			// two download-related model types are handled.
			if(gn.ModelType == typeof(AssetBundleModel) || gn.ModelType == typeof(DataUpdatingProgressModel) )
			{
				AssetBundleModel assetBundleModel = AssetBundleModel.Get(false);
				DataUpdatingProgressModel dataUpdatingProgressModel = DataUpdatingProgressModel.Get(false);
				if(dataUpdatingProgressModel == null) return;
				int gaugePercent = dataUpdatingProgressModel.Progress;
				// Progress stops at 80 and the last 20 points come from bundles: 5 of 10
				// downloaded gives 80 + (int)(0.5 * 20) = 90. A zero total skips this, avoiding a
				// division by zero.
				if(dataUpdatingProgressModel.Progress == 80 && assetBundleModel !=null && assetBundleModel.TotalCount > 0)
				{
					int ASSET_PERCENTAGE = 20;//assetbundle分のパーセンテージ割合
					gaugePercent += (int)((float)assetBundleModel.CurrentCount/(float)assetBundleModel.TotalCount*ASSET_PERCENTAGE);
				}
				
				PresentationCommonDownloadModel presentationCommonDownloadModel = PresentationCommonDownloadModel.Get(true);
				if(presentationCommonDownloadModel == null)
				{
					ErrorEngine.LogError("[CommonDownloadUpdater.Notify] PresentationCommonDownloadModel Not Created!!!");
					return;
				}
				
				presentationCommonDownloadModel.PercentGauge = gaugePercent;
				presentationCommonDownloadModel.Save(true);
			}
		}
	}
}
