namespace osciroi.diary
{
	/// <summary>
	/// かんたん日記の名前とファイルパス。
	/// </summary>
	public sealed class EasyDiaryInfo
	{
		private string title;
		private string path;

		/// <summary>
		/// インスタンスを作成します。
		/// </summary>
		/// <param name="title">日記の名前</param>
		/// <param name="path">日記ファイルのパス</param>
		public EasyDiaryInfo(string title, string path)
		{
			this.title = title;
			this.path = path;
		}

		/// <summary>
		/// 日記の名前
		/// </summary>
		public string Title
		{
			get { return title; }
		}

		/// <summary>
		/// 日記ファイルのパス
		/// </summary>
		public string Path
		{
			get { return path; }
		}
	}
}
