/*
 * Builds a list of month links for the calendar margin and stores it in optionsVariable. When a
 * link is clicked, it turns the link back into a date for the main window. Initialize moves the
 * diary's displayed month while it walks through the months.
 */
using System;
using System.Text;
using osciroi.gui;
using System.Text.RegularExpressions;
using osciroi.setting;

namespace osciroi.diary.extender
{
	/// <summary>
	/// カレンダー下部のカスタム領域に、月毎の参照リンクを貼ります。
	/// </summary>
	public class ByMonthExtender : CalendarMarginExtender
	{
		public override void Initialize(Diary diary, OsciroiSetting settings)
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine(WrapTitle("過去の記事"));
			// Lists one link per month from the diary's first month onward, while Backward
			// returns true.
			diary.OpenMonthData(diary.OldestDate.Year, diary.OldestDate.Month, false);
			sb.AppendLine("<ul>");
			do 
			{
				// Each link carries a four-digit year and a two-digit month, which is the form
				// PerformByClick's pattern expects.
				sb.AppendLine(string.Format("<li><a href=\"@show:{0:D4}{1:D2}\">{0:D4}年{1:D2}月</a></li>",
					diary.DisplayedYear, diary.DisplayedMonth));
			} while (diary.Backward(false));
			sb.AppendLine("</ul>");
			base.optionsVariable = sb.ToString();
		}

		public override void PerformByClick(MainWindow owner, string page)
		{
			Match m = Regex.Match(page, @"@show:([0-9]{4})([0-9]{2})$");
			if( m.Success )
			{
				int year, month;
				DateTime endOfMonth;

				// Both groups are fixed-length runs of digits, so int.Parse cannot fail here.
				year = int.Parse(m.Groups[1].Value);
				month = int.Parse(m.Groups[2].Value);
				try
				{
					// Example: month 02 becomes the first of March minus one day, which is the
					// last day of February. A month of 00 or 13 makes the constructor throw, and
					// the date becomes DateTime.MaxValue.
					endOfMonth = new DateTime(year, month, 1).AddMonths(1);
					endOfMonth = endOfMonth.AddDays(-1);
				}
				catch (ArgumentOutOfRangeException)
				{
					endOfMonth = DateTime.MaxValue;
				}

				owner.ViewDiaries(endOfMonth);				
			}
		}
	}
}
