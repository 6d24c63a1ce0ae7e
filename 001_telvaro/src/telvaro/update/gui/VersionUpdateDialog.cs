/*
 * Main form of the updater. When first shown, it waits for the parent process to exit, points
 * UpdateScript at the directory holding this assembly, and starts the check. UpdateScript events
 * drive the label, the progress bar and the Logger. The single button cancels, restarts or exits
 * depending on UpdateStatus. ExitCode is the result chosen in BeginClose.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace telvaro.update.gui
{
	/// <summary>
	/// 更新の進行状況を表示するダイアログ
	/// </summary>
	public class VersionUpdateDialog : Form
	{
		private int _parentPid;
		private string _executeFile = null;
		private Uri _accessURI = null;
		private UpdateScript _updateScript = new UpdateScript();
		private UpdateResult _resultCode;

		private IContainer components;
		private Label labelProgress;
		private Button buttonAction;
		private ProgressBar progressBar1;

		#region プロパティ

		/// <summary>バージョン情報URI</summary>
		public Uri VersionURI
		{
			get { return _accessURI; }
			set { _accessURI = value; }
		}

		/// <summary>更新スクリプトURI</summary>
		public Uri UpdateScriptURI
		{
			get { return _updateScript.UpdateScriptURI; }
			set { _updateScript.UpdateScriptURI = value; }
		}

		/// <summary>
		/// 更新が完了した時の終了コード
		/// </summary>
		public UpdateResult ExitCode
		{
			get { return _resultCode; }
		}

		/// <summary>
		/// 実行可能ファイル。終了時に実行
		/// </summary>
		public string ExecuteFile
		{
			get { return _executeFile; }
			set	{ _executeFile = value; }
		}

		/// <summary>
		/// 現在のバージョン
		/// </summary>
		public double CurrentVersion
		{
			get { return _updateScript.CurrentVersion; }
			set { _updateScript.CurrentVersion = value; }
		}

		/// <summary>
		/// 親プロセスのPID
		/// </summary>
		public int ParentPID
		{
			get { return _parentPid; }
			set { _parentPid = value; }
		}
		#endregion


		public VersionUpdateDialog()
		{
			InitializeComponent();
		}


		/// <summary>
		/// Refresh repaints the label at once, because the long-running update may keep the message
		/// loop busy. The percentage must stay within the bar's default 0–100 range. Each call also
		/// logs a line such as [050%] text.
		/// </summary>
		void UpdateProgress(string state, int percentage)
		{
			labelProgress.Text = state;
			labelProgress.Refresh();
			progressBar1.Value = percentage;
			Logger.Message(String.Format("[{0:D3}%] {1}", percentage, state));
		}


		void BeginClose(UpdateResult result)
		{
			_resultCode = result;
			// Only a restart launches ExecuteFile before the form closes; other results just close
			// it.
			if (_resultCode == UpdateResult.RESTART)
			{
				new Process
				{
					StartInfo = { FileName = _executeFile }
				}.Start();
			}
			Close();
		}


		void WhenUpdateProgressChanged(object sender, string state, int percentage)
		{
			// Invoke runs the change on the form's thread, whichever thread raised the event.
			Invoke(new MethodInvoker(delegate
				{
					UpdateProgress(state, percentage);
				}));
		}


		void WhenUpdateComplete(object sender, EventArgs args, int exitCode)
		{
			// UpdateScript has already set Scheduled, so once the button reads Restart, the next
			// click restarts.
			Invoke(new MethodInvoker(delegate
				{
					UpdateProgress("", UpdateScript.Percentage100);
					buttonAction.Text = "再起動(&R)";
				}));
		}


		void UpdateScheduler(object sender, EventArgs e)
		{
			Invoke(new MethodInvoker(delegate
			{
				UpdateProgress("", UpdateScript.Percentage100);
			}));
			// Completed is subscribed just before BeginUpdate. BeginUpdate runs synchronously
			// inside this handler until the update finishes or is cancelled.
			_updateScript.Completed += WhenUpdateComplete;
			_updateScript.BeginUpdate();
		}


		void FatalErrorAndExit(object sender, EventArgs e)
		{
			// Reached through CancelFinished for both user cancels and failures. The button
			// becomes Exit, and the log gathered so far is shown modally.
			Invoke(new MethodInvoker(delegate
			{
				UpdateProgress("", UpdateScript.Percentage100);
				buttonAction.Text = "終了(&X)";
				using (LogDialog log = new LogDialog(Logger.Log()))
				{
					log.ShowDialog();	// ログを表示
				}
			}));
		}


		private void ButtonActionClick(object sender, EventArgs e)
		{
			// Scheduled closes with RESTART and Aborted closes with INTERNAL_ERROR. Any other
			// state requests a user cancel, which rolls back and ends in Aborted.
			switch (_updateScript.UpdateStatus)
			{
				case UpdateStatus.Scheduled:
					BeginClose(UpdateResult.RESTART);
					break;
				case UpdateStatus.Aborted:
					BeginClose(UpdateResult.INTERNAL_ERROR);
					break;
				default:
					_updateScript.Cancel(false);
					break;
			}
		}


		void VersionUpdateDialogShown(object sender, EventArgs e)
		{
			buttonAction.Text = "中止(&C)";
			labelProgress.Text = "更新対象の終了を待機しています...";
			progressBar1.Value = 0;

			try
			{
				// Blocks the form's thread inside this Shown handler, polling every 100 ms, until
				// the parent exits. An id with no running process makes GetProcessById throw
				// ArgumentException.
				Process parentProc = Process.GetProcessById(_parentPid);
				// Mono では子でないプロセスの WaitForExit がすぐに戻るので、終了を見に行く
				while (!parentProc.HasExited)
				{
					System.Threading.Thread.Sleep(100);
				}
				parentProc.Dispose();
			}
			catch (ArgumentException)
			{
				// 例外。プロセスが既に終了している
			}

			// Handlers are attached before BeginCheck because UpdateScript raises ProgressChanged
			// and InstallScheduled without null checks.
			_updateScript.CancelFinished += FatalErrorAndExit;
			// The update target is the directory containing this assembly, which is also the file
			// WriteBackup removes from the backup.
			_updateScript.UpdatedDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			_updateScript.ProgressChanged += WhenUpdateProgressChanged;
			_updateScript.InstallScheduled += UpdateScheduler;
			_updateScript.BeginCheck();
		}


		#region Windowsフォーム デザイナで生成されたコード
		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			labelProgress = new Label();
			buttonAction = new Button();
			progressBar1 = new ProgressBar();
			this.SuspendLayout();
			// 
			// labelProgress
			// 
			labelProgress.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
			labelProgress.AutoEllipsis = true;
			labelProgress.Location = new System.Drawing.Point(12, 9);
			labelProgress.Name = "labelProgress";
			labelProgress.Size = new System.Drawing.Size(290, 12);
			labelProgress.TabIndex = 1;
			labelProgress.Text = "label1";
			// 
			// buttonAction
			// 
			buttonAction.Anchor = AnchorStyles.Bottom;
			buttonAction.Location = new System.Drawing.Point(120, 62);
			buttonAction.Margin = new Padding(3, 12, 3, 3);
			buttonAction.Name = "buttonAction";
			buttonAction.Size = new System.Drawing.Size(75, 23);
			buttonAction.TabIndex = 0;
			buttonAction.Text = "button1";
			buttonAction.UseVisualStyleBackColor = true;
			buttonAction.Click += ButtonActionClick;
			// 
			// progressBar1
			// 
			progressBar1.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
			progressBar1.Location = new System.Drawing.Point(12, 24);
			progressBar1.Name = "progressBar1";
			progressBar1.Size = new System.Drawing.Size(290, 23);
			progressBar1.Style = ProgressBarStyle.Continuous;
			progressBar1.TabIndex = 2;
			// 
			// VersionUpdateDialog
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new System.Drawing.Size(314, 95);
			ControlBox = false;
			Controls.Add(progressBar1);
			Controls.Add(labelProgress);
			Controls.Add(buttonAction);
			FormBorderStyle = FormBorderStyle.FixedToolWindow;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "VersionUpdateDialog";
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
			Text = "自動更新";
			TopMost = true;
			Shown += VersionUpdateDialogShown;
			this.ResumeLayout(false);
		}
		#endregion
		#endregion
	}
}
