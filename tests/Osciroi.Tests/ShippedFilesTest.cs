/*
 * Loads the style templates and the holiday calendar that sit beside the test assembly and checks
 * what the program builds from them. Shipped resolves a relative path under the assembly's base
 * directory, joining its parts with the platform separator.
 */
using System;
using System.IO;
using osciroi.diary;
using osciroi.diary.style;
using osciroi.holiday;
using osciroi.holiday.loader;
using osciroi.setting;
using Xunit;

namespace osciroi.tests
{
	public class ShippedFilesTest
	{
		static string Shipped(params string[] path)
		{
			return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, string.Join(Path.DirectorySeparatorChar.ToString(), path));
		}

		[Fact]
		public void DefaultStyleBuildsTheDayPageWithItsLinks()
		{
			// The style folder must be set before the default style is asked for.
			DiaryStyle.CurrentDirectory = Shipped("style");
			DiaryStyle style = DiaryStyle.GetDefaultStyle(OsciroiInfo.ENC);
			DiaryHtmlBuilder builder = new DiaryHtmlBuilder();
			builder.SetBaseTemplate(style.GetTemplate());
			DiaryDay day = new DiaryDay(new DateTime(2026, 6, 9));
			day.AddDiaryItem(TestDiary.Item(2026, 6, 9, "朝", "散歩;天気", "晴れ"), true);
			// The second article has no title, so the page shows the setting's untitled text. Its
			// anchor id ends in _1, the article's index within the day.
			day.AddDiaryItem(TestDiary.Item(2026, 6, 9, "", "", "夜の記事"), true);

			string html = builder.GenerateContents(new DiaryDay[] { day }, "テスト日記", new OsciroiSetting());
			Assert.Contains("朝", html);
			Assert.Contains(new OsciroiSetting().UntitledString, html);
			Assert.Contains("id=\"20260609_1\"", html);
			Assert.Contains("<a href=\"about:blank@ctg:散歩\">散歩</a>", html);
			Assert.Contains("function oscChangeFontSize", html);
			Assert.Contains("about:blank@today", html);

			// Links taken from the generated page are parsed back. The @edit and @del links give
			// the day and the index, and @ctg gives the category name.
			HRefAnalyzer analyzer = new HRefAnalyzer();
			Assert.Equal(HRefType.Edit, analyzer.Analyze(Link(html, "@edit:", 1)));
			Assert.Equal(new DateTime(2026, 6, 9), analyzer.Date);
			Assert.Equal(1, analyzer.Index);
			Assert.Equal(HRefType.Delete, analyzer.Analyze(Link(html, "@del:", 0)));
			Assert.Equal(0, analyzer.Index);
			Assert.Equal(HRefType.SearchCategory, analyzer.Analyze("about:blank@ctg:天気"));
			Assert.Equal("天気", analyzer.Value);
		}

		/// <summary>
		/// n 番目（0 から）の指定した種類のリンク先を抜き出す
		/// </summary>
		static string Link(string html, string kind, int n)
		{
			// Each pass searches after the previous hit, so n = 1 finds the second occurrence. The
			// link is then cut out between the double quotes around it, so the attribute must be
			// quoted and at least n + 1 occurrences must exist.
			int at = -1;
			for (int i = 0; i <= n; i++)
			{
				at = html.IndexOf(kind, at + 1);
			}
			int start = html.LastIndexOf('"', at) + 1;
			return html.Substring(start, html.IndexOf('"', at) - start);
		}

		[Fact]
		public void ShippedHolidaysHoldChildrensDay()
		{
			// The shipped file is read with the program's encoding, and the count pins the number
			// of events it holds.
			Holiday[] holidays = HolidayVCSLoader.LoadFromFile(Shipped("holiday", "japan.vcs"), OsciroiInfo.ENC);
			Holiday found = Array.Find(holidays, h => h.Date == new DateTime(2026, 5, 5));
			Assert.Equal("こどもの日", found.Text);
			Assert.Equal(35, holidays.Length);

			// 終わりの日付が読めない祝日は、その後の SUMMARY ごと捨てられ、ほかは読まれる
			holidays = HolidayVCSLoader.LoadFromTextReader(new StringReader(
				"BEGIN:VCALENDAR\nBEGIN:VEVENT\nDTEND:bad\nSUMMARY:x\nEND:VEVENT\n" +
				"BEGIN:VEVENT\nSUMMARY:元日\nDTEND:20270101T000000\nEND:VEVENT\nEND:VCALENDAR\n"));
			// The first event's DTEND cannot be parsed. The second event lists SUMMARY before
			// DTEND and must still load.
			Assert.Equal("元日", Assert.Single(holidays).Text);
		}
	}
}
