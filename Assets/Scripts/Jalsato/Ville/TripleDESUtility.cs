/*
 * Encrypts and decrypts whole files with TripleDES, using a fixed 24-byte key and 8-byte IV held
 * in static fields. Virtual paths are first mapped to real ones through
 * FileUtility.GetTrueFilePath. Reads and writes go through one transform helper that builds a
 * fresh encryptor or decryptor per call. The comparison helper decrypts a file and checks it byte
 * by byte against given plaintext.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Jalsato.Ville
{
    /// <summary>
    /// 端末に保存するファイル(マスター、アセット情報、ログ)をTripleDESで暗号化して読み書きする
    /// </summary>
    public static class TripleDESUtility
    {
        /// <summary>
        /// 暗号鍵(24byte)
        /// </summary>
        private static readonly byte[] sKey = Encoding.ASCII.GetBytes("JalsatoVilleEdenDataKey1");

        /// <summary>
        /// 初期化ベクタ(8byte)
        /// </summary>
        private static readonly byte[] sIV = Encoding.ASCII.GetBytes("EdenVec1");

        /// <summary>
        /// 暗号化されたファイルを読み、復号したbyte列を返す。ファイルが無ければnull。
        /// </summary>
        /// <param name="pPath">ext://などの仮想パス</param>
        public static byte[] ReadEncryptedBytes(string pPath)
        {
            string truePath = FileUtility.GetTrueFilePath(pPath);
            // A missing file gives null rather than an exception; read or decryption errors still
            // throw.
            if (false == File.Exists(truePath))
            {
                return null;
            }
            return transform(File.ReadAllBytes(truePath), false);
        }

        /// <summary>
        /// byte列を暗号化してファイルに書く
        /// </summary>
        /// <param name="pPath">ext://などの仮想パス</param>
        /// <param name="pData">平文</param>
        public static void WriteEncryptedBytes(string pPath, byte[] pData)
        {
            File.WriteAllBytes(FileUtility.GetTrueFilePath(pPath), transform(pData, true));
        }

        /// <summary>
        /// ファイルを復号した内容がpDataと同じか(ファイルが無ければfalse)
        /// </summary>
        public static bool AreDecryptedFileBytesEqual(byte[] pData, string pPath)
        {
            byte[] fileBytes = ReadEncryptedBytes(pPath);
            // Null on either side or a length mismatch counts as unequal, so a missing file never
            // matches, even against null.
            if (null == fileBytes || null == pData || fileBytes.Length != pData.Length)
            {
                return false;
            }
            for (int i = 0; i < fileBytes.Length; i++)
            {
                if (fileBytes[i] != pData[i])
                {
                    return false;
                }
            }
            return true;
        }

        private static byte[] transform(byte[] pData, bool pEncrypt)
        {
            // TransformFinalBlock processes the whole array at once with the default mode and
            // padding, so encryption rounds up to a multiple of 8 bytes, e.g. 10 bytes of
            // plaintext become 16; pData must not be null.
            using (TripleDES tripleDES = TripleDES.Create())
            using (ICryptoTransform transform = pEncrypt ? tripleDES.CreateEncryptor(sKey, sIV) : tripleDES.CreateDecryptor(sKey, sIV))
            {
                return transform.TransformFinalBlock(pData, 0, pData.Length);
            }
        }
    }
}
