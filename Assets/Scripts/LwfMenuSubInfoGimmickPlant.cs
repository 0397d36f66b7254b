/*
 * Gimmick plant info panel anchored top-right. UpdateView binds an animal info frame, a caption
 * and three numbered pairs of animal name text and rarity digits from its presentation model.
 * OnPostLoad passes the load argument unchanged to the module's Init.
 */
using Jalsato.Service.Eden;
using Jalsato.Ville;
using LWF;
using UnityEngine;

public class LwfMenuSubInfoGimmickPlant : LwfIntegration
{
    public LwfMenuSubInfoGimmickPlant()
    {
    }

    public override void UpdateView()
    {
        base.UpdateView();
        // Name and rarity elements share the suffixes 1 to 3 and read model properties with the
        // same suffix.
        new SetTextMovieData<PresentationMenuSubInfoGimmickPlantModel>(this, new SetTextMovieData<PresentationMenuSubInfoGimmickPlantModel>.GetFunc(PresentationMenuSubInfoGimmickPlantModel.Get))
            .SetFrame("MenuSubInfoGimmickPlant_AnimalInfo_Frame", "AnimalInfo")
            .SetText("MenuSubInfoGimmickPlant_AnimalName1_Text", "AnimalName1", "MenuSubInfoGimmickPlant_AnimalName1")
            .SetText("MenuSubInfoGimmickPlant_AnimalName2_Text", "AnimalName2", "MenuSubInfoGimmickPlant_AnimalName2")
            .SetText("MenuSubInfoGimmickPlant_AnimalName3_Text", "AnimalName3", "MenuSubInfoGimmickPlant_AnimalName3")
            .SetText("MenuSubInfoGimmickPlant_Caption_Text", "Caption", "MenuSubInfoGimmickPlant_Caption")
            .SetDigitNum("MenuSubInfoGimmickPlant_Rarity1_DigitNum", "Rarity1")
            .SetDigitNum("MenuSubInfoGimmickPlant_Rarity2_DigitNum", "Rarity2")
            .SetDigitNum("MenuSubInfoGimmickPlant_Rarity3_DigitNum", "Rarity3");
    }

    public override System.Type[] GetUsePresentationModels()
    {
        return new System.Type[] { typeof(PresentationMenuSubInfoGimmickPlantModel) };
    }

    public override void OnPostLoad(object obj)
    {
        base.OnPostLoad(obj);
        // No cast or null check is done here; handling of the argument's type is left to the
        // module.
        new PresentationMenuSubInfoGimmickPlantModule().Init(obj);
        // 右上アンカー
        ClientCapability.AlignTopRight(lwf);
    }

}
