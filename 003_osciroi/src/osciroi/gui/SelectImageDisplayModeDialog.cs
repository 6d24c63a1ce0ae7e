/*
 * Modal form that only collects two choices, a percentage scale and an inline flag, which the
 * caller reads through the two properties after the dialog closes.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace osciroi.gui {
	/// <summary>
	/// 挿入する画像の表示倍率と、文中に置くかどうかを選ばせる。
	/// </summary>
	public class SelectImageDisplayModeDialog : Form {
		private IContainer components;
		private Label labelScale;
		private NumericUpDown upDownScale;
		private CheckBox checkBoxInline;
		private Button buttonOK;
		private Button buttonCancel;

		public SelectImageDisplayModeDialog() {
			InitializeComponent();
			return;
		}

		/// <summary>
		/// 表示倍率（パーセント）。100 なら元の大きさのまま。
		/// </summary>
		public int Scale {
			// The spin box is bounded to 10 through 100 and starts at 100, so the returned scale
			// never enlarges an image.
			get { return (int)upDownScale.Value; }
		}

		/// <summary>
		/// true なら画像を文中に置き、false なら独立した行に置く。
		/// </summary>
		public bool Inline {
			get { return checkBoxInline.Checked; }
		}

		protected override void Dispose( bool disposing ) {
			if( disposing && components != null ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent() {
			this.labelScale = new Label();
			this.upDownScale = new NumericUpDown();
			this.checkBoxInline = new CheckBox();
			this.buttonOK = new Button();
			this.buttonCancel = new Button();
			((ISupportInitialize)this.upDownScale).BeginInit();
			this.SuspendLayout();
			// labelScale
			this.labelScale.AutoSize = true;
			this.labelScale.Location = new Point( 12, 14 );
			this.labelScale.Name = "labelScale";
			this.labelScale.TabIndex = 0;
			this.labelScale.Text = "表示倍率(%) :";
			// upDownScale
			this.upDownScale.Increment = 10;
			this.upDownScale.Location = new Point( 110, 12 );
			this.upDownScale.Maximum = 100;
			this.upDownScale.Minimum = 10;
			this.upDownScale.Name = "upDownScale";
			this.upDownScale.Size = new Size( 60, 19 );
			this.upDownScale.TabIndex = 1;
			this.upDownScale.Value = 100;
			// checkBoxInline
			this.checkBoxInline.AutoSize = true;
			this.checkBoxInline.Location = new Point( 14, 40 );
			this.checkBoxInline.Name = "checkBoxInline";
			this.checkBoxInline.TabIndex = 2;
			this.checkBoxInline.Text = "文中に配置する";
			this.checkBoxInline.UseVisualStyleBackColor = true;
			// buttonOK
			this.buttonOK.DialogResult = DialogResult.OK;
			this.buttonOK.Location = new Point( 61, 70 );
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new Size( 75, 23 );
			this.buttonOK.TabIndex = 3;
			this.buttonOK.Text = "決定(&O)";
			this.buttonOK.UseVisualStyleBackColor = true;
			// buttonCancel
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Location = new Point( 142, 70 );
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new Size( 78, 23 );
			this.buttonCancel.TabIndex = 4;
			this.buttonCancel.Text = "取消(&C)";
			this.buttonCancel.UseVisualStyleBackColor = true;
			// SelectImageDisplayModeDialog
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.AutoScaleDimensions = new SizeF( 6F, 12F );
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size( 232, 105 );
			this.Controls.Add( this.buttonCancel );
			this.Controls.Add( this.buttonOK );
			this.Controls.Add( this.checkBoxInline );
			this.Controls.Add( this.upDownScale );
			this.Controls.Add( this.labelScale );
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SelectImageDisplayModeDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "画像の表示方法";
			((ISupportInitialize)this.upDownScale).EndInit();
			this.ResumeLayout( false );
			this.PerformLayout();
		}
	}
}
