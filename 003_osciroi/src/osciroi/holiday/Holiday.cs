/*
 * Holds one holiday as a date plus describing text and orders holidays by that date, so a list of
 * them can be sorted. The Date setter keeps only the day part; the two-argument constructor stores
 * the date as given.
 */
using System;

namespace osciroi.holiday {
    /// <summary>
    /// 休日情報
    /// </summary>
    public class Holiday : System.IComparable<Holiday> {
        DateTime dtEnd;
        string summary;
        public Holiday() {

        }
        public Holiday(DateTime endDate, string text) {
            dtEnd = endDate;
            summary = text;
        }
        /// <summary>
        /// 終了日
        /// </summary>
        public DateTime Date {
            get { return dtEnd; }
            set { dtEnd = value.Date; }
        }
        /// <summary>
        /// 休日を説明する文字列
        /// </summary>
        public string Text {
            get { return summary; }
            set { summary = value; }
        }
        public int CompareTo(Holiday other) {
            return this.dtEnd.CompareTo(other.dtEnd);
        }
    }
}
