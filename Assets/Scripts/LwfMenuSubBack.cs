/*
 * Sub-menu back view that binds one frame from its presentation model. On every load it
 * initialises the module with no arguments, enables escape and anchors the movie to the bottom
 * right.
 */
using Jalsato.Service.Eden;
using Jalsato.Ville;
using LWF;
using UnityEngine;

public class LwfMenuSubBack : LwfIntegration
{
    public LwfMenuSubBack()
    {
    }

    public override void UpdateView()
    {
        base.UpdateView();
        new SetTextMovieData<PresentationMenuSubBackModel>(this, new SetTextMovieData<PresentationMenuSubBackModel>.GetFunc(PresentationMenuSubBackModel.Get))
            .SetFrame("MenuSubBack_Mc_Frame", "Mc");
    }

    public override System.Type[] GetUsePresentationModels()
    {
        return new System.Type[] { typeof(PresentationMenuSubBackModel) };
    }

    public override void OnPostLoad(object obj)
    {
        base.OnPostLoad(obj);
        new PresentationMenuSubBackModule().Init();
        CanEscape = true;
        ClientCapability.AlignBottomRight(lwf);
    }
}
