using System;
using System.Collections.Generic;

namespace osciroi.diary.manager {
	/// <summary>
	/// Removes one category from every item, starting at the newest month and stepping back with
	/// Forward until it returns false. Only months with a change are saved.
	/// </summary>
	class CategoryRemover {
		public void Exec( Diary diary, string target ) {
			int idx;
			bool save;
			string[] split = new string[] { ";" };
			List<string> categoryList = new List<string>();
			
			diary.OpenMonthData( diary.LastDate.Year, diary.LastDate.Month, false );
			do {
				DiaryDay[] days = diary.GetVisibleDiaries( null );
				save = false;
				foreach( DiaryDay day in days ) {
					foreach( DiaryItem item in day.GetItems() ) {
						categoryList.Clear();
						// Empty pieces are dropped, and only the first match is removed: "a;x;b"
						// without "x" becomes "a;b".
						categoryList.AddRange(
							item.Category.Split( split, StringSplitOptions.RemoveEmptyEntries )
						);
						if( ( idx  = categoryList.IndexOf( target ) ) >= 0 ) {
							categoryList.RemoveAt( idx );
							item.Category = String.Join( split[ 0 ], categoryList.ToArray() );
							save = true;
						}
					}
				}
				if( save ) {
					diary.PostDiaryDay( days );
				}
			} while( diary.Forward( false ) );
			diary.RemoveCategory( target );
			return;
		}
	}
}
