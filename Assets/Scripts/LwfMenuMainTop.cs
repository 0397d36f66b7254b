/*
 * Bottom-right main menu view that binds two frames of its presentation model. On load it either
 * hides or initialises its module, depending on the load argument, and then enables escape.
 */
using Jalsato.Service.Eden;
using Jalsato.Ville;
using LWF;
using UnityEngine;

public class LwfMenuMainTop : LwfIntegration
{
    public LwfMenuMainTop()
    {
    }
    
    public override void UpdateView()
    {
        base.UpdateView();
        new SetTextMovieData<PresentationMenuMainTopModel>(this, new SetTextMovieData<PresentationMenuMainTopModel>.GetFunc(PresentationMenuMainTopModel.Get))
            .SetFrame("MenuMainTop_Mc_Frame", "Mc")
            .SetFrame("MenuMainTop_TutorialArrow1_Frame", "TutorialArrow1");
    }

    public override System.Type[] GetUsePresentationModels()
    {
        return new System.Type[] { typeof(PresentationMenuMainTopModel) };
    }

    public override void OnPostLoad(object obj)
    {
        base.OnPostLoad(obj);        
        var module = new PresentationMenuMainTopModule();
        if (obj != null)
        {            
            // Only a string argument hides the module; null or any other type initialises it, so
            // the two Init branches behave the same.
            if (obj is string)
            {
                module.Hide();
            }
            else
            {
                module.Init();
            }
        }
        else
        {
            module.Init();
        }
        CanEscape = true;
        ClientCapability.AlignBottomRight(lwf);
    }
}
