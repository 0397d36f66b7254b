/*
 * Binds the decoration-selected main menu panel: UpdateView maps the Mc, PutawayButton and
 * SellButton frames from PresentationMenuMainDecorationModel, and OnPostLoad passes the load
 * payload to the module's Init before pinning the panel to the bottom-right.
 */
using System;
using LWF;
using UnityEngine;
using Jalsato.Ville;
using Jalsato.Service.Eden;

// メインメニュー - 飾りを選択したとき
public class LwfMenuMainDecoration : LwfIntegration
{
  public LwfMenuMainDecoration ()
	: base()
    {
    }
    public override void UpdateView()
    {
        base.UpdateView();

        new SetTextMovieData<PresentationMenuMainDecorationModel>(
            this,
            PresentationMenuMainDecorationModel.Get)
            .SetFrame("MenuMainDecoration_Mc_Frame", "Mc")
            .SetFrame("MenuMainDecoration_PutawayButton_Frame", "PutawayButton")
            .SetFrame("MenuMainDecoration_SellButton_Frame", "SellButton");
    }
    public override Type[] GetUsePresentationModels()
    {
        return new Type[]
        {
            typeof(PresentationMenuMainDecorationModel),
        };
    }
    public override void OnPostLoad(object obj)
    {
        base.OnPostLoad(obj);

        var module = new PresentationMenuMainDecorationModule();
        // Init runs after base.OnPostLoad, so the view is loaded when the module receives the
        // payload.
        module.Init(obj);

        ClientCapability.AlignBottomRight(lwf);
    }
}
