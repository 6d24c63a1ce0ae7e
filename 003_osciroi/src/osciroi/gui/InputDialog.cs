/*
 * A modal prompt with one labelled text box: the caller shows it, checks for DialogResult.OK and
 * reads ValueString. The OK and Cancel buttons carry DialogResults, and OK is also the
 * AcceptButton, so Enter confirms.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace osciroi.gui {
	public class InputDialog : Form {
		private IContainer components;
		private Label labelInput;
		private TextBox textBoxValue;
		private Button buttonOK;
		private Button buttonCancel;
		
		public InputDialog() {
			InitializeComponent();
			return;
		}
		
		public InputDialog( string title, string label, string value ) : this() {
			Text = title;
			labelInput.Text = label + " :";
			textBoxValue.Text = value;
			return;
		}
		
		public string ValueString {
			get { return textBoxValue.Text; }
			set { textBoxValue.Text = value; }
		}

		public string ValueLabel {
			// Write-only; it appends " :" the same way the three-argument constructor does.
			set { labelInput.Text = value + " :"; }
		}
		
		public char PasswordChar {
			get { return textBoxValue.PasswordChar; }
			set { textBoxValue.PasswordChar = value; }
		}
		
		protected override void Dispose( bool disposing ) {
			if( disposing && components != null ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		
		private void InitializeComponent() {
			this.labelInput = new Label();
			this.textBoxValue = new TextBox();
			this.buttonOK = new Button();
			this.buttonCancel = new Button();
			this.SuspendLayout();
			// labelInput
			this.labelInput.AutoSize = true;
			this.labelInput.Location = new Point( 12, 9 );
			this.labelInput.Name = "label1";
			this.labelInput.Size = new Size( 36, 12 );
			this.labelInput.TabIndex = 0;
			this.labelInput.Text = "Input :";
			// textBoxValue
			this.textBoxValue.Location = new Point( 14, 24 );
			this.textBoxValue.Name = "textBoxValue";
			this.textBoxValue.Size = new Size( 266, 19 );
			this.textBoxValue.TabIndex = 1;
			// buttonOK
			this.buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.buttonOK.AutoSize = true;
			this.buttonOK.DialogResult = DialogResult.OK;
			this.buttonOK.Location = new Point( 121, 49 );
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new Size( 75, 23 );
			this.buttonOK.TabIndex = 2;
			this.buttonOK.Text = "決定(&O)";
			this.buttonOK.UseVisualStyleBackColor = true;
			// buttonCancel
			this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.buttonCancel.AutoSize = true;
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Location = new Point( 202, 49 );
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new Size( 78, 23 );
			this.buttonCancel.TabIndex = 3;
			this.buttonCancel.Text = "取消(&C)";
			this.buttonCancel.UseVisualStyleBackColor = true;
			// InputDialog
			this.AcceptButton = this.buttonOK;
			this.AutoScaleDimensions = new SizeF( 6F, 12F );
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size( 292, 84 );
			this.Controls.Add( this.buttonCancel );
			this.Controls.Add( this.buttonOK );
			this.Controls.Add( this.textBoxValue );
			this.Controls.Add( this.labelInput );
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "InputDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "InputDialog";
			this.ResumeLayout( false );
			this.PerformLayout();
		}
	}
}
