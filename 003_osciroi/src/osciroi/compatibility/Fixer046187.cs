using System.Globalization;
using osciroi.diary;

namespace osciroi.compatibility
{
	/// <summary>
	/// バージョン 0.46187 より前に保存された日記書庫を修復する。
	/// </summary>
	public static class Fixer046187
	{
		private static readonly VersionString FIXED_VERSION = new VersionString( "0.46187" );

		/// <summary>
		/// 修復が必要なバージョンかどうかを返す。
		/// </summary>
		/// <param name="version">日記書庫のバージョン</param>
		public static bool NeedFix( VersionString version )
		{
			return version.CompareTo( FIXED_VERSION ) < 0;
		}

		/// <summary>
		/// 古い書庫は日付の書式を持たないので、月ファイルを読み直せるように
		/// 保存時と同じ書式を設定する。
		/// </summary>
		/// <param name="diary">修復する日記</param>
		public static void Fix( Diary diary )
		{
			diary.DateTimeFormat = DateTimeFormatInfo.InvariantInfo;
		}
	}
}
