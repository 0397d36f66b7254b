/*
 * Records which version of each master file was downloaded, as one plain-text file per master
 * under DATA_VERSION_PATH, and checks a wanted version against that record. Save writes the
 * version string, creating the directory first if needed. HasMaster reads the string back and,
 * when given the converted master name, also requires the master data file to exist. A missing
 * version directory reads as null, so HasMaster returns false.
 */
using System;
using System.IO;
using System.Reflection;
using Ville;
using Jalsato.Ville;
using Jalsato.Service.Eden;

namespace Jalsato.Ville
{
    /// <summary>データのバージョンを管理するためのモジュールクラスです。</summary>
    public class VersionModule : Module
    {
		public VersionModule()
		{
		}

		/// <summary>ダウンロードが完了したMasterの名前とバージョンを保存する。</summary>
		/// <param name="name">ファイル名</param>
        /// <param name="version">バージョン</param>
		/// <returns>void
		/// <example>
		/// <code>
		/// VersionModule.Save("accessoryMaster.json","405fff09dc8e45f83e703f6469018f19" );
		/// </code>
		/// </example>
		/// </returns>
        public static void Save(string name, string version)
        {
            string versionDirectoryPath = EdenConstants.DATA_VERSION_PATH;
            if (!FileUtility.DirectoryExists(versionDirectoryPath))
            {
                FileUtility.CreateDirectory(versionDirectoryPath);
                NativeMisc.AddSkipBackupAttribute(FileUtility.GetTrueFilePath(versionDirectoryPath));
            }
        
            // Overwrites any earlier version text stored under the same name.
            FileUtility.WriteText(getPath(name), version);
        }
        
		/// <summary>バージョン情報が正しいかどうかを判定する。</summary>
        /// <param name="name">マスタのファイル名</param>
        /// <param name="version">バージョン</param>
		/// <param name="convertedMasterName">実際に登録したマスタの名前</param>
		/// <example>
		/// <code>
        /// VersionModule.HasMaster( "accessoryMaster.json", "405fff09dc8e45f83e703f6469018f19" );
		/// </code>
		/// </example>
        /// <returns>true:バージョン情報が同じならtrue
        ///          false:バージョン情報が異なる場合はfalse
        /// </returns>
        public static bool HasMaster(string name, string version, string convertedMasterName = null)
        {
            if (convertedMasterName == null)
            {
                // Equals against a null record returns false, so a master with no recorded version
                // never matches.
                return version.Equals(load(name));
            }

            // Uses the same path scheme as MasterDataModule's data files; for example, "accessory"
            // maps to MASTER_DATA_PATH + "accessory.txt".
            string masterDataFilePath = EdenConstants.MASTER_DATA_PATH + convertedMasterName + ".txt";
			bool masterDataFileExists = File.Exists(FileUtility.GetTrueFilePath(masterDataFilePath) );
			// Both conditions must hold: the version text matches exactly and the data file
			// exists.
			return version.Equals(load(name)) && masterDataFileExists;
        }
        
		/// <summary>バージョンを取得する。</summary>
        /// <param name="name">マスタのファイル名</param>
		/// <returns>version	ファイル名に対応するバージョン番号</returns>
        private static string load(string name)
        {
        	try
			{
				return FileUtility.ReadText(getPath(name));
			}
			catch (System.IO.DirectoryNotFoundException)
			{
				// Only a missing directory is turned into null; exceptions of any other type
				// propagate to the caller.
				return null;
			}
        }
        private static string getPath(string name)
        {
            // For example, the name "accessoryMaster.json" gives DATA_VERSION_PATH +
            // "accessoryMaster.json.txt".
            return EdenConstants.DATA_VERSION_PATH + name + ".txt";
        }
    }
}
