/*
 * Runs an event or announcement web page as a per-frame state machine that starts at StateStart,
 * which opens a view whose query string depends on the page type, registers web view handlers and
 * then waits for input. The handlers only record what the page asked for (action type, selected
 * id, event id, nickname) and raise mIsWebViewAction. StateWaitInput picks that flag up on a later
 * Update and routes it through StateCheckWebViewAction. A visit first asks the server whether the
 * user opted out and, if not, replaces the page with a neighbor garden; follow and unfollow send a
 * request and then return to waiting; quest, gem shop and fortune replace the page with that
 * screen and update it until it is done. Every finishing path goes through StateDone, which sets
 * IsDone, removes the view and exits the machine, so the caller must call Update each frame and
 * can then read the public properties.
 */
using Jalsato.Ville;
using System.Collections;

namespace Jalsato.Service.Eden {

	public class EventView {
		//==============================================================
		// define
		//==============================================================
		/// <summary>
		/// 開いているページのタイプ
		/// </summary>
		public enum TYPE {
			/// <summary>
			/// StateStart picks the view name and query string from this value, and
			/// StateCheckGardenBeforeNeighborGarden uses it to decide whether a visit opens a
			/// neighbor garden or ends the event.
			/// </summary>
			Event,
			RankingNeighborGarden,
			Special,
			Information,
			Fortune,
			Gacha,
			Item,
			Default,
		}
		/// <summary>
		/// WebViewでのアクションタイプ
		/// </summary>
		public enum WEBVIEW_ACTION_TYPE {
			/// <summary>
			/// Set by the handlers in setWebViewAction; None is the initial value, and
			/// StateCheckWebViewAction switches nowhere for it.
			/// </summary>
			None,
			Visit,                //訪問
			Follow,               //フォロー
			Unfollow,             //フォロー解除
			ShopPlant,            //植物ショップに遷移
			ShopDecoration,       //飾りショップに遷移
			ShopGem,              //宝石ショップに遷移
			MinigameEvent,        //ミニゲームの種に遷移
			Invite,               //招待ページに遷移
			Quest,                //クエストに遷移
			Fortune,              //占いページに遷移
			Serialcode,           //シリアルコード入力画面に遷移
		}

		//==============================================================
		// valiables
		//==============================================================
		private bool                mDone;
		/// <summary>
		/// Raised by the web view handlers and cleared by StateWaitInput when it routes the action,
		/// so each web action is routed once.
		/// </summary>
		private bool                mIsWebViewAction;
		private bool                mIsNeighborGarden;
		private bool                mIsVisit;
		/// <summary>
		/// False while an ignore check, follow or unfollow request is pending; the response
		/// callback sets it, and the waiting states poll it each Update.
		/// </summary>
		private bool                mFinishedCom;
		/// <summary>
		/// Set only by the ignore check response when the selected user is reported as ignored.
		/// </summary>
		private bool                mIsIgnore;
		/// <summary>
		/// User id from Visit, Follow or Unfollow, or the id parameter of ChangeState, which
		/// StateStartQuest casts to int.
		/// </summary>
		private long                mSelectedId;
		private int                 mEventId;
		private string              mSelectedUserName;
		/// <summary>
		/// Name of the view added in StateStart; events are popped from it and it is removed by
		/// that name.
		/// </summary>
		private string              mViewName;
		private TYPE                mType;
		private WEBVIEW_ACTION_TYPE mWebViewActionType;
		private NeighborGarden      mNeighborGarden;
		private Quest               mQuest;
		private PopupShopGem        mPopupShopGem;
		private ShareFortune        mShareFortune;

		//==============================================================
		// state
		//==============================================================
		private StateMachine mStateMachine;

		//==============================================================
		// private methods
		//==============================================================
		//コンストラクタ
		public EventView(TYPE type , int eventId = 0) {
			this.mType = type;
			// Defaults to 0; it feeds the ranking URL and NeighborGarden, and the Visit handler
			// overwrites it.
			this.mEventId = eventId;
			initState();
		}

