/*
 * Shows an image above a one-line message and has no window buttons, so a click or key press on
 * the form is how it closes.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace osciroi.gui {
	public class AboutDialog : Form {
		private IContainer components;
		private PictureBox pictureBoxImage;
		private Label labelMessage;
		
		public AboutDialog() {
			InitializeComponent();
			return;
		}

		/// <summary>
		/// The picture box sizes itself to the image and the form grows and shrinks, so the window
		/// fits the assigned image plus the message strip docked below it.
		/// </summary>
		public Image Image {
			get { return pictureBoxImage.Image; }
			set { pictureBoxImage.Image = value; }
		}
		
		public string Message {
			get { return labelMessage.Text; }
			set { labelMessage.Text = value; }
		}
		
		private void OnCloseWindow( object sender, EventArgs e ) {
			Close();
		}
		
		private void OnCloseWindowKey(object sender, KeyPressEventArgs e) {
			Close();
		}
		
		protected override void Dispose( bool disposing ) {
			if( disposing && components != null ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		
		private void InitializeComponent() {
			this.pictureBoxImage = new PictureBox();
			this.labelMessage = new Label();
			( (ISupportInitialize)this.pictureBoxImage ).BeginInit();
			this.SuspendLayout();
			// pictureBoxImage
			this.pictureBoxImage.Enabled = false;
			this.pictureBoxImage.Location = new Point( 0, 0 );
			this.pictureBoxImage.Margin = new Padding( 0 );
			this.pictureBoxImage.Name = "pictureBox1";
			this.pictureBoxImage.Size = new Size( 320, 240 );
			this.pictureBoxImage.SizeMode = PictureBoxSizeMode.AutoSize;
			this.pictureBoxImage.TabIndex = 0;
			this.pictureBoxImage.TabStop = false;
			// labelMessage
			this.labelMessage.BackColor = Color.Black;
			this.labelMessage.Dock = DockStyle.Bottom;
			this.labelMessage.ForeColor = Color.Gray;
			this.labelMessage.Location = new Point( 0, 233 );
			this.labelMessage.Name = "label1";
			this.labelMessage.Padding = new Padding( 10, 0, 0, 0 );
			this.labelMessage.Size = new Size( 292, 40 );
			this.labelMessage.TabIndex = 1;
			this.labelMessage.Text = "label1";
			this.labelMessage.TextAlign = ContentAlignment.MiddleLeft;
			// AboutDialog
			this.AutoScaleDimensions = new SizeF( 6F, 12F );
			this.AutoScaleMode = AutoScaleMode.Font;
			this.AutoSize = true;
			this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.ClientSize = new Size( 292, 273 );
			this.ControlBox = false;
			this.Controls.Add( this.labelMessage );
			this.Controls.Add( this.pictureBoxImage );
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Click += new EventHandler( this.OnCloseWindow );
			this.KeyPress += new KeyPressEventHandler( this.OnCloseWindowKey );
			( (ISupportInitialize)this.pictureBoxImage ).EndInit();
			this.ResumeLayout( false );
			this.PerformLayout();
		}
	}
}
