/*
 * Dialog that asks for a new password twice. Its OK handler closes the dialog only when the first
 * entry is non-empty and both entries match. The caller then reads Password, which hashes the
 * first entry with the system default encoding.
 */
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using landera.security;

namespace osciroi.gui {
	/// <summary>
	/// 日記に設定する簡易パスワードを入力させる。確認のため二度入力し、両方が一致したときだけ OK になる。
	/// </summary>
	public class PasswordDialog : Form {
		private IContainer components;
		private Label labelPassword;
		private TextBox textBoxPassword;
		private Label labelConfirm;
		private TextBox textBoxConfirm;
		private Button buttonOK;
		private Button buttonCancel;

		public PasswordDialog() {
			InitializeComponent();
			return;
		}

		/// <summary>
		/// 日記に格納するパスワード。日記を開くときと同じく、入力文字列の MD5 値を返す。
		/// </summary>
		public string Password {
			// The value is computed from the text box on every read. Encoding.Default follows the
			// system code page, so non-ASCII input can hash differently on another code page.
			get { return MD5Generator.GenerateMD5( textBoxPassword.Text, Encoding.Default ); }
		}

		protected override void Dispose( bool disposing ) {
			if( disposing && components != null ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void buttonOK_Click( object sender, System.EventArgs e ) {
			// Only the first box is tested for emptiness. A match then implies the second box is
			// non-empty too.
			if( textBoxPassword.Text == "" || textBoxPassword.Text != textBoxConfirm.Text ) {
				MessageBox.Show( this, "パスワードが空か、確認の入力と一致しません。", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning );
				return;
			}
			// The button has no DialogResult of its own, so the dialog closes with OK only after
			// these checks pass. Enter reaches this handler through AcceptButton.
			DialogResult = DialogResult.OK;
			Close();
		}

		private void InitializeComponent() {
			this.labelPassword = new Label();
			this.textBoxPassword = new TextBox();
			this.labelConfirm = new Label();
			this.textBoxConfirm = new TextBox();
			this.buttonOK = new Button();
			this.buttonCancel = new Button();
			this.SuspendLayout();
			// labelPassword
			this.labelPassword.AutoSize = true;
			this.labelPassword.Location = new Point( 12, 9 );
			this.labelPassword.Name = "labelPassword";
			this.labelPassword.TabIndex = 0;
			this.labelPassword.Text = "新しいパスワード :";
			// textBoxPassword
			this.textBoxPassword.Location = new Point( 14, 24 );
			this.textBoxPassword.Name = "textBoxPassword";
			this.textBoxPassword.PasswordChar = '*';
			this.textBoxPassword.Size = new Size( 266, 19 );
			this.textBoxPassword.TabIndex = 1;
			// labelConfirm
			this.labelConfirm.AutoSize = true;
			this.labelConfirm.Location = new Point( 12, 50 );
			this.labelConfirm.Name = "labelConfirm";
			this.labelConfirm.TabIndex = 2;
			this.labelConfirm.Text = "確認のためもう一度 :";
			// textBoxConfirm
			this.textBoxConfirm.Location = new Point( 14, 65 );
			this.textBoxConfirm.Name = "textBoxConfirm";
			this.textBoxConfirm.PasswordChar = '*';
			this.textBoxConfirm.Size = new Size( 266, 19 );
			this.textBoxConfirm.TabIndex = 3;
			// buttonOK
			this.buttonOK.Location = new Point( 121, 94 );
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new Size( 75, 23 );
			this.buttonOK.TabIndex = 4;
			this.buttonOK.Text = "決定(&O)";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new System.EventHandler( this.buttonOK_Click );
			// buttonCancel
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Location = new Point( 202, 94 );
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new Size( 78, 23 );
			this.buttonCancel.TabIndex = 5;
			this.buttonCancel.Text = "取消(&C)";
			this.buttonCancel.UseVisualStyleBackColor = true;
			// PasswordDialog
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.AutoScaleDimensions = new SizeF( 6F, 12F );
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size( 292, 129 );
			this.Controls.Add( this.buttonCancel );
			this.Controls.Add( this.buttonOK );
			this.Controls.Add( this.textBoxConfirm );
			this.Controls.Add( this.labelConfirm );
			this.Controls.Add( this.textBoxPassword );
			this.Controls.Add( this.labelPassword );
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PasswordDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "簡易パスワードを設定";
			this.ResumeLayout( false );
			this.PerformLayout();
		}
	}
}
