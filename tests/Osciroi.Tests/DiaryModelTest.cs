/*
 * Checks the diary model and its helpers against expected values: saving and reopening articles in
 * two months, settings that fall back to defaults, each filter kind and their combination, file
 * history through an ini file, ini reading and writing, and content markup turned into HTML.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Web;
using landera.io.ini;
using osciroi.diary;
using osciroi.diary.content;
using osciroi.diary.filter;
using osciroi.setting;
using Microsoft.Win32;
using Xunit;

namespace osciroi.tests
{
	public class DiaryModelTest
	{
		[Fact]
		public void SavedDiaryOpensWithItsArticlesInTwoMonths()
		{
			Diary saved = TestDiary.Create(
				TestDiary.Item(2026, 3, 14, "三月", "旅;食事", "一行目\n二行目 <b>"),
				TestDiary.Item(2026, 5, 2, "五月", "", "本文"));

			Diary diary = new Diary();
			diary.Open(saved.FilePath, "");
			Assert.Equal(new DateTime(2026, 3, 14), diary.OldestDate);
			Assert.Equal(new DateTime(2026, 5, 2), diary.LastDate);
			Assert.Equal(new string[] { "旅", "食事" }, diary.GetCategoryList());

			DiaryItem march = diary.GetDiaryItems(new DateTime(2026, 3, 14))[0];
			Assert.Equal("三月", march.Title);
			Assert.Equal("旅;食事", march.Category);
			// Bare "\n" in stored content comes back as Environment.NewLine, and HTML characters
			// stay as typed.
			Assert.Equal("一行目\n二行目 <b>".Replace("\n", Environment.NewLine), march.Content);
			Assert.Equal(new DateTime(2026, 3, 14, 12, 0, 0), march.CreateDate);
			Assert.Equal("五月", diary.GetDiaryItem(new DateTime(2026, 5, 2), 0).Title);
			// A day with no articles yields null rather than an empty array.
			Assert.Null(diary.GetDiaryItems(new DateTime(2026, 4, 1)));

			// 書庫の文字コードは、日本語が後半にあっても見分ける
			Assert.Equal(Encoding.UTF8.WebName, Sgry.EncodingAnalyzer.Judge(Encoding.UTF8.GetBytes(new string('a', 40) + "日本語の日記")).WebName);
		}

		[Fact]
		public void SettingsKeepDefaultsForMissingOrBadKeys()
		{
			Ini ini = new Ini();
			ini.AddSection("settings").AddString("fontsize", "big");
			OsciroiSetting setting = new OsciroiSetting();
			setting.LoadFromIni(ini);
			// "big" cannot be parsed, so FontSize stays at 12; Days has no key and stays at 10.
			Assert.Equal(12, setting.FontSize);
			Assert.Equal(10, setting.Days);

			// レジストリのブラウザが引数のないコマンドでも読める
			RegistryKey key = Registry.ClassesRoot.CreateSubKey(@"http\shell\open\command");
			try
			{
				key.SetValue("", "/usr/bin/browser");
				key.Close();
				Assert.Equal("/usr/bin/browser", new OsciroiSetting().BrowserPath);
			}
			finally
			{
				Registry.ClassesRoot.DeleteSubKey(@"http\shell\open\command");
			}
		}

		[Fact]
		public void FiltersAcceptTheirItems()
		{
			DiaryItem a = TestDiary.Item(2026, 1, 5, "Walk", "外出;散歩", "Rainy day");
			DiaryItem b = TestDiary.Item(2026, 2, 5, "Shopping", "外出散歩", "sunny");

			Assert.True(new CategoryFilter("散歩").Accept(a));
			// Categories match as whole ';'-separated names, so "外出散歩" does not count as 散歩.
			Assert.False(new CategoryFilter("散歩").Accept(b));
			// Arguments are text, regex flag and case-sensitive flag: case-insensitive "rainy"
			// finds "Rainy", case-sensitive does not, and "Shop" matches through the title.
			Assert.True(new KeywordFilter("rainy", false, false).Accept(a));
			Assert.False(new KeywordFilter("rainy", false, true).Accept(a));
			Assert.True(new KeywordFilter("Shop", false, true).Accept(b));
			// As a regex "s.n+y" matches "sunny"; as plain text it matches nothing.
			Assert.True(new KeywordFilter("s.n+y", true, false).Accept(b));
			Assert.False(new KeywordFilter("s.n+y", false, false).Accept(b));
			// The end date is inclusive: an article on the end day itself is accepted.
			Assert.True(new DateFilter(new DateTime(2026, 1, 1), new DateTime(2026, 1, 5)).Accept(a));
			Assert.False(new DateFilter(new DateTime(2026, 1, 1), new DateTime(2026, 1, 5)).Accept(b));

			CompositeFilter all = new CompositeFilter();
			// An empty composite accepts everything; once filters are added all must pass, and b
			// passes neither of them.
			Assert.True(all.Accept(b));
			all.Add(new CategoryFilter("外出"));
			all.Add(new KeywordFilter("day", false, false));
			Assert.True(all.Accept(a));
			Assert.False(all.Accept(b));
			Assert.Equal(2, all.GetElementList().Length);
		}

		[Fact]
		public void FileHistoryKeepsNewestFirstThroughIni()
		{
			FileHistory history = new FileHistory();
			history.CurrentPath = Path.GetTempPath();
			history.AddHistoryList("a.osc");
			history.AddHistoryList("/d/b.osc");
			// Re-adding a.osc moves it back to the front, leaving a.osc then /d/b.osc.
			history.AddHistoryList("a.osc");

			string file = Path.Combine(TestDiary.NewFolder(), "osciroi.ini");
			// Settings and history are merged into one file, so loading has to pick the history
			// section out from among others.
			Ini.Merge(new OsciroiSetting().ToIni(), history.ToIni()).Save(file, Encoding.Default);
			Ini ini = new Ini();
			ini.Load(file, Encoding.Default);
			FileHistory loaded = new FileHistory();
			loaded.CurrentPath = Path.GetTempPath();
			loaded.LoadFromIni(ini);

			Assert.Equal(new string[] { "a.osc", "/d/b.osc" }, loaded.GetHistories(false));
			Assert.Equal(Path.Combine(Path.GetTempPath(), "a.osc"), loaded.GetHistoryPath(0, true));
			Assert.Equal("/d/b.osc", loaded.GetHistoryPath(1, true));
			// Twelve additions on top of two entries leave exactly MaxHistories, with the oldest
			// dropped.
			for (int i = 0; i < 12; i++)
			{
				loaded.AddHistoryList(i + ".osc");
			}
			Assert.Equal(FileHistory.MaxHistories, loaded.GetHistories(false).Length);
			loaded.ClearHistories();
			Assert.Empty(loaded.GetHistories(true));
		}

		[Fact]
		public void IniReadsBackWhatItSaves()
		{
			Ini ini = new Ini();
			ini.AddSection("diary").AddString("name", "a=b");
			ini.AddSection("other").AddString("n", "5");
			string file = Path.Combine(TestDiary.NewFolder(), "x.ini");
			ini.Save(file, Encoding.UTF8);

			Ini read = new Ini();
			read.Load(file, Encoding.UTF8);
			read.SetSection("diary");
			Assert.Equal("a=b", read.GetValue("name"));
			// A missing key returns the given default, but without a default GetValue throws
			// KeyNotFoundException; an int default makes the stored "5" come back as a number.
			Assert.Equal("none", read.GetValue("missing", "none"));
			Assert.Throws<KeyNotFoundException>(() => read.GetValue("missing"));
			read.SetSection("other");
			Assert.Equal(5, read.GetValue("n", 0));
			Assert.Null(read.SetSection("nothing"));
		}

		[Fact]
		public void ContentParserBuildsLinksImagesUrlsAndQuotes()
		{
			DiaryContentHtmlBuilder builder = new DiaryContentHtmlBuilder();
			builder.UrlPrefix = "/img";
			string html = builder.BuildSegment(HttpUtility.HtmlEncode(
				"[[link:Example|http://example.com/]] and http://a.example/x\n" +
				"[[img:20260101_0.png|scl=50]]\n" +
				"> quoted\n" +
				"* one\n* two"));

			// Tagged links and bare URLs both become anchors whose href puts the same open marker
			// before the target.
			Assert.Contains("<a href=\"about:blank@open:http://example.com/\">Example</a>", html);
			Assert.Contains("<a href=\"about:blank@open:http://a.example/x\">http://a.example/x</a>", html);
			// UrlPrefix is joined to the image name with Path.Combine, and scl=50 becomes the
			// scale50 class.
			Assert.Contains("<div class=\"imgbox\"><img src=\"" + Path.Combine("/img", "20260101_0.png") + "\" name=\"20260101_0.png\" class=\"scale50\"></div>", html);
			Assert.Contains("<blockquote><p>", html);
			// Quote and list lines keep the space after their marker as &nbsp;.
			Assert.Contains("&nbsp;quoted<br>" + Environment.NewLine + "</p></blockquote>", html);
						Assert.Contains("<li>&nbsp;one</li>" + Environment.NewLine + "<li>&nbsp;two</li>" + Environment.NewLine + "</ul>", html);

			List<string> files = new List<string>();
			// Collected names leave out the option part after the pipe.
			new ImageTagFinder().Find("a [[img:20260101_0.png]] b [[img:20260102_1.jpg|scl=30]]", files);
			// 名前のない [[img]] はそのまま文字として出る
			Assert.StartsWith("[[img", builder.BuildSegment("[[img]] x"));
			Assert.Equal(new string[] { "20260101_0.png", "20260102_1.jpg" }, files.ToArray());
		}
	}
}
