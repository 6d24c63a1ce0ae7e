using System.Text;

namespace telvaro.update
{
	/// <summary>
	/// Updaterのログ・デバッグ出力クラス
	/// </summary>
	public class Logger
	{
		private static StringBuilder log = new StringBuilder();


		/// <summary>
		/// ログをクリアします。
		/// </summary>
		public static void Clear()
		{
			log.Remove(0, log.Length);
		}


		/// <summary>
		/// 指定したログを追加します。
		/// </summary>
		/// <param name="message">追記するログ</param>
		public static void Message(string message)
		{
			log.AppendLine(message);
		}


		/// <summary>
		/// 現在のログを返します。
		/// </summary>
		/// <returns>追記したStringオブジェクト</returns>
		public static string Log()
		{
			return log.ToString();
		}
	}
}
