/*
 * Spends gems to raise the storage limit and copies the server's results into local models. Unlike
 * the plant and breeding limits, the stored limit is written to EdenUserModel rather than to a
 * UserIslandModel, so it does not depend on which island is active. The gem balance and next-step
 * costs are written the same way as in the other expansion modules.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Jalsato.Ville.LitJson;
using Jalsato.Unity;


namespace Jalsato.Service.Eden
{
    /**
     * 宝石でストレージのアイコンリミットを開放するモジュール.
     */
    public class GemExpandStoredmaxModule
    {
        /// <summary>
        /// onSuccess runs only after all three stores are saved, so a handler can read the new
        /// limit and costs; onFailure runs with no model changed.
        /// </summary>
        public void Request(int routeCode, bool isDiscount, System.Action onSuccess = null, System.Action onFailure = null)
        {
            CommunicationModule m = new CommunicationModule();

            m.GemExpandStoredmax(routeCode, isDiscount, new System.Action<Response>(
				(Response res) => {
					if (res.IsStatusOK)
					{
						JsonData d = res.Data;
						JsonData gem = d["gem"];
						int after_point = Convert.ToInt32(gem["after_point"].ToString());
						UserStatusModel userStatus = UserStatusModel.Get(true);
						userStatus.Gem = after_point;
						userStatus.Save(false);

						JsonData execution = d["execution"];
						int after_stored_max = Convert.ToInt32(execution["after_stored_max"].ToString());
                        EdenUserModel user = EdenUserModel.Get(true);
                        user.StoredMax = after_stored_max;
                        user.Save(false);

						JsonData balance = d["balance"];
						UserBalanceModel userBalance = UserBalanceModel.Get(true);
						userBalance.NextStoredMax = Convert.ToInt32(balance["next_stored_max"].ToString());
						userBalance.GemToExpandStoredMax = Convert.ToInt32(balance["gem_to_expand_stored_max"].ToString());
						userBalance.IsDiscountStoredMax = Convert.ToBoolean(balance["is_discount_stored_max"].ToString());
						userBalance.DiscountGemToExpandStoredMax = Convert.ToInt32(balance["discount_gem_to_expand_stored_max"].ToString());
						userBalance.Save(false);

						if (onSuccess != null) {
							onSuccess();
						}
					}
					else
					{
						if (onFailure != null) {
							onFailure();
						}
					}
				}),
				new List<int>(){ 30202 });
        }
    }
}
