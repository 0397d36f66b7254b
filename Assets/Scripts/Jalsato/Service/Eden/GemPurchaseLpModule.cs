/*
 * Buys LP with gems. On an OK response, both balances are taken from the server's after_point
 * values and saved together on UserStatusModel, with true as the save flag where the gem-expansion
 * modules pass false.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Jalsato.Ville.LitJson;
using Jalsato.Unity;


namespace Jalsato.Service.Eden
{
	/**
	 * 宝石でLPを購入するモジュール.
	 */
	public class GemPurchaseLpModule
	{
		/// <summary>
		/// Both callbacks are required because they are invoked without a null check; onFailure
		/// receives the response's error code.
		/// </summary>
		public void Request(int masterId, int routeCode, System.Action onSuccess, System.Action<int> onFailure) {
			CommunicationModule m = new CommunicationModule();

			m.GemPurchaseLp(masterId, routeCode, new System.Action<Response>(
				(Response res) => {
					if (res.IsStatusOK) {
						JsonData d = res.Data;
						JsonData gem = d["gem"];
						int after_gem = Convert.ToInt32(gem["after_point"].ToString());
						JsonData lp = d["lp"];
						int after_lp = Convert.ToInt32(lp["after_point"].ToString());

						UserStatusModel userStatus = UserStatusModel.Get(true);
						userStatus.Gem = after_gem;
						userStatus.Point = after_lp;
						userStatus.Save(true);
						onSuccess();
					}else{
						onFailure(res.ErrorCode);
					}
				}),
				new List<int>(){
					30202
				});
		}
	}
}
