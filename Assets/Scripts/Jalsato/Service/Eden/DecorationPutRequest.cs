/*
 * Builds the request that places one decoration and applies its effect locally before the server
 * replies. Type 1 buys it from the shop and type 2 takes it from the held item box. The
 * constructor deducts the price or one item, stores the result in Expected and writes a local
 * decoration under a temporary negative id. onReceive replaces those temporary records with the
 * server's, rebinds the active map element to the real id and corrects points or item counts.
 * Requests with matching settings merge through IsGatherable and Gather, so one call can carry
 * several positions.
 */
using UnityEngine;
using System.Collections.Generic;

using Jalsato.Ville;

using LitJson = Jalsato.Ville.LitJson;

namespace Jalsato.Service.Eden
{
	public class DecorationPutRequest : Request, IGatherable, IItemConfirm, IPointConfirm
	{
		/// <summary>
		/// These parameter keys are sent to the server; the island and direction keys also name
		/// fields in the local decoration JSON.
		/// </summary>
		const string ISLAND_MASTER_ID_FIELD = "island_master_id";
		const string MASTER_ID_FIELD = "master_id";
		const string TYPE_FIELD = "type";
		const string X_LIST_FIELD = "x_list";
		const string Y_LIST_FIELD = "y_list";
		const string DIRECTION_FIELD = "direction";
		
		// IPointConfirm
		public int Expected { get; set; }
		
		// IItemConfirm
		public int MasterId { get; protected set; }
		
