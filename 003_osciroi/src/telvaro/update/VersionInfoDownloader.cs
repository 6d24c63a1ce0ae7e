using System;
using System.IO;

namespace telvaro.update
{
	using System.ComponentModel;
	using System.Net;

	/// <summary>
	/// バージョンファイルをダウンロードするクラスです。
	/// </summary>
	public class VersionInfoDownloader
	{
		/// <summary>
		/// 結果取得のためのイベントハンドラです。
		/// </summary>
		public event AsyncCompletedEventHandler DownloadCompleted;

		/// <summary>
		/// ダウンロードしたファイルの内容です。
		/// </summary>
		public string VersionInfoString
		{
			get{ return dataString; }
		}

		/// <summary>
		/// 指定したURIのファイルを非同期でダウンロードします。
		/// </summary>
		/// <param name="uri">URI</param>
		public void DownloadAsync( Uri uri )
		{
			// Only one download runs at a time. Calls made while one is in progress are ignored
			// until the completion handler clears wc.
			if( this.wc == null )
			{
				this.wc = new WebClient();
				this.dataString = null;
				// A temporary file is created for each download and deleted after a successful
				// read.
				this.file       = Path.GetTempFileName();
				this.uri        = uri;
				this.wc.DownloadFileCompleted += new AsyncCompletedEventHandler(this.DownloadFileCompleted);
				this.wc.DownloadFileAsync( this.uri, this.file );
			}
		}
		
		/// <summary>
		/// シンプルなテキストファイルを読む。
		/// </summary>
		private void ReadVersionFile()
		{
			string result;
			StreamReader reader = null;
			try
			{
				reader = new StreamReader( this.file );
				result = reader.ReadToEnd().Trim();
			}
			catch( Exception )
			{
				// If the read fails, dataString becomes null, so callers should check
				// VersionInfoString for null.
				this.dataString = null;
				return;
			}
			finally
			{
				if( reader != null )
				{
					reader.Close();
					reader = null;
				}
			}
			this.dataString = result;
		}

		/// <summary>
		/// ダウンロードが完了した際のイベントハンドラです。
		/// </summary>
		/// <param name="sender">ダウンロードを行ったウェブクライアント</param>
		/// <param name="e">ダウンロードの結果</param>
		private void DownloadFileCompleted( object sender, AsyncCompletedEventArgs e )
		{
			// When the download fails, dataString is null. The temporary file is deleted either way.
			if( e.Error != null )
			{
				this.dataString = null;
			}
			else
			{
				this.ReadVersionFile();
			}
			try
			{
				File.Delete( this.file );
			}
			catch( Exception )
			{
			}
			// This throws if no handler has subscribed. wc is cleared only afterwards, so a new
			// download started inside the handler is ignored.
			this.DownloadCompleted( sender, e );
			this.wc = null;
		}



		private string dataString;               // バージョンファイルの中身
		private string file;                     // バージョンファイルのフルパス          
		private System.Net.WebClient wc;         // ダウンロード用ウェブクライアント
		private Uri uri;                         // バージョンファイルのURI
	}
}
