using System;
using System.IO;
using System.Text;
using UnityEngine;

namespace Jalsato.Ville
{
    /// <summary>
    /// 仮想パスでファイルを扱うユーティリティです。
    /// "ext://xxx" は Application.persistentDataPath 以下のファイル、
    /// "res://xxx" は Resources のテキスト（読み込みのみ）、それ以外はそのままのパスです。
    /// </summary>
    public static class FileUtility
    {
        private const string EXT_SCHEME = "ext://";
        private const string RES_SCHEME = "res://";

        /// <summary>仮想パスを実際のファイルパスに変換する</summary>
        /// <param name="pPath">仮想パス</param>
        /// <returns>ファイルパス（res:// は Resources 内のパス）</returns>
        public static string GetTrueFilePath(string pPath)
        {
            if (pPath.StartsWith(EXT_SCHEME))
            {
                return Path.Combine(Application.persistentDataPath, pPath.Substring(EXT_SCHEME.Length));
            }
            if (pPath.StartsWith(RES_SCHEME))
            {
                return pPath.Substring(RES_SCHEME.Length);
            }
            return pPath;
        }

        public static bool DirectoryExists(string pPath)
        {
            return Directory.Exists(GetTrueFilePath(pPath));
        }

        public static void CreateDirectory(string pPath)
        {
            Directory.CreateDirectory(GetTrueFilePath(pPath));
        }

        /// <summary>ディレクトリを削除する</summary>
        /// <param name="pPath">仮想パス</param>
        /// <param name="recursive">中身ごと削除するか</param>
        /// <param name="ignoreError">削除できなくても例外を投げないか</param>
        public static void DeleteDirectory(string pPath, bool recursive, bool ignoreError)
        {
            // Any exception is caught, then rethrown unless ignoreError is true; DeleteFile with
            // pForce follows the same pattern.
            try
            {
                Directory.Delete(GetTrueFilePath(pPath), recursive);
            }
            catch (Exception)
            {
                if (!ignoreError)
                {
                    throw;
                }
            }
        }

        public static bool FileExists(string pPath)
        {
            return File.Exists(GetTrueFilePath(pPath));
        }

        public static void DeleteFile(string pPath)
        {
            File.Delete(GetTrueFilePath(pPath));
        }

        /// <summary>ファイルを削除する</summary>
        /// <param name="pPath">仮想パス</param>
        /// <param name="pForce">true なら削除できなくても例外を投げない</param>
        public static void DeleteFile(string pPath, bool pForce)
        {
            try
            {
                DeleteFile(pPath);
            }
            catch (Exception)
            {
                if (!pForce)
                {
                    throw;
                }
            }
        }

        /// <summary>テキストを読む。ファイルが無ければ null</summary>
        /// <param name="pPath">仮想パス</param>
        /// <returns>テキスト、または null</returns>
        public static string ReadText(string pPath)
        {
            if (pPath.StartsWith(RES_SCHEME))
            {
                // Resources のパスには拡張子を付けない
                TextAsset tAsset = Resources.Load(Path.ChangeExtension(GetTrueFilePath(pPath), null)) as TextAsset;
                if (tAsset == null)
                {
                    return null;
                }
                // The asset bytes are decoded as UTF-8, and any byte-order mark is not kept in the
                // returned text.
                using (StreamReader tReader = new StreamReader(new MemoryStream(tAsset.bytes), Encoding.UTF8))
                {
                    return tReader.ReadToEnd();
                }
            }

            string tPath = GetTrueFilePath(pPath);
            // A missing file yields null rather than an exception, but other read failures still
            // throw.
            if (!File.Exists(tPath))
            {
                return null;
            }
            return File.ReadAllText(tPath, Encoding.UTF8);
        }

        /// <summary>テキストを書く（上書き）</summary>
        /// <param name="pPath">仮想パス</param>
        /// <param name="pText">テキスト</param>
        public static void WriteText(string pPath, string pText)
        {
            // UTF8Encoding(false) writes no byte-order mark, and any existing file is replaced.
            File.WriteAllText(GetTrueFilePath(pPath), pText, new UTF8Encoding(false));
        }

        /// <summary>開いたファイルの中身をバイト列で置き換える</summary>
        /// <param name="pFile">書き込み用に開いたファイル</param>
        /// <param name="pBytes">書き込むバイト列</param>
        public static void WriteFromBytesToFile(FileStream pFile, byte[] pBytes)
        {
            pFile.Seek(0, SeekOrigin.Begin);
            pFile.Write(pBytes, 0, pBytes.Length);
            // Truncating after the write drops old trailing bytes: a 10-byte file given 4 bytes
            // ends up 4 bytes long.
            pFile.SetLength(pBytes.Length);
            pFile.Flush();
        }

        /// <summary>ディレクトリ以下のファイルを一覧にする（エラーレポート用）</summary>
        /// <param name="pDirectory">ディレクトリ</param>
        /// <returns>1行に1ファイル「パス サイズ」</returns>
        public static string TraverseTree(string pDirectory)
        {
            StringBuilder tBuilder = new StringBuilder();
            string tRoot = GetTrueFilePath(pDirectory);
            if (!Directory.Exists(tRoot))
            {
                // A missing directory gives an empty string, not an exception.
                return tBuilder.ToString();
            }
            foreach (string tFile in Directory.GetFiles(tRoot, "*", SearchOption.AllDirectories))
            {
                // Each line is the path after the root, a space, and the size in bytes, ending in
                // a newline.
                tBuilder.Append(tFile.Substring(tRoot.Length)).Append(' ').Append(new FileInfo(tFile).Length).Append('\n');
            }
            return tBuilder.ToString();
        }
    }
}
