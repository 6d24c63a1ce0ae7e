/*
 * Builds a fixed-size modal prompt listing what a bug report should contain, with the version
 * constant spliced into the label text when the form is built; OK and Cancel only close the form
 * with their DialogResult.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace osciroi.gui {
	/// <summary>
	/// 不具合の報告に書いてほしいことを示す。OK でサポートページが開かれる。
	/// </summary>
	public class ReportBugDialog : Form {
		private IContainer components;
		private Label labelGuide;
		private Button buttonOK;
		private Button buttonCancel;

		public ReportBugDialog() {
			InitializeComponent();
			return;
		}

		protected override void Dispose( bool disposing ) {
			if( disposing && components != null ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent() {
			this.labelGuide = new Label();
			this.buttonOK = new Button();
			this.buttonCancel = new Button();
			this.SuspendLayout();
			// labelGuide
			this.labelGuide.Location = new Point( 12, 9 );
			this.labelGuide.Name = "labelGuide";
			this.labelGuide.Size = new Size( 330, 100 );
			this.labelGuide.TabIndex = 0;
			this.labelGuide.Text = "不具合を報告するページを開きます。\n\n" +
				"報告には次のことを書いてください。\n" +
				"・Osciroi のバージョン（" + OsciroiInfo.VERSION + "）と OS\n" +
				"・何をしたときに起きたか（操作の手順）\n" +
				"・表示されたメッセージ";
			// buttonOK
			this.buttonOK.DialogResult = DialogResult.OK;
			this.buttonOK.Location = new Point( 183, 115 );
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new Size( 75, 23 );
			this.buttonOK.TabIndex = 1;
			this.buttonOK.Text = "開く(&O)";
			this.buttonOK.UseVisualStyleBackColor = true;
			// buttonCancel
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Location = new Point( 264, 115 );
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new Size( 78, 23 );
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "取消(&C)";
			this.buttonCancel.UseVisualStyleBackColor = true;
			// ReportBugDialog
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.AutoScaleDimensions = new SizeF( 6F, 12F );
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size( 354, 150 );
			this.Controls.Add( this.buttonCancel );
			this.Controls.Add( this.buttonOK );
			this.Controls.Add( this.labelGuide );
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ReportBugDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "不具合を報告";
			this.ResumeLayout( false );
		}
	}
}
