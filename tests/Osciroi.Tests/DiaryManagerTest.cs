/*
 * Runs whole-diary operations over articles in three months: category rename and removal, text
 * export, unused image search, backup relocation, encoding conversion and day selectors. Most
 * tests start from ThreeMonths with only the middle month open, so each operation is expected to
 * reach months that are not loaded.
 */
using System;
using System.IO;
using System.Text;
using osciroi.diary;
using osciroi.diary.exporter;
using osciroi.diary.filter;
using osciroi.diary.manager;
using osciroi.diary.selector;
using landera.io;
using Xunit;

namespace osciroi.tests
{
	public class DiaryManagerTest
	{
		/// <summary>
		/// 三つの月にまたがる日記を作り、真ん中の月を開いておく（画面に出ている月のつもり）
		/// </summary>
		static Diary ThreeMonths()
		{
			Diary diary = TestDiary.Create(
				TestDiary.Item(2026, 1, 10, "一月", "旅;本", "旅 の本文"),
				TestDiary.Item(2026, 2, 10, "二月", "旅", "二月の本文"),
				TestDiary.Item(2026, 3, 10, "三月", "本;旅", "三月の本文"));
			// Only this month is loaded, so checks on the first and third months show whether an
			// operation walked unloaded months too.
			diary.OpenMonthData(2026, 2, false);
			return diary;
		}

		static DiaryItem At(Diary diary, int month)
		{
			// Index 0 is the first article of that day; each test day holds one.
			return diary.GetDiaryItem(new DateTime(2026, month, 10), 0);
		}

		[Fact]
		public void RenamingACategoryReachesEveryMonthAndKeepsTheText()
		{
			Diary diary = ThreeMonths();
			// The first article's body contains the category name followed by a space, so the
			// rename must change categories only and leave body text alone.
			CategoryRenamer.Exec(diary, "旅", "旅行");

			Assert.Equal("旅行;本", At(diary, 1).Category);
			Assert.Equal("旅 の本文", At(diary, 1).Content);
			Assert.Equal("旅行", At(diary, 2).Category);
			Assert.Equal("本;旅行", At(diary, 3).Category);
			Assert.Equal(new string[] { "旅行", "本" }, diary.GetCategoryList());

			// 既にある名前へ変えると統合される
			CategoryRenamer.Exec(diary, "旅行", "本");
			Assert.Equal("本", At(diary, 1).Category);
			// 同じ名前へ変えても消えない
			CategoryRenamer.Exec(diary, "本", "本");
			Assert.Equal("本", At(diary, 1).Category);
		}

		[Fact]
		public void RemovingACategoryReachesEveryMonth()
		{
			Diary diary = ThreeMonths();
			new CategoryRemover().Exec(diary, "旅");

			Assert.Equal("本", At(diary, 1).Category);
			Assert.Equal("", At(diary, 2).Category);
			Assert.Equal("本", At(diary, 3).Category);
			Assert.Equal(new string[] { "本" }, diary.GetCategoryList());
		}

		[Fact]
		public void ExportWritesEveryMonth()
		{
			Diary diary = ThreeMonths();
			DiaryTextExporter exporter = new DiaryTextExporter();
			// @date, @title and @content are replaced per article, with month and day zero-padded
			// in the date, and months come out oldest first.
			exporter.Format = "@date @title" + Environment.NewLine + "  @content";
			string file = Path.Combine(TestDiary.NewFolder(), "out.txt");
			exporter.Export(file, diary, OsciroiInfo.ENC);

			string text = File.ReadAllText(file, OsciroiInfo.ENC);
			Assert.Contains("2026/01/10 一月" + Environment.NewLine + "  旅 の本文", text);
			Assert.True(text.IndexOf("二月") > text.IndexOf("一月"));
			Assert.True(text.IndexOf("三月") > text.IndexOf("二月"));

			// 折り返しても空行は残り、@content の後ろの文字も付く
			exporter.Wrap = true;
			exporter.Format = "@content。";
			StringWriter writer = new StringWriter();
			exporter.Export(writer, TestDiary.Item(2026, 4, 1, "", "", "一" + Environment.NewLine + Environment.NewLine + "二"));
			Assert.Equal(string.Join(Environment.NewLine, "一。", "。", "二。", ""), writer.ToString());
		}