		//ステートの初期化
		private void initState() {
			this.mStateMachine = new StateMachine("EventView");
			// StateStart is the entry state of the machine.
			mStateMachine.Spawn(StateStart);
		}

		//ステートの実行
		private void execState() {
			this.mStateMachine.Exec();
		}

		//ネイバー画面を開く前にページのタイプを確認するステート
		private void StateCheckGardenBeforeNeighborGarden() {
			// For Event, Special and Information the page is replaced by a neighbor garden; a
			// ranking page ends the event instead, leaving IsVisit and SelectedId readable by the
			// caller.
			switch(mType) {
				case TYPE.Event:
				case TYPE.Special:
				case TYPE.Information:
					mStateMachine.SwitchTo(StateStartNeighborGarden);
					break;
				case TYPE.RankingNeighborGarden:
					mStateMachine.SwitchTo(StateDone);
					break;
			}
		}

		//ネイバー画面を開く前にオプトアウトを確認するステート
		private void StateCheckIgnoreBeforeNeighborGarden() {
			// Polled on each Update until the ignore check callback sets mFinishedCom.
			if(!mFinishedCom) {
				//通信中なら何も行わない
				return;
			}
			if(mIsIgnore) {
				//オプトアウトユーザだったため
				showIgnorePopup();
				// The page stays open and the event goes back to waiting; mIsVisit stays false.
				mStateMachine.SwitchTo(StateWaitInput);
			} else {
				//オプトアウト設定をしてないユーザだったため
				mIsVisit = true;
				mStateMachine.SwitchTo(StateCheckGardenBeforeNeighborGarden);
			}
		}

		//Webでアクション時に実行するステート
		private void StateCheckWebViewAction() {
			switch(mWebViewActionType) {
				case WEBVIEW_ACTION_TYPE.Visit:
					// Both flags are reset before the request so a result from an earlier visit is
					// not read.
					mFinishedCom = false;
					mIsIgnore = false;
					CommunicationModule fr = new CommunicationModule();
					fr.IgnoreCheck( mSelectedId,
									(Response res) => {
										mFinishedCom = true;
										// The value is turned into a string and converted, so
										// "true" in any letter case sets mIsIgnore; otherwise it
										// stays false.
										if(System.Convert.ToBoolean(res.Data["is_ignored"].ToString())) {
											mIsIgnore = true;
										}
									},
									null
									);
					// Switches without waiting for the response; the next state does the waiting.
					mStateMachine.SwitchTo(StateCheckIgnoreBeforeNeighborGarden);
					break;
				case WEBVIEW_ACTION_TYPE.Follow:
					mStateMachine.SwitchTo(StateSendFollow);
					break;
				case WEBVIEW_ACTION_TYPE.Unfollow:
					mStateMachine.SwitchTo(StateSendUnfollow);
					break;
				case WEBVIEW_ACTION_TYPE.Quest:
					mStateMachine.SwitchTo(StateStartQuest);
					break;
				case WEBVIEW_ACTION_TYPE.ShopGem:
					mStateMachine.SwitchTo(StateStartPopupShopGem);
					break;
				case WEBVIEW_ACTION_TYPE.Fortune:
					mStateMachine.SwitchTo(StateStartShareFortune);
					break;
				case WEBVIEW_ACTION_TYPE.ShopPlant:
				case WEBVIEW_ACTION_TYPE.ShopDecoration:
				case WEBVIEW_ACTION_TYPE.MinigameEvent:
				case WEBVIEW_ACTION_TYPE.Invite:
				case WEBVIEW_ACTION_TYPE.Serialcode:
					// These screens are not opened here; the event ends and WebViewActionType and
					// SelectedId stay readable through the public properties.
					mStateMachine.SwitchTo(StateDone);
					break;
				default:
					break;
			}
		}

		//イベントを削除して終了する
		private void StateDone() {
			this.mDone = true;
			// mDone is set before the view is removed and the machine exits, so IsDone is true
			// from this Update on.
			ViewEngine.GetInstance().RemoveView(mViewName, false);
			mStateMachine.Exit();
		}

