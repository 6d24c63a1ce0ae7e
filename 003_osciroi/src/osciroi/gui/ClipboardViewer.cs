/*
 * Dialog that grabs the clipboard image once, when it is built, and shows a zoomed preview. The
 * user picks a scale from 10 to 100 percent in steps of 10, and whether the image goes inline.
 * After OK the caller reads Image, Scale and Inline. ImageFormat and Extension always give PNG and
 * ".png".
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace osciroi.gui {
	/// <summary>
	/// クリップボードの画像を表示し、挿入するときの表示倍率と配置を選ばせる。
	/// クリップボードに画像がなければ OK は押せない。
	/// </summary>
	public class ClipboardViewer : Form {
		private IContainer components;
		private PictureBox pictureBoxImage;
		private Label labelScale;
		private NumericUpDown upDownScale;
		private CheckBox checkBoxInline;
		private Button buttonOK;
		private Button buttonCancel;
		private Image image;

		public ClipboardViewer() {
			InitializeComponent();
			// The image is read only here, so later clipboard changes do not show. Image stays
			// null when there is no image, which keeps OK disabled.
			if( Clipboard.ContainsImage() ) {
				image = Clipboard.GetImage();
			}
			pictureBoxImage.Image = image;
			buttonOK.Enabled = image != null;
			return;
		}

		/// <summary>
		/// クリップボードから取り出した画像
		/// </summary>
		public Image Image {
			get { return image; }
		}

		/// <summary>
		/// 画像を保存する形式
		/// </summary>
		public ImageFormat ImageFormat {
			get { return ImageFormat.Png; }
		}

		/// <summary>
		/// 画像ファイルの拡張子（ドットを含む）
		/// </summary>
		public string Extension {
			get { return ".png"; }
		}

		/// <summary>
		/// 表示倍率（パーセント）。100 なら元の大きさのまま。
		/// </summary>
		public int Scale {
			// The control's range of 10 to 100 means Scale can shrink the image but never enlarge
			// it.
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
			this.pictureBoxImage = new PictureBox();
			this.labelScale = new Label();
			this.upDownScale = new NumericUpDown();
			this.checkBoxInline = new CheckBox();
			this.buttonOK = new Button();
			this.buttonCancel = new Button();
			((ISupportInitialize)this.pictureBoxImage).BeginInit();
			((ISupportInitialize)this.upDownScale).BeginInit();
			this.SuspendLayout();
			// pictureBoxImage
			this.pictureBoxImage.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.pictureBoxImage.BorderStyle = BorderStyle.FixedSingle;
			this.pictureBoxImage.Location = new Point( 12, 12 );
			this.pictureBoxImage.Name = "pictureBoxImage";
			this.pictureBoxImage.Size = new Size( 300, 200 );
			this.pictureBoxImage.SizeMode = PictureBoxSizeMode.Zoom;
			this.pictureBoxImage.TabIndex = 0;
			this.pictureBoxImage.TabStop = false;
			// labelScale
			this.labelScale.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.labelScale.AutoSize = true;
			this.labelScale.Location = new Point( 12, 224 );
			this.labelScale.Name = "labelScale";
			this.labelScale.TabIndex = 1;
			this.labelScale.Text = "表示倍率(%) :";
			// upDownScale
			this.upDownScale.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.upDownScale.Increment = 10;
			this.upDownScale.Location = new Point( 110, 222 );
			this.upDownScale.Maximum = 100;
			this.upDownScale.Minimum = 10;
			this.upDownScale.Name = "upDownScale";
			this.upDownScale.Size = new Size( 60, 19 );
			this.upDownScale.TabIndex = 2;
			this.upDownScale.Value = 100;
			// checkBoxInline
			this.checkBoxInline.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.checkBoxInline.AutoSize = true;
			this.checkBoxInline.Location = new Point( 190, 223 );
			this.checkBoxInline.Name = "checkBoxInline";
			this.checkBoxInline.TabIndex = 3;
			this.checkBoxInline.Text = "文中に配置する";
			this.checkBoxInline.UseVisualStyleBackColor = true;
			// buttonOK
			this.buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.buttonOK.DialogResult = DialogResult.OK;
			this.buttonOK.Location = new Point( 153, 252 );
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new Size( 75, 23 );
			this.buttonOK.TabIndex = 4;
			this.buttonOK.Text = "挿入(&I)";
			this.buttonOK.UseVisualStyleBackColor = true;
			// buttonCancel
			this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Location = new Point( 234, 252 );
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new Size( 78, 23 );
			this.buttonCancel.TabIndex = 5;
			this.buttonCancel.Text = "取消(&C)";
			this.buttonCancel.UseVisualStyleBackColor = true;
			// ClipboardViewer
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.AutoScaleDimensions = new SizeF( 6F, 12F );
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size( 324, 287 );
			this.Controls.Add( this.buttonCancel );
			this.Controls.Add( this.buttonOK );
			this.Controls.Add( this.checkBoxInline );
			this.Controls.Add( this.upDownScale );
			this.Controls.Add( this.labelScale );
			this.Controls.Add( this.pictureBoxImage );
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ClipboardViewer";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "クリップボードの画像";
			((ISupportInitialize)this.pictureBoxImage).EndInit();
			((ISupportInitialize)this.upDownScale).EndInit();
			this.ResumeLayout( false );
			this.PerformLayout();
		}
	}
}
