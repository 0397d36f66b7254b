/*
 * Spends gems to raise the active island's plant limit, matching the breeding version field for
 * field. On an OK response the gem balance goes to UserStatusModel, the new plant limit to the
 * island active at response time, and the next limit with its normal and discounted costs to
 * UserBalanceModel, each saved with false.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Jalsato.Ville.LitJson;
using Jalsato.Unity;


namespace Jalsato.Service.Eden
{
	/**
	 * 宝石で植物のアイコンリミットを開放するモジュール.
	 */
	public class GemExpandPlantmaxModule
	{
		/// <summary>
		/// Callbacks may be null; a non-OK response leaves every model untouched and only invokes
		/// onFailure.
		/// </summary>
		public void Request(int routeCode, bool isDiscount, System.Action onSuccess = null, System.Action onFailure = null) {
			CommunicationModule m = new CommunicationModule();

			m.GemExpandPlantmax(routeCode, isDiscount, new System.Action<Response>(
				(Response res) => {
					if (res.IsStatusOK) {
						JsonData d = res.Data;
						JsonData gem = d["gem"];
						int after_point = Convert.ToInt32(gem["after_point"].ToString());
						UserStatusModel userStatus = UserStatusModel.Get(true);
						userStatus.Gem = after_point;
						userStatus.Save(false);

						JsonData execution = d["execution"];
						int after_plant_max = Convert.ToInt32(execution["after_plant_max"].ToString());
						UserIslandModel userIsland = UserIslandModel.Get(EdenUserModel.Get(true).ActiveIslandId, true);
						userIsland.PlantMax = after_plant_max;
						userIsland.Save(false);

						JsonData balance = d["balance"];
						UserBalanceModel userBalance = UserBalanceModel.Get(true);
						userBalance.NextPlantMax = Convert.ToInt32(balance["next_plant_max"].ToString());
						userBalance.GemToExpandPlantMax = Convert.ToInt32(balance["gem_to_expand_plant_max"].ToString());
						// Convert.ToBoolean accepts only the text true or false, in any letter
						// case, and throws FormatException on anything else.
						userBalance.IsDiscountPlantMax = Convert.ToBoolean(balance["is_discount_plant_max"].ToString());
						userBalance.DiscountGemToExpandPlantMax = Convert.ToInt32(balance["discount_gem_to_expand_plant_max"].ToString());
						userBalance.Save(false);

						if(onSuccess != null) {
							onSuccess();
						}
					} else {
						if(onFailure != null) {
							onFailure();
						}
					}
				}),
				new List<int>(){ 30202 });

		}
	}
}