		//ネイバー画面をUpdateする
		private void StateNeighborGarden() {
			this.mNeighborGarden.Update();
			if(this.mNeighborGarden.IsDone) {
				// Cleared so IsNeighborGarden is true only while the garden screen runs.
				this.mIsNeighborGarden = false;
				mStateMachine.SwitchTo(StateDone);
			}
		}

		//宝石ショップ画面をUpdateする
		private void StatePopupShopGem() {
			this.mPopupShopGem.Update();
			if(this.mPopupShopGem.IsDone) {
				mStateMachine.SwitchTo(StateDone);
			}
		}

		//クエスト画面をUpdateして閉じる
		private void StateQuest() {
			this.mQuest.Update();
			if(this.mQuest.IsDone) {
				mStateMachine.SwitchTo(StateDone);
			}
		}

		//フォローのリクエストを送るステート
		private void StateSendFollow() {
			mFinishedCom = false;
			FollowUserModule followUserModule = new FollowUserModule();
			followUserModule.SendFollowAdd( mSelectedId, mSelectedUserName, false,
				(bool isSuccess) => {
					mFinishedCom = true;
					// Only on success does the page get the follow button update, for example id
					// 123 gives "app.ranking.SetFollowButton(123, 1);".
					if(isSuccess) { 
						((WebViewObject)WebView.SharedInstance()).EvaluateJS("app.ranking.SetFollowButton(" + mSelectedId + ", 1);");
					}
				}
			);
			// The web page stays open; StateWaitFollow returns to StateWaitInput once the callback
			// arrives.
			mStateMachine.SwitchTo(StateWaitFollow);
		}

		//フォロー解除のリクエストを送るステート
		private void StateSendUnfollow() {
			mFinishedCom = false;
			FollowUserModule followUserModule = new FollowUserModule();
			followUserModule.SendFollowRemove( mSelectedId,
				() => {
					// The callback has no success flag, so the button is always set to state 2
					// when it runs.
					mFinishedCom = true;
					((WebViewObject)WebView.SharedInstance()).EvaluateJS("app.ranking.SetFollowButton(" + mSelectedId + ", 2);");
				}
			);
			mStateMachine.SwitchTo(StateWaitUnfollow);
		}

		//イベントを開始する(minigameのtop画面を開いたときはこのステートから実行)
		private void StateStart() {
			// Stays empty for any type not listed in the switch.
			string            genre       = string.Empty;
			System.Collections.Hashtable  data        = new System.Collections.Hashtable();
			switch(mType) {
				case TYPE.Event:
					mViewName = "Common.Announce";
					// Only the Event page passes its type in the view data.
					data["type"] = EventView.TYPE.Event;
					// The Event page uses the current minigame master id from the model, while the
					// ranking page uses the constructor's eventId, for example 5 gives
					// "?action_minigame_event_ranking=true&event_master_id=5".
					genre = string.Format("?action_minigame_event_top=true&event_master_id={0}", UserMinigameEventModel.Get().MinigameMasterId);
					break;
				case TYPE.RankingNeighborGarden:
					mViewName = "Common.Information";
					genre = string.Format("?action_minigame_event_ranking=true&event_master_id={0}", this.mEventId);
					break;
				case TYPE.Special:
					mViewName = "Common.Announce";
					genre = "?action_news=true";
					break;
				case TYPE.Information:
					mViewName = "Common.Announce";
					genre = "?action_announce=true";
					break;
			}
			data["open_url"]  = genre;
			ViewEngine.GetInstance().AddView(mViewName, data, -1, null);
			// Handlers are registered after the view is added; they only record data that
			// StateWaitInput reads later.
			setWebViewAction();
			mStateMachine.SwitchTo(StateWaitInput);
		}

