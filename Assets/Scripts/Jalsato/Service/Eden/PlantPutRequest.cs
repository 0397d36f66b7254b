/*
 * Builds the request that plants one plant and applies its effect locally before the server
 * replies. Type 1 buys it from the shop and type 2 takes it from the held item box. The
 * constructor deducts the price or one item, stores the result in Expected and writes a fresh
 * local plant under a temporary id. onReceive replaces the temporary records with the server's,
 * rebinds the active map element and corrects points or item counts. Requests for the same island,
 * plant and type merge through IsGatherable and Gather.
 */
using UnityEngine;
using System.Collections.Generic;

using Jalsato.Ville;

using LitJson = Jalsato.Ville.LitJson;

namespace Jalsato.Service.Eden
{
	public class PlantPutRequest : Request, IGatherable, IItemConfirm, IPointConfirm
	{
		const string ISLAND_MASTER_ID_FIELD = "island_master_id";
		const string MASTER_ID_FIELD = "master_id";
		const string TYPE_FIELD = "type";
		const string X_LIST_FIELD = "x_list";
		const string Y_LIST_FIELD = "y_list";

		// IPointConfirm
		public int Expected { get; set; }
		
		// IItemConfirm
		public int MasterId { get; protected set; }

		/// <summary>
		/// tempId is the temporary id of the plant this request wrote locally. tempIdList is null
		/// until a merge, and then lists every temporary id covered by this request.
		/// </summary>
		long tempId;
		List<long> tempIdList;
		public PlantPutRequest (int islandMasterId, int shopMasterOrPlantMasterId, int type, int x, int y, System.Action<int> onFailure) : base("api_plant_put")
		{
			parameter = new Dictionary<string, object> ();
			parameter.Add(ISLAND_MASTER_ID_FIELD, islandMasterId.ToString ());
			parameter.Add(MASTER_ID_FIELD, shopMasterOrPlantMasterId.ToString ());
			parameter.Add(TYPE_FIELD, type.ToString ());
			// Coordinates are one-item lists so merged requests can append their positions.
			parameter.Add(X_LIST_FIELD, new List<string>(){x.ToString ()} );
			parameter.Add(Y_LIST_FIELD, new List<string>(){y.ToString ()} );
			
			MasterShopModel masterShop = null;
			// For type 1 the second argument is a shop entry and the plant id comes from it; for
			// any other type it is already a plant master id.
			if (type == 1) {
				masterShop = MasterShopModel.Get (shopMasterOrPlantMasterId);
				MasterId = masterShop.MasterId;
			}
			else {
				MasterId = shopMasterOrPlantMasterId;
			}
			
			var masterPlant = MasterPlantModel.Get (MasterId);
			if (masterPlant == null) {
				throw new EdenException ("failed to get master plant. id={0}", MasterId);
			}
			
			switch (type) {
			    case 1:
				    // 購入
				    int price = masterShop.PurchasePrice;
				    // The discount price applies only when IsDiscount is exactly 1. For example,
				    // price 200 with no discount takes Point from 1000 to 800, and Expected
				    // becomes 800.
				    if (masterShop.IsDiscount == 1)
					    price = masterShop.DiscountPrice;
				    var userStatus = UserStatusModel.Get (true);
				    userStatus.Point -= price;
				    userStatus.Save (true);
				    Expected = userStatus.Point;
				    break;
			    case 2:
				    // 設置
				    var itembox = PlantItemBoxModel.Get (MasterId, true);
				    // One held item is spent straight away, and Expected keeps the count the
				    // server should report.
				    itembox.Remains--;
				    itembox.Save (true);
				    Expected = itembox.Remains;
				    break;
			    default: 
				    ErrorEngine.LogError("unexpected type. type={0}", type);
				    break; 
			}
			
			// 情報更新
			tempId = getTempPlantId ();
			// While the tutorial is busy the local plant gets id 1 instead of a negative id, and
			// onReceive later removes the record under that id.
			if (TutorialEngine.GetInstance().IsBusy)
				tempId = 1;
			var userData = EdenUserModel.Get (true);
			LitJson.JsonData plant = new LitJson.JsonData ();
			plant["id"] = tempId;
			plant["user_id"] = userData.UserId;
			plant["island_master_id"] = islandMasterId;
			plant["x"] = x;
			plant["y"] = y;
			plant["plant_master_id"] = MasterId;
			// The local plant takes its experience and point bonuses from the plant master record.
			plant["bonus_exp"] = masterPlant.AquireExp;
			plant["bonus_lp"] = masterPlant.AquireLp;
			// The planting time uses the invariant culture, so the text is yyyy/MM/dd HH:mm:ss
			// whatever the device locale.
			plant["ptime"] = new TimeModule().GetCurrentTime().ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
			// The new local plant starts at step 0 with no reduction.
			plant["reduction"] = 0;
			plant["step"] = 0;
			// A presentation plant with id -1 is removed, if one exists, before the local plant is
			// saved.
			PresentationPlantModel worldPlant = PresentationPlantModel.Get(-1, false);
			if (worldPlant != null)
				worldPlant.Remove(true);
			var plantModule = new PlantModule ();
			plantModule.UpdateModel (plant, true);
			
			errors = new List<int>() { 10001, 10005 };
			
			onReceive = (Response res) => {
				// Any code other than 200 throws, with the locally built plant JSON in the
				// message.
				if (res.ErrorCode != 200) {
					throw new EdenException (res.ErrorCode, "error in response. request={0}", plant.ToJson ());
				}

				PresentationActiveMapElementModel activeModel = null;
				if (PresentationActiveMapElementModel.TableExists) {
					activeModel = PresentationActiveMapElementModel.Get (true);
					// An active element is rebound only when it is a plant whose InstanceId is not
					// positive.
					if (activeModel.Type != (int)MasterObjectTypeModel.ObjectType.PLANT || activeModel.InstanceId > 0)
						activeModel = null;
				}

				// 正しい情報に更新
				if (tempIdList != null) {
					// All temporary plant records from this and any merged requests are deleted
					// before the server's plants are saved.
					foreach (long id in tempIdList) {
						UserPlantModel.Get(id, true).Remove(true);
					}
				}
				else {
					UserPlantModel.Get(tempId, true).Remove(true);
				}
				var data = res.Data["user_plant"];
				for (int i = 0; i < data.Count; i++) {
					var json = data[i];
					plantModule.UpdateModel (json, true);

                    // An element with InstanceId -1 is skipped. Otherwise it takes the real id of
                    // the returned plant at its grid cell.
                    if (activeModel != null && activeModel.InstanceId != -1) {
                        var gridX = System.Convert.ToInt32(json["x"].ToString());
                        var gridY = System.Convert.ToInt32(json["y"].ToString());
                        if (activeModel.GridX == gridX && activeModel.GridY == gridY) {
                            activeModel.InstanceId = System.Convert.ToInt64(json["id"].ToString());
                            activeModel.Save(false);
                        }
                    }
				}
				
				switch (type) {
				case 1:
					int lp = System.Convert.ToInt32 (res.Data["execution"]["after_point"].ToString ());
					// After merges, Expected is the latest request's value, which already includes
					// the earlier deductions. A mismatch is logged and the server's points replace
					// the local total.
					if (lp != this.Expected) {
						ErrorEngine.LogError("unexpected lp after putting plant. expected={0}, actural={1}", this.Expected, lp);
						var store = UserStatusModel.Get (true);
						store.Point = lp;
						store.Save (true);
					}
					break;
				case 2:
					int num = System.Convert.ToInt32 (res.Data["execution"]["after_remains"].ToString ());
					// A differing held count is logged, and the server's remaining count
					// overwrites the item box.
					if (num != this.Expected) {
						ErrorEngine.LogError("unexpected # of items after putting plant. expected={0}, actual={1}", this.Expected, num);
						var itemBox = PlantItemBoxModel.Get (MasterId, true);
						itemBox.Remains = num;
						itemBox.Save (true);
					}
					break;
				default: 
					ErrorEngine.LogError ("unexpected type. type={0}", type);
					break;
				}
			};
		}
		
