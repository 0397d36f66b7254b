/*
 * Spends gems to raise the player's animal storage limit. On success, the new gem balance, the new
 * stored maximum and the price data for the next expansion are saved in that order before
 * onSuccess. On failure only onFailure runs, with no popup and no error code. isDiscount is passed
 * straight to the request.
 */
using System;
using System.Collections.Generic;

namespace Jalsato.Service.Eden
{
public class GemExpandAnimalStoredmaxModule {

    public GemExpandAnimalStoredmaxModule (){}

    public void Request(int routeCode, bool isDiscount, Action onSuccess = null, Action onFailure = null)
    {
        CommunicationModule communicationModule = new CommunicationModule();
        communicationModule.GemExpandAnimalStoredmax (routeCode, isDiscount, 
                (Response res) => {
                    if (res.IsStatusOK) {
                        Jalsato.Ville.LitJson.JsonData data = res.Data;
                        {
                            // A successful response is read as always carrying the gem, execution
                            // and balance sections, and each value is converted from its string
                            // form.
                            Jalsato.Ville.LitJson.JsonData json = data["gem"];
                            int afterPoint = Convert.ToInt32(json["after_point"].ToString());
                            UserStatusModel userStatusModel = UserStatusModel.Get(true);
                            userStatusModel.Gem = afterPoint;
                            userStatusModel.Save(false);
                        }

                        {
                            Jalsato.Ville.LitJson.JsonData json = data["execution"];
                            int afterAnimalStoredMax = Convert.ToInt32(json["after_animal_stored_max"].ToString());
                            EdenUserModel edenUserModel = EdenUserModel.Get(true);
                            edenUserModel.AnimalStoredMax = afterAnimalStoredMax;
                            edenUserModel.Save(false);
                        }

                        {
                            Jalsato.Ville.LitJson.JsonData json = data["balance"];
                            UserBalanceModel userBalanceModel = UserBalanceModel.Get(true);
                            // Stores both the full and the discounted gem cost of the next
                            // expansion, and whether the discount applies.
                            userBalanceModel.NextAnimalStoredMax = Convert.ToInt32(json["next_animal_stored_max"].ToString());
                            userBalanceModel.GemToExpandAnimalStoredMax = Convert.ToInt32(json["gem_to_expand_animal_stored_max"].ToString());
                            // Convert.ToBoolean accepts "true" or "false" in any letter case and
                            // throws FormatException for other text, by which point the gem and
                            // stored maximum are already saved.
                            userBalanceModel.IsDiscountAnimalStoredMax = Convert.ToBoolean(json["is_discount_animal_stored_max"].ToString());
                            userBalanceModel.DiscountGemToExpandAnimalStoredMax = Convert.ToInt32(json["discount_gem_to_expand_animal_stored_max"].ToString());
                            userBalanceModel.Save(false);
                        }
                        if (onSuccess != null) {
                            onSuccess();
                        }
                    } else {
                        if (onFailure != null) {
                            onFailure();
                        }
                    }
                },
                // watchable error code
                new List<int>{
                    30705, // ANIMAL_STORED_MAX_REACHED
                    30202 // Gem is not enough
                }
        );
    }
}
}
