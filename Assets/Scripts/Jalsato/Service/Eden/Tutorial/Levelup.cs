/*
 * Replays the level-up unlock presentation by pushing a LEVELUP_UNLOCK user event with the
 * previous level, the new level and the unlocked items. It then waits LevelupEffectTime seconds
 * for the engine timer.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Jalsato.Service.Eden.Tutorial
{
	public class Levelup : ActionBase
	{
		const float LevelupEffectTime = 7f; // effect_user_player_HPLV.lwf の長さ
		int mNextLevel;
		List<Hashtable> mItems;
		
		public Levelup (int nextLevel, List<Hashtable> items)
		{
			mNextLevel = nextLevel;
			mItems = items;
		}
		
		public override void Init ()
		{
			// Player.cs の UpdateEventUserExec の 'EVENT_TYPE.LEVELUP_UNLOCK' と同じ。
			Hashtable data = new Hashtable();
			// The previous level is derived: nextLevel 5 gives before_level 4 and after_level 5.
			data.Add("before_level", mNextLevel - 1);
			data.Add("after_level", mNextLevel);
			data.Add("unlock_models", mItems);
			
			Game.Current.PushUserEvent(Main.UserEvent.EVENT_TYPE.LEVELUP_UNLOCK, data, false);
			TutorialEngine.GetInstance().SetTimerEvent(LevelupEffectTime);
		}
		
		public override bool ShouldSkip (TutorialEvent e, object obj)
		{
			// Only commands whose name contains WindowMessageUserLevelupunlock return false. Every
			// other command and every other event returns true.
			if (e == TutorialEvent.CommandEngine_Execute)
			{
				var command = (string)obj;
				if (command.Contains("WindowMessageUserLevelupunlock"))
				{
					return false;
				}
			}
			return true;
		}
		
		protected override bool IsTriggered (TutorialEvent e, object obj)
		{
			return e == TutorialEvent.TutorialEngine_Timer;
		}
	}
}
