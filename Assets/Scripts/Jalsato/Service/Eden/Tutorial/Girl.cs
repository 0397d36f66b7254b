/*
 * Drives the tutorial character through a label string. Init picks a Dialog.State from the request
 * and from the character's current state, combines it with a position, and writes the label back
 * to the module. When mIsTrigger is set, a timer of TimeToNext seconds fires TutorialEngine_Timer,
 * which is the only event IsTriggered accepts.
 */
using UnityEngine;
using Jalsato.Ville;

namespace Jalsato.Service.Eden.Tutorial
{
	public class Girl : ActionBase
	{
		PresentationTutorialCharacterModule mModule = new PresentationTutorialCharacterModule();
		const float TimeToNext = 0.5f; // lwfの表示アニメ時間lwf秒 + lwfとunityのサンドイッチ表示バグの暫定対応
		Dialog.Request mRequest;
		Dialog.Position mPosition;
		
		// show, :clap
		public Girl(Dialog.Position position, Dialog.Request request = Dialog.Request.Show) : base()
		{
			mRequest = request;
			mPosition = position;
			// A Show request needs an explicit position. Unknown or Inherit only log an error, and
			// construction still continues.
			if (position == Dialog.Position.Unknown || position == Dialog.Position.Inherit)
			{
				ErrorEngine.LogError("invalid parameter: " + position);
			}
			if (Dialog.IsShown(mModule.GetLabel()))
			{
				ErrorEngine.LogError("girl is shown already: " + position);
			}
		}
		
		// hide, clap
		public Girl(Dialog.Request request = Dialog.Request.Hide)
		{
			// Inherit makes updatePosition reuse whatever position the current label already
			// holds.
			mRequest = request;
			mPosition = Dialog.Position.Inherit;
		}
		
		void updatePosition()
		{
			if (mPosition == Dialog.Position.Inherit)
			{
				mPosition = Dialog.ToPosition(mModule.GetLabel());
			}
		}
		
		public override void Init ()
		{
			Dialog.State state;
			// Example: a Show request while the character is clapped yields ChangeToNormal rather
			// than Showing. Any request other than Show or Clap is handled as a hide.
			if (mRequest == Dialog.Request.Show)
			{
				if (Dialog.IsShown(mModule.GetLabel()))
				{
					state = Dialog.State.Shown;
				}
				else if (Dialog.IsClapped(mModule.GetLabel()))
				{
					state = Dialog.State.ChangeToNormal;
				}
				else
				{
					state = Dialog.State.Showing;
				}
			}
			else if (mRequest == Dialog.Request.Clap)
			{
				if (Dialog.IsShown(mModule.GetLabel()))
				{
					state = Dialog.State.ChangeToClap;
				}
				else if (Dialog.IsClapped(mModule.GetLabel()))
				{
					state = Dialog.State.Clapped;
				}
				else
				{
					state = Dialog.State.Clapping;
				}
			}
			else if (Dialog.IsClapped(mModule.GetLabel()))
			{
				state = Dialog.State.HidingClap;
			}
			else
			{
				state = Dialog.State.Hiding;
			}
			// Position is resolved before SetLabel, so Inherit reads the position from the label
			// that is still in place.
			updatePosition();
			mModule.SetLabel(Dialog.MakeLabel(state, mPosition));
			if (mIsTrigger)
			{
				TutorialEngine.GetInstance().SetTimerEvent(TimeToNext);
			}
		}
		
		protected override bool IsTriggered (TutorialEvent e, object obj)
		{
			return e == TutorialEvent.TutorialEngine_Timer;
		}
	}
}
