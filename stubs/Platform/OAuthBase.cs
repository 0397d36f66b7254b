// Stand-in for OAuth.OAuthBase, the public-domain OAuth 1.0 signing helper the game carried (HMAC-SHA1 signatures).
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace OAuth
{
	public class OAuthBase
	{
		private static readonly Random sRandom = new Random();

		/** Seconds since 1970-01-01 UTC. */
		public string GenerateTimeStamp()
		{
			return ((long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds).ToString();
		}

		public string GenerateNonce()
		{
			lock (sRandom) {
				return sRandom.Next(123400, 9999999).ToString();
			}
		}

		/** Base64 HMAC-SHA1 over the OAuth 1.0 signature base string. */
		public string GenerateSignature(Uri url, Dictionary<string, string> parameters, string consumerKey, string consumerSecret,
			string token, string tokenSecret, string httpMethod, string timeStamp, string nonce)
		{
			SortedDictionary<string, string> tAll = new SortedDictionary<string, string>(parameters, StringComparer.Ordinal);
			tAll["oauth_consumer_key"] = consumerKey;
			// oauth_token is always signed, even when it is empty. OAuthBase leaves it out when
			// the token is null or empty.
			tAll["oauth_token"] = token;
			tAll["oauth_signature_method"] = "HMAC-SHA1";
			tAll["oauth_timestamp"] = timeStamp;
			tAll["oauth_nonce"] = nonce;
			tAll["oauth_version"] = "1.0";

			StringBuilder tParams = new StringBuilder();
			foreach (KeyValuePair<string, string> tPair in tAll) {
				if (tParams.Length > 0) {
					tParams.Append('&');
				}
				tParams.Append(Encode(tPair.Key)).Append('=').Append(Encode(tPair.Value));
			}
			string tBase = httpMethod.ToUpperInvariant() + "&" + Encode(url.Scheme + "://" + url.Authority + url.AbsolutePath) + "&" + Encode(tParams.ToString());
			using (HMACSHA1 tHmac = new HMACSHA1(Encoding.ASCII.GetBytes(Encode(consumerSecret) + "&" + Encode(tokenSecret)))) {
				return Convert.ToBase64String(tHmac.ComputeHash(Encoding.ASCII.GetBytes(tBase)));
			}
		}

		private static string Encode(string pValue)
		{
			return Uri.EscapeDataString(pValue ?? string.Empty);
		}
	}
}
