/*
 * Joins the given path parts into one string, putting the platform's directory separator after
 * every part but the last, so ("a","b","c") gives "a\b\c" where the separator is a backslash.
 */
namespace landera.str {
    /// <summary>
    /// フォルダを正しく結合する
    /// </summary>
    public class PathConnector {
        public static string Connect(params string[] pathElements) {
            int i;
            int limit = pathElements.Length;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (i = 0; i < limit - 1; i++) {
                sb.Append(pathElements[i] + System.IO.Path.DirectorySeparatorChar);
            }
            sb.Append(pathElements[limit - 1]);
            return sb.ToString();
        }
    }
}
