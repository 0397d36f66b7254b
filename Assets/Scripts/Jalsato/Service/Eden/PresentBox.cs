/*
 * Shows the present box window and lets the user claim presents, advancing one state per Update
 * call. StateStart reloads the present list from the server only when UserPresentModel.IsUpdated
 * is set; it replaces the local model with the response's user_present entries. After such a
 * reload, the flow ends without opening the window if no presents remain. StateMain handles window
 * events: claiming one present or all of them waits for the module callback. If the callback
 * reports the item limit was exceeded, a BuyStoredCapacity flow runs before the window resumes.
 * Back or escape finishes and sets IsDone.
 */
using System;
using Jalsato.Ville;
using Jalsato.Ville.LitJson;

namespace Jalsato.Service.Eden
{
    // プレゼントボックス
    public class PresentBox
    {
        // 管理状態
        private bool mDone;

        ///// プレゼント受け取り完了
        private bool mIsEndGetPresent;
        ///// アイテム所持上限オーバー
        private bool mIsItemOverLimit;

        /// <summary>
        /// "もはやいらないんです"教官
        /// </summary>
        private BuyStoredCapacity mBuyStoredCapacity;

        // ステートマシン
        private StateMachine mStateMachine;

        /////// ロード成否
        private bool mIsLoadFinished;

        /////////////////////////////////////////////////////////////////////////
        // コンストラクタ

        // constructor
        public PresentBox()
        {

            // The machine starts at StateStart; nothing runs until the first Update call.
            this.initState();

        }
        ///////////////////////////////////////////////////////////////////////////
        // public
        ///////////////////////////////////////////////////////////////////////////

        // 終了判定
        public bool IsDone
        {
            get { return this.mDone; }
        }


        // 更新（毎フレーム更新基点となる）
        public void Update()
        {

            this.execState();     // ステートマシン更新

        }


        /////////////////////////////////////////////////////////////////////////
        // private
        ///////////////////////////////////////////////////////////////////////////
        // メソッド

        // ステートマシン初期化
        private void initState()
        {
            this.mStateMachine = new StateMachine("PresentBox");
            this.mStateMachine.Spawn(this.StateStart);
        }

        // ステートマシン更新
        private void execState()
        {
            this.mStateMachine.Exec();
        }

        //////////////////////////////////////////////////////////////////////////
        // ステート

        // ステート：アイテム上限オーバーチェック
        private void StateCheckItemOverLimit()
        {
            // Decided by the last claim callback; exceeding the limit leads to the capacity
            // purchase flow instead of straight back to the window.
            if (this.mIsItemOverLimit)
            {
                this.mStateMachine.SwitchTo(this.StateStartBuyStoredCapacity);
                return;
            }
            this.mStateMachine.SwitchTo(this.StateMain);
        }

        // ステート：終了
        private void StateDone()
        {
            this.mDone = true;
            this.mStateMachine.Exit();
        }

        // ステート：プレゼントボックス取得
        private void StateLoadPresentbox()
        {
            // PRESENT_BOX interaction stays blocked until the load callback unlocks it.
            ViewEngine.GetInstance().BlockInteraction(EdenConstants.PRESENT_BOX, true);
            this.mIsLoadFinished = false;
            CommunicationModule _comm = new CommunicationModule();
            _comm.UserPresentLoad(delegate(Response _response)
            {

                // 受け取ったデータを取り出す
                JsonData _data = _response.Data;
                // Only the user_present key is used; any other keys in the response are skipped.
                foreach (string _key in _data.Keys)
                {
                    JsonData _module = _data[_key];

                    // プレゼントボックスモデルデータ保存
                    if (_key.Equals("user_present"))
                    {
                        ///// プレゼントモデルを空にする（モデルを最新の状態にして再保存するため）
                        UserPresentModel.Truncate(false);

                        var _userCommonModule = new UserCommonModule();
                        // The model was truncated just before, so after this loop it holds exactly
                        // the entries in the response.
                        for (int i = 0; i < _module.Count; i++)
                        {
                            JsonData data = _module[i];
                            _userCommonModule.UpdatePresent(data, false);
                        }
                    }
                }

                // The flag is set only after the model is rebuilt, so StateWaitLoadPresentbox
                // never reads a partial list.
                this.mIsLoadFinished = true;
                ViewEngine.GetInstance().UnlockInteraction(EdenConstants.PRESENT_BOX, true);
            }, null);

            this.mStateMachine.SwitchTo(this.StateWaitLoadPresentbox);
        }

