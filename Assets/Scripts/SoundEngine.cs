/*
 * Plays background music and short sounds through audio sources found under the main camera,
 * resolving each event key to sound records through a delegate supplied to Init. mPlayingList maps
 * every audio source to the Sound it is playing, or to null when that source is free. Loaded clips
 * are cached by id, and the least useful clip is evicted once the cache reaches its cap. Update
 * must run every frame after Init. It applies the BGM fade-out and time limit, frees sources that
 * have finished, restores the BGM volume once ME sounds end, and moves through the BGM playlist.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

using UnityEngine;

using Jalsato.Ville;


public class SoundEngine : IDisposable {
	public class PlayAttr {
		public bool ShouldLoop;
		public TimeSpan FadeIn = new TimeSpan(0);
		public TimeSpan FadeOut = new TimeSpan(0);
		/// <summary>
		/// The default of MaxValue means no time limit, because elapsed time never exceeds it.
		/// </summary>
		public TimeSpan Period = TimeSpan.MaxValue;
	}

	// MasterSoundInfoを受け取る関数型の定義
	public delegate IEnumerable<MasterSoundInfo> SoundInfo(string key);

	// 音の種類（優先度）
	public enum Type {
		BGM = 1,
		ME  = 2,
		SE  = 3,
	}

	// 音声Path
	public class MasterSoundInfo {
		public readonly int Id;
		public readonly string Filename;
		public readonly Type Type;
		public readonly string TriggerEvent;
		public readonly string FinishEvent;
		public MasterSoundInfo(int id, string filename, Type type, string triggerEvent, string finishEvent = null) {
			Id = id;
			Filename = filename;
			Type = type;
			TriggerEvent = triggerEvent;
			FinishEvent = finishEvent;
		}
		public override string ToString() {
			return string.Format("id={0}, trigger={1}, type={2}, trigger={3}, finish={4}", Id, TriggerEvent, Type, Filename, FinishEvent);
		}
	}

	// サウンドアセット管理
	public class Sound : IComparable {
		private const string SOUND_PREFIX = "Sound/";
		public readonly MasterSoundInfo Info;
		public readonly UnityEngine.AudioClip Clip;
		public readonly PlayAttr Attr;
		/// <summary>
		/// Last time IsPlaying was set. CompareTo and cache eviction use it to find the least
		/// recently used clip.
		/// </summary>
		private DateTime time;
		private DateTime startTime;
		private bool isPlaying;
		public Sound(MasterSoundInfo info, PlayAttr attr = null) {
			Clip = Resources.Load(SOUND_PREFIX + info.Filename) as AudioClip;
			if(Clip == null) {
				ErrorEngine.LogError("missing sound file: " + info.Filename);
			}
			Info = info;
			Attr = attr;
		}
		public bool IsPlaying {
			get { return isPlaying; }
			set {
				isPlaying = value;
				time = DateTime.Now;
				if (value) startTime = time;
			}
		}
		public DateTime StartTime {
			get { return startTime; }
		}
		/// <summary>
		/// Idle sounds sort before playing ones, and older changes sort before newer ones, so after
		/// Sort index 0 is the best eviction candidate.
		/// </summary>
		public int CompareTo(object obj) {
			Sound s = (Sound)obj;
			if (isPlaying && !s.isPlaying) return 1;
			if (!isPlaying && s.isPlaying) return -1;
			return time.CompareTo(s.time);
		}
		public override string ToString() {
			return Info.ToString() + ", isPlaying=" + isPlaying;
		}
	}

	// 音量プリセット
	private enum Volume {
		Normal = 0,
		Small = 1,
	}
	private const float VOLUME_NORMAL = 1.0f;
	private const float VOLUME_SMALL = 0.2f;

	// BGM AudioSource
	private AudioSource mBGMAudioSource;

	// SoundEngineにロードされているSoundアセットのリスト
	private List<Sound> mSoundList = new List<Sound>();
	// SoundEngineにロードされているSoundアセットの辞書
	private Dictionary<int, Sound> mSoundDictionary = new Dictionary<int, Sound>();
	// 再生状態かどうか
	private Dictionary<AudioSource, Sound> mPlayingList = new Dictionary<AudioSource, Sound>();
	// 再生中のMEの終了イベント名のリスト
	private List<string> mMEFinishEventList = new List<string>();
	// SE AudioSourceリスト（SE再生に利用可能なAudioSource）
	private List<AudioSource> mSEAudioSources= new List<AudioSource>();
	// キー・イベント名とSoundInfoのデリゲート
	private SoundInfo mSoundInfo;

	// BGM 再生用パラメータ
	private string[] mBGMPlayList;
	private PlayAttr[] mBGMPlayAttrs;
	private int mCurrentBGM;
	private bool mShouldBGMPlayListLoop;

	// SE最大ロード数
	private static int SOUND_LOAD_MAX = 100;
	/// <summary>
	/// Single shared instance created lazily by GetInstance. DestroyInstance only drops the
	/// reference and does not stop playback.
	/// </summary>
	private static SoundEngine sInstance;

	private SoundEngine() {}

	public static SoundEngine GetInstance () {
		if (sInstance == null) {
			sInstance = new SoundEngine();
		}
		return sInstance;
	}
	public static void DestroyInstance() {
		sInstance = null;
	}

	/// <summary>
	/// Registers the camera child named "BGM" and every child whose name starts with "SE" as a free
	/// source. A child with that prefix but no AudioSource is skipped.
	/// </summary>
	public void Init (SoundInfo soundInfo) {
		mSoundInfo = soundInfo;
		mPlayingList.Clear();
		mSEAudioSources.Clear();
		mSoundList.Clear();
		foreach (Transform child in Camera.main.gameObject.transform) {
			if(child.name == "BGM") {
				mBGMAudioSource = child.gameObject.GetComponent("AudioSource") as AudioSource;
				mPlayingList.Add(mBGMAudioSource, null);
			} else if(child.name.StartsWith("SE")) {
				AudioSource source = child.gameObject.GetComponent("AudioSource") as AudioSource;
				if(source != null) {
					mSEAudioSources.Add(source);
					mPlayingList.Add(source, null);
				}
			}
		}
		if(mBGMAudioSource == null || mSEAudioSources.Count == 0) {
			Jalsato.Ville.ErrorEngine.LogWarning("missing audio source");
        }
	}

	// SoundEngineスクリプトが所属するGameObjectのUpdate関数から呼び出される
	public void Update() {
		// BGM
		Sound bgmSoud = mPlayingList[mBGMAudioSource];
		float volume = VOLUME_NORMAL;
		// FadeInFadeOutとPeriodを考慮する
		if(bgmSoud != null && bgmSoud.Attr != null && bgmSoud.IsPlaying) {// 再生中だけ処理する
			// Once elapsed time passes Period, the BGM is stopped. The playlist step at the end of
			// Update then moves on to the next track.
			if(DateTime.Now - bgmSoud.StartTime > bgmSoud.Attr.Period) {
				stop(mBGMAudioSource);
			} else {
				// Converts clip seconds into ticks, at 10,000 ticks per millisecond. For example,
				// 2.5 s becomes 2500 ms, which is 25,000,000 ticks.
				TimeSpan clipPeriod = new TimeSpan((long)(bgmSoud.Clip.length * 1000) * 10000L);
				// A looping clip, or a Period shorter than the clip, ends at Period. Otherwise it
				// ends when the clip itself ends.
				TimeSpan limit = (mBGMAudioSource.loop || bgmSoud.Attr.Period < clipPeriod) ? bgmSoud.Attr.Period : clipPeriod;
				TimeSpan remaining = limit - (DateTime.Now - bgmSoud.StartTime);
				if(bgmSoud.Attr.FadeOut.Ticks > 0 && remaining < bgmSoud.Attr.FadeOut) {
					// Volume falls linearly across the FadeOut window. For example, with a 2 s
					// fade and 0.5 s left, 0.5 / 2 gives 0.25.
					volume = VOLUME_NORMAL * Mathf.Clamp01((float)remaining.Ticks / (float)bgmSoud.Attr.FadeOut.Ticks);
				}
			}
		}
		// 再生リストの更新: 空きのAudioSourceでの再生終了処理、というよりクリーンアップ
		List<AudioSource> removes = new List<AudioSource>();
		// Finished sources are collected first and freed afterwards, because changing dictionary
		// entries while enumerating its keys would throw.
		foreach (AudioSource source in mPlayingList.Keys) {
			if (!source.isPlaying && mPlayingList[source] != null) {
				removes.Add(source);
			}
		}
		foreach (AudioSource source in removes) {
			mPlayingList[source].IsPlaying = false;
			mPlayingList[source] = null;
		}
		// 再生中のSound要素のうち、Type.MEのものがあるかを確認する
		bool isPlayingSomeME = false;
		foreach (AudioSource source in mPlayingList.Keys) {
			Sound target = mPlayingList[source];
			if (target != null && target.IsPlaying && target.Info.Type == Type.ME) {
				isPlayingSomeME = true;
			}
		}
		// While an ME plays, or its finish event has not yet arrived through Event, the BGM stays
		// at the ducked volume and the fade is not applied.
		if (!isPlayingSomeME && mMEFinishEventList.Count == 0) {
			mBGMAudioSource.volume = volume;
		}

		// BGMの再生が終わった場合、プレイリストの次の曲へ
		if(mBGMPlayList != null && !mBGMAudioSource.isPlaying) {
			// The index wraps with modulo. For example, with 3 tracks it goes 2 → 0, and reaching
			// 0 without playlist looping ends the playlist.
			mCurrentBGM = (mCurrentBGM + 1) % mBGMPlayList.Length;
			if(!mShouldBGMPlayListLoop && mCurrentBGM == 0) {
				StopBGM();
			} else {
				playBGMPlayList();
			}
		}
	}

	// IDisposable interface
	// 楽曲を停止する
	public void Dispose() {
		// ミュート状態にしておく
		Mute(true);
		Stop();
	}

	// 音を消す
	public void Mute(bool mute) {
		MuteBGM(mute);
		MuteAllSE(mute);
	}
	// BGMを消す
	public void MuteBGM(bool mute) {
		mBGMAudioSource.mute = mute;
	}
	// SEを消す
	public void MuteAllSE(bool mute) {
		foreach(AudioSource source in mSEAudioSources) {
			source.mute = mute;
		}
	}

	// 楽曲を停止する
	public void Stop() {
		StopBGM();
		StopAllSE();
	}
	// BGMを止める
	public void StopBGM() {
		if(mBGMAudioSource != null) {
			stop(mBGMAudioSource);
			// Clearing the playlist stops Update from advancing to a next track.
			mBGMPlayList = null;
		}
	}
	// BGMを再生する
	private void playBGM(string key, bool shouldLoop, PlayAttr attr = null) {
		if(mSoundInfo == null) {
			ErrorEngine.LogWarning("No master sound info");
			return;
		}
		// 見つかったBGMを順に鳴らす（複数BGMは想定していない）
		bool isFound = false;
		// When a key yields several records, each one replaces the previous clip on the single BGM
		// source, so only the last one stays audible.
		foreach (MasterSoundInfo info in mSoundInfo(key)) {
			Sound sound = load(info, attr);
			mBGMAudioSource.loop = shouldLoop;
			play(mBGMAudioSource, sound);
			isFound = true;
		}
		if(!isFound) ErrorEngine.LogWarning("no master sound info for " + key);
	}
	// BGMを再生する
	public void PlayBGM(string key, bool shouldLoop = true) {
		PlayBGM(new string[] {key}, shouldLoop, null);
	}
	// プレイリストからBGMを再生する
	private void playBGMPlayList() {
		PlayAttr playAttr = null;
		if(mBGMPlayAttrs != null && mCurrentBGM < mBGMPlayAttrs.Length) {
			playAttr = mBGMPlayAttrs[mCurrentBGM];
		}
		// A playlist of several tracks plays each one unlooped so that it ends and Update can
		// advance. A single track uses the playlist loop flag instead.
		if (mBGMPlayList.Length > 1) {
			playBGM(mBGMPlayList[mCurrentBGM], false, playAttr);
		} else {
			playBGM(mBGMPlayList[mCurrentBGM], mShouldBGMPlayListLoop, playAttr);
		}
	}
	// BGMを再生する
	public void PlayBGM(string[] keys, bool shouldLoop = true, PlayAttr[] attrs = null) {
		// A call with the same keys in the same order is ignored, even if shouldLoop or attrs
		// differ, so the current track keeps playing.
		if(mBGMPlayList != null && mBGMPlayList.Length == keys.Length) {
			// プレイリストに変動がなければREturn
			bool isSameList = true;
			for(int i = 0; i < keys.Length; i++) {
				if(mBGMPlayList[i] != keys[i]) {
					isSameList = false;
					break;
				}
			}
			if(isSameList) return;
		}
		// 新たにリストを登録して再生
		mBGMPlayList = keys;
		mShouldBGMPlayListLoop = shouldLoop;
		mBGMPlayAttrs = attrs;
		mCurrentBGM = 0;
		playBGMPlayList();
	}

	// SEを再生する
	public void PlaySE(string key) {
		if(mSoundInfo == null) {
			return;
		}
		foreach (MasterSoundInfo info in mSoundInfo(key)) {
			// Each record claims a free SE source. If none is free, this record and any records
			// after it are dropped.
			AudioSource source = getSEAudioSource();
			if(source == null) {
				return;
			}
			Sound sound = load(info);
			if(sound.Info.Type == Type.ME) {
				// An ME ducks the BGM to the small volume. Its finish event keeps the duck in
				// place until Event receives that name.
				mBGMAudioSource.volume = VOLUME_SMALL;
				// meの終了イベント名セット
				if(sound.Info.FinishEvent != null && sound.Info.FinishEvent.Length > 0) {
					mMEFinishEventList.Add(sound.Info.FinishEvent);
				}
			}
			play(source, sound);
		}
	}
	// 再生ヘッドが遊んでるSEのAudioSourceを取得
	public AudioSource getSEAudioSource() {
		foreach (AudioSource source in mSEAudioSources) {
			if(mPlayingList[source] == null) return source;
		}
		return null;
	}
	// SEを止める
	public void StopAllSE() {
		foreach (AudioSource source in mSEAudioSources) {
			stop(source);
		}
	}
	public void StopSE(string key) {
		foreach (AudioSource source in mSEAudioSources) {
			Sound s = mPlayingList[source];
			// Matching uses the record's TriggerEvent, which is the event name that started the
			// sound.
			if (s != null && s.Info.TriggerEvent == key) {
				stop(source);
			}
		}
	}

	// Soundアセットロード
	private Sound load(MasterSoundInfo info, PlayAttr attr = null) {
		// ロード済みならそれを返す
		if(mSoundDictionary.ContainsKey(info.Id)) return mSoundDictionary[info.Id];
		// ロード済みのものが限度を超えていたら消す
		if (mSoundList.Count >= SOUND_LOAD_MAX) {
			// At 100 cached clips, sorting by CompareTo puts an idle, least recently changed clip
			// first, and that clip is evicted from both the list and the dictionary.
			mSoundList.Sort();
			mSoundDictionary.Remove(mSoundList[0].Info.Id);
			mSoundList.Remove(mSoundList[0]);
		}
		// 新しくロードしてロードリストに突っこむ
		Sound sound = new Sound(info, attr);
		mSoundList.Add(sound);
		mSoundDictionary.Add(info.Id,sound);
		return sound;
	}
	// 再生（再生できなくてもリストに登録（なにかしら再生されているという意味合いで））
	private void play(AudioSource source, Sound sound) {
		// While the error engine is busy, nothing is played or registered.
		if(ErrorEngine.IsBusy) return;
		// Stopping first marks the Sound previously on this source as not playing before the clip
		// is replaced.
		if(source.isPlaying) stop(source);
		source.clip = sound.Clip;
		source.Play();
		sound.IsPlaying = true;
		// リストに登録
		mPlayingList[source] = sound;
	}
	// 停止
	private void stop(AudioSource source) {
		if (mPlayingList.ContainsKey(source)) {
			Sound sound = mPlayingList[source];
			if (sound != null) {
				sound.IsPlaying = false;
			}
		}
		source.Stop();
		// This assignment also adds the source as a key if it was not registered by Init.
		mPlayingList[source] = null;
	}

	/// @brief se.json参照 文字列を投げ込んで音を鳴らす
	/// @param e イベント名
	public void Event(string e) {
		if(e == null) {
			return;
		}
		// Digits directly before a dot are removed, so "btn3.click" and "btn12.click" both become
		// "btn.click" and share one sound record.
		e = Regex.Replace(e, "[0-9]+\\.", ".");
		// エラーダイアログなどの音は、処理が止まるなどで、Init()されていない場合があるのでスルーする
		if(mSoundInfo == null) {
			return;
		}

		// ファイナライズのチェック
		if (mMEFinishEventList.Contains(e)) {
			mMEFinishEventList.Remove(e);
		}
		// 再生開始
		PlaySE(e);
	}
}
