/*
 * A module under the "System" root key that answers two fixed questions: the asset name, and
 * whether a texture-compression suffix is accepted.
 */
using System;
using Jalsato.Ville;
using Jalsato.Service.Eden;

namespace Jalsato.Ville
{
    /// <summary>同じ配下にある複数のJsonの値を参照するためのクラスです。</summary>
    public class SystemModule : Module
    {
		public SystemModule()
		{
			mRootKey = "System";
		}

        #region Gets/Sets

        public string GetAssetName()
        {
            return "asset_editor";
        }

        public bool IsAcceptableCompression(string pCompression)
        {
            string[] tCompressions = new string[]
            { 
                "_pvrtc",
                "_atc",
                "_dxt",
                "_etc",
            };

            // Exact, case-sensitive match that includes the leading underscore: "_etc" is
            // accepted, but "etc" or "_ETC" is not.
            if (Array.IndexOf(tCompressions, pCompression) >= 0)
            {
                return true;
            }
            return false;
        }
        #endregion
    }
}
