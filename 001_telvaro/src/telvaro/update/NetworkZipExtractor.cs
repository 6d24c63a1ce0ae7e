/*
 * Downloads one zip archive with WebClient to __update__.zip under SrcPath, then extracts every
 * entry into SrcPath, overwriting existing files. ProgressChanged forwards download progress, and
 * AsyncCompleted reports the end of the download with or without an error. Completed follows a
 * finished extraction. SrcPath must be set before DownloadAndExtract is called.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Text;
using Ionic.Zip;

namespace telvaro.update
{
	/// <summary>
	/// ネットワーク上にあるZipファイルを読み込みディスク上に書き込む。
	/// </summary>
	/// <remarks>
	/// <para>
	/// Zip中に含まれるファイルは上書きされる。
	/// </para>
	/// </remarks>
	public sealed class NetworkZipExtractor
	{
		#region フィールド
		private bool _cancel;
		private string _zippath;
		private string _srcpath;
		private string _destpath;
		private string _target = "__update__.zip";
		private WebClient _webClient;
		#endregion


		/// <summary>
		/// ダウンロードの進行状況が変化した時
		/// </summary>
		public event DownloadProgressChangedEventHandler ProgressChanged;


		/// <summary>
		/// ディスクにファイルが保存完了した時
		/// </summary>
		public event AsyncCompletedEventHandler AsyncCompleted;


		/// <summary>
		/// 解凍が終了した時
		/// </summary>
		public event EventHandler Completed;


		#region プロパティ

		/// <summary>
		/// ダウンロードしたファイルの保存先、展開先のフォルダ
		/// </summary>
		public string SrcPath
		{
			get { return _srcpath; }
			set { _srcpath = value; }
		}


		/// <summary>
		/// 更新先のフォルダ
		/// </summary>
		public string DestPath
		{
			get { return _destpath; }
			set { _destpath = value; }
		}
		#endregion


		/// <summary>
		/// 非同期的にダウンロード、展開する
		/// </summary>
		public void DownloadAndExtract(Uri uri)
		{
			// A non-null client means a download is running, so the call is ignored. The client is
			// cleared again on completion and on Cancel.
			if (_webClient == null)
			{
				_webClient = new WebClient();
				_cancel = false;
				_zippath = Path.Combine(_srcpath, _target);
				
				_webClient.DownloadProgressChanged += DownloadProgressChanged;
				_webClient.DownloadFileCompleted += DownloadFileCompleted;
				_webClient.DownloadFileAsync(uri, _zippath);
			}
		}


		/// <summary>
		/// 操作を中止する
		/// </summary>
		public void Cancel()
		{
			if (!_cancel)
			{
				_cancel = true;
				if (_webClient != null)
				{
					_webClient.CancelAsync();
					_webClient = null;
				}
			}
		}


		private void ExtractFile()
		{
			// Entry names are decoded with the Shift_JIS code page.
			using (ZipFile zf = ZipFile.Read(_zippath, new ReadOptions { Encoding = Encoding.GetEncoding("shift-jis") }))
			{
				foreach (ZipEntry ze in zf)
				{
					ze.Extract(_srcpath, ExtractExistingFileAction.OverwriteSilently);
					// Cancellation is checked after each entry, so entries already written stay on
					// disk and Completed is not raised.
					if (_cancel)
					{
						return;
					}
				}
			}

			Completed(this, new EventArgs());
		}


		private void DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
		{
			// ProgressChanged and Completed are raised without null checks, so both need
			// subscribers.
			ProgressChanged(sender, e);
		}


		private void DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
		{
			if (e.Error != null)
			{
				// エラー。中止で_webClientがnullになっていても送信元は破棄する
				((WebClient)sender).Dispose();
				_webClient = null;
				if (AsyncCompleted != null)
				{
					AsyncCompleted(sender, e);
				}
				return;
			}

			// On success, AsyncCompleted fires first, and extraction then runs inside this same
			// completion callback.
			if (AsyncCompleted != null)
			{
				AsyncCompleted(sender, e);
			}

			((WebClient)sender).Dispose();
			_webClient = null;
			ExtractFile();
		}
	}
}
