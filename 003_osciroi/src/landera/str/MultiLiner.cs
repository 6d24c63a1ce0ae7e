namespace landera.str {
    /// <summary>
    /// 複数の行を一つの文字列にまとめる
    /// </summary>
    public class MultiLiner {
        /// <summary>
        /// 行を改行でつなぐ
        /// </summary>
        public static string Join(params string[] lines) {
            return string.Join(System.Environment.NewLine, lines);
        }
    }
}
