using System;

namespace osciroi.diary.filter
{
	/// <summary>
	/// 日付が範囲内にある日記項目を選ぶ。
	/// </summary>
	public sealed class DateFilter
		: DiaryItemFilter
	{
		private DateTime from;
		private DateTime to;

		/// <summary>
		/// インスタンスを作成する。
		/// </summary>
		/// <param name="from">最初の日</param>
		/// <param name="to">最後の日</param>
		public DateFilter( DateTime from, DateTime to )
		{
			this.from = from.Date;
			this.to = to.Date;
		}

		/// <summary>
		/// 最初の日を取得する。
		/// </summary>
		public DateTime From
		{
			get{ return from; }
		}

		/// <summary>
		/// 最後の日を取得する。
		/// </summary>
		public DateTime To
		{
			get{ return to; }
		}

		/// <summary>
		/// 日付が最初の日から最後の日までにあれば true を返す。
		/// </summary>
		public override bool Accept( DiaryItem item )
		{
			return from <= item.Date.Date && item.Date.Date <= to;
		}
	}
}
