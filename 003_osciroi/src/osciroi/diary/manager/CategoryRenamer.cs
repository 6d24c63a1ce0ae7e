using System;
using System.Collections.Generic;
using System.Linq;

namespace osciroi.diary.manager
{
	/// <summary>
	/// Rewrites the category list of every entry, month by month from the latest, then swaps the
	/// name in the diary's category list.
	/// </summary>
	class CategoryRenamer
	{
		public static void Exec(Diary diary, string oldName, string newName)
		{
			int index;
			bool found;
			string[] splitter = new string[] { ";" };
			List<string> contents = new List<string>();
			DiaryDay[] rdays;

			// The walk starts at the last month and moves with Forward, so every month is visited
			// once.
			diary.OpenMonthData(diary.LastDate.Year, diary.LastDate.Month, false);
			do
			{
				rdays = diary.GetVisibleDiaries(null);
				found = false;
				foreach (DiaryDay day in rdays)
				{
					foreach (DiaryItem item in day.GetItems())
					{
						contents.Clear();
						contents.AddRange(item.Category.Split(splitter, StringSplitOptions.RemoveEmptyEntries));
						index = contents.IndexOf(oldName);
						if (index >= 0)
						{
							// If an entry already has newName, oldName is dropped instead of
							// renamed, so the category never appears twice. The same name is kept.
							if (newName != oldName && contents.Contains(newName))
							{
								contents.RemoveAt(index);
							}
							else
							{
								contents[index] = newName;
							}
							// Empty pieces are dropped on split, so ";;a" comes back as "a".
							item.Category = string.Join(splitter[0], contents.ToArray());
							found = true;
						}
					}
				}
				// Only months with a change are written back.
				if (found)
				{
					diary.PostDiaryDay(rdays);
				}
			} while (diary.Forward(false));
			diary.RemoveCategory(oldName);
			diary.AddCategory(newName);
		}
	}
}
