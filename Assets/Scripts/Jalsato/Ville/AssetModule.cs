/*
 * Keeps the record of installed asset files and their version keys. The InstalledAssetModel store
 * holds one entry per file name in memory, and Save and Load mirror that store to a
 * TripleDES-encrypted JSON file under the persistent data path. Initialize must run first: it
 * creates the directory if needed and replaces the in-memory store with the file's contents.
 * Callers then use ShouldUpdate to compare an entry with a manifest version, AddInstalledAsset to
 * record a download and Save to persist it, while DeleteInstalledAsset persists at once. When the
 * store is empty, Save deletes the file instead of writing it.
 */
using System;
using System.IO;
using System.Text;
using Ville;
using Jalsato.Ville;
using Jalsato.Service.Eden;

namespace Jalsato.Ville
{
	/// <summary>インストール済みAssetのファイル名とバージョン情報を管理するためのモジュールです。</summary>
    public class AssetModule : Module
    {
        /// <summary>
        /// Single encrypted file holding every installed-asset entry; Save writes it and Load reads
        /// it as UTF-16 JSON.
        /// </summary>
        public static readonly string FILE_PATH = EdenConstants.PERSISTENT_DATA_PATH + "InstalledAsset.txt";

		public AssetModule()
		{
		}

        public void Initialize()
        {
            string persistentDirectoryPath = EdenConstants.PERSISTENT_DATA_PATH;
            if (!FileUtility.DirectoryExists(persistentDirectoryPath))
            {
                FileUtility.CreateDirectory(persistentDirectoryPath);
                // Applied only when this call creates the directory, so an already existing
                // directory is left as it is.
                NativeMisc.AddSkipBackupAttribute(FileUtility.GetTrueFilePath(persistentDirectoryPath));
            }
                 
            // pNotify is false, so the store is truncated and refilled without NotifyAll being
            // raised.
            Load(false);
        }

		/// <summary>インストールされているAssetのファイル名とバージョン番号をModelへ書き込みます。(Editor専用)</summary>
		/// <param name="pFileName">ファイル名</param>
		/// <param name="pVersionKey">バージョン番号</param>
		/// <returns>void</returns>
        public void AddInstalledAsset(string pFileName, string pVersionKey)
        {
            // Passing true creates the entry when the name is new, so this both adds and
            // overwrites. No module Save follows, unlike DeleteInstalledAsset, so the file is
            // rewritten only at the next Save call.
            InstalledAssetModel tModel = InstalledAssetModel.Get(pFileName, true);

            tModel.FileName = pFileName;
            tModel.VersionKey = pVersionKey;
            tModel.Save(false);
        }

		/// <summary>インストールされているAsset情報を削除します。(Editor専用)</summary>
		/// <param name="pFileName">ファイル名</param>
		/// <returns>void</returns>
        public void DeleteInstalledAsset(string pFileName)
        {
            // Passing false returns null for an unknown name, which makes the delete a no-op and
            // leaves the file untouched.
            InstalledAssetModel tModel = InstalledAssetModel.Get(pFileName, false);
            if (tModel == null)
            {
                return;
            }

            tModel.Remove(true);
            // Rewrites the file right away. Removing the last entry leaves the store empty, so
            // Save deletes the file instead.
            Save();
        }

		/// <summary>Assetの情報をセーブします。</summary>
		/// <returns>void</returns>
        public void Save()
        {
            LitJson.JsonData tJson = new LitJson.JsonData();
            // Each entry becomes a JSON member keyed by its FileName, so two models with the same
            // FileName collapse into one member and the later one wins.
            foreach (InstalledAssetModel tModel in InstalledAssetModel.Find())
            {
                LitJson.JsonData tItemJson = new LitJson.JsonData();
                tItemJson["FileName"] = tModel.FileName;
                tItemJson["VersionKey"] = tModel.VersionKey;

                tJson[tModel.FileName] = tItemJson;
            }

			// Json格納中にデータが変わる可能性あり 追加削除は発生して欲しくないがバージョン更新で発生する可能性は0ではない
			if(!tJson.IsObject || tJson.Count == 0 || InstalledAssetModel.Count == 0 )
			{
				// Used only for the log line, which reports whether a file exists and its size
				// before the file is deleted below.
				string pFilePath = FileUtility.GetTrueFilePath(FILE_PATH);
				FileInfo pFileInfo = new FileInfo(pFilePath);
				long pLength = 0;
				if(pFileInfo.Exists)
				{
					pLength = pFileInfo.Length;
				}
				
				ErrorEngine.LogError("no data in installed asset model. filePath=" + pFilePath + ", exists=" + pFileInfo.Exists + ", length=" + pLength);
				
				// 強制的にファイルを削除する＝つけ足される前に消しておく
				FileUtility.DeleteFile(FILE_PATH, true);
				return ;
			}

            // 保存する必要があるかどうか
            byte[] tBytes = Encoding.Unicode.GetBytes(tJson.ToJson());
			if( tBytes.Length <= 0 )
			{
				ErrorEngine.LogError("failed to get bytes. json={0}", tJson.ToJson());
				FileUtility.DeleteFile(FILE_PATH, true);
			}
            // Returns early when TripleDESUtility reports the stored content equal to the new
            // bytes, so an unchanged store causes no write.
            if (TripleDESUtility.AreDecryptedFileBytesEqual(tBytes, FILE_PATH))
            { 
                return;
            }

            TripleDESUtility.WriteEncryptedBytes(FILE_PATH, tBytes);
		}

