/*
 * Copies archive files from a local source path into ArchiveLoader's folder as name.arc, checking
 * an MD5 hex digest when one is given. Download only queues a request. Each Update then takes at
 * most mLimit requests off the queue, installs each one, counts it as done and passes the written
 * path and a STATUS to its callback. mTotal and mDone back Progress, and they restart from zero
 * when a Download arrives on an empty queue.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using UnityEngine;

/// <summary>
/// Installs archives into ArchiveLoader's folder from a source file, at most the connection limit per frame,
/// checking the MD5 hash when one is given.
/// </summary>
public class ArchiveDownloader : MonoBehaviour
{
	public enum STATUS
	{
		OK,
		NOT_FOUND,
		HASH_MISMATCH,
		WRITE_ERROR
	}

	private static ArchiveDownloader sInstance;

	private class Request
	{
		public string mPath;
		public string mSourcePath;
		public string mHash;
		public Action<string, STATUS> mCallback;
	}

	private Queue<Request> mQueue = new Queue<Request>();
	private int mLimit = 1;
	private int mTotal = 0;
	private int mDone = 0;

	public static ArchiveDownloader SharedInstance()
	{
		if (sInstance == null)
		{
			GameObject tObject = new GameObject("ArchiveDownloader");
			DontDestroyOnLoad(tObject);
			sInstance = tObject.AddComponent<ArchiveDownloader>();
		}
		return sInstance;
	}

	public void LimitConcurrentConnections(int pLimit)
	{
		// Values below one become one, so the queue always makes progress; 0 or -5 both give one
		// install per frame.
		mLimit = Math.Max(1, pLimit);
	}

	public void Download(string pPath, string pSourcePath, string pHash, Action<string, STATUS> pCallback)
	{
		// The counters restart only when the queue is empty, so requests added during a batch join
		// the current progress.
		if (IsIdle())
		{
			mTotal = 0;
			mDone = 0;
		}
		mQueue.Enqueue(new Request { mPath = pPath, mSourcePath = pSourcePath, mHash = pHash, mCallback = pCallback });
		mTotal++;
	}

	public float Progress()
	{
		// With three requests queued and one installed this returns 1/3; before any request it
		// reports 1.
		return mTotal == 0 ? 1f : (float)mDone / mTotal;
	}

	public bool IsIdle()
	{
		return mQueue.Count == 0;
	}

	private void Update()
	{
		for (int i = 0; i < mLimit && mQueue.Count > 0; i++)
		{
			Request tRequest = mQueue.Dequeue();
			string tFilePath = ArchiveLoader.SharedInstance().GetFullPath(tRequest.mPath) + ".arc";
			STATUS tStatus = install(tRequest, tFilePath);
			mDone++;
			if (tRequest.mCallback != null)
			{
				tRequest.mCallback(tFilePath, tStatus);
			}
		}
	}

	private STATUS install(Request pRequest, string pFilePath)
	{
		if (!File.Exists(pRequest.mSourcePath))
		{
			return STATUS.NOT_FOUND;
		}
		byte[] tBytes = File.ReadAllBytes(pRequest.mSourcePath);
		if (pRequest.mHash != null)
		{
			// The digest is upper-case hex with the dashes removed, compared ignoring case; a null
			// hash skips the check.
			string tHash = BitConverter.ToString(MD5.Create().ComputeHash(tBytes)).Replace("-", string.Empty);
			if (!string.Equals(tHash, pRequest.mHash, StringComparison.OrdinalIgnoreCase))
			{
				return STATUS.HASH_MISMATCH;
			}
		}
		try
		{
			Directory.CreateDirectory(Path.GetDirectoryName(pFilePath));
			File.WriteAllBytes(pFilePath, tBytes);
			return STATUS.OK;
		}
		catch (IOException)
		{
			return STATUS.WRITE_ERROR;
		}
	}
}
