using System.Text;

namespace osciroi
{
  /// <summary>
  /// Osciroiのバージョンを格納するクラス
  /// </summary>
  public sealed class OsciroiInfo
  {
    public const string VERSION = "0.463";

    /// <summary>
    /// デフォルトのエンコーディング
    /// </summary>
    public static Encoding ENC = Encoding.GetEncoding("shift-jis");
  }
}
