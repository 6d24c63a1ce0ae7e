/*
 * Reads the old line-based diary format into DiaryItem objects and writes them into a new Diary.
 * Each record starts with ">dat" and ends with a ">con" body closed by a line "<"; every other
 * marker is followed by one value line. Parse failures turn into DiaryException, and the items are
 * sorted by date before return.
 */
using System;
using System.Globalization;
using System.Text;
using System.IO;
using System.Collections.Generic;
using System.Web;

namespace osciroi.diary.importer {
	/// <summary>
	/// 旧式の .dat 形式データの importer.
	/// </summary>
	class OldDiaryImporter {
		public static List<DiaryItem> load_from_old_diary(string file_path, Encoding encoding, out string diary_title)
		{
			List<DiaryItem> diary_items = new List<DiaryItem>();
			diary_title = "新しい日記";

			using (StreamReader reader = new StreamReader(file_path, encoding)) {
				string line = "";
				StringBuilder sb = new StringBuilder();
				DiaryItem cur_item = null;
				try {
					while ((line = reader.ReadLine()) != null) {
						// Every line outside a body must be a marker, so even a blank line there
						// throws.
						if (line == ">nam") {
							diary_title = reader.ReadLine();
						} else if (line == ">dat") {
							line = reader.ReadLine();
							// A marker other than ">nam" before any ">dat", or right after a
							// finished body, leaves cur_item null and ends as the invalid-order
							// error.
							cur_item = new DiaryItem(DateTime.Parse(line, DateTimeFormatInfo.InvariantInfo));
						} else if (line == ">ctm") {
							line = reader.ReadLine();
							cur_item.CreateDate = DateTime.Parse(line, DateTimeFormatInfo.InvariantInfo);
						} else if (line == ">tit") {
							cur_item.Title = HttpUtility.HtmlDecode(reader.ReadLine());
						} else if (line == ">tag") {
							cur_item.Category = HttpUtility.HtmlDecode(reader.ReadLine());
						} else if (line == ">con") {
							sb.Remove(0, sb.Length);
							// Body lines are joined with Environment.NewLine and HTML-decoded as a
							// whole, so "a&amp;b" becomes "a&b". A record joins the list only
							// here.
							while ((line = reader.ReadLine()) != null) {
								if (line == "<") break;
								if (sb.Length == 0) {
									sb.Append(line);
								} else {
									sb.Append(Environment.NewLine + line);
								}
							}
							cur_item.Content = HttpUtility.HtmlDecode(sb.ToString());
							diary_items.Add(cur_item);
							cur_item = null;
							sb.Remove(0, sb.Length);
						} else {
							throw new exception.DiaryException("日記の読み込みに失敗しました。",
								String.Format("不正なデータ行です : \"{0}\"", line));
						}
					}
				} catch (NullReferenceException) {
					throw new exception.DiaryException("日記の読み込みに失敗しました。", "データの並びが不正です。");
				} catch (FormatException) {
					throw new exception.DiaryException("日記の読み込みに失敗しました。", "解析できない日付フォーマットです : " + line);
				}
			}
			// List.Sort is not stable, so items with equal dates may end up in any order.
			diary_items.Sort((x, y) => x.Date.CompareTo(y.Date));
			return diary_items;
		}

		public static void import_diary_file(string file_path, string destination_diary_id, Encoding encoding)
		{
			string diary_title;
			List<DiaryItem> old_diary_items = load_from_old_diary(file_path, encoding, out diary_title);
			Diary new_diary = new Diary();
			new_diary.SetFilePath(destination_diary_id);
			new_diary.Title = diary_title;
			foreach (DiaryItem item in old_diary_items) {
				new_diary.AddDiaryItem(item, true, false);
			}
			new_diary.FindMinmax();
			new_diary.DistillCategoryData();
			new_diary.SaveDiaries();
			new_diary.Save();
		}
	}
}
