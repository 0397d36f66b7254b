using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads the archives the LWF objects ask for and keeps each one while a request holds it.
/// A request is answered in the next frame (at once when asked synchronously) with the archive, or null if there is none.
/// </summary>
public class ArchiveCache : MonoBehaviour
{
	private static ArchiveCache sInstance;

	private class Request
	{
		public int mId;
		public string mPath;
		public Action<int, Archive> mCallback;
	}

	private int mNextId = 0;
	private List<Request> mPending = new List<Request>();
	/// <summary>
	/// Maps a request id to its path, only for requests answered with an archive. An archive stays
	/// in mArchives while any id maps to its path.
	/// </summary>
	private Dictionary<int, string> mHeld = new Dictionary<int, string>();
	private Dictionary<string, Archive> mArchives = new Dictionary<string, Archive>();

	public static ArchiveCache SharedInstance()
	{
		if (sInstance == null)
		{
			GameObject tObject = new GameObject("ArchiveCache");
			DontDestroyOnLoad(tObject);
			sInstance = tObject.AddComponent<ArchiveCache>();
		}
		return sInstance;
	}

	/// <summary>Asks for the archive at pPath (relative to ArchiveLoader's folder); returns the request id.</summary>
	public int Load(string pPath, Action<int, Archive> pCallback, bool pSynchronous)
	{
		// Ids only increase, so an old id passed to Cancel or Unload never matches a newer
		// request.
		Request tRequest = new Request { mId = mNextId++, mPath = pPath, mCallback = pCallback };
		if (pSynchronous)
		{
			answer(tRequest);
		}
		else
		{
			mPending.Add(tRequest);
		}
		return tRequest.mId;
	}

	private void Update()
	{
		// The list is swapped first, so requests made from inside callbacks wait for the next
		// frame and do not change the list being walked.
		List<Request> tRequests = mPending;
		mPending = new List<Request>();
		foreach (Request tRequest in tRequests)
		{
			answer(tRequest);
		}
	}

	private void answer(Request pRequest)
	{
		Archive tArchive;
		if (!mArchives.TryGetValue(pRequest.mPath, out tArchive))
		{
			tArchive = Archive.Open(ArchiveLoader.SharedInstance().GetFullPath(pRequest.mPath));
			// A missing archive is not cached, so the next request tries the disk again.
			if (tArchive != null)
			{
				mArchives[pRequest.mPath] = tArchive;
			}
		}
		if (tArchive != null)
		{
			// Only requests that received an archive hold one; Unload does nothing for the others.
			mHeld[pRequest.mId] = pRequest.mPath;
		}
		pRequest.mCallback(pRequest.mId, tArchive);
	}

	/// <summary>Releases the request's archive; it is dropped when no request holds it.</summary>
	public void Unload(int pId)
	{
		string tPath;
		if (mHeld.TryGetValue(pId, out tPath))
		{
			mHeld.Remove(pId);
			// The archive is dropped only when this was the last request holding its path.
			if (!mHeld.ContainsValue(tPath))
			{
				mArchives.Remove(tPath);
			}
		}
	}

	/// <summary>Drops a request not answered yet (its callback is not called) or releases it.</summary>
	public void Cancel(int pId)
	{
		mPending.RemoveAll(r => r.mId == pId);
		Unload(pId);
	}

	public void Clear()
	{
		mPending.Clear();
		mHeld.Clear();
		mArchives.Clear();
	}

	/// <summary>Clears everything and removes the cache itself; the next SharedInstance makes a new one.</summary>
	public void Clobber()
	{
		Clear();
		Destroy(gameObject);
		sInstance = null;
	}
}
