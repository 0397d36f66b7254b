/*
 * Builds a request that removes planted instances and then checks the user's points. The caller's
 * onReceive runs first. Then after_point in the reply is compared with Expected, and on a mismatch
 * it is logged and written into the local user status. Any two plant remove requests merge, with
 * their instance id lists joined.
 */
using UnityEngine;
using System.Collections.Generic;

using Jalsato.Ville;

using LitJson = Jalsato.Ville.LitJson;

namespace Jalsato.Service.Eden
{
	public class PlantRemoveRequest : Request, IGatherable, IPointConfirm
	{
		const string ISLAND_MASTER_ID_FIELD = "island_master_id";
		const string INSTANCE_IDS_FIELD = "instance_ids";
		
		// IPointConfirm
		public int Expected { get; set; }
		
		public PlantRemoveRequest (int islandMasterId, long instanceId, System.Action<Response> onReceive) : base("api_plant_remove")
		{
			parameter = new Dictionary<string, object> ();
			parameter.Add (ISLAND_MASTER_ID_FIELD, islandMasterId.ToString ());
			// Ids are kept in a list so Gather can append the ids of other requests.
			parameter.Add (INSTANCE_IDS_FIELD, new List<long>(){ instanceId });
			
			this.onReceive = (Response res) => {
				if (onReceive != null) {
					onReceive (res);
				}
				
				// after_point is read straight from the reply data, and the reply code is not
				// checked first.
				int point = System.Convert.ToInt32 (res.Data["after_point"].ToString ());
				if (Expected != point) {
					ErrorEngine.LogError("unexpected point. expected={0}, actual={1}", Expected, point);
					var store = UserStatusModel.Get(true);
					store.Point = point;
					store.Save(true);
				}
			};
		}
		
		public bool IsGatherable (Request request)
		{
			// Any PlantRemoveRequest, including a subclass, is accepted whatever its island; only
			// this request's island id is sent.
			if (!(request is PlantRemoveRequest)) {
				return false;
			}
			return true;
		}
		
		public void Gather (Request request)
		{
			if (!(request is PlantRemoveRequest)) {
				throw new EdenException ("wrong type");
			}
			var target = (PlantRemoveRequest)request;
			((List<long>)parameter [INSTANCE_IDS_FIELD]).AddRange ((List<long>)target.parameter [INSTANCE_IDS_FIELD]);
			// The merged request's Expected replaces this one, so the latest value is the one
			// compared.
			Expected = target.Expected;
		}
	}
}
