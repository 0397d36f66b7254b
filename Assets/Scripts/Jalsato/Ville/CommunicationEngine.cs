/*
 * Shared instance driven by calling Process once per frame. Any thread can queue main-thread
 * callbacks through AddAction, and Process runs them before it tries to send. Requests wait in a
 * first-in-first-out list, each with a send time, and only one is sent until OnReceive, Cancel or
 * DestroyInstance frees the slot. Pause, Cancel and AddPoint all act on this same queue and on the
 * in-flight request.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Jalsato.Service.Eden;

namespace Jalsato.Ville
{
    /// <summary>
    /// サーバーへのリクエストのキューと、メインスレッドでの処理の実行を受け持つクラスです。
    /// 通信スレッドからの結果は AddAction で積まれ、毎フレームの Process() でメインスレッドから実行されます。
    /// キューのリクエストは一度に一つずつ送ります。
    /// </summary>
    public class CommunicationEngine
    {
        /// <summary>キューに積まれたリクエストと、その送信予定時刻</summary>
        private class QueuedRequest
        {
            public Request Request;
            public float SendTime;
        }

        private static CommunicationEngine mInstance = null;

        private readonly object mActionLock = new object();
        private List<Action> mActions = new List<Action>();

        private List<QueuedRequest> mRequests = new List<QueuedRequest>();
        private Request mSendingRequest = null;
        private float mInterval = 0f;
        private bool mIsPaused = false;

        private CommunicationEngine()
        {
        }

        /// <summary>インスタンスを返す</summary>
        public static CommunicationEngine GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new CommunicationEngine();
            }
            return mInstance;
        }

        /// <summary>インスタンスを破棄する</summary>
        public static void DestroyInstance()
        {
            if (mInstance != null)
            {
                mInstance.Cancel();
                // Cancel runs before the reference is dropped, so pending actions and requests are
                // discarded. The next GetInstance starts a fresh engine with interval 0 and not
                // paused.
                mInstance = null;
            }
        }

        /// <summary>メインスレッドで実行する処理を積む。どのスレッドからでも呼べる。</summary>
        /// <param name="pAction">処理</param>
        public void AddAction(Action pAction)
        {
            lock (mActionLock)
            {
                mActions.Add(pAction);
            }
        }

        /// <summary>毎フレーム呼ぶ。積まれた処理を実行し、送る時刻になったリクエストを送る。</summary>
        public void Process()
        {
            List<Action> tActions;
            lock (mActionLock)
            {
                // Swapping lists keeps the lock short and lets the actions run outside it. Actions
                // added while these run go into the new list and run on the next Process.
                tActions = mActions;
                mActions = new List<Action>();
            }
            foreach (Action tAction in tActions)
            {
                tAction();
            }

            sendRequest();
        }

        /// <summary>リクエストをキューに積む。</summary>
        /// <param name="pRequest">リクエスト</param>
        /// <param name="pImmediate">true なら次の Process() で送る。false なら送信間隔だけ待ち、その間に来た同じ種類のリクエストをまとめる</param>
        public void AddRequest(Request pRequest, bool pImmediate)
        {
            if (!pImmediate && mRequests.Count > 0)
            {
                // Only the last queued request is offered the new one, and only for non-immediate
                // adds. On a match the new request is merged into it and is never queued itself.
                IGatherable tLast = mRequests[mRequests.Count - 1].Request as IGatherable;
                if (tLast != null && tLast.IsGatherable(pRequest))
                {
                    tLast.Gather(pRequest);
                    return;
                }
            }

            QueuedRequest tQueued = new QueuedRequest();
            tQueued.Request = pRequest;
            // With an interval of 5 and the time at 10, a delayed request gets send time 15 and an
            // immediate one gets 10.
            tQueued.SendTime = Time.realtimeSinceStartup + (pImmediate ? 0f : mInterval);
            mRequests.Add(tQueued);
        }

        /// <summary>送信中のリクエストの結果を受け取った。次のリクエストを送れるようにする。</summary>
        public void OnReceive()
        {
            mSendingRequest = null;
        }

        /// <summary>まとめて送るリクエストの送信間隔（秒）を設定する</summary>
        /// <param name="pInterval">秒</param>
        public void SetInterval(int pInterval)
        {
            // Seconds arrive as an int and apply only to requests added afterwards, since send
            // times are fixed when a request is added.
            mInterval = pInterval;
        }

        /// <summary>キューのリクエストを待たずに送る</summary>
        public void FlushRequest()
        {
            float tNow = Time.realtimeSinceStartup;
            foreach (QueuedRequest tQueued in mRequests)
            {
                // Setting every send time to now lets the next Process send the head, but requests
                // still go out one at a time.
                tQueued.SendTime = tNow;
            }
        }

        /// <summary>送信待ち、または送信中のリクエストがあるか</summary>
        public bool IsBusy()
        {
            return mSendingRequest != null || mRequests.Count > 0;
        }

        /// <summary>リクエストの送信を止める</summary>
        public void Pause()
        {
            mIsPaused = true;
        }

        /// <summary>リクエストの送信を再開する</summary>
        public void Resume()
        {
            mIsPaused = false;
        }

        /// <summary>送信待ちのリクエストと処理を捨て、送信中のリクエストも待たない（再起動用）</summary>
        public void Cancel()
        {
            lock (mActionLock)
            {
                mActions.Clear();
            }
            mRequests.Clear();
            // Clearing the in-flight slot lets the next queued request go out without waiting for
            // OnReceive.
            mSendingRequest = null;
        }

        /// <summary>
        /// サーバー側で LP が増えたことを、結果待ちのリクエストの予想値に反映する。
        /// （クエスト報酬の LP を、後から返る after_point との照合で取り消さないように）
        /// </summary>
        /// <param name="pPoint">増えた LP</param>
        public void AddPoint(int pPoint)
        {
            IPointConfirm tSending = mSendingRequest as IPointConfirm;
            if (tSending != null)
            {
                // With Expected at 100 and pPoint at 20, Expected becomes 120, both for the
                // in-flight request and for every queued one that implements IPointConfirm.
                tSending.Expected += pPoint;
            }
            foreach (QueuedRequest tQueued in mRequests)
            {
                IPointConfirm tConfirm = tQueued.Request as IPointConfirm;
                if (tConfirm != null)
                {
                    tConfirm.Expected += pPoint;
                }
            }
        }

        private void sendRequest()
        {
            if (mIsPaused || mSendingRequest != null || mRequests.Count == 0)
            {
                return;
            }

            // 先頭から順に送る。後ろに送る時刻になったリクエストがあれば、その前のものも待たずに送る
            float tNow = Time.realtimeSinceStartup;
            // Suppose the head has send time 15 and a later immediate entry has 11. At time 11
            // this check passes and the head goes out first, so the order is kept.
            if (!mRequests.Exists(tQueued => tQueued.SendTime <= tNow))
            {
                return;
            }

            mSendingRequest = mRequests[0].Request;
            mRequests.RemoveAt(0);
            // The slot stays taken until OnReceive, Cancel or DestroyInstance clears it.
            mSendingRequest.Send();
        }
    }
}
