/*
 * Downloads a version file asynchronously into a new temporary file, stores its trimmed text as
 * VersionString, deletes the file and raises DownloadCompleted. VersionString is null during a
 * check, after a failed download, or when the file cannot be read. A call made while a check is
 * running is ignored.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;

namespace telvaro.update
{
	/// <summary>
	/// バージョンチェックを行います。
	/// </summary>
	public class VersionInfoDownloader
	{
		/// <summary>ダウンロードの非同期完了通知のイベントハンドラ</summary>
		public event AsyncCompletedEventHandler DownloadCompleted;

		private string _versionString;
		private string _tmpPath;
		private WebClient _webClient;
		private Uri _uri;

		/// <summary>
		/// 最新バージョン情報。
		/// </summary>
		public string VersionString
		{
			get { return _versionString; }
		}

		/// <summary>
		/// バージョン情報を確認し、結果を非同期的に通知
		/// </summary>
		public void CheckAccess(Uri uri)
		{
			if (_webClient == null)
			{
				_webClient = new WebClient();
				_versionString = null;
				_tmpPath = Path.GetTempFileName();
				_uri = uri;
				_webClient.DownloadFileCompleted += DownloadFileCompleted;
				_webClient.DownloadFileAsync(_uri, _tmpPath);
			}
		}

		/// <summary>
		/// バージョンファイルの内容をVersionStringに設定
		/// </summary>
		void ReadVersionFile()
		{
			try
			{
				using (StreamReader sr = new StreamReader(_tmpPath))
				{
					_versionString = sr.ReadToEnd().Trim();
				}
			}
			catch (Exception)
			{
				_versionString = null;
			}
		}


		private void DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
		{
			if (e.Error != null)
			{
				_versionString = null;
			}
			else
			{
				ReadVersionFile();
			}
			try { File.Delete(_tmpPath); }
			catch (Exception) { }
			// DownloadCompleted has no null check and fires before the client is released, so a
			// CheckAccess made inside the handler is still ignored.
			DownloadCompleted(sender, e);
			_webClient.Dispose();
			_webClient = null;
		}
	}
}
