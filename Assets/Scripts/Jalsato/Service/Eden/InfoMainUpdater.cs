/*
 * Refreshes PresentationInfoMainModel, the data behind the main info display, when the user,
 * status, animal or island models change. Each branch reloads its source, writes clamped display
 * values and saves the presentation model.
 */
namespace Jalsato.Service.Eden
{
	using UnityEngine;
	
	using Jalsato.Ville;
	
	using static MapElement;

	/// <summary>
	/// データベース更新を行うクラス
	/// </summary>
	public class InfoMainUpdater : Jalsato.Ville.DatabaseUpdater
	{
		/// <summary>
		/// 通知受信
		/// </summary>
		/// <param name="pObj">通知元から送られてくるデータ</param>
		public override void Notify(object pObj)
		{
			Jalsato.Ville.ModelNotifier mn = (Jalsato.Ville.ModelNotifier)pObj;
			if (mn.ModelType == typeof(EdenUserModel)) {
				EdenUserModel userModel = EdenUserModel.Get(true);
				
				// プレゼンテーションモデルを更新
				PresentationInfoMainModel pModel = PresentationInfoMainModel.Get(true);
				// The displayed level is capped at 999. The gauge reads "MAX" once Level reaches
				// LevelMax, and "NORMAL" below that.
				pModel.Level = System.Math.Min(userModel.Level, 999);
				if (userModel.Level < userModel.LevelMax) {
					pModel.LevelGauge = "NORMAL";
				} else {
					pModel.LevelGauge = "MAX";
				}
				pModel.Save(true);
			} else if (mn.ModelType == typeof(UserStatusModel)) {
				UserStatusModel statusModel = UserStatusModel.Get(true);
				
				// プレゼンテーションモデルを更新
				PresentationInfoMainModel pModel = PresentationInfoMainModel.Get(true);
				// Lp is created on first use, so later status changes only move its To target.
				// Points and gems are both capped at 99999999, so 123456789 shows as 99999999.
				if(pModel.Lp == null)
				{
					pModel.Lp = new CountUpData(0);
				}
				pModel.Lp.To = System.Math.Min(statusModel.Point, 99999999);
				pModel.Magicberry = System.Math.Min(statusModel.Gem, 99999999);
				pModel.Save(true);
			} else if (mn.ModelType == typeof(UserAnimalModel)) {
				PresentationInfoMainModel pModel = PresentationInfoMainModel.Get(true);
				pModel.NumAnimal = new AnimalConfirmModule().Count;
				pModel.Save(true);
			} else if (mn.ModelType == typeof(UserIslandModel)) {
				int max = new IslandModule().GetActiveAnimalMax();
				PresentationInfoMainModel pModel = PresentationInfoMainModel.Get(true);
				// The active-animal maximum is wrapped as a two-digit DigitNum, left aligned with
				// blank padding.
				pModel.MaxAnimal = new DigitNum(max, 2, DigitNum.BlankDigitType.Blank, DigitNum.AlignType.LEFT);
				pModel.Save(true);
			}
		}
	}
}
