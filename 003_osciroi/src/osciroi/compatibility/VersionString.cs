/*
 * Compares dotted version strings, so that Fixer046187 can tell whether an archive was saved
 * before the version whose data it repairs.
 */
using System;

namespace osciroi.compatibility
{
	/// <summary>
	/// 日記書庫に記録されたバージョン文字列（"0.463" のような小数表記）を比較する。
	/// 空文字列はもっとも古いバージョンとして扱う。
	/// </summary>
	public sealed class VersionString
		: IComparable<VersionString>
	{
		private string[] parts;

		/// <summary>
		/// インスタンスを作成する。
		/// </summary>
		/// <param name="version">バージョン文字列</param>
		public VersionString( string version )
		{
			// An empty string becomes the single part "0", so it compares equal to "0".
			parts = version == "" ? new string[] { "0" } : version.Split('.');
		}

		/// <summary>
		/// 整数部は数値として、小数部は小数として比較する。
		/// </summary>
		public int CompareTo( VersionString other )
		{
			int result = int.Parse( parts[0] ).CompareTo( int.Parse(other.parts[0]) );
			for( int i = 1; result == 0 && i < Math.Max(parts.Length, other.parts.Length); i++ )
			{
				string a = i < parts.Length ? parts[i] : "";
				string b = i < other.parts.Length ? other.parts[i] : "";
				int width = Math.Max( a.Length, b.Length );
				// Zero padding makes each dotted part compare as decimal digits. For "0.5" against
				// "0.46187", "5" is padded to "50000", which sorts after "46187". A missing part
				// counts as "", so "0.46" is lower than "0.46.1".
				result = String.CompareOrdinal( a.PadRight(width, '0'), b.PadRight(width, '0') );
			}
			return result;
		}
	}
}
