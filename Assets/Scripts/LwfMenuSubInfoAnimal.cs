/*
 * Animal info panel anchored to the bottom edge that shows one animal instance, tracked by
 * mInstanceId. OnPostLoad takes the instance from the load argument and initialises the module
 * with true. Notify initialises it again with false when the user model changes or when a
 * different animal becomes the active map element.
 */
using Jalsato.Service.Eden;
using Jalsato.Ville;
using LWF;
using UnityEngine;

public class LwfMenuSubInfoAnimal : LwfIntegration
{
    /// <summary>
    /// Stays 0 until a non-null load argument or a matching notification sets it, so an
    /// EdenUserModel notice before that initialises the module with 0.
    /// </summary>
    private long mInstanceId;

    public LwfMenuSubInfoAnimal()
    {
    }

    public override void UpdateView()
    {
        base.UpdateView();
        new SetTextMovieData<PresentationMenuSubInfoAnimalModel>(this, new SetTextMovieData<PresentationMenuSubInfoAnimalModel>.GetFunc(PresentationMenuSubInfoAnimalModel.Get))
            .SetText("MenuSubInfoAnimal_Growth_Text", "Growth", "MenuSubInfoAnimal_Growth")
            .SetFrame("MenuSubInfoAnimal_LeaderButton_Frame", "LeaderButton")
            .SetVisible("MenuSubInfoAnimal_LeaderIcon_Toggle", "LeaderIcon")
            .SetFrame("MenuSubInfoAnimal_Mc_Frame", "Mc")
            .SetText("MenuSubInfoAnimal_Power_Text", "Power", "MenuSubInfoAnimal_Power")
            .SetDigitNum("MenuSubInfoAnimal_Rarity_DigitNum", "Rarity")
            .SetFrame("MenuSubInfoAnimal_Speed_Frame", "Speed")
            .SetFrame("MenuSubInfoAnimal_Stamp_Frame", "Stamp")
            .SetUIAnimal("MenuSubInfoAnimal_Thumbnail_Animal", "Thumbnail")
            .SetText("MenuSubInfoAnimal_Title_Text", "Title", "MenuSubInfoAnimal_Title")
            .SetFrame("MenuSubInfoAnimal_Window_Frame", "Window");
    }

    public override System.Type[] GetUsePresentationModels()
    {
        return new System.Type[] { typeof(PresentationMenuSubInfoAnimalModel) };
    }

    public override void OnPostLoad(object obj)
    {
        base.OnPostLoad(obj);
        if (obj != null)
        {
            // obj must be a boxed long; any other boxed type throws when unboxed here.
            mInstanceId = (long)obj;
            new PresentationMenuSubInfoAnimalModule().Init(mInstanceId, true);
        }
        // 下アンカー
        ClientCapability.AlignBottom(lwf);
    }

    public override void Notify(object pObj)
    {
        base.Notify(pObj);
        var notifier = (ModelNotifier)pObj;
        // レベルアップ演出
        if (notifier.ModelType == typeof(EdenUserModel))
        {
            new PresentationMenuSubInfoAnimalModule().Init(mInstanceId, false);
        }
        // 管理枠を変更
        if (notifier.ModelType == typeof(PresentationActiveMapElementModel))
        {
            var model = PresentationActiveMapElementModel.Get(true);
            // The instance switches only for ANIMAL elements with a different id, so reselecting
            // the same animal or selecting another kind of object leaves the panel as it is.
            if (model.Type == (int)MasterObjectTypeModel.ObjectType.ANIMAL
                && model.InstanceId != mInstanceId)
            {
                mInstanceId = model.InstanceId;
                new PresentationMenuSubInfoAnimalModule().Init(mInstanceId, false);
            }
        }
    }
}
