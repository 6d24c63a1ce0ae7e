/*
 * Scans a folder's subfolders for loadable styles, loads each one and lists their names; picking
 * an entry shows its author, overview and optional preview image, and enables OK. The private
 * styles list and the list box items are filled in step, so a list index maps straight to a style
 * object. SetStyleDir has to run first, or the list stays empty and OK stays disabled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using osciroi.diary.style;

namespace osciroi.gui {
	/// <summary>
	/// スタイルのフォルダにあるスタイルを一覧にし、名前・作者・概要とプレビューを見せて選ばせる。
	/// </summary>
	public class SelectStyleDialog : Form {
		private IContainer components;
		private ListBox listBoxStyle;
		private PictureBox pictureBoxPreview;
		private Label labelInfo;
		private Button buttonOK;
		private Button buttonCancel;
		/// <summary>
		/// Kept index-aligned with listBoxStyle.Items, which SelectedStyle depends on.
		/// </summary>
		private List<DiaryStyle> styles = new List<DiaryStyle>();

		public SelectStyleDialog() {
			InitializeComponent();
			return;
		}

		/// <summary>
		/// 指定したフォルダの下にある、読み込めるスタイルを一覧にする。
		/// </summary>
		/// <param name="dir">スタイルのフォルダ</param>
		public void SetStyleDir( string dir ) {
			// Both lists are cleared together so a second call cannot leave them out of step.
			styles.Clear();
			listBoxStyle.Items.Clear();
			foreach( string path in Directory.GetDirectories( dir ) ) {
				if( !DiaryStyle.CheckStyle( path ) ) {
					continue;
				}
				DiaryStyle style = new DiaryStyle();
				style.Load( path, OsciroiInfo.ENC );
				styles.Add( style );
				listBoxStyle.Items.Add( style.Name );
			}
			if( styles.Count > 0 ) {
				// Setting the index raises SelectedIndexChanged, which fills the info panel and
				// enables OK for the first style.
				listBoxStyle.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// 選ばれたスタイル。選ばれていなければ null。
		/// </summary>
		public DiaryStyle SelectedStyle {
			get { return listBoxStyle.SelectedIndex < 0 ? null : styles[listBoxStyle.SelectedIndex]; }
		}

		protected override void Dispose( bool disposing ) {
			if( disposing && components != null ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void listBoxStyle_SelectedIndexChanged( object sender, EventArgs e ) {
			DiaryStyle style = SelectedStyle;
			// With no selection OK is disabled, so the dialog cannot return OK while SelectedStyle
			// is null.
			buttonOK.Enabled = style != null;
			if( style == null ) {
				return;
			}
			labelInfo.Text = "作者 : " + style.Author + Environment.NewLine + style.Overview;
			// プレビュー画像はなくてもよい
			pictureBoxPreview.Image = File.Exists( style.GetPreview() ) ? Image.FromFile( style.GetPreview() ) : null;
		}

		private void InitializeComponent() {
			this.listBoxStyle = new ListBox();
			this.pictureBoxPreview = new PictureBox();
			this.labelInfo = new Label();
			this.buttonOK = new Button();
			this.buttonCancel = new Button();
			((ISupportInitialize)this.pictureBoxPreview).BeginInit();
			this.SuspendLayout();
			// listBoxStyle
			this.listBoxStyle.ItemHeight = 12;
			this.listBoxStyle.Location = new Point( 12, 12 );
			this.listBoxStyle.Name = "listBoxStyle";
			this.listBoxStyle.Size = new Size( 140, 220 );
			this.listBoxStyle.TabIndex = 0;
			this.listBoxStyle.SelectedIndexChanged += new EventHandler( this.listBoxStyle_SelectedIndexChanged );
			// pictureBoxPreview
			this.pictureBoxPreview.BorderStyle = BorderStyle.FixedSingle;
			this.pictureBoxPreview.Location = new Point( 162, 12 );
			this.pictureBoxPreview.Name = "pictureBoxPreview";
			this.pictureBoxPreview.Size = new Size( 240, 160 );
			this.pictureBoxPreview.SizeMode = PictureBoxSizeMode.Zoom;
			this.pictureBoxPreview.TabIndex = 1;
			this.pictureBoxPreview.TabStop = false;
			// labelInfo
			this.labelInfo.Location = new Point( 162, 180 );
			this.labelInfo.Name = "labelInfo";
			this.labelInfo.Size = new Size( 240, 52 );
			this.labelInfo.TabIndex = 2;
			// buttonOK
			this.buttonOK.DialogResult = DialogResult.OK;
			this.buttonOK.Enabled = false;
			this.buttonOK.Location = new Point( 243, 242 );
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new Size( 75, 23 );
			this.buttonOK.TabIndex = 3;
			this.buttonOK.Text = "決定(&O)";
			this.buttonOK.UseVisualStyleBackColor = true;
			// buttonCancel
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Location = new Point( 324, 242 );
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new Size( 78, 23 );
			this.buttonCancel.TabIndex = 4;
			this.buttonCancel.Text = "取消(&C)";
			this.buttonCancel.UseVisualStyleBackColor = true;
			// SelectStyleDialog
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.AutoScaleDimensions = new SizeF( 6F, 12F );
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size( 414, 277 );
			this.Controls.Add( this.buttonCancel );
			this.Controls.Add( this.buttonOK );
			this.Controls.Add( this.labelInfo );
			this.Controls.Add( this.pictureBoxPreview );
			this.Controls.Add( this.listBoxStyle );
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SelectStyleDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "スタイルを選択";
			((ISupportInitialize)this.pictureBoxPreview).EndInit();
			this.ResumeLayout( false );
		}
	}
}
