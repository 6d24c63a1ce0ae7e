/*
 * Reads holidays from vCalendar text. It skips lines until BEGIN:VCALENDAR, then treats each later
 * line as a NAME:value pair. Each pair from BEGIN:VEVENT to END:VEVENT fills one Holiday from
 * SUMMARY and DTEND. The holidays come back sorted by date.
 */
using System;
using System.Collections.Generic;

namespace osciroi.holiday.loader {
    /// <summary>
    /// vCalendar 1.0形式で記述された祝日ファイルを読み込む
    /// </summary>
    public class HolidayVCSLoader {
        static readonly char[] splitTable = new char[] { ':' };

        /// <summary>
        /// Reads fixed positions: four year digits, then two each for month and day, one skipped
        /// character, then two each for hour, minute and second; anything after position 15 is
        /// ignored.
        /// </summary>
        protected static DateTime ParseISODateTime(string dateTime) {
            int year, month, day; //年月日
            int hour, minute, second;     //時分秒

            year = int.Parse(dateTime.Substring(0, 4));
            month = int.Parse(dateTime.Substring(4, 2));
            day = int.Parse(dateTime.Substring(6, 2));
            hour = int.Parse(dateTime.Substring(9, 2));
            minute = int.Parse(dateTime.Substring(11, 2));
            second = int.Parse(dateTime.Substring(13, 2));

            return new DateTime(year, month, day, hour, minute, second);
        }

        /// <summary>
        /// 引数のTextReaderからvCalendar 1.0書式でシリアライズされた休日情報を読み込む
        /// </summary>
        public static Holiday[] LoadFromTextReader(System.IO.TextReader reader) {
            // Counts from 1, so the error message names the line number as a reader would count
            // it.
            int lineCount = 1;
            bool inCalendar = false;
            string line;
            Holiday holiday = null;
            List<Holiday> resultTable = new List<Holiday>();
            while ((line = reader.ReadLine()) != null) {
                if (!inCalendar) {
                    // The match is exact and case-sensitive; nothing resets inCalendar later, so
                    // every following line is parsed as a property.
                    if (line == "BEGIN:VCALENDAR") {
                        inCalendar = true;
                    }
                }
                else {
                    //split by ":"
                    string[] pair = line.Split(splitTable, 2);
                    // Only the property name is uppercased; values such as VEVENT are still
                    // compared case-sensitively.
                    pair[0] = pair[0].ToUpper();//大文字にして判定する
                    if (pair[0] == "BEGIN") {
                        if (pair[1] == "VEVENT") {
                            if (holiday != null) {
                                // An event still open at a new BEGIN:VEVENT stops the whole load;
                                // an event dropped for a bad DTEND counts as closed.
                                throw new Exception(lineCount.ToString() + "行目: VEVENTの終端が見つかりません。");
                            }
                            holiday = new Holiday();
                        }
                    }
                    else if (pair[0] == "END") {
                        if (pair[1] == "VEVENT") {
                            if (holiday != null) {
                                // Only an event still open is kept, so one dropped for a bad DTEND
                                // never reaches the result.
                                resultTable.Add(holiday);
                                holiday = null;
                            }
                        }
                    }
                    else if (pair[0] == "SUMMARY") {
                        // SUMMARY outside a VEVENT, or after an invalid DTEND in the same event,
                        // is skipped; DTEND there still throws.
                        if (holiday != null) {
                            holiday.Text = pair[1];
                        }
                    }
                    else if (pair[0] == "DTEND") {
                        try {
                            holiday.Date = ParseISODateTime(pair[1]);
                        }
                        catch (System.ArgumentOutOfRangeException) {
                            // A short value (ArgumentOutOfRangeException), non-digits
                            // (FormatException) or an impossible date drops the whole event.
                            holiday = null;
                        }
                        catch (System.FormatException) {
                            holiday = null;
                        }
                    }
                }
                lineCount++;
            }
            // Sorted through Holiday.CompareTo, which compares only the date.
            resultTable.Sort();
            return resultTable.ToArray();
        }
        /// <summary>
        /// 引数で指定されたファイルパスを開き、vCalendar 1.0形式の休日情報を読み込む
        /// </summary>
        public static Holiday[] LoadFromFile(string path, System.Text.Encoding encode) {
            // The reader is closed when loading ends, even if it throws.
            using (System.IO.StreamReader reader = new System.IO.StreamReader(path, encode)) {
                return LoadFromTextReader(reader);
            }
        }

    }
}
