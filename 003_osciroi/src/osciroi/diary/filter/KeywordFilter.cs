using System.Text.RegularExpressions;

namespace osciroi.diary.filter
{
	/// <summary>
	/// タイトルか本文にキーワードを含む日記項目を選ぶ。
	/// </summary>
	public sealed class KeywordFilter
		: DiaryItemFilter
	{
		private string keyword;
		private bool isRegex;
		private bool isCaseSensitive;

		/// <summary>
		/// インスタンスを作成する。
		/// </summary>
		/// <param name="keyword">キーワード</param>
		/// <param name="isRegex">キーワードを正規表現として扱うかどうか</param>
		/// <param name="isCaseSensitive">大文字と小文字を区別するかどうか</param>
		public KeywordFilter( string keyword, bool isRegex, bool isCaseSensitive )
		{
			this.keyword = keyword;
			this.isRegex = isRegex;
			this.isCaseSensitive = isCaseSensitive;
		}

		/// <summary>
		/// キーワードを取得する。
		/// </summary>
		public string Keyword
		{
			get{ return keyword; }
		}

		/// <summary>
		/// キーワードを正規表現として扱うかどうかを取得する。
		/// </summary>
		public bool IsRegex
		{
			get{ return isRegex; }
		}

		/// <summary>
		/// 大文字と小文字を区別するかどうかを取得する。
		/// </summary>
		public bool IsCaseSensitive
		{
			get{ return isCaseSensitive; }
		}

		/// <summary>
		/// タイトルか本文がキーワードに一致すれば true を返す。
		/// </summary>
		public override bool Accept( DiaryItem item )
		{
			Regex rx = new Regex( isRegex ? keyword : Regex.Escape(keyword),
								  isCaseSensitive ? RegexOptions.None : RegexOptions.IgnoreCase );
			return rx.IsMatch( item.Title ) || rx.IsMatch( item.Content );
		}
	}
}
