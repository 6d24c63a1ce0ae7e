/*
 * Checks calendar page building and month navigation: a subclass exposes the protected template
 * cache and rebuilds the page line by line, and the tests check the built markup, rollover across
 * years and the order of month and date change events.
 */
using System;
using System.Collections.Generic;
using System.Text;
using landera.windows.forms;
using Xunit;

namespace landera.tests
{
	/// <summary>
	/// 保護メンバーに触れるためのテスト用サブクラス
	/// </summary>
	class TestCalendar : HtmlCalendar
	{
		public string Cache { get { return htmlcache_; } }

		public string Build()
		{
			// updateHTML と同じ手順で、埋め込みテンプレートからページを組む
			StringBuilder builder = new StringBuilder();
			foreach (string line in htmlcache_.Split(new string[] { Environment.NewLine }, StringSplitOptions.None))
			{
				if (line == "@day") writeDayTable(builder);
				else if (line == "@extend") builder.Append(onExtending(EventArgs.Empty));
				else builder.AppendLine(replaceInlineTag(line));
			}
			return builder.ToString();
		}
	}

	public class HtmlCalendarTest
	{
		[Fact]
		public void MonthPageHoldsGridSelectionBoldHolidayAndExtend()
		{
			TestCalendar cal = new TestCalendar();
			cal.Extending += delegate { return "<div class=\"title\">EXT</div>"; };
			cal.Selection = new DateTime(2026, 5, 13);
			// This value carries a time of day, yet day 20 is expected bold, so bolding goes by
			// calendar day; the null assignment below is expected to leave it in place.
			cal.BoldedDates = new DateTime[] { new DateTime(2026, 5, 20, 10, 0, 0) };
			cal.Holidays = new DateTime[] { new DateTime(2026, 5, 5) };
			cal.BoldedDates = null;

			string html = cal.Build();
			Assert.Contains("2026/5", html);
			// The selected day uses a click handler instead of a link, while other days link to a
			// two-digit marker, so day 5 becomes @day05.
			Assert.Contains("<td class=\"sel\" onclick=\"location.href='@sel'\">13</td>", html);
			Assert.Contains("<a href=\"@day20\"><b>20</b></a>", html);
			Assert.Contains("<td class=\"holi\"><a href=\"@day05\">5</a></td>", html);
			Assert.Contains("<div class=\"title\">EXT</div>", html);
			Assert.Contains("calInit", html);
			// The raw cache still holds unreplaced placeholders; replacement happens only in the
			// built output.
			Assert.Contains("@prev", cal.Cache);
			// 2026 年 5 月は金曜始まりの 31 日なので 6 行
			Assert.Equal(6, html.Split(new string[] { "<tr><td" }, StringSplitOptions.None).Length - 1);
		}

		[Fact]
		public void MonthMovesCrossYearsAndRaiseDisplayedMonthChanged()
		{
			HtmlCalendar cal = new HtmlCalendar();
			cal.Selection = new DateTime(2026, 12, 1);
			int raised = 0;
			cal.DisplayedMonthChanged += delegate { raised++; };
			// The handler is attached after the initial Selection, so only the three moves count:
			// December forward rolls to January of the next year, and two steps back from there
			// reach November.
			cal.showNextMonth();
			Assert.Equal(2027, cal.VisibleYear);
			Assert.Equal(1, cal.VisibleMonth);
			cal.showPreviousMonth();
			cal.showPreviousMonth();
			Assert.Equal(2026, cal.VisibleYear);
			Assert.Equal(11, cal.VisibleMonth);
			Assert.Equal(3, raised);

			// 年月を指定したときもページを描き直す (描くたびに Extending が呼ばれる)
			int drawn = 0;
			cal.Extending += delegate { drawn++; return ""; };
			cal.showMonth(2027, 3);
			Assert.Equal(1, drawn);
			Assert.Equal(4, raised);
		}

		[Fact]
		public void SelectionInAnotherMonthRaisesMonthChangeBeforeDateChange()
		{
			HtmlCalendar cal = new HtmlCalendar();
			cal.Selection = new DateTime(2026, 1, 10);
			List<string> order = new List<string>();
			cal.DisplayedMonthChanged += delegate { order.Add("month"); };
			cal.DateChanged += delegate { order.Add("date"); };
			cal.Selection = new DateTime(2026, 3, 10);
			Assert.Equal(new string[] { "month", "date" }, order.ToArray());
			cal.Selection = new DateTime(2026, 3, 11);
			Assert.Equal(new string[] { "month", "date", "date" }, order.ToArray());
		}
	}
}
