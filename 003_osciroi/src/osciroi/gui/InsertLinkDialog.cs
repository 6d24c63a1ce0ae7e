/*
 * Modal dialog that collects a link target and the text to attach it to, and exposes both through
 * Link and AltText, which read and write the two text boxes directly. The address can be typed,
 * picked with a file dialog, or dropped onto its text box as text or as a file list. OK and Cancel
 * close the dialog with the matching DialogResult, and the caller reads the two properties
 * afterwards.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace osciroi.gui
{
	/// <summary>
	///     <para>リンクを挿入ダイアログ</para>
	/// </summary>
	public class InsertLinkDialog : Form
	{
		private IContainer components;
		private Button buttonOK;
		private Button buttonCancel;
		private Label label1;
		private TextBox textBoxAddress;
		private Button buttonSelectFile;
		private TextBox textBoxAltText;
		private Label label2;

		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			buttonOK = new Button();
			buttonCancel = new Button();
			label1 = new Label();
			textBoxAddress = new TextBox();
			buttonSelectFile = new Button();
			textBoxAltText = new TextBox();
			label2 = new Label();
			SuspendLayout();
			buttonOK.Anchor =
				AnchorStyles.Bottom | AnchorStyles.Right;
			buttonOK.DialogResult = DialogResult.OK;
			buttonOK.Location = new System.Drawing.Point(141, 86);
			buttonOK.Name = "buttonOK";
			buttonOK.Size = new System.Drawing.Size(75, 23);
			buttonOK.TabIndex = 5;
			buttonOK.Text = "挿入(&I)";
			buttonOK.UseVisualStyleBackColor = true;
			buttonCancel.Anchor =
				AnchorStyles.Bottom | AnchorStyles.Right;
			buttonCancel.DialogResult = DialogResult.Cancel;
			buttonCancel.Location = new System.Drawing.Point(222, 86);
			buttonCancel.Name = "buttonCancel";
			buttonCancel.Size = new System.Drawing.Size(75, 23);
			buttonCancel.TabIndex = 6;
			buttonCancel.Text = "取消(&C)";
			buttonCancel.UseVisualStyleBackColor = true;
			label1.AutoSize = true;
			label1.Location = new System.Drawing.Point(12, 9);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(171, 12);
			label1.TabIndex = 0;
			label1.Text = "ファイルまたはウェブサイトのアドレス :";
			textBoxAddress.AllowDrop = true;
			textBoxAddress.Anchor =
				AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			textBoxAddress.Location = new System.Drawing.Point(12, 24);
			textBoxAddress.Name = "textBoxAddress";
			textBoxAddress.Size = new System.Drawing.Size(260, 19);
			textBoxAddress.TabIndex = 1;
			textBoxAddress.DragDrop += textBoxAddress_DragDrop;
			textBoxAddress.DragEnter += textBoxAddress_DragEnter;
			buttonSelectFile.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			buttonSelectFile.Location = new System.Drawing.Point(278, 24);
			buttonSelectFile.Name = "buttonSelectFile";
			buttonSelectFile.Size = new System.Drawing.Size(19, 19);
			buttonSelectFile.TabIndex = 2;
			buttonSelectFile.Text = "...";
			buttonSelectFile.UseVisualStyleBackColor = true;
			buttonSelectFile.Click += buttonSelectFile_Click;
			textBoxAltText.Anchor =
				AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			textBoxAltText.Location = new System.Drawing.Point(12, 61);
			textBoxAltText.Name = "textBoxAltText";
			textBoxAltText.Size = new System.Drawing.Size(285, 19);
			textBoxAltText.TabIndex = 4;
			label2.AutoSize = true;
			label2.Location = new System.Drawing.Point(12, 46);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(123, 12);
			label2.TabIndex = 3;
			label2.Text = "リンクを付加する文字列 :";
			AcceptButton = buttonOK;
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			AutoScaleMode = AutoScaleMode.Font;
			CancelButton = buttonCancel;
			ClientSize = new System.Drawing.Size(309, 121);
			Controls.Add(buttonSelectFile);
			Controls.Add(textBoxAltText);
			Controls.Add(textBoxAddress);
			Controls.Add(label2);
			Controls.Add(label1);
			Controls.Add(buttonCancel);
			Controls.Add(buttonOK);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "InsertLinkDialog";
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "リンクを挿入";
			ResumeLayout(false);
			PerformLayout();
		}

		/// <summary>
		///     <para>リンクへのパスを入力するダイアログを生成する。</para>
		/// </summary>
		public InsertLinkDialog()
		{
			InitializeComponent();
		}

		/// <summary>
		///     <para>挿入するリンクを返す。</para>
		/// </summary>
		public string Link
		{
			get => textBoxAddress.Text;

			set => textBoxAddress.Text = value;
		}

		/// <summary>
		///     <para>リンクを付加する文字列を返す。</para>
		/// </summary>
		public string AltText
		{
			get => textBoxAltText.Text;

			set => textBoxAltText.Text = value;
		}

		private void buttonSelectFile_Click(object sender, EventArgs e)
		{
			var ofd = new OpenFileDialog();
			if(ofd.ShowDialog() == DialogResult.OK)
			{
				// The address changes only when the user confirms a file, so cancelling keeps
				// whatever was typed before.
				textBoxAddress.Text = ofd.FileName;
			}
			ofd.Dispose();
		}

		private void textBoxAddress_DragEnter(object sender, DragEventArgs e)
		{
			Console.WriteLine(e.Data.GetType().ToString());
			// Only plain text or a file list gets the Copy effect; any other data gets None, so no
			// drop is accepted for it.
			if(e.Data.GetDataPresent(typeof (string)) || e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				e.Effect = DragDropEffects.Copy;
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}
		}

		private void textBoxAddress_DragDrop(object sender, DragEventArgs e)
		{
			// Text is checked before files, so when the data offers both, the address comes from
			// the text.
			if(e.Data.GetDataPresent(typeof (string)))
			{
				textBoxAddress.Text = (string) e.Data.GetData(typeof (string));
			}
			else if(e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				var str = (string[]) e.Data.GetData(DataFormats.FileDrop, false);
				// Only the first dropped path is used, and any further paths are ignored.
				textBoxAddress.Text = str[0];
			}
		}
	}
}
