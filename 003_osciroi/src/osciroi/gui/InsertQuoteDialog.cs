/*
 * Dialog that takes free text to quote. After OK, the caller calls GetQuote to get the text with a
 * quote mark in front of every line.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace osciroi.gui {
	/// <summary>
	/// 引用文を入力させる。GetQuote は各行の先頭に引用記号を付けて返す。
	/// </summary>
	public class InsertQuoteDialog : Form {
		private IContainer components;
		private Label labelQuote;
		private TextBox textBoxQuote;
		private Button buttonOK;
		private Button buttonCancel;

		public InsertQuoteDialog() {
			InitializeComponent();
			return;
		}

		/// <summary>
		/// 各行の先頭に "&gt;" を付けた引用文を返す。日記の表示時に HTML エンコードされると
		/// DiaryContentParser の引用記号（&amp;gt;）になる。
		/// </summary>
		public string GetQuote() {
			// Both CRLF and bare LF separate lines, and empty lines are kept. For example, "a", an
			// empty line, then "b" becomes ">a", ">", ">b". A trailing newline yields a final line
			// holding only ">".
			string[] lines = textBoxQuote.Text.Split( new string[] { Environment.NewLine, "\n" }, StringSplitOptions.None );
			for( int i = 0; i < lines.Length; i++ ) {
				lines[i] = ">" + lines[i];
			}
			return String.Join( Environment.NewLine, lines );
		}

		protected override void Dispose( bool disposing ) {
			if( disposing && components != null ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent() {
			this.labelQuote = new Label();
			this.textBoxQuote = new TextBox();
			this.buttonOK = new Button();
			this.buttonCancel = new Button();
			this.SuspendLayout();
			// labelQuote
			this.labelQuote.AutoSize = true;
			this.labelQuote.Location = new Point( 12, 9 );
			this.labelQuote.Name = "labelQuote";
			this.labelQuote.TabIndex = 0;
			this.labelQuote.Text = "引用する文 :";
			// textBoxQuote
			this.textBoxQuote.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.textBoxQuote.Location = new Point( 14, 24 );
			this.textBoxQuote.Multiline = true;
			this.textBoxQuote.Name = "textBoxQuote";
			this.textBoxQuote.ScrollBars = ScrollBars.Vertical;
			this.textBoxQuote.Size = new Size( 346, 150 );
			this.textBoxQuote.TabIndex = 1;
			// buttonOK
			this.buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.buttonOK.DialogResult = DialogResult.OK;
			this.buttonOK.Location = new Point( 201, 183 );
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new Size( 75, 23 );
			this.buttonOK.TabIndex = 2;
			this.buttonOK.Text = "挿入(&I)";
			this.buttonOK.UseVisualStyleBackColor = true;
			// buttonCancel
			this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Location = new Point( 282, 183 );
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new Size( 78, 23 );
			this.buttonCancel.TabIndex = 3;
			this.buttonCancel.Text = "取消(&C)";
			this.buttonCancel.UseVisualStyleBackColor = true;
			// InsertQuoteDialog
			this.CancelButton = this.buttonCancel;
			this.AutoScaleDimensions = new SizeF( 6F, 12F );
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size( 372, 218 );
			this.Controls.Add( this.buttonCancel );
			this.Controls.Add( this.buttonOK );
			this.Controls.Add( this.textBoxQuote );
			this.Controls.Add( this.labelQuote );
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "InsertQuoteDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "引用を挿入";
			this.ResumeLayout( false );
			this.PerformLayout();
		}
	}
}
