/*
 * Sells one placed decoration. Sell sends the island and instance id to the server. The reply
 * handler sets the user's points to the server's after value and plays a sell effect at the
 * decoration's map position that shows the points gained. It then deletes the local decoration and
 * clears the active map element. No status check is made before the reply data is read.
 */
using System;

using Jalsato.Ville;
using Jalsato.Ville.LitJson;

namespace Jalsato.Service.Eden
{
	public class DecorationSellModule
	{
		public DecorationSellModule ()
		{
		}

		public void Sell (long instanceId)
		{
			// The island id is taken from the local record before the call because the handler
			// later removes that record.
			UserDecorationModel sold = UserDecorationModel.Get (instanceId, true);
			new CommunicationModule().DecorationSell(sold.IslandMasterId, new long[]{instanceId}, (Response res)=>{
				JsonData data=res.Data;

                JsonData localPoint = data["local_point"];
                int beforePoint = Convert.ToInt32(localPoint ["before_point"].ToString());
                int afterPoint = Convert.ToInt32(localPoint ["after_point"].ToString());
                // diffPoint is the size of the change, for example before 1200 and after 1450
                // gives 250.
                int diffPoint = Math.Abs(afterPoint - beforePoint);

                UserStatusModel userStatusModel = UserStatusModel.Get(true);
                // The stored points are set to the server's value, not adjusted by diffPoint.
                userStatusModel.Point = afterPoint;
                userStatusModel.Save(true);

                PresentationDecorationModel pd = PresentationDecorationModel.Get(instanceId, true);
                PresentationMapEffectModule p = new PresentationMapEffectModule();
                Action<object> callback = (object obj) => {
                    LwfBase lwfBase = (LwfBase)obj;
                    LwfMovieUtility.SetMovieDelegate(lwfBase, "DigitNum_Lp", (LWF.Movie pMovie) => {
                        // The movie label is built from the digit count, for example 250 gives D3,
                        // and then the digits are drawn right-aligned with blanks for unused
                        // places.
                        pMovie.GotoLabel("D" + diffPoint.ToString().Length);                                
                        LwfMovieUtility.SetDigitNumObject(lwfBase, "DigitNum_Lp", diffPoint, DigitNum.BlankDigitType.Blank, 10, DigitNum.AlignType.RIGHT);
                    });                            
                };
                // The effect uses the decoration's X and Y but a depth of -MAP_GRID_Z_MAX instead
                // of the decoration's own Z.
                p.SetData(PresentationMapEffectModule.EffectType.effect_decoration_sell, 
                          pd.PositionX, 
                          pd.PositionY, 
                          -GridPosition.MAP_GRID_Z_MAX,
                          0f,
                          callback,
                          null
                );

                // The record is removed only after the effect has read its presentation position.
                UserDecorationModel deco=UserDecorationModel.Get(instanceId, true);
                deco.Remove(true);

				new ActiveMapElementModule ().Clear ();
			}, errors: null);
		}
	}
}
