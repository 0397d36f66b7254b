/*
 * Rebuilds the minigame selection list with one row per MinigameType value. The enum's numeric
 * value serves as the row id and as the key for the banner and title text. Only the Harvest and
 * Concentration rows get a computed NEW icon.
 */
using System;
using UnityEngine;
using Jalsato.Ville;
using static Jalsato.Service.Eden.Garden;

namespace Jalsato.Service.Eden
{
    /// <summary>
    /// <para>CLASS</para>
    /// <para>PresentationWindowMenuMinigameSelectModule</para>
    /// 
    /// <para>DESCRIPTION</para>
    /// <para>Presentationレイヤーのミニゲームの表示処理を行うclass</para>
    /// </summary>
    public class PresentationWindowMenuMinigameSelectModule : Module
    {
        /// <summary>
        /// <para>METHOD</para>
        /// <para>PresentationWindowMenuMinigameSelectModule::Init(Object)</para>
        /// 
        /// <para>DESCRIPTION</para>
        /// <para>PresentationWindowMenuMinigameSelectListModelの初期化を行う</para>
        /// 
        /// </summary>
        public void Init(object obj)
        {
            // Old rows are truncated first, so no stale rows remain from an earlier build.
            PresentationWindowMenuMinigameSelectListModel.Truncate(false);

            // Each enum value is unboxed as int, which relies on MinigameType having int as its
            // underlying type. For example, value 2 reads the text key
            // WindowMenuMinigameSelect_Minigame_Title2.
            foreach(int val in Enum.GetValues(typeof(MinigameType)))
            {
                PresentationWindowMenuMinigameSelectListModel listModel = PresentationWindowMenuMinigameSelectListModel.Get(val, true);
                listModel.Id = val;
                listModel.Banner = new UIEdenBannerData(string.Format("minigame/list/banner_minigame_list"), val);
                listModel.MinigameName = MasterTextModel.GetMessage(string.Format("WindowMenuMinigameSelect_Minigame_Title{0}", val));
                // Harvest shows NEW while any new minigame notification exists, and Concentration
                // shows NEW until its tutorial bit is confirmed. Other types leave NewIcon at its
                // default.
                switch(val)
                {
                    case (int)MinigameType.Harvest:
                        listModel.NewIcon = new EdenNotificationModule().AnyNewMinigame();
                        break;
                    case (int)MinigameType.Concentration:
                        listModel.NewIcon = !EdenUserModule.ConfirmTutorialBit((int)EdenUserModel.TutorialBit.CONCENTRATION);
                        break;
                }
                listModel.Save();
            }
        }
    }
}
