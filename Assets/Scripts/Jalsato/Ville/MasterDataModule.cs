using System.IO;
using Ville;
using Jalsato.Ville;
using Jalsato.Service.Eden;

namespace Jalsato.Ville
{
	/// <summary>Animalのマスターデータを管理するためのモジュールクラスです。</summary>
	public class MasterDataModule : Module
	{
		#region IModule implementation

		public MasterDataModule()
		{
		}

		#endregion

		/// <summary>
		/// Appends ".txt" to the given name, so "accessoryMaster.json" is stored as
		/// "accessoryMaster.json.txt". VersionModule.HasMaster builds the same path and must stay
		/// in step.
		/// </summary>
		private static string getMasterDataFilePath(string pMasterName)
		{
			return EdenConstants.MASTER_DATA_PATH + pMasterName + ".txt";

		}

		/// <summary>受信したaniデータ(master)を保存する。</summary>
		/// <param name="name">マスタのファイル名</param>
		/// <param name="data">保存するデータ</param>
		/// <returns>void
		/// <example>
		/// <code>
		/// Save( "accessoryMaster.json",tResponseData);
		/// </code>
		/// </example>
		/// </returns>
		public void Save(string name, byte[] data)
		{
            // The skip-backup attribute is set only when the directory is created here.
            string masterDirectoryPath = EdenConstants.MASTER_DATA_PATH;
            if (!FileUtility.DirectoryExists(masterDirectoryPath))
            {
                FileUtility.CreateDirectory(masterDirectoryPath);
                NativeMisc.AddSkipBackupAttribute(FileUtility.GetTrueFilePath(masterDirectoryPath));
            }

            TripleDESUtility.WriteEncryptedBytes(getMasterDataFilePath(name), data);
		}

		/// <summary>受信したaniデータ(master)(デクリプト済み)をロードする。</summary>
		/// <returns>void
		/// <example>
		/// <code>
		/// Load();
		/// </code>
		/// </example>
        /// </returns>
		public void Load() 
		{
            MasterLoader.Instance.Load();
		}

		/// <summary>ロードしたデータ（具体的にはマスタのデータ）を通知する。</summary>
		/// <returns>void
		/// <example>
		/// <code>
		/// Broadcast();
		/// </code>
		/// </example>
		/// </returns>
		public void Broadcast()
		{
            MasterLoader.Instance.NotifyAll();
		}

		/// <summary>ロードしたデータ（具体的にはマスタのデータ）を初期化する。</summary>
		///   引数で指定されたModelに登録された情報を全て削除します。この処理は、大量のデータを挿入する処理を開始する前に実行すると効果的です。
		/// <returns>void
		/// <example>
		/// <code>
		/// Flush( true );
		/// </code>
		/// </example>
		/// </returns>
		public void Flush(bool pNotify = true)
		{
            // Clears loaded master data; pNotify decides whether listeners are told.
            MasterLoader.Instance.Truncate(pNotify);
		}
	}
}