		/// <summary>Assetの情報をロードします。</summary>
		/// <param name="pNotify">通知を発行するかどうか</param>
		/// <returns>void</returns>
		private void Load(bool pNotify = true)
		{
            //いったんすべて消去してからロード
            InstalledAssetModel.Truncate(false);

            // A null result leaves the store empty, since it was truncated just above.
            byte[] tBytes = TripleDESUtility.ReadEncryptedBytes(FILE_PATH);
            if (tBytes == null)
            {
                return;
            }
            // Uses the same UTF-16 encoding as Save, so the bytes decode back to the JSON text
            // written there.
            string tJsonStr = Encoding.Unicode.GetString(tBytes);

            LitJson.JsonData tJson = null;
            try
            {
                tJson = LitJson.JsonMapper.ToObject(tJsonStr);
            }
            catch (LitJson.JsonException)
            {
                ErrorEngine.LogError("JsonException string:{0} ", tJsonStr);
                ErrorEngine.LogError("JsonException byte[]:{0} ", BitConverter.ToString( tBytes ) );
                // Rethrown after logging, so unparsable content aborts the load (and Initialize)
                // and the file is not deleted on this path.
                throw;
            }

            try
            {
                // An empty JSON object means there are no entries. The file is removed so that
                // later Saves start from a clean state.
                if (tJson == null || tJson.Count == 0)
                {
                    ErrorEngine.LogError("no asset info. json string={0}", tJsonStr);

                    // 強制的にファイルを削除する＝つけ足される前に消しておく
                    FileUtility.DeleteFile(FILE_PATH, true);
                    return;
                }
            }
            catch (InvalidOperationException)
            {
                // LitJson raises this when Count is read on a value that is neither an object nor
                // an array, for example a bare string or number.
                ErrorEngine.LogError("InvalidOperationException:json string={0}", tJsonStr);
                FileUtility.DeleteFile(FILE_PATH, true);
                return;
            }
			
			foreach (string tKey in tJson.Keys)
			{
				// The member key itself is ignored. FileName and VersionKey come from the inner
				// object, so a file written by Save round-trips to the same entries.
				string tFileName = tJson[tKey]["FileName"].ToString();
				string tVersionKey = tJson[tKey]["VersionKey"].ToString();
				
                InstalledAssetModel tModel = InstalledAssetModel.Get(tFileName, true);
                tModel.FileName = tFileName;
                tModel.VersionKey = tVersionKey;
                tModel.Save(false);
			}

            // Only callers passing true trigger listeners; Initialize does not.
            if (pNotify)
            {
                InstalledAssetModel.NotifyAll();
            }
		}

		/// <summary>引数に与えられたファイルがマニフェストのバージョンと同じか判定します。</summary>
		/// <param name="pFileName">ファイル名</param>
		/// <param name="pVersionKey">バージョンキー</param>
		/// <returns>マニフェストのバージョンと異なる場合はtrue</returns> 
		public bool ShouldUpdate(string pFileName, string pVersionKey)
		{
            // A file with no entry counts as needing an update. Otherwise this is an exact string
            // comparison: stored "a1" against manifest "a2" gives true, and equal keys give false.
            InstalledAssetModel tModel = InstalledAssetModel.Get(pFileName, false);
            if (tModel == null)
            {
                return true;
            }

			if (tModel.VersionKey != pVersionKey)
			{
                return true;
			}
			
			return false;
		}
	}
}
