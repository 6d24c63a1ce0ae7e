using osciroi.gui;
using osciroi.setting;

namespace osciroi.diary.extender
{
	/// <summary>
	/// カレンダー画面に、「前へ/次へ」ボタンの他に任意のリンク機能を追加する機能を提供するクラスです。
	/// </summary>
	public abstract class CalendarMarginExtender
	{
		/// <summary>
		/// カレンダーのテンプレート内の特定経路に差し込まれるHTMLの断片です。
		/// </summary>
		protected string optionsVariable;

		/// <summary>
		/// 初期化する。
		/// 
		/// 拡張機能のセットアップを実施します。
		/// オブジェクトのインスタンス化時に一度だけ実行されます。
		/// </summary>
		public abstract void Initialize(Diary diary, OsciroiSetting settings);

		/// <summary>
		/// カレンダーのテンプレート内の特定経路に差し込まれるHTMLの断片です。
		/// </summary>
		public string Variable
		{
			// This is null until Initialize has set it.
			get
			{
				return optionsVariable;
			}
		}

		/// <summary>
		/// 受け取った文字列を基にスタイル付きのHTMLにして返します。
		/// 返される文字列の書式は変更される可能性があります。
		/// </summary>
		/// <param name="title">タイトル文字列</param>
		/// <returns>スタイル用のタグで囲われたHTML</returns>
		protected string WrapTitle(string title)
		{
			// The title is inserted without HTML escaping, so markup in it reaches the page.
			return "<div class=\"title\">" + title + "</div>";
		}

		/// <summary>
		/// リンクがクリックされた時の動作を行います。
		/// </summary>
		/// <param name="owner">呼び出し元のウィンドウ</param>
		/// <param name="page">リンク先のURI文字列</param>
		public abstract void PerformByClick(MainWindow owner, string page);
	}
}