		//ネイバー画面を表示する
		private void StateStartNeighborGarden() {
			// The web page is removed before the garden screen is created.
			ViewEngine.GetInstance().RemoveView(mViewName, false);
			// mSelectedId and mEventId here come from the system.Visit handler.
			this.mNeighborGarden = new NeighborGarden(this.mSelectedId, 4, this.mEventId);
			this.mIsNeighborGarden = true;
			mStateMachine.SwitchTo(StateNeighborGarden);
		}

		//宝石ショップ画面を表示する
		private void StateStartPopupShopGem() {
			ViewEngine.GetInstance().RemoveView(this.mViewName, false);
			this.mPopupShopGem = new PopupShopGem(false);
			mStateMachine.SwitchTo(StatePopupShopGem);
		}

		//クエスト画面を表示する
		private void StateStartQuest() {
			ViewEngine.GetInstance().RemoveView(this.mViewName, false);
			this.mQuest = new Quest((int)this.mSelectedId);
			mStateMachine.SwitchTo(StateQuest);
		}

		//占い画面を表示する
		private void StateStartShareFortune() {
			// Unlike the other screens, this state fixes mViewName to Common.Announce before
			// removing the view.
			mViewName = "Common.Announce";
			ViewEngine.GetInstance().RemoveView(mViewName, false);
			this.mShareFortune = new ShareFortune();
			mStateMachine.SwitchTo(StateWaitShareFortune);
		}

		//フォローし終わったら動くステート
		private void StateWaitFollow() {
			if(mFinishedCom) { 
				mStateMachine.SwitchTo(StateWaitInput); 
			}
		}

		//入力待ち状態
		private void StateWaitInput() {
			EventInfo info;
			// Queued events for this view are drained in order; a matched Escape, Close or Back
			// returns at once, leaving later events and any pending web action for the next
			// Update.
			while(ViewEngine.GetInstance().TryPopEvent(this.mViewName, out info)) {
				switch(info.Name) {
					case "EscapePress":
						// Escape steps back through web history while possible and only ends the
						// event when it cannot.
						if(WebViewEngine.Instance.CanGoBack()) {
							WebViewEngine.Instance.GoBack(); 
						}
						else {
							mStateMachine.SwitchTo(StateDone);
						}
						return;
					case "ClosePress":
						mStateMachine.SwitchTo(StateDone);
						return;
					case "BackPress":
						WebViewEngine.Instance.GoBack();
						return;
				}
			}
			// Reached only when no button event returned earlier in this Update.
			if(mIsWebViewAction) {
				mIsWebViewAction = false;
				mStateMachine.SwitchTo(StateCheckWebViewAction);
			}
		}

		//占いに遷移して動くステート
		private void StateWaitShareFortune() {
			mShareFortune.Update();
			if(mShareFortune.IsDone) {
				mStateMachine.SwitchTo(StateDone);
			}
		}

		//フォロー解除し終わったら動くステート
		private void StateWaitUnfollow() {
			if(mFinishedCom) { 
				mStateMachine.SwitchTo(StateWaitInput); 
			}
		}

		//オプトアウト対象だったときのポップアップを表示する
		private void showIgnorePopup() {
			ViewEngine.GetInstance().ShowPopup( LwfPopupWindow.WindowType.S , LwfPopupWindow.BackgroundType.NORMAL
				, LwfPopupWindow.Label.SHOW
				, MasterTextModel.GetErrorMessage(31902), 
				string.Empty, string.Empty, string.Empty, 0, 0, 0, 0, 0, 0, -1, -1, null, null, null, null, null, null, null, false, false, null, null, null );
		}

