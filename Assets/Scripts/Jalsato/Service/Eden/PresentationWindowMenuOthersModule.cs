/*
 * Sets up and toggles the button states of the Others menu model, storing each button as the name
 * of a ButtonEnabledType value. Init enables the fixed buttons, derives the NEW badges from
 * notification counts, sets the reward buttons from flags on AnimalMain.Instance and hides
 * Community. The three setters each switch one button between ENABLED and DISABLED and save.
 */
using System;
using UnityEngine;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    /// <summary>
    /// <para>CLASS</para>
    /// <para>PresentationWindowMenuOthersModule</para>
    /// 
    /// <para>DESCRIPTION</para>
    /// <para>Presentationレイヤーのその他の表示処理を行うclass</para>
    /// </summary>
    public class PresentationWindowMenuOthersModule : Module
    {
        /// <summary>
        /// <para>METHOD</para>
        /// <para>PresentationWindowMenuOthersModule::Init()</para>
        /// 
        /// <para>DESCRIPTION</para>
        /// <para>PresentationWindowMenuOthersModelの初期化を行う</para>
        /// 
        /// </summary>
        public void Init()
        {
            // Init overwrites every field it sets, so calling it again discards earlier changes
            // made by the setters.
            PresentationWindowMenuOthersModel model = PresentationWindowMenuOthersModel.Get(true);

            model.Info                = Enum.GetName(typeof(PresentationModelBase.ButtonEnabledType), PresentationModelBase.ButtonEnabledType.ENABLED);
            model.Book                = Enum.GetName(typeof(PresentationModelBase.ButtonEnabledType), PresentationModelBase.ButtonEnabledType.ENABLED);
            model.AnimalBook          = Enum.GetName(typeof(PresentationModelBase.ButtonEnabledType), PresentationModelBase.ButtonEnabledType.ENABLED);
            model.Config              = Enum.GetName(typeof(PresentationModelBase.ButtonEnabledType), PresentationModelBase.ButtonEnabledType.ENABLED);
            model.User                = Enum.GetName(typeof(PresentationModelBase.ButtonEnabledType), PresentationModelBase.ButtonEnabledType.ENABLED);
            model.Inquiry             = Enum.GetName(typeof(PresentationModelBase.ButtonEnabledType), PresentationModelBase.ButtonEnabledType.ENABLED);
            // A book NEW badge shows while the plant or animal collection notification count is
            // above zero.
            model.NewIconBookPlant    = NotificationPlantCollectionModel.Count > 0 ? true : false;
            model.NewIconBookAnimal   = NotificationAnimalCollectionModel.Count > 0 ? true : false;
            // The button layout is set to ANDROID here regardless of the platform the code runs
            // on.
            model.Buttons             = Enum.GetName (typeof (PresentationWindowMenuOthersModel.ButtonsEnumType), PresentationWindowMenuOthersModel.ButtonsEnumType.ANDROID);
            // Each reward button is ENABLED when its AnimalMain flag is true and HIDDEN, not
            // DISABLED, when it is false. AnimalMain.Instance must exist when Init runs.
            model.Reward              = Enum.GetName(typeof(PresentationModelBase.ButtonEnabledType), global::AnimalMain.Instance.IsEnableReward1 ? PresentationModelBase.ButtonEnabledType.ENABLED : PresentationModelBase.ButtonEnabledType.HIDDEN);
            model.Reward2             = Enum.GetName(typeof(PresentationModelBase.ButtonEnabledType), global::AnimalMain.Instance.IsEnableReward2 ? PresentationModelBase.ButtonEnabledType.ENABLED : PresentationModelBase.ButtonEnabledType.HIDDEN);
            model.Reward3             = Enum.GetName(typeof(PresentationModelBase.ButtonEnabledType), global::AnimalMain.Instance.IsEnableReward3 ? PresentationModelBase.ButtonEnabledType.ENABLED : PresentationModelBase.ButtonEnabledType.HIDDEN);
            model.Reward4             = Enum.GetName(typeof(PresentationModelBase.ButtonEnabledType), global::AnimalMain.Instance.IsEnableReward4 ? PresentationModelBase.ButtonEnabledType.ENABLED : PresentationModelBase.ButtonEnabledType.HIDDEN);
            // Community is hidden unconditionally.
            model.Community           = Enum.GetName(typeof(PresentationModelBase.ButtonEnabledType), PresentationModelBase.ButtonEnabledType.HIDDEN);
            model.Save(true);
        }

        /// <summary>
        /// <para>METHOD</para>
        /// <para>PresentationWindowMenuOthersModule.SetInfoButtonVisible()</para>
        /// 
        /// <para>DESCRIPTION</para>
        /// <para>InfoButtonの表示非表示を切り替える</para>
        /// 
        /// <para>PARAMETERS</para>
        /// <para>bool isVisible</para>
        /// <para>消すか消さないかのフラグ</para>
        /// </summary>
        public void SetInfoButtonVisible(bool isVisible)
        {
            PresentationWindowMenuOthersModel model = PresentationWindowMenuOthersModel.Get(true);

            // Despite the parameter name, false maps to DISABLED, not the HIDDEN value that Init
            // uses for the reward buttons.
            if(isVisible)
            {
                model.Info = Enum.GetName(typeof(PresentationModelBase.ButtonEnabledType), PresentationModelBase.ButtonEnabledType.ENABLED);
            }
            else
            {
                model.Info = Enum.GetName(typeof(PresentationModelBase.ButtonEnabledType), PresentationModelBase.ButtonEnabledType.DISABLED);
            }

            model.Save(true);
        }
        
        /// <summary>
        /// <para>METHOD</para>
        /// <para>PresentationWindowMenuOthersModule.SetBookButtonVisible()</para>
        /// 
        /// <para>DESCRIPTION</para>
        /// <para>図鑑ボタンの表示非表示を切り替える</para>
        /// 
        /// <para>PARAMETERS</para>
        /// <para>bool isVisible</para>
        /// <para>消すか消さないかのフラグ</para>
        /// </summary>
        public void SetBookButtonVisible(bool isVisible)
        {
            PresentationWindowMenuOthersModel model = PresentationWindowMenuOthersModel.Get(true);

            // Uses the same mapping as SetInfoButtonVisible, applied only to Book; AnimalBook is
            // left unchanged.
            if(isVisible)
            {
                model.Book = Enum.GetName(typeof(PresentationModelBase.ButtonEnabledType), PresentationModelBase.ButtonEnabledType.ENABLED);
            }
            else
            {
                model.Book = Enum.GetName(typeof(PresentationModelBase.ButtonEnabledType), PresentationModelBase.ButtonEnabledType.DISABLED);
            }

            model.Save(true);
        }
        
        /// <summary>
        /// <para>METHOD</para>
        /// <para>PresentationWindowMenuOthersModule.SetConfigButtonVisible()</para>
        /// 
        /// <para>DESCRIPTION</para>
        /// <para>歯車ボタンの表示非表示を切り替える</para>
        /// 
        /// <para>PARAMETERS</para>
        /// <para>bool isVisible</para>
        /// <para>消すか消さないかのフラグ</para>
        /// </summary>
        public void SetConfigButtonVisible(bool isVisible)
        {
            PresentationWindowMenuOthersModel model = PresentationWindowMenuOthersModel.Get(true);

            // Uses the same mapping for Config: true gives ENABLED, false gives DISABLED, and the
            // model is saved on every call.
            if(isVisible)
            {
                model.Config = Enum.GetName(typeof(PresentationModelBase.ButtonEnabledType), PresentationModelBase.ButtonEnabledType.ENABLED);
            }
            else
            {
                model.Config = Enum.GetName(typeof(PresentationModelBase.ButtonEnabledType), PresentationModelBase.ButtonEnabledType.DISABLED);
            }

            model.Save(true);
        }
    }
}
