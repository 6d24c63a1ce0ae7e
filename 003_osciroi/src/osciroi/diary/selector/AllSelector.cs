/*
 * Gathers every day that passes the filter, month by month from the oldest. Days within each month
 * are reversed so that the whole array runs from the oldest day first.
 */
using System;
using System.Collections.Generic;
using osciroi.diary.filter;

namespace osciroi.diary.selector {
    /// <summary>
    /// フィルタを通ったすべての日記を、古い日から順に選ぶ。
    /// </summary>
    public class AllSelector : IDiaryItemSelector {
        /// <summary>
        /// 最古の月から最新の月まで順にたどる。基準日は使わない。
        /// </summary>
        public DiaryDay[] GetTargetDays(Diary diary, DiaryItemFilter filter, DateTime baseDate) {
            List<DiaryDay> result = new List<DiaryDay>();
            // When OldestDate is later than LastDate there is no month to open, so an empty array
            // is returned.
            if (diary.OldestDate > diary.LastDate) {
                return result.ToArray();
            }
            diary.OpenMonthData(diary.OldestDate.Year, diary.OldestDate.Month, false);
            do {
                DiaryDay[] days = diary.GetVisibleDiaries(filter);
                // 月の中では新しい日から並んでいる
                Array.Reverse(days);
                result.AddRange(days);
            } while (diary.Backward(false));
            return result.ToArray();
        }
    }
}
