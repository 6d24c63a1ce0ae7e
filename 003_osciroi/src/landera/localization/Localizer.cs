using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using System.Globalization;

namespace landera.localization {
    /// <summary>
    /// 言語に対応したテキストを返すローカライザー。
    /// 静的クラスであり、ローカライズデータは全アプリケーションで共有される。
    /// </summary>
    public class Localizer {
        private static readonly char[] splitTable = new char[] { '\t' };
        /// <summary>
        /// Matches a backslash-n that is not preceded by another backslash, without consuming the
        /// previous character, so "\n\n" gives two newlines. A line such as "a\\nb" with the
        /// backslash doubled stays unchanged.
        /// </summary>
        private static readonly Regex esc = new Regex(@"(?<!\\)\\n");
        private static Dictionary<string, string> localize;
        /// <summary>
        /// 改行のエスケープシーケンスを真の改行に変換する
        /// </summary>
        private static string RestoreLine(Match match) {
            return Environment.NewLine;
        }
        /// <summary>
        /// ディレクトリからのパスを引数に与えCurrentUICultureに合うテキストを
        /// ローカライズ用辞書に格納する
        /// </summary>
        public static bool Initialize(string localizeTextDirPath) {
            // The file name is the UI culture name plus ".txt", for example ja-JP.txt. There is no
            // fallback to the neutral language.
            string localizeFile = Path.Combine(localizeTextDirPath, CultureInfo.CurrentUICulture.Name + ".txt");

            if (localize == null) {
                localize = new Dictionary<string, string>();
            }
            else {
                // The old entries are dropped before loading, so a missing file for the new
                // culture leaves an empty dictionary. Every string then comes back as its key.
                localize.Clear();
            }

            if (File.Exists(localizeFile)) {
                using (StreamReader sr = new StreamReader(localizeFile, Encoding.UTF8)) {
                    string line;
                    while ((line = sr.ReadLine()) != null) {
                        // Splitting at the first tab only lets the translated text contain tabs. A
                        // line with no tab is ignored, and a repeated key keeps its last value.
                        string[] elements = line.Split(splitTable, 2);
                        if (elements.Length == 2) {
                            localize[elements[0]] = esc.Replace(elements[1], RestoreLine);
                        }
                    }
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// もとの文字列を言語ファイルの設定にしたがって辞書から引く。辞書にない場合はもとの文字列を返す。
        /// </summary>
        public static string Localize(string internalKey) {
            // Before Initialize is called, and for unknown keys, the key itself is returned as
            // the text.
            if (localize == null) {
                return internalKey;
            }
            if (localize.ContainsKey(internalKey)) {
                return localize[internalKey];
            }
            return internalKey;
        }
    }
}
