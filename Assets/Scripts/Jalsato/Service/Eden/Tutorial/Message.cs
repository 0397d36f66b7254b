/*
 * Shows, moves or hides the tutorial message dialog, whose state and position live in the module's
 * label. Init compares the current label with the request. A hidden dialog is first sent to
 * Showing. A Hide request, or a dialog at another known position, is sent to Hiding. Only
 * otherwise is the text set as Shown and the step marked completed. IsTriggered re-runs Init on
 * each Message_ShowStop and Message_HideStop, so a move to a new position passes through several
 * animation rounds before the text appears.
 */
using System;
using UnityEngine;
using Jalsato.Ville;

namespace Jalsato.Service.Eden.Tutorial
{
	public class Message : ActionBase
	{
		PresentationTutorialplusMessageModule mModule = new PresentationTutorialplusMessageModule();
		Dialog.Request mRequest;
		Dialog.Position mPosition;
		string mMessage;
		/// <summary>
		/// Called at the start of every Init that has not yet completed. It receives this instance,
		/// so it can call SetMessage before the text is shown.
		/// </summary>
		InitDelegate mInitDelegate;
		bool mIsTriggerWithoutIcon;
		
		public Message(string message, Dialog.Position position = Dialog.Position.Inherit, bool isTriggerWithoutIcon = false) : base()
		{
			mRequest = Dialog.Request.Show;
			mPosition = position;
			mMessage = message;
			mIsTriggerWithoutIcon = isTriggerWithoutIcon;
		}
		
		public Message(Dialog.Request request = Dialog.Request.Hide) : base()
		{
			mRequest = request;
			mPosition = Dialog.Position.Inherit;
			if (request != Dialog.Request.Hide)
			{
				ErrorEngine.LogError("only Request.Hide can be set in this constructor");
			}
		}
		
		public delegate void InitDelegate(Message message);
		public Message(InitDelegate initDelegate, Dialog.Position position = Dialog.Position.Inherit) : base()
		{
			mRequest = Dialog.Request.Show;
			mPosition = position;
			mInitDelegate = initDelegate;
		}
		
		void updatePosition()
		{
			if (mPosition == Dialog.Position.Inherit)
			{
				mPosition = Dialog.ToPosition(mModule.GetLabel());
			}
		}
		
		public void SetMessage(string message)
		{
			mMessage = message;
		}
		
		/// <summary>
		/// Set once the text is shown. After that, Init returns at once, including when IsTriggered
		/// calls it.
		/// </summary>
		bool completed = false;
		public override void Init ()
		{
			if (completed)
			{
				return;
			}
			if (mInitDelegate != null)
			{
				mInitDelegate(this);
			}
			var label = mModule.GetLabel();
			var currentPosition = Dialog.ToPosition(label);
			updatePosition();
			if (Dialog.IsHidden(label))
			{
				// 非表示状態で非表示リクエストが来たらエラー。
				if (mRequest == Dialog.Request.Hide)
				{
					ErrorEngine.LogError("message dialog is hidden already");
				}
				// この直後に Temporarily.cs などで、
				// 非表示状態で別の場所に表示リクエストが来ることがあるので、ここで非表示リクエストをせず、無視。
				mModule.SetMessage(string.Empty, Dialog.MakeLabel(Dialog.State.Showing, mPosition), false);
			}
			else if (mRequest == Dialog.Request.Hide || (currentPosition != Dialog.Position.Unknown && !Dialog.IsSamePosition(currentPosition, mPosition)))
			{
				mModule.SetMessage(string.Empty, Dialog.MakeLabel(Dialog.State.Hiding, currentPosition), false);
			}
			else
			{
				// With mIsTriggerWithoutIcon the module is told there is no trigger, and the step
				// instead completes on Message_ShowStop.
				var isTrigger = (mIsTriggerWithoutIcon) ? false : mIsTrigger;
				mModule.SetMessage(mMessage, Dialog.MakeLabel(Dialog.State.Shown, mPosition), isTrigger);
				completed = true;
			}
		}
		
		protected override bool IsTriggered (TutorialEvent e, object obj)
		{
			// Order matters here. A Hide request completes on HideStop before Init is re-run, and
			// Message_Press only counts when mIsTrigger is set.
			if (e == TutorialEvent.Message_HideStop && mRequest == Dialog.Request.Hide)
			{
				return true;
			}
			if (e == TutorialEvent.Message_Press && mIsTrigger)
			{
				return true;
			}
			if (e == TutorialEvent.Message_HideStop || e == TutorialEvent.Message_ShowStop)
			{
				Init();
			}
			if (e == TutorialEvent.Message_ShowStop && mIsTriggerWithoutIcon)
			{
				return true;
			}
			return false;
		}
		
		public override bool ShouldSkip (TutorialEvent e, object obj)
		{
			if (e == TutorialEvent.CommandEngine_Execute)
			{
				var command = (string)obj;
				if (command.Contains("TutorialplusMessage"))
				{
					return false;
				}
			}
			return true;
		}
	}
}
