/*
 * Runs an update in stages. BeginCheck downloads the script file named update into a freshly
 * emptied temp directory, and its completion handler parses the lines into commands and raises
 * InstallScheduled. BeginUpdate then backs up the target, skips ahead to the first version newer
 * than CurrentVersion, and for each later version downloads and extracts that version's zip before
 * running the file commands that follow it. Cancel restores the backup and deletes the temp
 * directory. ProgressChanged and InstallScheduled are raised without null checks, so they need
 * subscribers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using telvaro.update.command;
using landera.io;

namespace telvaro.update
{
	/// <summary>
	/// 更新スクリプト
	/// </summary>
	public sealed class UpdateScript
	{
		#region 任意数
		/// <summary>進捗の完了を表すパーセンテージ</summary>
		public const int Percentage100 = 100;
		#endregion


		#region 定数群
		/// <summary>バックアップ先ディレクトリ名</summary>
		const string BackupName = "__backup__";
		/// <summary>テンポラリ先</summary>
		const string tempdir = "telvaro";
		/// <summary>更新データ</summary>
		const string updatedatafn = "update";
		#endregion


		#region デリゲート
		/// <summary>
		/// 更新が終了した時に行われるイベントのデリゲートメソッド。
		/// </summary>
		/// <param name="sender">送信元</param>
		/// <param name="e">イベント引数</param>
		/// <param name="exitcode">exitする時に使用する終了コード</param>
		public delegate void UpdateCompletedEventHandler(
			object sender, EventArgs e, int exitcode);

		/// <summary>
		/// アップデーターの状態を伝える。
		/// </summary>
		/// <param name="sender">送信元</param>
		/// <param name="state">現在の状況</param>
		/// <param name="percentage">進捗状況%</param>
		public delegate void UpdateProgressChangedEventHandler(
			object sender, string state, int percentage);
		#endregion


		#region 定数宣言
		/// <summary>パラメータ分割文字用</summary>
		public static readonly char[] SplitChars = {' ', '\t'};
		#endregion


		#region プロパティ
		/// <summary>更新スクリプトを読み込み、更新の準備ができた時</summary>
		public event EventHandler InstallScheduled;


		/// <summary>取消された時</summary>
		public event EventHandler CancelFinished;


		/// <summary>更新が終了した時</summary>
		public event UpdateCompletedEventHandler Completed;


		/// <summary>
		/// 状況が更新された時、状況とパーセンテージを伝える
		/// </summary>
		public event UpdateProgressChangedEventHandler ProgressChanged;


		/// <summary>
		/// 現在のバージョン
		/// </summary>
		/// <remarks>
		/// 同じバージョンはダウンロードしない
		/// </remarks>
		public double CurrentVersion
		{
			get { return _currentVersion; }
			set { _currentVersion = value; }
		}


		/// <summary>
		/// 現在の状態
		/// </summary>
		public UpdateStatus UpdateStatus
		{
			get { return _status; }
		}


		/// <summary>
		/// 更新を行うディレクトリ
		/// </summary>
		public string UpdatedDirectory
		{
			get { return _targetPath; }
			set { _targetPath = value; }
		}


		/// <summary>
		/// 更新スクリプトの場所
		/// </summary>
		public Uri UpdateScriptURI
		{
			get { return _updateURI; }
			set { _updateURI = value; }
		}
		#endregion


		#region フィールド
		#region フラグ
		/// <summary>
		/// 更新が終了しているか
		/// </summary>
		private bool _checkFinished = false;


		/// <summary>
		/// 更新ファイルのダウンロード・展開が完了したかどうか
		/// </summary>
		private bool _destfileRefreshed = false;


		/// <summary>
		/// バックアップを作成したかどうか
		/// </summary>
		private bool _makeBackup = false;
		#endregion


		#region 値
		/// <summary>
		/// 現在のバージョン
		/// </summary>
		private double _currentVersion;


		/// <summary>
		/// 更新対象ディレクトリ
		/// </summary>
		private string _targetPath;


		/// <summary>
		/// テンポラリファイル名（ディレクトリ）
		/// </summary>
		private string _tempFilePath;
		#endregion


		#region Uri宣言
		/// <summary>新・更新データのアドレス</summary>
		Uri _updateURI = null;
		#endregion


		#region インスタンス
		/// <summary>更新用WebClientインスタンス</summary>
		private WebClient _webClient = null;

		/// <summary>
		/// 更新できる状態かどうか
		/// </summary>
		private UpdateStatus _status;

		/// <summary>
		/// 更新スクリプト配列
		/// </summary>
		private List<UpdateCommand> _commands = null;
		#endregion
		#endregion


		#region メソッド
		#region プロパティ部のメソッド
		void SetStatus(UpdateStatus status)
		{
			_status = status;
		}
		#endregion


		/// <summary>
		/// アップデートスクリプトを読み込み
		/// </summary>
		void LoadUpdateScript()
		{
			// Each line splits at every single space or tab, so arguments are read by position,
			// and a leading * sets CheckUpdated. The recognised words are upd src, del path, mov
			// src dest and ver number. Other words, and paths rejected by CombineTargetPath, are
			// dropped without notice. For upd, the same relative text is the source, read from the
			// current directory, and the destination under the target directory.
			using (
				StreamReader sr = new StreamReader(
					Path.Combine(_tempFilePath, updatedatafn),
					Encoding.Default)
				)
			{
				if (_commands == null)
				{
					_commands = new List<UpdateCommand>();
				}
				else
				{
					_commands.Clear();
				}

				string data;
				string[] commands;
				UpdateCommand command;
				bool checkupdated;
				VersionCommand verCommand = null;	// 存在した時は最後

				while ((data = sr.ReadLine()) != null)
				{
					commands = data.Split(SplitChars);
					checkupdated = false;

					// コマンド行初文字
					if (commands[0].Length > 0 && commands[0][0] == '*')
					{
						checkupdated = true;
						commands[0] = commands[0].Substring(1);
					}

					if (commands[0] == "upd")
					{
						// コピー
						string dest = CombineTargetPath(commands[1]);
						command = dest != null ? new CopyCommand(commands[1], dest) : null;
					}
					else if (commands[0] == "del")
					{
						// 削除
						string dest = CombineTargetPath(commands[1]);
						command = dest != null ? new RemoveCommand(dest) : null;
					}
					else if (commands[0] == "mov")
					{
						// 移動
						string dest = CombineTargetPath(commands[2]);
						command = dest != null ? new MoveCommand(commands[1], dest) : null;
					}
					else if (commands[0] == "ver")
					{
						verCommand = new VersionCommand(commands[1]);
						command = verCommand;
					}
					else
					{
						command = null;
					}

					if (command != null)
					{
						command.CheckUpdated = checkupdated;
						_commands.Add(command);
					}
				}

				// Only the last ver line is marked. BeginUpdate copies each version's flag into
				// its updated variable, so * commands run only after the last version's archive
				// has been applied.
				if (verCommand != null)
				{
					verCommand.InstallScheduled = true;
				}
			}
		}


		/// <summary>
		/// 更新対象ディレクトリ内の相対パスを結合。範囲外を指す場合はnull
		/// </summary>
		private string CombineTargetPath(string relativePath)
		{
			// Rooted paths give null. Each named segment adds one level and .. removes one.
			// Dropping below zero, or any other segment made only of dots and spaces, gives null.
			// For example, a\..\b is accepted, while ..\b and a\...\b are not. The original text
			// is what gets joined.
			if (Path.IsPathRooted(relativePath))
			{
				return null;
			}
			int depth = 0;
			foreach (string part in relativePath.Split(
				new char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar }))
			{
				if (part.Length == 0 || part == ".")
				{
					continue;
				}
				if (part.TrimEnd('.', ' ').Length == 0)
				{
					if (part != ".." || --depth < 0)
					{
						return null;
					}
				}
				else
				{
					depth++;
				}
			}
			return Path.Combine(_targetPath, relativePath);
		}


		/// <summary>
		/// 更新スクリプトのダウンロードを開始
		/// </summary>
		/// <remarks>
		/// コールバックなし
		/// </remarks>
		public void BeginCheck()
		{
			// Ignored while a client exists. Deleting and recreating the temp directory clears
			// anything left by an earlier run, including an old backup. The script address is
			// UpdateScriptURI's text with update appended, so a base ending in app/ gives
			// app/update.
			if (_webClient == null)
			{
				_checkFinished = false;
				_webClient = new WebClient();
				SetStatus(UpdateStatus.BeginCheck);

				_tempFilePath = Path.Combine(Path.GetTempPath(), tempdir);
				if (Directory.Exists(_tempFilePath))
				{
					Directory.Delete(_tempFilePath, true);
				}
				Directory.CreateDirectory(_tempFilePath);

				_webClient.DownloadFileCompleted += DownloadUpdateScriptCompleted;
				_webClient.DownloadFileAsync(
					new Uri(_updateURI + updatedatafn),
					Path.Combine(_tempFilePath, updatedatafn));
			}
		}


		/// <summary>
		/// 更新ファイルのダウンロードを準備
		/// </summary>
		/// <param name="fileURI">更新ファイルのURI</param>
		public void PrepareDownloadUpdateFile(Uri fileURI)
		{
			SetStatus(UpdateStatus.Downloading);
			if (ProgressChanged != null)
			{
				ProgressChanged(
					this, "更新ファイルをダウンロードしています...", 0);
			}
			
			// The archive is saved and extracted in the temp directory, and BeginUpdate afterwards
			// switches into the version's folder inside it.
			_networkZipExtractor.DestPath = _targetPath;
			_networkZipExtractor.SrcPath = _tempFilePath;
			_networkZipExtractor.ProgressChanged +=
				WebClientDownloadProgressChanged;
			_networkZipExtractor.Completed +=
				Extractor_DownloadFileCompleted;
			_networkZipExtractor.AsyncCompleted +=
				Extractor_AsyncCompleted;
			_networkZipExtractor.DownloadAndExtract(fileURI);
		}


		/// <summary>
		/// 更新操作を中断。
		/// </summary>
		/// <param name="success">正常に中断できた場合はtrue</param>
		/// <remarks>
		/// ・更新準備
		/// 　未作成
		/// 
		/// ・更新
		/// 　未バックアップ
		/// 　バックアップ・削除
		/// 　上書き
		/// </remarks>
		public void Cancel(bool success)
		{
			// _checkFinished makes this run once and also tells WaitForUpdate and BeginUpdate to
			// stop. success is false only for a user stop, which adds the cancelled message; error
			// paths pass true after posting their own message. The backup must be restored before
			// FinalizeUpdateFile, because that call deletes the temp directory holding it.
			if (! _checkFinished)
			{
				_checkFinished = true;
				if (! success)
				{
					ProgressChanged(this, "更新が中止されました。", Percentage100);
				}

				if (_webClient != null)
				{
					_webClient.CancelAsync();
					_webClient = null;
				}

				// 復元
				WriteBackupRollback();
				FinalizeUpdateFile();
				SetStatus(UpdateStatus.Aborted);
				if (CancelFinished != null)
				{
					CancelFinished(this, new EventArgs());
				}
			}
		}


		/// <summary>
		/// 更新が行われるまで待機状態
		/// </summary>
		/// <remarks>
		/// BeginUpdateの同期待ち
		/// </remarks>
		void WaitForUpdate()
		{
			// Polls every 100 ms while DoEvents pumps pending Windows messages, so the dialog can
			// repaint and take a cancel click. It ends when the extractor's Completed handler sets
			// _destfileRefreshed, or when Cancel sets _checkFinished, in which case it also
			// cancels the extractor.
			while (true)
			{
				// 更新ファイルのダウンロードが完了した時のみ
				if (_destfileRefreshed)
				{
					break;
				}
				else
				{
					// Windowsフォームの自動更新を受け取る
					Application.DoEvents();
					// 少し待機する
					Thread.Sleep(100);
					// 更新を中止する
					if (_checkFinished)
					{
						_networkZipExtractor.Cancel();
						break;
					}
				}
			}
		}


		/// <summary>
		/// アップデートスクリプトの更新準備が完了した時に実行
		/// </summary>
		public void BeginUpdate()
		{
			// The backup is taken first, even when no newer version exists. The first loop only
			// moves i to the first version newer than CurrentVersion, and commands before it never
			// run. With no newer version, i reaches count and the update completes without
			// changes.
			int i = 0, count = _commands.Count;
			bool updated = false;

			// バックアップの作成
			WriteBackup();
			

			// コマンド実行
			SetStatus(UpdateStatus.Updating);
			UpdateCommand command;
			for (; i < count; i++)
			{
				command = _commands[i];
				if (command.GetType() == typeof(VersionCommand) &&
					((VersionCommand)command).Version > _currentVersion)
				{
					break;
				}
			}

			for (; i < count; i++)
			{
				command = _commands[i];
				if (ProgressChanged != null)
				{
					// Progress is the index's share of all commands; for example, index 3 of 12
					// reports 25.
					ProgressChanged(this, command.ToString(), Percentage100 * i / count);
				}

				if (command.GetType() == typeof(VersionCommand))
				{
					updated = ((VersionCommand)command).InstallScheduled;
					_destfileRefreshed = false;

					string path = ((VersionCommand)command).GetVersionNumber();
					// The archive name is the version with its dots removed, so ver 1.2.3 fetches
					// 123.zip from the script's base URI.
					PrepareDownloadUpdateFile(
						new Uri(_updateURI + path + ".zip"));	// 非同期

					WaitForUpdate();	// 更新ファイルのDL/展開は自動で待つ
					if (_checkFinished)
					{
						return;	// 中止された時は一時ディレクトリが削除済み
					}

					// 展開したと仮定して次のコマンド実行
					Directory.SetCurrentDirectory(
						Path.Combine(_tempFilePath, path));
				}
				else
				{
					// コマンド実行
					try
					{
						command.Exec(updated);
					}
					catch (FileNotFoundException)
					{
						//ファイルが存在しないエラー
						Cancel(true);
						return;
					}
				}

				if (_checkFinished)
				{
					return;
				}
			}

			ProgressChanged(this, "一時ファイルを削除しています...", Percentage100);
			// On success the temp directory, backup included, is removed before Completed reports
			// exit code 0.
			FinalizeUpdateFile();
			SetStatus(UpdateStatus.Scheduled);
			if (Completed != null)
			{
				Completed(this, new EventArgs(), 0);
			}

			return;
		}


		/// <summary>
		/// 後始末
		/// </summary>
		public void FinalizeUpdateFile()
		{
			// 更新対象ディレクトリに変更しておく
			Directory.SetCurrentDirectory(_targetPath);
			// The current directory is moved to the target first, because Windows does not delete
			// a directory that is a process's current directory. A failed delete is only written
			// to the console.
			try 
			{
				Directory.Delete(_tempFilePath, true);
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.ToString());
			}
		}

		/// <summary>
		/// 更新スクリプトのダウンロードが完了した時に実行
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void DownloadUpdateScriptCompleted(object sender, AsyncCompletedEventArgs e)
		{
			// 中止した時は_webClientがnullなので、送信元を破棄する
			((WebClient)sender).Dispose();
			_webClient = null;

			// A failed script download cancels with success true. No backup exists yet at this
			// point, so only the temp directory is removed.
			if (e.Error != null)
			{
				ProgressChanged(this, "更新スクリプトのダウンロードに失敗しました。", Percentage100);
				Cancel(true);
				return;
			}

			LoadUpdateScript();

			SetStatus(UpdateStatus.VersionChecked);
			// The InstallScheduled handler starts BeginUpdate, so the whole update runs inside
			// this download callback.
			InstallScheduled(sender, new EventArgs());
		}


		/// <summary>
		/// 更新ファイルのダウンロード進行状況が変更された時に実行
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void WebClientDownloadProgressChanged(
			object sender, DownloadProgressChangedEventArgs e)
		{
			ProgressChanged(
				sender, "更新ファイルをダウンロードしています...", e.ProgressPercentage);
		}


		/// <summary>
		/// 更新ファイルのダウンロードが完了した時に実行
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Extractor_DownloadFileCompleted(object sender, EventArgs e)
		{
			SetStatus(UpdateStatus.Scheduled);
			ProgressChanged(sender, "更新ファイルのダウンロードが完了しました。", Percentage100);
			_destfileRefreshed = true;
		}


		/// <summary>
		/// 更新ファイルのダウンロードが失敗した時に実行
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Extractor_AsyncCompleted(object sender, AsyncCompletedEventArgs e)
		{
			// Only a failed download cancels. On success, extraction goes on inside the extractor
			// and ends with Completed.
			if (e.Error != null)
			{
				ProgressChanged(this, "更新ファイルのダウンロードに失敗しました。", Percentage100);
				Cancel(true);
			}
		}


		#region バックアップ
		/// <summary>
		/// バックアップを作る
		/// </summary>
		public void WriteBackup()
		{
			// Made at most once per instance. The whole target directory is copied into __backup__
			// in the temp directory, and the copy of the running updater's assembly is then
			// deleted from it, so a rollback never writes that file over the running executable.
			if (!_makeBackup)
			{
				_makeBackup = true;
				string backupDir = Path.Combine(_tempFilePath, BackupName);

				ProgressChanged(this, "バックアップを作成しています...", 0);
				Directory.CreateDirectory(backupDir);
				DirectoryEx.Copy(_targetPath, backupDir, true);
				File.Delete(Path.Combine(
					backupDir, Path.GetFileName(
						Assembly.GetExecutingAssembly().Location)
					));

				ProgressChanged(this, "バックアップが完了しました。", Percentage100);
			}
		}


		/// <summary>
		/// バックアップから復元を試みる
		/// </summary>
		void WriteBackupRollback()
		{
			if (_makeBackup)
			{
				ProgressChanged(this, "バックアップから復元しています...", 0);

				// Errors are ignored during the restore, so files that cannot be written are
				// skipped. Files the update added that are not in the backup stay in place.
				DirectoryEx.Copy(
					Path.Combine(_tempFilePath, BackupName),
					_targetPath, true, true);

				ProgressChanged(this, "バックアップの復元が完了しました。", Percentage100);
			}
		}
		#endregion
		#endregion


		#region フィールド
		NetworkZipExtractor _networkZipExtractor = new NetworkZipExtractor();
		#endregion
	}
}
