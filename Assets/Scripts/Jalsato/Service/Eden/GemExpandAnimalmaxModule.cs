/*
 * Spends gems to raise the animal limit of the player's currently active island. On success, the
 * new gem balance, the active island's new AnimalMax and the next-expansion prices are saved
 * before onSuccess. On failure only onFailure runs, with no popup or error code. isDiscount
 * defaults to false when omitted.
 */
using System;
using System.Collections.Generic;

namespace Jalsato.Service.Eden
{
public class GemExpandAnimalmaxModule {

    public GemExpandAnimalmaxModule (){}

    public void Request(int routeCode, bool isDiscount = false, Action onSuccess = null, Action onFailure = null)
    {
        CommunicationModule communicationModule = new CommunicationModule();
        communicationModule.GemExpandAnimalmax (routeCode, isDiscount, 
                (Response res) => {
                    if (res.IsStatusOK) {
                        Jalsato.Ville.LitJson.JsonData data = res.Data;

                        {
                            Jalsato.Ville.LitJson.JsonData json = data["gem"];
                            int afterPoint = Convert.ToInt32(json["after_point"].ToString());
                            UserStatusModel userStatusModel = UserStatusModel.Get(true);
                            userStatusModel.Gem = afterPoint;
                            userStatusModel.Save(false);
                        }

                        {
                            Jalsato.Ville.LitJson.JsonData json = data["execution"];
                            int afterAnimalMax = Convert.ToInt32(json["after_animal_max"].ToString());
                            // The new limit goes to whichever island EdenUserModel reports as
                            // active when the response is handled.
                            UserIslandModel userIselandModel = UserIslandModel.Get(EdenUserModel.Get(true).ActiveIslandId, true);
                            userIselandModel.AnimalMax = afterAnimalMax;
                            userIselandModel.Save(false);
                        }

                        {
                            Jalsato.Ville.LitJson.JsonData json = data["balance"];
                            // All four balance values are parsed into locals before the balance
                            // model is fetched. A conversion failure here, for example non-boolean
                            // text in is_discount_animal_max, throws before any balance field is
                            // written, while the gem and island limit above are already saved.
                            int nextAnimalMax = Convert.ToInt32(json["next_animal_max"].ToString());
                            int gemToExpandAnimalMax = Convert.ToInt32(json["gem_to_expand_animal_max"].ToString());
                            bool isDiscountAnimalMax = Convert.ToBoolean(json["is_discount_animal_max"].ToString());
                            int discountGemToExpandAnimalMax = Convert.ToInt32(json["discount_gem_to_expand_animal_max"].ToString());
                            UserBalanceModel userBalanceModel = UserBalanceModel.Get(true);
                            userBalanceModel.NextAnimalMax = nextAnimalMax;
                            userBalanceModel.GemToExpandAnimalMax = gemToExpandAnimalMax;
                            userBalanceModel.IsDiscountAnimalMax = isDiscountAnimalMax;
                            userBalanceModel.DiscountGemToExpandAnimalMax = discountGemToExpandAnimalMax;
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
                    30202 // Gem is not enough
                }
        );
    }
}
}
