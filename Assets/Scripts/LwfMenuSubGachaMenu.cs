/*
 * Gacha sub-menu view that binds three frames of its presentation model, hands the raw load
 * argument to the module's Init and anchors itself to the bottom right.
 */
using Jalsato.Service.Eden;
using Jalsato.Ville;
using LWF;
using UnityEngine;

public class LwfMenuSubGachaMenu : LwfIntegration
{
    public LwfMenuSubGachaMenu()
    {
    }

    public override void UpdateView()
    {
        base.UpdateView();
        new SetTextMovieData<PresentationMenuSubGachaMenuModel>(this, new SetTextMovieData<PresentationMenuSubGachaMenuModel>.GetFunc(PresentationMenuSubGachaMenuModel.Get))            
            .SetFrame("MenuSubGachaMenu_Mc_Frame", "Mc")
            .SetFrame("MenuSubGachaMenu_SaleButton_Frame", "SaleButton")
            .SetFrame("MenuSubGachaMenu_TutorialArrow_Frame", "TutorialArrow");
    }

    public override System.Type[] GetUsePresentationModels()
    {
        return new System.Type[] { typeof(PresentationMenuSubGachaMenuModel) };
    }

    public override void OnPostLoad(object obj)
    {
        base.OnPostLoad(obj);
        // obj goes to Init unchanged, so the type the caller passes is checked by the module, not
        // by this view.
        new PresentationMenuSubGachaMenuModule().Init(obj);
        ClientCapability.AlignBottomRight(lwf);
    }

}