        // ステート：ウィンドウ
        private void StateMain()
        {
            PresentationWindowMenuPresentboxModule _presentationWindowMenuPresentboxModule = new PresentationWindowMenuPresentboxModule();
            EventInfo _event;
            // Drains every queued window event in one frame.
            while (ViewEngine.GetInstance().TryPopEvent("Window.Menu.Presentbox", out _event))
            {
                switch (_event.Name)
                {
                    case "BackPress":
                    case "EscapePress":
                        // The module's back handling runs before the flow ends.
                        _presentationWindowMenuPresentboxModule.BackPress();
                        this.mStateMachine.SwitchTo(this.StateDone);
                        break;
                    case "GetPress":
                        this.mIsEndGetPresent = false;
                        // Claims everything; the callback reports completion and whether the item
                        // limit was exceeded.
                        _presentationWindowMenuPresentboxModule.GetAllPresents(delegate(bool isItemOverLimit)
                        {
                            this.mIsEndGetPresent = true;
                            this.mIsItemOverLimit = isItemOverLimit;
                        });
                        this.mStateMachine.SwitchTo(this.StateWaitGetPresent);
                        break;
                    case "HitEvent":
                        // The event data is converted to an int and passed to GetPresent to pick
                        // the present to claim.
                        int _hitEventCount = Convert.ToInt32(_event.Data);
                        this.mIsEndGetPresent = false;
                        _presentationWindowMenuPresentboxModule.GetPresent(_hitEventCount, delegate(bool isItemOverLimit)
                        {
                            this.mIsEndGetPresent = true;
                            this.mIsItemOverLimit = isItemOverLimit;
                        });
                        this.mStateMachine.SwitchTo(this.StateWaitGetPresent);
                        break;
                    case "Done":
                        _presentationWindowMenuPresentboxModule.Done();
                        break;
                }
            }
        }

        // ステート：開始
        private void StateStart()
        {
            // The flag is cleared before loading, so later openings reuse the local model unless
            // the flag is set again.
            if (UserPresentModel.IsUpdated)
            {
                UserPresentModel.IsUpdated = false;
                this.mStateMachine.SwitchTo(this.StateLoadPresentbox);
                return;
            }
            // Without a pending update, the window opens at once from the cached model.
            ViewEngine.GetInstance().ShowBlackView();
            ViewEngine.GetInstance().ChangeView("Window.Menu.Presentbox", null, false, null);
            ViewEngine.GetInstance().UnlockInteraction(EdenConstants.PRESENT_BOX, true);
            this.mStateMachine.SwitchTo(this.StateMain);
        }

        // ステート："もはやいらないんです"教官 開始
        private void StateStartBuyStoredCapacity()
        {
            // The route code passed here tags the capacity purchase as coming from the present
            // box.
            this.mBuyStoredCapacity = new BuyStoredCapacity(Logger.Trace.Gem.RouteCode.EXPAND_STORED_MAX_AT_PRESENT_BOX);
            this.mStateMachine.SwitchTo(this.StateWaitBuyStoredCapacity);
        }

        // ステート："もはやいらないんです"教官 入力待ち
        private void StateWaitBuyStoredCapacity()
        {
            this.mBuyStoredCapacity.Update();
            if (this.mBuyStoredCapacity.IsDone)
            {
                // プレゼントを受け取る、ボタンを押してからボタンを有効にしておく
                PresentationWindowMenuPresentboxModule _presentationWindowMenuPresentboxModule = new PresentationWindowMenuPresentboxModule();
                // The get-all button is re-enabled before the window resumes, so the user can
                // retry the claim.
                _presentationWindowMenuPresentboxModule.SetEnableGetAllButton(true);
                this.mStateMachine.SwitchTo(this.StateMain);
            }
        }

        // ステート：プレゼント受け取り待機
        private void StateWaitGetPresent()
        {
            if (this.mIsEndGetPresent)
            {
                this.mStateMachine.SwitchTo(this.StateCheckItemOverLimit);
            }
        }

        // ステート：プレゼントボックス取得待ち
        private void StateWaitLoadPresentbox()
        {
            if (this.mIsLoadFinished)
            {
                // Unlocks again after the load; the load callback has also unlocked.
                ViewEngine.GetInstance().UnlockInteraction(EdenConstants.PRESENT_BOX, true);
                // With no presents after the reload, the window is never opened and the flow ends
                // directly.
                if (UserPresentModel.Count > 0)
                {
                    ViewEngine.GetInstance().ShowBlackView();
                    ViewEngine.GetInstance().ChangeView("Window.Menu.Presentbox", null, false, null);
                    this.mStateMachine.SwitchTo(this.StateMain);
                    return;
                }
                this.mStateMachine.SwitchTo(this.StateDone);
            }
        }
    }
}
