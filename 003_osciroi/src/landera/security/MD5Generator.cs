/*
 * Hashes a string with MD5 after turning it into bytes with the given encoding, and returns the
 * 16-byte digest as 32 lowercase hex characters.
 */
using System.Security.Cryptography;
using System.Text;

namespace landera.security
{
	internal class MD5Generator
	{
		/// <summary>
		///     <para>MD5を生成する。</para>
		/// </summary>
		/// <param name="text">変換対象となる文字列</param>
		/// <param name="encoding">文字列をバイト列に変換するエンコーディング</param>
		/// <returns>MD5を16進数で表した文字列を返します。</returns>
		public static string GenerateMD5(string text, Encoding encoding)
		{
			var md5 = MD5.Create();
			var btText = encoding.GetBytes(text.ToCharArray());
			var btHash = md5.ComputeHash(btText);
			var sbHashString = new StringBuilder();
			foreach (var hash in btHash)
			{
				// The x2 format pads each byte to two lowercase digits, so 0x0A becomes 0a and the
				// result length stays fixed.
				sbHashString.Append(hash.ToString("x2"));
			}

			return sbHashString.ToString();
		}
	}
}
