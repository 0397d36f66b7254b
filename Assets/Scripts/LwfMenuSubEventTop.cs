/*
 * Event view anchored bottom-left that binds a banner, a toggle, a frame and a point text from its
 * presentation model. It passes the load argument straight to the module's Init and rewrites the
 * point text whenever the user's minigame event model changes.
 */
using Jalsato.Service.Eden;
using Jalsato.Ville;
using LWF;
using UnityEngine;

public class LwfMenuSubEventTop : LwfIntegration
{
    public LwfMenuSubEventTop()
    {
    }

    public override void UpdateView()
    {
        base.UpdateView();
        new SetTextMovieData<PresentationMenuSubEventTopModel>(this, new SetTextMovieData<PresentationMenuSubEventTopModel>.GetFunc(PresentationMenuSubEventTopModel.Get))
            .SetUIEdenBanner("MenuSubEventTop_Banner_Banner", "Banner")
            .SetVisible("MenuSubEventTop_EventButton_Toggle", "EventButton")
            .SetFrame("MenuSubEventTop_Mc_Frame", "Mc")
            .SetText("MenuSubEventTop_Point_Text", "Point", "MenuSubEventTop_Point");
    }

    public override System.Type[] GetUsePresentationModels()
    {
        return new System.Type[] { typeof(PresentationMenuSubEventTopModel) };
    }

    public override void OnPostLoad(object obj)
    {
        base.OnPostLoad(obj);
        new PresentationMenuSubEventTopModule().Init(obj);
        ClientCapability.AlignBottomLeft(lwf);
    }

    public override void Notify(object pObj)
    {
        base.Notify(pObj);
        var notifier = (ModelNotifier)pObj;
        // ポイント数
        if (notifier.ModelType == typeof(UserMinigameEventModel))
        {
            var presentationModel = PresentationMenuSubEventTopModel.Get(true);
            // The stored string is the event point count with a pt suffix, e.g. 120 becomes
            // "120pt"; Save(true) writes the model back, so the value read by the Point binding in
            // UpdateView changes.
            presentationModel.Point = UserMinigameEventModel.Get(true).EventPoint + "pt";
            presentationModel.Save(true);
        }
    }
}
