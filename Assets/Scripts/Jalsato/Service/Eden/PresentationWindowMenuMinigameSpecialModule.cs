/*
 * Builds the special-event minigame list. Open events are sorted by SortEvent and written as rows
 * keyed by a zero-based index. A row is marked NEW when a notified minigame belongs to its event
 * and is labeled with the remaining time in its largest whole unit. The window model's
 * empty-message flag is set from the row count, which Init also returns. GoToLabel drives the
 * static lwf window.
 */
using System;
using System.Collections;
using Jalsato.Ville;
using System.Collections.Generic;
using System.Linq;

namespace Jalsato.Service.Eden
{
    /// <summary>
    /// <para>CLASS</para>
    /// <para>PresentationWindowMenuMinigameSpecialModule</para>
    /// 
    /// <para>DESCRIPTION</para>
    /// <para>Presentationレイヤーのスペシャルミニゲームの表示処理を行うclass</para>
    /// </summary>
    public class PresentationWindowMenuMinigameSpecialModule : Module
    {
        /// <summary>
        /// Static LWF window used by GoToLabel; it must be assigned before that call.
        /// </summary>
        public static LwfWindowMenuMinigameSpecial lwf = null;

        /// <summary>
        /// <para>METHOD</para>
        /// <para>PresentationWindowMenuMinigameSpecialModule::Init(Object)</para>
        /// 
        /// <para>DESCRIPTION</para>
        /// <para>PresentationWindowMenuMinigameSpecialListModelの初期化を行う</para>
        /// 
        /// </summary>
        public int Init(object obj)
        {
            PresentationWindowMenuMinigameSpecialListModel.Truncate(false);
            // This deferred query is enumerated once, when it is copied into the ArrayList below.
            // The copy lets the non-generic SortEvent comparer sort it in place.
            var events = MasterMinigameEventModel.Find().Where(m => m.IsOpen());

            // ソートややこしいので，歩留まりがめっちゃ悪い・・・
            var sorted_events = new System.Collections.ArrayList();
            foreach(var mEvent in events)
            {
                sorted_events.Add(mEvent);
            }
            sorted_events.Sort(new SortEvent());

            var index = 0;
            // Notification target ids are minigame master ids. An event is NEW when any of them is
            // a SPECIAL minigame whose TypeAttr is the event id. The master table is queried again
            // for each id, so the cost grows with events times notices.
            var notices = NotificationMinigameModel.GetAllTargetId();
            foreach(MasterMinigameEventModel mEvent in sorted_events)
            {
                PresentationWindowMenuMinigameSpecialListModel listModel = PresentationWindowMenuMinigameSpecialListModel.Get(index, true);
                listModel.Id = index;
                listModel.EventMasterId = mEvent.Id;
                listModel.Banner = new UIEdenBannerData("minigame/event/banner_minigame_event", mEvent.Id);

                var isNotice = false;
                foreach(var targetId in notices)
                {
                    if(MasterMinigameModel.Find().Where(m => m.Type == (int)MINIGAMETYPE.SPECIAL && m.TypeAttr == mEvent.Id).Where(m => m.Id == targetId).Any())
                    {
                        isNotice = true;
                        break;
                    }
                }
                listModel.NewIcon = isNotice;

                // The remaining time uses the largest nonzero unit and drops the rest: 1 day 5
                // hours shows 1 DAY, 3 hours 40 minutes shows 3 HOUR, and under a minute shows 0
                // MINUTE.
                var restTime = mEvent.RestTime();
                
                if(restTime.Days > 0)
                {
                    listModel.Time = restTime.Days;
                    listModel.TimeUnit = "DAY";
                }
                else if(restTime.Hours > 0)
                {
                    listModel.Time = restTime.Hours;
                    listModel.TimeUnit = "HOUR";
                }
                else
                {
                    listModel.Time = restTime.Minutes;
                    listModel.TimeUnit = "MINUTE";
                }

                listModel.Save(false);

                index++;
            }

            PresentationWindowMenuMinigameSpecialModel model = PresentationWindowMenuMinigameSpecialModel.Get(true);
            // EmptyMessage is true only when no event row was written.
            model.EmptyMessage = index == 0 ? true : false;
            model.EmptyMessageText = MasterTextModel.GetMessage("WindowMenuMinigameSpecial_EmptyMessage");
            model.Save(true);
            
            return index;
        }

        /// <summary>
        /// <para>METHOD</para>
        /// <para>PresentationWindowMenuMinigameSpecialModule.GoToLabel(string)</para>
        /// 
        /// <para>DESCRIPTION</para>
        /// <para>引数で指定したラベルへ移動する。</para>
        /// 
        /// <para>PARAMETERS</para>
        /// <para>string label</para>
        /// <para>移動先のラベル</para>
        /// </summary>
        public void GoToLabel(string label)
        {
            lwf.lwf.rootMovie.GotoLabel(label);
        }

        /// <summary>
        /// <para>CLASS PRIVATE</para>
        /// <para>PresentationWindowMenuMinigameSpecialModule.SortEvent</para>
        /// 
        /// <para>DESCRIPTION</para>
        /// <para>スペシャルミニゲームの並べ替え用クラス</para>
        /// </summary>
        private class SortEvent : IComparer
        {
            /// <summary>
            /// Orders by EventType ascending, then by OpenedTime with the newest first. For
            /// example, type 1 sorts before type 2, and within one type an event opened later comes
            /// first. Both arguments must be MasterMinigameEventModel, or the casts throw.
            /// ArrayList.Sort is not stable, so events with equal type and open time may come out
            /// in either order.
            /// </summary>
            public int Compare(object x, object y)
            {
                var x2 = (MasterMinigameEventModel)x;
                var y2 = (MasterMinigameEventModel)y;

                // Eventタイプが違うならイベントの分類を優先
                if(x2.EventType != y2.EventType)
                {
                    return (int)x2.EventType > (int)y2.EventType ? 1 : -1;
                }
                else
                {
                    // Eventタイプが同じなら開催日時の降順
                    if(x2.OpenedTime == y2.OpenedTime)
                    return 0;
                    return x2.OpenedTime < y2.OpenedTime ? 1 : -1;
                }
            }
        }
    }
}
