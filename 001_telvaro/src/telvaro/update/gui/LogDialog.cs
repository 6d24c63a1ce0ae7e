/*
 * A small top-most dialog that shows a log string passed to its constructor in a read-only,
 * scrollable, multi-line text box filling the form. The caret is placed after the last character.
 */
using System.Drawing;
using System.Windows.Forms;

namespace telvaro.update.gui
{
	/// <summary>
	/// 更新ログとかビルドログを表示するダイアログ
	/// </summary>
	public class LogDialog : Form
	{
		private System.ComponentModel.IContainer components;
		private TextBox textBoxLog;



		/// <summary>
		/// ログを表示するダイアログを作成
		/// </summary>
		/// <param name="log">表示するログ</param>
		public LogDialog(string log)
		{
			InitializeComponent();

			textBoxLog.Text = log;
			textBoxLog.SelectionStart = textBoxLog.Text.Length;
		}


		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
		protected override void Dispose(bool disposing)
		{
			// InitializeComponent never creates components, so here only the base form's resources
			// are disposed.
			if(disposing && components != null)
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
			textBoxLog = new TextBox();
			this.SuspendLayout();
			// 
			// textBoxLog
			// 
			textBoxLog.Dock = DockStyle.Fill;
			textBoxLog.Location = new Point(0, 0);
			textBoxLog.Multiline = true;
			textBoxLog.Name = "textBoxLog";
			textBoxLog.ReadOnly = true;
			textBoxLog.ScrollBars = ScrollBars.Both;
			textBoxLog.Size = new Size(312, 213);
			textBoxLog.TabIndex = 0;
			// 
			// LogDialog
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(312, 213);
			Controls.Add(textBoxLog);
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "LogDialog";
			ShowIcon = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "更新ログ";
			TopMost = true;
			ResumeLayout(false);
			PerformLayout();
		}
		#endregion
	}
}
