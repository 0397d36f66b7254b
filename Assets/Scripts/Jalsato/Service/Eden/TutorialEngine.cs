/*
 * Drives the active tutorial through a lazily created singleton: Start builds a TutorialSet, and
 * Update forwards raised hold events, message view events and an expired timer to it. Next
 * advances the saved tutorial id and index in TutorialModel. When the last step of an id finishes
 * it tells the server and applies returned present data, and once the next id is invalid it
 * removes the tutorial views and saves id 0. A TutorialException caught in Update, Start, Next,
 * Event or ShouldSkip logs and drops the singleton, so the next GetInstance builds an engine with
 * no tutorial. Block entries override ShouldSkip, and while IsInteractive is off ShouldInput
 * accepts input only for tutorial message LWFs.
 */
using Jalsato.Service.Eden.Tutorial;
using Jalsato.Ville;
using Jalsato.Ville.LitJson;
using static Jalsato.Service.Eden.Logger;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Jalsato.Service.Eden {
	public class TutorialEngine {
		/// <summary>
		/// Created on the first GetInstance; DestroyInstance drops it together with all its state.
		/// </summary>
		private static TutorialEngine mInstance;
		private TutorialEngine() {
			mCheckTime = 0;
			holdEventList = new Dictionary<TutorialEvent, bool>();
			blockEventList = new Dictionary<TutorialEvent, bool>();
		}
		public static TutorialEngine GetInstance() {
			if(mInstance == null) {
				mInstance = new TutorialEngine();
			}
			return mInstance;
		}
		public static void DestroyInstance() {
			mInstance = null;
		}

		/// <summary>
		/// Time.time at which the timer event fires; 0 means no timer is set.
		/// </summary>
		private float mCheckTime;

		//----------------------------------------------------------------
		// progress state
		//----------------------------------------------------------------
	
		private TutorialSet mTutorial;
		public TutorialSet Tutorial { get { return mTutorial; } }

		/// <summary>
		/// Most methods do nothing, return false or allow everything when no tutorial set is
		/// active.
		/// </summary>
		public bool IsBusy { get { return mTutorial != null; } }

		private bool mIsInteractive = true;
		public bool IsInteractive {
			get {
				return mIsInteractive;
			}
			set {
				mIsInteractive = value;
			}
		}

		/// <summary>
		/// Registered events map to true once Event has fired them; from then on Update re-sends
		/// them on every frame until they are removed.
		/// </summary>
		private Dictionary<TutorialEvent, bool> holdEventList;
		/// <summary>
		/// A present entry decides ShouldSkip for that event without asking the tutorial, even when
		/// its value is false.
		/// </summary>
		private Dictionary<TutorialEvent, bool> blockEventList;

		//----------------------------------------------------------------
		// controls
		//----------------------------------------------------------------

		public int Id {
			get {
				return TutorialModel.Get().Id;
			}
		}

		//----------------------------------------------------------------
		// methods
		//----------------------------------------------------------------

		public void Update() {
			if(!IsBusy) {
				return;
			}
			try {
				// Event writes to holdEventList, so the raised keys are collected first instead of
				// calling it while enumerating the dictionary.
				List<TutorialEvent> eventList=new List<TutorialEvent>();
				foreach(TutorialEvent e in holdEventList.Keys) {
					if(holdEventList[e]) {
						eventList.Add(e);
					}
				}
				foreach(TutorialEvent e in eventList) {
					Event(e);
				}
				EventInfo info;
				while(ViewEngine.GetInstance().TryPopEvent("Tutorialplus.Message",out info)) {
					switch(info.Name) {
					case "MessagePress":
						Event(TutorialEvent.Message_Press);
						break;
					case "ShowStop":
						Event(TutorialEvent.Message_ShowStop);
						break;
					case "HideStop":
						Event(TutorialEvent.Message_HideStop);
						break;
					}
				}
				// One queued event of this view is popped and discarded each frame.
				ViewEngine.GetInstance().TryPopEvent("Window.Message.Present",out info);
				// The timer fires once, for example SetTimerEvent(2) at Time.time 10 sets 12, and
				// the first busy Update after 12 clears it and sends the event.
				if(mCheckTime!=0&&Time.time>mCheckTime) {
					mCheckTime=0;
					if(mTutorial!=null) {
						mTutorial.Event(TutorialEvent.TutorialEngine_Timer);
					}
				}
			} catch( TutorialException e ) {
				ErrorEngine.LogError( "{0}", e.ToString() );
				DestroyInstance();
			}
		}

		public void Start() {
			if(IsBusy) {
				return;
			}
			try {
				this.start(TutorialSet.Create());
			} catch( TutorialException e ) {
				ErrorEngine.LogError( "{0}", e.ToString() );
				DestroyInstance();
			}
		}

		void start(TutorialSet tutorial) {
			mTutorial = tutorial;
			mTutorial.OnStart();
			mTutorial.Init();
		}

		public void Next() {
			if(!IsBusy) {
				return;
			}
			try {
				// pre update
				TutorialModel tut = TutorialModel.Get();
				// The last step of an id tells the server and moves to the next id at index 0; any
				// other step only advances the index.
				if(mTutorial.IsLastStep()) {
					CommunicationModule m=new CommunicationModule();
					// The response is handled later; the id is advanced and saved below without
					// waiting for it.
					m.TutorialEnd( tut.Id 
						,(Response res) => {
							if(!res.IsStatusOK) {
								// ここにきたときに、チュートリアルが中断していた場合は
								// チュートリアルをやり直させる可能性があります。
								ErrorEngine.LogError("api_totorial_end failed. {0}", res.ErrorCode);
							} else {
								parseIncentive(res.Data);
							}
						}
						,new List<int>() { 10002 });
					// next id
					tut.Id = tut.Id + 1;
					tut.Index = 0;
					tut.Save();
					ErrorEngine.Log("[Tutorial] next id=" + tut.Id + ", index=" + tut.Index);
					// No tutorial set exists for the new id, so the tutorial ends and id 0 is
					// saved.
					if(!mTutorial.IsValidId(tut.Id)) {
						// finish
						ViewEngine engine = ViewEngine.GetInstance();
						engine.RemoveView("Tutorial.Character" , false);
						engine.RemoveView("Tutorialplus.Message", false);
						tut.Id = 0;
						tut.Save();
						// Clearing mTutorial makes IsBusy false, so later calls do nothing.
						mTutorial = null;
						EdenUserModel.NotifyAll();
						Trace.Progress.Add(Trace.Progress.CheckPoint.GARDEN_READY);
						return;
					}
				} else {
					tut.Index++;
					tut.Save();
				}
				// Init runs for the new step whether only the index or the whole id changed.
				mTutorial.Init();
			} catch( TutorialException e ) {
				ErrorEngine.LogError(e.Format,e.Args);
				DestroyInstance();
			}
		}

		public void AddHoldEvent(TutorialEvent e) {
			// A duplicate keeps its current raised flag and only logs a warning.
			if(holdEventList.ContainsKey(e)) {
				ErrorEngine.LogWarning(e.ToString()+" is already in the hold event list");
			} else {
				holdEventList.Add(e, false);
			}
		}

		public void RemoveHoldEvent(TutorialEvent e) {
			if(holdEventList.ContainsKey(e)) {
				holdEventList.Remove(e);
			} else {
				ErrorEngine.LogWarning(e.ToString()+" is not in the hold event list");
			}
		}

		public void SetBlockEvent(TutorialEvent e, bool block) {
			blockEventList[e] = block;
		}

		public bool Event(TutorialEvent e, object  obj = null) {
			if(!IsBusy) {
				return false;
			}
			// The flag is raised only for registered events.
			if(holdEventList.ContainsKey(e)) {
				holdEventList[e] = true;
			}
			try {
				return mTutorial.Event(e,obj);
			} catch( TutorialException ex ) {
				ErrorEngine.LogError(ex.ToString());
				DestroyInstance();
				return false;
			}
		}

		public bool ShouldSkip(TutorialEvent e, object obj = null) {
			if(!IsBusy) {
				return false;
			}
			if(blockEventList.ContainsKey(e)) {
				return blockEventList[e];
			}
			try {
				return mTutorial.ShouldSkip(e,obj);
			} catch( TutorialException exception ) {
				ErrorEngine.LogError( "{0}", exception.ToString() );
				DestroyInstance();
				return false;
			}
		}

		public void SetTimerEvent(float second) {
			// Zero or a negative delay fires at once when a tutorial is active; otherwise the
			// deadline is stored, and a delay of 0 with no tutorial stores the current time.
			if(second <= 0 && mTutorial != null) {
				mTutorial.Event(TutorialEvent.TutorialEngine_Timer);
			} else {
				mCheckTime = Time.time+second;
			}
		}

		public bool ShouldInput(LWFObject lwf) {
			if(lwf == null) {
				ErrorEngine.LogWarning("lwf is null");
				// A null LWF is allowed input after a warning.
				return true;
			}
			if(IsInteractive || lwf.lwfName.StartsWith("TutorialplusMessage")) {
				return true;
			}
			return false;
		}

		public bool ShouldAddView(string view) {
			if(!IsBusy) {
				return true;
			}
			// With a tutorial active, the tutorial set decides which views may be added.
			return Tutorial.ShouldAddView(view);
		}

		private void updatePresent(JsonData json) {
			UserCommonModule uc = new UserCommonModule();
			// Each array element is applied as one present entry.
			for (int i = 0; i < json.Count; i++) {
				JsonData data = (JsonData)json[i];
				// DON'T WRITE TO FILE
				uc.UpdatePresent(data, false);
			}
		}

		private void parseIncentive(JsonData json) {
			// Non-object data is ignored; only arrays under present.preentry,
			// present.garden.garden_num and present.garden.rank_in_num are applied.
			if(!json.IsObject) return;
			JsonData present = json["present"];
			if(present != null && present.IsObject) {
				JsonData preentry = present["preentry"];
				if(preentry != null && preentry.IsArray) {
					updatePresent(preentry);
				}
				JsonData garden = present["garden"];
				if(garden != null && garden.IsObject) {
					JsonData garden_num = garden["garden_num"];
					if(garden_num != null && garden_num.IsArray) {
						updatePresent(garden_num);
					}
					JsonData rank_in_num = garden["rank_in_num"];
					if(rank_in_num != null && rank_in_num.IsArray) {
						updatePresent(rank_in_num);
					}
				}
			}
		}
	}
}