		public bool IsGatherable (Request request)
		{
			if (request.GetType () != typeof(PlantPutRequest)) {
				return false;
			}
			var target = (PlantPutRequest)request;
			// Only exact PlantPutRequest instances with equal island, master id and type strings
			// merge.
			return (parameter [ISLAND_MASTER_ID_FIELD].Equals (target.parameter [ISLAND_MASTER_ID_FIELD]) &&
			parameter [MASTER_ID_FIELD].Equals (target.parameter [MASTER_ID_FIELD]) &&
			parameter [TYPE_FIELD].Equals (target.parameter [TYPE_FIELD]));
		}
		
		public void Gather (Request request)
		{
			if (request.GetType () != typeof(PlantPutRequest)) {
				throw new EdenException ("wrong type");
			}
			var target = (PlantPutRequest)request;
			((List<string>)parameter [X_LIST_FIELD]).AddRange ((List<string>)target.parameter [X_LIST_FIELD]);
			((List<string>)parameter [Y_LIST_FIELD]).AddRange ((List<string>)target.parameter [Y_LIST_FIELD]);
			// On the first merge, this request's own temporary id is added first so that its
			// record is also cleaned up.
			if (tempIdList == null) {
				tempIdList = new List<long> ();
				tempIdList.Add (tempId);
			}
			tempIdList.Add (target.tempId);
			Expected = target.Expected;
		}
		
		long getTempPlantId ()
		{
			const long min = -100000;
			const long max = -99000;
			// The scan runs from -100000 up to -99001 and returns the first id with no local
			// plant; if all are taken, it logs and returns -1.
			for (long tempPlantId = min; tempPlantId < max; tempPlantId++) {
				var temp = UserPlantModel.Get (tempPlantId, false);
				if (temp == null) {
					return tempPlantId;
				}
			}
			ErrorEngine.LogError ("no instance id available");
			return -1;
		}
	}
}
