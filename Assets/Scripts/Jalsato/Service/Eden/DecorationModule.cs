/*
 * Keeps local decoration records in step with the server. UpdateModel copies one decoration's JSON
 * into its UserDecorationModel. Stored asks the server to move a placed decoration back into
 * storage. On success it sets the held count from the reply, shows a removal effect, deletes the
 * placed record, clears the active map element and calls onSuccess; otherwise only onFailure gets
 * the error code.
 */
using Jalsato.Ville;
using Jalsato.Ville.LitJson;
using System;

namespace Jalsato.Service.Eden
{
	public class DecorationModule
	{
		public DecorationModule ()
		{
		}

		public void UpdateModel (JsonData objectData, bool isNotify = true)
		{
			// Each value goes through ToString and Convert, so a non-numeric entry throws before
			// any field is saved. Note the two similar names: masterID holds island_master_id and
			// masterId holds decoration_master_id.
			long id = Convert.ToInt64 (objectData["id"].ToString ());
			int masterID = Convert.ToInt32 (objectData["island_master_id"].ToString ());
			int x = Convert.ToInt32 (objectData["x"].ToString ());
			int y = Convert.ToInt32 (objectData["y"].ToString ());
			int masterId = Convert.ToInt32 (objectData["decoration_master_id"].ToString ());
			int direction = Convert.ToInt32 (objectData["direction"].ToString ());

			// Id is assigned along with every other field before Save, and isNotify is passed
			// straight through to Save.
			var deco = UserDecorationModel.Get (id, true);
			deco.Id = id;
			deco.DecorationMasterId = masterId;
			deco.IslandMasterId = masterID;
			deco.X = x;
			deco.Y = y;
			deco.Direction = direction;
			deco.Save (isNotify);
		}
		
		public void Stored(long instanceId, Action onSuccess, Action<int> onFailure)
		{
			// The island id is read from the local record before the call because that record is
			// removed once the reply succeeds.
			UserDecorationModel stored =UserDecorationModel.Get(instanceId, true);
			// Code 30401 is passed in the errors list of this call; the reply handler below
			// reports any non-OK status through onFailure.
			new CommunicationModule().DecorationStored(stored.IslandMasterId, instanceId, (Response res) => {
				if(res.IsStatusOK==true) {
					SoundEngine.GetInstance().PlaySE("Code.StoringItem");

					// success
					JsonData data=res.Data;
					JsonData execution = data["execution"];
					// after_remains is the server's held count after storing; it overwrites the
					// item box rather than being added to it.
					int afterRemains = Convert.ToInt32(execution["after_remains"].ToString());
					
					// 手持ちの飾り
					UserDecorationModel deco = UserDecorationModel.Get(instanceId, true);
					int masterId = deco.DecorationMasterId;
					DecorationItemBoxModel itembox = DecorationItemBoxModel.Get(masterId, true);
					itembox.DecorationMasterId = masterId;
					itembox.Remains = afterRemains;
					itembox.Save(true);
					
					// マップの飾り
					PresentationDecorationModel pd = PresentationDecorationModel.Get(instanceId, true);
					// The removal effect uses the presentation model's position, read here before
					// the decoration record is removed.
					new PresentationMapEffectModule().SetData(PresentationMapEffectModule.EffectType.effect_decoration_remove, pd.PositionX, pd.PositionY, pd.PositionZ, 0f, null, null);

					deco.Remove (true);

					// The active map element is cleared after the record is gone, and only then
					// does onSuccess run.
					new ActiveMapElementModule ().Clear ();
					onSuccess ();
				}
				else {
					onFailure(res.ErrorCode);
				}
			}, errors: new System.Collections.Generic.List<int>() { 30401 });
		}
	}
}
