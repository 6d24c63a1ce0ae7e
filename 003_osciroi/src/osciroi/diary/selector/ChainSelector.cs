using System;
using System.Collections.Generic;
using osciroi.diary.filter;

namespace osciroi.diary.selector {
    /// <summary>
    /// 基準日から見て後に続く日付の日記を選ぶ
    /// </summary>
    public class ChainSelector : IDiaryItemSelector {
        /// <summary>
        /// Number of diary days to collect; zero or less returns an empty array, because the
        /// collecting loop never runs.
        /// </summary>
        private int rangeDays;
        private bool isForward;
        private bool isContinueNextDiary;
        private bool isContinuePreviousDiary;

        /// <summary>
        /// Start outside every real date so any picked day replaces them; each GetTargetDays call resets
        /// both to the base date.
        /// </summary>
        private DateTime minDate = DateTime.MaxValue;
        private DateTime maxDate = DateTime.MinValue;
        private DateTime targetDateInTheMonth = DateTime.Now;

        public ChainSelector(int rangeInDays) {
            rangeDays = rangeInDays;
        }
        /// <summary>
        /// 選択された日記のなかで最も日付が早い日
        /// </summary>
        public DateTime StartDate {
            get { return minDate; }
        }
        /// <summary>
        /// 選択された日記のなかで最も日付が遅い日
        /// </summary>
        public DateTime EndDate {
            get { return maxDate; }
        }

        /// <summary>
        /// 基準日の含まれる年月の日記ファイルがDiaryオブジェクトの量に含まれるならば
        /// その日記ファイル中で最初の日記の日付
        /// </summary>
        public DateTime CurrentDate {
            get { return targetDateInTheMonth; }
        }
        /// <summary>
        /// trueならば基準日より後に続く日を返す。falseならば基準日より前に続く日を返す。
        /// </summary>
        public bool IsForward {
            get { return isForward; }
            set { isForward = value; }
        }

        public int Days {
            get { return rangeDays; }
            set { rangeDays = value; }
        }

        /// <summary>
        /// IsForward == falseのときに、目標日の後につづく日記が他にさらにあるかどうか
        /// </summary>
        public bool IsContinueNextDiary {
            get { return isContinueNextDiary; }

        }

        public bool IsContinuePreviousDiary {
            get { return isContinuePreviousDiary; }
        }


        /// <summary>
        /// The IsForward flag picks the walk direction: true walks from the base date toward later
        /// months, false walks toward earlier months.
        /// </summary>
        public DiaryDay[] GetTargetDays(Diary diary, DiaryItemFilter filter, DateTime baseDate) {
            if (isForward) {
                return SelectForward(diary, filter, baseDate);
            }
            return SelectBack(diary, filter, baseDate);
        }

        /// <summary>
        /// 基準日から後に続く動作をする。
        /// </summary>
        public DiaryDay[] SelectForward(Diary diary, DiaryItemFilter filter, DateTime baseDate) {
            int remainingDays;          //残り日数
            int i = 0;

            List<DiaryDay> resultList = new List<DiaryDay>();
            // Loads the base date's month into the Diary object; every later GetVisibleDiaries call reads
            // whichever month is selected at that moment.
            diary.OpenMonthData(baseDate.Year, baseDate.Month, false);
            //今月分を取得
            DiaryDay[] days = diary.GetVisibleDiaries(filter);

            // Resetting to the base date means StartDate and EndDate always include the base date,
            // even when no entry is picked.
            minDate = maxDate = baseDate;
            isContinueNextDiary = true;

            //基準日に合致する日記を探す
            for (i = days.Length - 1; i >= 0; i--) {
                if (days[i].Date >= baseDate) {
                    targetDateInTheMonth = days[i].Date;
                    break;
                }
            }
            remainingDays = rangeDays;
            while (remainingDays > 0) {
                // Once the current month runs out, step to the next later month; i is reset to its
                // last entry. An empty month just loops again and steps once more.
                if (i < 0) {
                    if (!diary.Backward(false)) {
                        break;
                    }
                    days = diary.GetVisibleDiaries(filter);
                    i = days.Length - 1;
                }
                else {
                    // Inserting at the front keeps the result in the same order as the month
                    // arrays while walking backward through them.
                    resultList.Insert(0, days[i]);
                    if (maxDate < days[i].Date) {
                        maxDate = days[i].Date;
                    }
                    if (minDate > days[i].Date) {
                        minDate = days[i].Date;
                    }
                    i--;
                    remainingDays--;
                }
            }
            // The previous-month flag is true only when the full range was filled and a later
            // month exists. This call also leaves the diary on the month after the last one read.
            if (remainingDays == 0) {
                isContinuePreviousDiary = diary.Backward(false);
            }
            else {
                isContinuePreviousDiary = false;
            }
            return resultList.ToArray();
        }
        /// <summary>
        /// 基準日から前に続く動作をする。
        /// </summary>
        public DiaryDay[] SelectBack(Diary diary, DiaryItemFilter filter, DateTime baseDate) {
            // Mirror of SelectForward. The walk moves toward earlier months and the next-month flag
            // carries the same meaning.
            int remainingDays;          //残り日数
            int i = 0;

            List<DiaryDay> resultList = new List<DiaryDay>();
            diary.OpenMonthData(baseDate.Year, baseDate.Month, false);
            //今月分を取得
            DiaryDay[] days = diary.GetVisibleDiaries(filter);

            minDate = maxDate = baseDate;
            isContinuePreviousDiary = true;

            //基準日に合致する日記を探す
            foreach (DiaryDay day in days) {
                if (day.Date <= baseDate) {
                    targetDateInTheMonth = day.Date;
                    break;
                }
                i++;
            }
            remainingDays = rangeDays;
            while (remainingDays > 0) {
                if (i >= days.Length) {
                    if (!diary.Forward(false)) {
                        break;
                    }
                    days = diary.GetVisibleDiaries(filter);
                    i = 0;
                }
                else {
                    resultList.Add(days[i]);
                    if (maxDate < days[i].Date) {
                        maxDate = days[i].Date;
                    }
                    if (minDate > days[i].Date) {
                        minDate = days[i].Date;
                    }
                    i++;
                    remainingDays--;
                }
            }
            // When the range is not filled, no later entries remain.
            if (remainingDays == 0) {
                isContinueNextDiary = diary.Forward(false);
            }
            else {
                isContinueNextDiary = false;
            }
            return resultList.ToArray();
        }

    }
}