		//Webビューでの動作に対してアクションを登録：各アクション先にIDでパラメータを渡して画面をまたいで動作できないため
		private void setWebViewAction() {
			// Each handler checks that its required keys are present and otherwise leaves every
			// field unchanged.
			WebViewEngine.Instance.AddHandler("system.Visit", (Hashtable h) => {
				//訪問ページに遷移
				if(h["userId"] != null && h["eventId"] != null) {
					this.mIsWebViewAction = true;
					this.mWebViewActionType = WEBVIEW_ACTION_TYPE.Visit;
					// userId is cast to string before conversion, while eventId is converted
					// straight from the object.
					this.mSelectedId = System.Convert.ToInt64((string)h["userId"]);
					// Overwrites the constructor's event id, so the neighbor garden opens for the
					// visited event.
					this.mEventId = System.Convert.ToInt32(h["eventId"]);
				}
			});
			WebViewEngine.Instance.AddHandler("system.Follow", (Hashtable h) => {
				//フォローをクリック
				if(h["userId"] != null && h["nickname"] != null) {
					this.mIsWebViewAction = true;
					this.mWebViewActionType = WEBVIEW_ACTION_TYPE.Follow;
					this.mSelectedId = System.Convert.ToInt64((string)h["userId"]);
					this.mSelectedUserName = (string)h["nickname"];
				}
			});
			WebViewEngine.Instance.AddHandler("system.Unfollow", (Hashtable h) => {
				//フォロー解除をクリック
				if(h["userId"] != null) {
					this.mIsWebViewAction = true;
					this.mWebViewActionType = WEBVIEW_ACTION_TYPE.Unfollow;
					this.mSelectedId = System.Convert.ToInt64((string)h["userId"]);
				}
			});
			WebViewEngine.Instance.AddHandler("system.ChangeState", (Hashtable h) => {
				//他の画面に遷移
				if(h["type"] != null && h["id"] != null) {
					this.mIsWebViewAction = true;
					string type = (string)h["type"];
					switch(type) {
						case "shop_plant":          //植物ショップページ
							this.mWebViewActionType = WEBVIEW_ACTION_TYPE.ShopPlant;
							break;
						case "shop_decoration":     //飾りショップページ
							this.mWebViewActionType = WEBVIEW_ACTION_TYPE.ShopDecoration;
							break;
						case "shop_gem":            //宝石ショップページ
							this.mWebViewActionType = WEBVIEW_ACTION_TYPE.ShopGem;
							break;
						case "minigame_event":      //ミニゲームの種に遷移
							this.mWebViewActionType = WEBVIEW_ACTION_TYPE.MinigameEvent;
							break;
						case "invite":              //招待ページ
							this.mWebViewActionType = WEBVIEW_ACTION_TYPE.Invite;
							break;
						case "quest":               //クエストページ
							this.mWebViewActionType = WEBVIEW_ACTION_TYPE.Quest;
							break;
						case "fortune":             //占いぺージ
							this.mWebViewActionType = WEBVIEW_ACTION_TYPE.Fortune;
							break;
						case "serialcode":          //シリアルコード入力画面
							this.mWebViewActionType = WEBVIEW_ACTION_TYPE.Serialcode;
							break;
						default:
							// An unknown type logs a warning and clears the flag, so nothing is
							// routed, but mSelectedId below is still overwritten.
							ErrorEngine.LogWarning("Change Type is not registerd. changeStateType={0}", type);
							this.mIsWebViewAction = false;
							break;
					}
					this.mSelectedId = System.Convert.ToInt64(h["id"]);
				}
			});
		}

		//==============================================================
		// public methods
		//==============================================================
		/// <summary>
		/// アクションタイプの取得
		/// </summary>
		public WEBVIEW_ACTION_TYPE WebViewActionType { get { return this.mWebViewActionType; } }
		/// <summary>
		/// 訪問かどうかを取得
		/// </summary>
		public bool IsVisit { get { return this.mIsVisit; } }
		/// <summary>
		/// Webから選択したユーザのIDを取得
		/// </summary>
		public long SelectedId { get { return this.mSelectedId; } }
		/// <summary>
		/// ネイバー画面かどうか
		/// </summary>
		public bool IsNeighborGarden { get { return this.mIsNeighborGarden; } }
		/// <summary>
		/// イベントを終了するかどうか
		/// </summary>
		public bool IsDone { get { return this.mDone; } }
		/// <summary>
		/// Updateで実行するステートを呼ぶ
		/// </summary>
		public void Update() {
			// Runs the current state through the state machine; it must be called repeatedly for
			// requests, screens and input to progress.
			this.execState();
		}
	}
}