		/// <summary>
		/// tempId is the temporary id of the decoration this request wrote locally. tempIdList is
		/// null until a merge, and then holds every temporary id covered by this request.
		/// </summary>
		int tempId;
		List<int> tempIdList;
		public DecorationPutRequest(int islandMasterId, int shopMasterOrDecorationMasterId, int type, int x, int y, int direction, System.Action<int> onFailure) : base("api_decoration_put")
		{
			parameter = new Dictionary<string, object> ();
			parameter.Add (ISLAND_MASTER_ID_FIELD, islandMasterId.ToString ());
			parameter.Add (MASTER_ID_FIELD, shopMasterOrDecorationMasterId.ToString ());
			parameter.Add (TYPE_FIELD, type.ToString ());
			// Coordinates go in as one-item lists so Gather can append the positions of merged
			// requests.
			parameter.Add (X_LIST_FIELD, new List<string> (){ x.ToString () });
			parameter.Add (Y_LIST_FIELD, new List<string> (){ y.ToString () });
			parameter.Add (DIRECTION_FIELD, direction.ToString ());
			
			MasterShopModel masterShop = null;
			// For type 1 the second argument is a shop entry and the decoration id comes from it;
			// for any other type it is already a decoration master id.
			if (type == 1) {
				masterShop = MasterShopModel.Get (shopMasterOrDecorationMasterId);
				MasterId = masterShop.MasterId;
			}
			else {
				MasterId = shopMasterOrDecorationMasterId;
			}
			
			var masterDeco = MasterDecorationModel.Get (MasterId);
			if (masterDeco == null) {
				throw new EdenException ("failed to get master decoration. id={0}", MasterId);
			}
			
			switch (type) {
			    case 1:
				    //購入
				    int price = masterShop.PurchasePrice;
				    // The discount price applies only when IsDiscount is exactly 1. For example, a
				    // 500 price discounted to 300 takes Point from 1000 to 700, and Expected
				    // becomes 700.
				    if (masterShop.IsDiscount == 1)
					    price = masterShop.DiscountPrice;
				    var userStatus = UserStatusModel.Get (true);
				    userStatus.Point -= price;
				    userStatus.Save (true);
				    Expected = userStatus.Point;
				    break;
			    case 2:
				    // 設置
				    var itembox = DecorationItemBoxModel.Get (MasterId, true);
				    // One held item is spent straight away, for example 3 becomes 2, and Expected
				    // keeps the count the server should report.
				    itembox.Remains--;
				    itembox.Save (true);
				    Expected = itembox.Remains;
				    break;
			    default: 
				    // For an unknown type nothing is deducted and Expected keeps its previous
				    // value.
				    ErrorEngine.LogError("unexpected type. type={0}", type);
				    break; 
			}
			
			// クライアント側で情報を更新
			tempId = getTempDecoId();
			LitJson.JsonData deco = new LitJson.JsonData();
			deco["id"] = tempId;
			deco["user_id"] = EdenUserModel.Get (true).UserId;
			deco[ISLAND_MASTER_ID_FIELD] = islandMasterId;
			deco["x"] = x;
			deco["y"] = y;
			deco["decoration_master_id"] = MasterId;
			deco[DIRECTION_FIELD] = direction;
			// A presentation decoration with id -1 is removed, if one exists, before the new local
			// record is saved.
			PresentationDecorationModel world = PresentationDecorationModel.Get(-1, false);
			if (world != null)
				world.Remove(true);
			var decorationModule = new DecorationModule ();
			decorationModule.UpdateModel (deco, true);
			
			errors = new List<int>() { 10001, 10005 };
			
			onReceive = (Response res) => {
				// Any code other than 200 throws, with the locally built decoration JSON in the
				// message.
				if (res.ErrorCode != 200) {
					throw new EdenException (res.ErrorCode, "error in response. request={0}", deco.ToJson ());
				}

			    PresentationActiveMapElementModel activeModel = null;
			    if (PresentationActiveMapElementModel.TableExists) {
				    activeModel = PresentationActiveMapElementModel.Get (true);
				    // An active element is rebound only when it is a decoration whose InstanceId
				    // is not positive, that is, one not yet tied to a server id.
				    if (activeModel.Type != (int)MasterObjectTypeModel.ObjectType.DECORATION || activeModel.InstanceId > 0)
					    activeModel = null;
			    }

				// 正しい情報で更新
				if (tempIdList != null) {
					// Every temporary record from this request and from any merged ones is deleted
					// before the server's list is saved, so only server ids remain.
					foreach (int tempDecoId in tempIdList) {
						UserDecorationModel.Get (tempDecoId, true).Remove (true);
					}
				}
				else {
					UserDecorationModel.Get (tempId, true).Remove (true);
				}
				var data = res.Data["user_decoration"];
				for (int i = 0; i < data.Count; i++) {
					var json = data[i];
					decorationModule.UpdateModel (json, true);

                    // An element with InstanceId -1 is left alone. Otherwise it takes the real id
                    // of the returned decoration at its own grid cell.
                    if (activeModel != null && activeModel.InstanceId != -1) {
                        var gridX = System.Convert.ToInt32(json["x"].ToString());
                        var gridY = System.Convert.ToInt32(json["y"].ToString());
                        if (activeModel.GridX == gridX && activeModel.GridY == gridY) {
                            activeModel.InstanceId = System.Convert.ToInt64(json["id"].ToString());
                            activeModel.Save(false);
                        }
                    }
				}
				
				// The quest entry of the reply is applied to the user's quests.
				new UserCommonModule ().UpdateQuest (res.Data["quest"]);

				switch (type) {
				case 1:
					int lp = System.Convert.ToInt32 (res.Data["execution"]["after_point"].ToString ());
					// After merges, Expected is the latest merged request's value, which already
					// includes the earlier deductions. A mismatch is logged, and the server's
					// point total replaces the local one.
					if (lp != this.Expected) {
						ErrorEngine.LogError("unexpected lp after putting items. expected={0}, actual={1}", this.Expected, lp);
						var store = UserStatusModel.Get (true);
						store.Point = lp;
						store.Save (true);
					}
					break;
				case 2:
					int num = System.Convert.ToInt32 (res.Data["execution"]["after_remains"].ToString ());
					if (num != this.Expected) {
						ErrorEngine.LogError("unexpected # of items after putting items. expected={0}, actual={1}", this.Expected, num);
						var itemBox = DecorationItemBoxModel.Get (MasterId, true);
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
		
		/// <summary>
		/// Only requests of exactly this class merge, and only when island, master id, type and
		/// direction strings are equal; positions may differ.
		/// </summary>
		public bool IsGatherable (Request request)
		{
			if (request.GetType () != typeof(DecorationPutRequest)) {
				return false;
			}
			var target = (DecorationPutRequest)request;
			return (parameter[ISLAND_MASTER_ID_FIELD].Equals(target.parameter[ISLAND_MASTER_ID_FIELD]) &&
			parameter[MASTER_ID_FIELD].Equals(target.parameter[MASTER_ID_FIELD]) &&
			parameter[TYPE_FIELD].Equals(target.parameter[TYPE_FIELD]) && 
			parameter[DIRECTION_FIELD].Equals(target.parameter[DIRECTION_FIELD]));
		}
		
		public void Gather (Request request)
		{
			if (request.GetType () != typeof(DecorationPutRequest)) {
				throw new EdenException ("wrong type");
			}
			var target = (DecorationPutRequest)request;
			((List<string>)parameter [X_LIST_FIELD]).AddRange ((List<string>)target.parameter [X_LIST_FIELD]);
			((List<string>)parameter [Y_LIST_FIELD]).AddRange ((List<string>)target.parameter [Y_LIST_FIELD]);
			// On the first merge, this request's own temporary id is put in the list first so that
			// its record is also removed later.
			if (tempIdList == null) {
				tempIdList = new List<int> ();
				tempIdList.Add (tempId);
			}
			tempIdList.Add (target.tempId);
			// The latest request's Expected is taken because it reflects all deductions made up to
			// that point.
			Expected = target.Expected;
		}
		
		int getTempDecoId ()
		{
			const int min = -100000;
			const int max = -99000;
			// The scan runs from -100000 up to -99001, which gives 1000 candidate ids, and returns
			// the first one with no local record.
			for (int tempDecoId = min; tempDecoId < max; tempDecoId++) {
				var temp = UserDecorationModel.Get (tempDecoId, false);
				if (temp == null) {
					return tempDecoId;
				}
			}
			ErrorEngine.LogError ("no instance id available");
			return -1;
		}
	}
}
