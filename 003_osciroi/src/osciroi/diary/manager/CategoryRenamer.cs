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
		public static void Rename(Diary diary, string oldName, string newName)
		{
			int index;
			bool found;
			string[] array;
			string[] splitter = new string[] { ";" };
			List<string> contents = new List<string>();
			DiaryDay[] rdays;

			array = splitter;
			// The walk starts at the last month and moves with Next, so every month is visited
			// once.
			diary.Rewind(diary.DiaryLastDate.Year, diary.DiaryLastDate.Month, false);
			do
			{
				rdays = diary.GetRecentDays(null);
				found = false;
				foreach (DiaryDay day in rdays)
				{
					foreach (DiaryItem item in day.GetItems())
					{
						contents.Clear();
						contents.AddRange(item.Content.Split(array, StringSplitOptions.RemoveEmptyEntries));
						index = contents.IndexOf(oldName);
						if (index >= 0)
						{
							// If an entry already has newName, oldName is dropped instead of
							// renamed, so the category never appears twice.
							if (contents.Contains(newName))
							{
								contents.RemoveAt(index);
							}
							else
							{
								contents[index] = newName;
							}
							// Empty pieces are dropped on split, so ";;a" comes back as "a".
							item.Content = string.Join(array[0], contents.ToArray());
							found = true;
						}
					}
				}
				// Only months with a change are written back.
				if (found)
				{
					diary.SetDays(rdays);
				}
			} while (diary.Next(false));
			diary.DelCategory(oldName);
			diary.AddCategory(newName);
		}
	}
}
