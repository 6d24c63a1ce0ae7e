using System;
using osciroi.diary.filter;

namespace osciroi.diary.selector {
    /// <summary>
    /// 表示する日記を選び出す。
    /// </summary>
    public interface IDiaryItemSelector {
        /// <summary>
        /// 基準日をもとに、フィルタを通った日記を返す。
        /// </summary>
        DiaryDay[] GetTargetDays(Diary diary, DiaryItemFilter filter, DateTime baseDate);
    }
}
