// Stands in for the game's server: the master tables it hands out and the asset files they list.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace EdenServer
{
    /// <summary>
    /// The masters of Data/master: the file &lt;Name&gt;.json is the master "master_&lt;snake_name&gt;" (the client stores it
    /// back as &lt;Name&gt;.txt), a JSON object of rows keyed by their primary values joined by "_". Its version is the
    /// SHA-256 of the file, so a changed file is downloaded again.
    /// </summary>
    public class MasterStore
    {
        public const string VERSION_LIST = "master_version";
        public const string DOWNLOAD_GROUP = "1";

        private readonly Dictionary<string, string> mFiles = new Dictionary<string, string>();

        public MasterStore(string pDirectory)
        {
            foreach (string tFile in Directory.GetFiles(pDirectory, "*.json").OrderBy(f => f, StringComparer.Ordinal)) {
                mFiles["master_" + Regex.Replace(Path.GetFileNameWithoutExtension(tFile), "(?<=[a-z0-9])([A-Z])", "_$1").ToLowerInvariant()] = tFile;
            }
        }

        /// <summary>The master names, e.g. master_asset_bundle.</summary>
        public IEnumerable<string> Names { get { return mFiles.Keys; } }

        /// <summary>{master_name: {version, download_group}} for every master.</summary>
        public JObject Versions()
        {
            var tVersions = new JObject();
            foreach (var tPair in mFiles) {
                tVersions[tPair.Key] = new JObject { { "version", Sha256(File.ReadAllBytes(tPair.Value)) }, { "download_group", DOWNLOAD_GROUP } };
            }
            return tVersions;
        }

        /// <summary>The table of a master, or null when there is no such master.</summary>
        public JObject Table(string pName)
        {
            string tFile;
            return mFiles.TryGetValue(pName, out tFile) ? JObject.Parse(File.ReadAllText(tFile)) : null;
        }

        /// <summary>The file of an AssetBundle row (looked up by its path), or null.</summary>
        public byte[] GetAsset(string pAssetDirectory, string pPath)
        {
            foreach (var tRow in Table("master_asset_bundle").Properties()) {
                if (tRow.Value.Value<string>("path") == pPath) {
                    return File.ReadAllBytes(Path.Combine(pAssetDirectory, pPath));
                }
            }
            return null;
        }

        public static string Sha256(byte[] pBytes)
        {
            using (var tSha = SHA256.Create()) {
                return BitConverter.ToString(tSha.ComputeHash(pBytes)).Replace("-", string.Empty).ToLowerInvariant();
            }
        }
    }
}
