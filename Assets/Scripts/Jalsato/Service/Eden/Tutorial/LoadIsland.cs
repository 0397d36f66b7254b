/*
 * Reads the tutorial island JSON from EdenConstants.TUTORIAL_ISLAND into IslandModule, then raises
 * Island_Loaded itself, which its own IsTriggered accepts.
 */
using UnityEngine;
using Jalsato.Ville;

namespace Jalsato.Service.Eden.Tutorial
{
	public class LoadIsland : ActionBase
	{
		public LoadIsland ()
		{
		}
		
		public override void Init ()
		{
			Load();
			TutorialEngine.GetInstance().Event(TutorialEvent.Island_Loaded, null);
		}
		
		protected override bool IsTriggered (TutorialEvent e, object obj)
		{
			return e == TutorialEvent.Island_Loaded;
		}
		
		public static void Load()
		{
			var path = EdenConstants.TUTORIAL_ISLAND;
			var remote = Jalsato.Ville.LitJson.JsonMapper.ToObject(FileUtility.ReadText(path));
			new IslandModule().LoadAll(remote, 1); // nullが渡されるので、引数に適当にこの値を入れた。
		}
	}
}
