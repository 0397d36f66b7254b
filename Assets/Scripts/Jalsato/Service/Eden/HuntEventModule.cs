/*
 * Stores the current hunt event master id from the server in the single UserHuntEventModel record.
 */
using System;

using Jalsato.WebAPI;
using Jalsato.Ville.LitJson;

namespace Jalsato.Service.Eden
{
	public class HuntEventModule
	{
		public HuntEventModule()
		{
		}

		
		/**
		 * @brief load hunt event data
		 * @param service_response["data"]["hunt_event"]["event_master_id"] is HuntEvent master id
		 */
		public void Load ( JsonData json )
		{			
			if ( json == null || json.Count == 0 ) {
				return;
			}
            
			int huntEventMasterId = 0;
			// A missing event_master_id stores 0; a null or empty object returns before the model
			// is touched.
			if ( json["event_master_id"] != null ) {
				huntEventMasterId = System.Convert.ToInt32(json["event_master_id"].ToString());
			}
		
			UserHuntEventModel model = UserHuntEventModel.Get(true);
			model.HuntEventMasterId = huntEventMasterId;
			model.Save(false);
		}
	}
}
