/*
 * Registers a lookup with the sound engine that maps an event key to its master sound entries.
 * Init first fills the ignore list from sIgnorePressEvents and every master TriggerEvent ending in
 * Press, so Init must run before any lookup. A key with no entries falls back to Basic.Tap when it
 * ends in Press and is not in that list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{

public class SoundModule {
	
	private static string[] sIgnorePressEvents = new string[]
	{
	};
	private static List<string> sIgnorePressSoundList;

	// リソースロード対象のデータ用
	private static IEnumerable<global::SoundEngine.MasterSoundInfo> soundInfo(string key)
	{
		bool found = false;

		foreach(var info in MasterSoundModel.SoundInfo (key))
		{
			found = true;
			yield return info;
		}

		// The iterator is lazy, so this check runs only when the engine enumerates the result.
		if (!found && key.EndsWith("Press") && !sIgnorePressSoundList.Contains(key)) {
			foreach (var info in MasterSoundModel.SoundInfo("Basic.Tap")) {
				yield return info;
			}
		}
	}

	public static void Init() {
			sIgnorePressSoundList = new List<string>();
			foreach(var key in sIgnorePressEvents)
			{
				sIgnorePressSoundList.Add(key);
			}
			foreach(var info in MasterSoundModel.Find())
			{
				if(info.TriggerEvent.EndsWith("Press"))
				{
					sIgnorePressSoundList.Add(info.TriggerEvent);
				}
			}
			global::SoundEngine.GetInstance().Init(new global::SoundEngine.SoundInfo((string x) => soundInfo(x)));
	}
}

}