		[Fact]
		public void UnusedImagesAreTheOnesNoArticleNames()
		{
			Diary diary = TestDiary.Create(
				TestDiary.Item(2026, 1, 10, "", "", "[[img:20260110_0.png]]"),
				TestDiary.Item(2026, 3, 10, "", "", "text [[img:20260310_0.jpg|scl=50]]"));
			string images = Diary.GetDataDirectory(diary.FilePath);
			// Two names are referenced, one with a scale option, and one image is not; note.txt is
			// not expected in the result, so only the unreferenced image path comes back.
			foreach (string name in new string[] { "20260110_0.png", "20260310_0.jpg", "20260310_1.png", "note.txt" })
			{
				File.WriteAllText(Path.Combine(images, name), "x");
			}

			Assert.Equal(new string[] { Path.Combine(images, "20260310_1.png") }, UnusedImageFinder.Find(diary));
		}
	
		[Fact]
		public void BackupCopiesTheDiaryAndInternationalizingKeepsTheText()
		{
			Diary diary = new Diary();
			diary.SetFilePath(Path.Combine(TestDiary.NewFolder(), "sjis.osc"));
			diary.Initialize();
			diary.Encoding = OsciroiInfo.ENC;
			diary.AddDiaryItem(TestDiary.Item(2026, 1, 10, "題", "", "日本語の本文"), true, true);
			diary.Save();
			File.WriteAllText(Path.Combine(Diary.GetDataDirectory(diary.FilePath), "20260110_0.png"), "x");

			// MainWindow.BackupDiary と同じ呼び方
			string backup = TestDiary.NewFolder();
			// The diary's own folder is the source base, so the layout is kept: the diary file,
			// the osc_text month file and the osc_img image all land under the backup folder.
			DiaryRelocator.Relocate(new string[] { diary.FilePath }, Path.GetDirectoryName(diary.FilePath), backup);
			Assert.True(File.Exists(Path.Combine(backup, "sjis.osc")));
			Assert.True(File.Exists(Path.Combine(backup, "osc_text", "202601.txt")));
			Assert.True(File.Exists(Path.Combine(backup, "osc_img", "20260110_0.png")));
			// 区切りで終わる基準パスでも「..」は一つ上へ戻る
			string sep = Path.DirectorySeparatorChar.ToString();
			Assert.Equal(Path.Combine(backup, "c"), PathEx.Concatenate(Path.Combine(backup, "b") + sep, ".." + sep + "c"));

			// MainWindow.menuI18n_Click と同じ手順
			DiaryEncodeConverter.Convert(diary, OsciroiInfo.ENC, Encoding.UTF8);
			diary.Encoding = Encoding.UTF8;
			diary.Save();
			Diary reopened = new Diary();
			reopened.Open(diary.FilePath, "");
			Assert.Equal(Encoding.UTF8.WebName, reopened.Encoding.WebName);
			Assert.Equal("日本語の本文", reopened.GetDiaryItem(new DateTime(2026, 1, 10), 0).Content);
		}
	
		[Fact]
		public void SelectorsWalkAcrossMonths()
		{
			Diary diary = ThreeMonths();
			// 月を読む前の日記では、前後の月へ移れない
			Assert.False(new Diary().Backward(false));
			Assert.False(new Diary().Forward(false));

			// 印刷: フィルタを通る日を古い順にすべて
			DiaryDay[] all = new AllSelector().GetTargetDays(diary, new CategoryFilter("旅"), diary.LastDate);
			Assert.Equal(new DateTime[] { new DateTime(2026, 1, 10), new DateTime(2026, 2, 10), new DateTime(2026, 3, 10) },
				Array.ConvertAll(all, d => d.Date));
			Assert.Equal(2, new AllSelector().GetTargetDays(diary, new CategoryFilter("本"), diary.LastDate).Length);

			// 表示: 基準日から前へ、または後へ指定した日数（どちらも新しい日が先）
			ChainSelector chain = new ChainSelector(2);
			// Two days up to the base date, newest first; CurrentDate is the newest day returned.
			Assert.Equal(new DateTime[] { new DateTime(2026, 2, 10), new DateTime(2026, 1, 10) },
				Array.ConvertAll(chain.GetTargetDays(diary, null, new DateTime(2026, 2, 20)), d => d.Date));
			Assert.Equal(new DateTime(2026, 2, 10), chain.CurrentDate);
			chain.IsForward = true;
			// Forward from the base date the list is still newest first, and EndDate is the latest
			// day reached.
			Assert.Equal(new DateTime[] { new DateTime(2026, 3, 10), new DateTime(2026, 2, 10) },
				Array.ConvertAll(chain.GetTargetDays(diary, null, new DateTime(2026, 2, 1)), d => d.Date));
			Assert.Equal(new DateTime(2026, 3, 10), chain.EndDate);
		}
	}
}
