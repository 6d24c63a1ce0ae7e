/*
 * Makes throwaway diaries, each in a new temporary folder, so tests never share diary files.
 */
using System;
using System.IO;
using osciroi.diary;

namespace osciroi.tests
{
	/// <summary>
	/// テスト用に一時フォルダへ日記を作る
	/// </summary>
	static class TestDiary
	{
		public static string NewFolder()
		{
			// A GUID in N format is 32 hex digits without hyphens, so each call gives a distinct
			// folder name.
			string dir = Path.Combine(Path.GetTempPath(), "osciroi-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}

		/// <summary>
		/// 新しい日記を保存し、記事を書き込む（MainWindow.DoSaveDiary と記事の確定と同じ順）
		/// </summary>
		public static Diary Create(params DiaryItem[] items)
		{
			Diary diary = new Diary();
			diary.SetFilePath(Path.Combine(NewFolder(), "test.osc"));
			diary.Initialize();
			diary.Save();
			foreach (DiaryItem item in items)
			{
				diary.AddDiaryItem(item, true, true);
			}
			diary.Save();
			return diary;
		}

		public static DiaryItem Item(int y, int m, int d, string title, string category, string content)
		{
			DiaryItem item = new DiaryItem(new DateTime(y, m, d), title, category, content);
			// The creation time is fixed at noon of the article's day instead of being read from
			// the clock, so every run builds the same item.
			item.CreateDate = new DateTime(y, m, d, 12, 0, 0);
			return item;
		}
	}
}
