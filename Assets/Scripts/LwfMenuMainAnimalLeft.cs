/*
 * Drives the left-hand main menu panel: UpdateView copies three frames from
 * PresentationMenuMainAnimalLeftModel, OnPostLoad initialises the module and pins the panel
 * bottom-left, and Notify refreshes the panel's buttons when the active map element changes.
 */
using System;
using LWF;
using UnityEngine;
using Jalsato.Ville;
using Jalsato.Service.Eden;

// メインメニュー左 - 動物選択時
public class LwfMenuMainAnimalLeft : LwfIntegration
{
    /// <summary>
    /// Holds the last instance id handled, starting at 0, so UpdateButton runs once per change of
    /// selection and not on every repeat notification.
    /// </summary>
    private long mInstanceId;

  public LwfMenuMainAnimalLeft ()
	: base()
    {
    }
    public override void UpdateView()
    {
        base.UpdateView();

        new SetTextMovieData<PresentationMenuMainAnimalLeftModel>(
            this,
            PresentationMenuMainAnimalLeftModel.Get)
            .SetFrame("MenuMainAnimalLeft_CharmButton_Frame", "CharmButton")
            .SetFrame("MenuMainAnimalLeft_CharmIcon_Frame", "CharmIcon")
            .SetFrame("MenuMainAnimalLeft_Mc_Frame", "Mc");
    }
    public override Type[] GetUsePresentationModels()
    {
        return new Type[]
        {
            typeof(PresentationMenuMainAnimalLeftModel),
        };
    }
    public override void OnPostLoad(object obj)
    {
        base.OnPostLoad(obj);

        var module = new PresentationMenuMainAnimalLeftModule();
        module.Init(obj);

        ClientCapability.AlignBottomLeft(lwf);
    }

    public override void Notify(object pObj)
    {
        base.Notify(pObj);

        ModelNotifier notifier = (ModelNotifier)pObj;

        if(notifier.ModelType == typeof(PresentationActiveMapElementModel))
        {
            PresentationActiveMapElementModel model = PresentationActiveMapElementModel.Get(true);
            // A change triggers only when Type equals 2 and the instance id differs from the
            // cached one; the cache is updated before UpdateButton is called with it.
            if(model.Type == 2 && model.InstanceId != this.mInstanceId)
            {
                mInstanceId = model.InstanceId;
                new PresentationMenuMainAnimalLeftModule().UpdateButton(this.mInstanceId);
            }
        }
    }
}
