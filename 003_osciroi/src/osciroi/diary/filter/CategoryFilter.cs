using System;

namespace osciroi.diary.filter
{
	/// <summary>
	/// 指定したカテゴリに属する日記項目を選ぶ。
	/// </summary>
	public sealed class CategoryFilter
		: DiaryItemFilter
	{
		private string category;

		/// <summary>
		/// インスタンスを作成する。
		/// </summary>
		/// <param name="category">カテゴリ名</param>
		public CategoryFilter( string category )
		{
			this.category = category;
		}

		/// <summary>
		/// 選ぶカテゴリ名を取得する。
		/// </summary>
		public string Category
		{
			get{ return category; }
		}

		/// <summary>
		/// セミコロンで区切られたカテゴリの一つが名前と一致すれば true を返す。
		/// </summary>
		public override bool Accept( DiaryItem item )
		{
			return Array.IndexOf( item.Category.Split(';'), category ) >= 0;
		}
	}
}
