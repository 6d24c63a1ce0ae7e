namespace osciroi.diary
{
    partial class ExportAsTextDialog
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			this.comboBoxDateFormat = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.panelWrap = new System.Windows.Forms.Panel();
			this.numericUpDownWrap = new System.Windows.Forms.NumericUpDown();
			this.label7 = new System.Windows.Forms.Label();
			this.checkBoxWrap = new System.Windows.Forms.CheckBox();
			this.label6 = new System.Windows.Forms.Label();
			this.textBoxPreview = new System.Windows.Forms.TextBox();
			this.buttonExport = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.checkBoxHTMLEncode = new System.Windows.Forms.CheckBox();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.linkLabelTemplate = new System.Windows.Forms.LinkLabel();
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.panelWrap.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownWrap)).BeginInit();
			this.groupBox3.SuspendLayout();
			this.SuspendLayout();
			// 
			// comboBoxDateFormat
			// 
			this.comboBoxDateFormat.FormattingEnabled = true;
			this.comboBoxDateFormat.Location = new System.Drawing.Point(111, 18);
			this.comboBoxDateFormat.Name = "comboBoxDateFormat";
			this.comboBoxDateFormat.Size = new System.Drawing.Size(124, 20);
			this.comboBoxDateFormat.TabIndex = 0;
			this.comboBoxDateFormat.TextChanged += new System.EventHandler(this.comboBoxDateFormat_Change);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(20, 21);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(85, 12);
			this.label2.TabIndex = 0;
			this.label2.Text = "日付フォーマット :";
			// 
			// panelWrap
			// 
			this.panelWrap.AutoSize = true;
			this.panelWrap.Controls.Add(this.numericUpDownWrap);
			this.panelWrap.Controls.Add(this.label7);
			this.panelWrap.Enabled = false;
			this.panelWrap.Location = new System.Drawing.Point(2, 88);
			this.panelWrap.Margin = new System.Windows.Forms.Padding(0);
			this.panelWrap.Name = "panelWrap";
			this.panelWrap.Size = new System.Drawing.Size(236, 22);
			this.panelWrap.TabIndex = 3;
			// 
			// numericUpDownWrap
			// 
			this.numericUpDownWrap.Location = new System.Drawing.Point(109, 0);
			this.numericUpDownWrap.Maximum = new decimal(new int[] {
            1023,
            0,
            0,
            0});
			this.numericUpDownWrap.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.numericUpDownWrap.Name = "numericUpDownWrap";
			this.numericUpDownWrap.Size = new System.Drawing.Size(124, 19);
			this.numericUpDownWrap.TabIndex = 0;
			this.numericUpDownWrap.Value = new decimal(new int[] {
            80,
            0,
            0,
            0});
			this.numericUpDownWrap.ValueChanged += new System.EventHandler(this.numericUpDownWrap_ValueChanged);
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(14, 2);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(89, 12);
			this.label7.TabIndex = 0;
			this.label7.Text = "折り返す文字数 :";
			// 
			// checkBoxWrap
			// 
			this.checkBoxWrap.AutoSize = true;
			this.checkBoxWrap.Location = new System.Drawing.Point(6, 69);
			this.checkBoxWrap.Name = "checkBoxWrap";
			this.checkBoxWrap.Size = new System.Drawing.Size(99, 16);
			this.checkBoxWrap.TabIndex = 2;
			this.checkBoxWrap.Text = "内容を折り返す";
			this.checkBoxWrap.UseVisualStyleBackColor = true;
			this.checkBoxWrap.CheckedChanged += new System.EventHandler(this.checkBoxWrap_CheckedChanged);
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(259, 9);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(55, 12);
			this.label6.TabIndex = 2;
			this.label6.Text = "プレビュー :";
			// 
			// textBoxPreview
			// 
			this.textBoxPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxPreview.Location = new System.Drawing.Point(259, 24);
			this.textBoxPreview.Multiline = true;
			this.textBoxPreview.Name = "textBoxPreview";
			this.textBoxPreview.ReadOnly = true;
			this.textBoxPreview.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textBoxPreview.Size = new System.Drawing.Size(240, 244);
			this.textBoxPreview.TabIndex = 2;
			this.textBoxPreview.WordWrap = false;
			// 
			// buttonExport
			// 
			this.buttonExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonExport.AutoSize = true;
			this.buttonExport.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonExport.Location = new System.Drawing.Point(337, 274);
			this.buttonExport.Name = "buttonExport";
			this.buttonExport.Size = new System.Drawing.Size(84, 23);
			this.buttonExport.TabIndex = 3;
			this.buttonExport.Text = "エクスポート(&E)";
			this.buttonExport.UseVisualStyleBackColor = true;
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonCancel.AutoSize = true;
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(427, 274);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(72, 23);
			this.buttonCancel.TabIndex = 4;
			this.buttonCancel.Text = "取消(&C)";
			this.buttonCancel.UseVisualStyleBackColor = true;
			// 
			// groupBox3
			// 
			this.groupBox3.AutoSize = true;
			this.groupBox3.Controls.Add(this.panelWrap);
			this.groupBox3.Controls.Add(this.checkBoxHTMLEncode);
			this.groupBox3.Controls.Add(this.checkBoxWrap);
			this.groupBox3.Controls.Add(this.comboBoxDateFormat);
			this.groupBox3.Controls.Add(this.label2);
			this.groupBox3.Location = new System.Drawing.Point(12, 12);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(241, 125);
			this.groupBox3.TabIndex = 0;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "設定";
			// 
			// checkBoxHTMLEncode
			// 
			this.checkBoxHTMLEncode.AutoSize = true;
			this.checkBoxHTMLEncode.Location = new System.Drawing.Point(6, 47);
			this.checkBoxHTMLEncode.Name = "checkBoxHTMLEncode";
			this.checkBoxHTMLEncode.Size = new System.Drawing.Size(175, 16);
			this.checkBoxHTMLEncode.TabIndex = 1;
			this.checkBoxHTMLEncode.Text = "HTML特殊文字をエンコードする";
			this.checkBoxHTMLEncode.UseVisualStyleBackColor = true;
			this.checkBoxHTMLEncode.CheckedChanged += new System.EventHandler(this.checkBoxHTMLEncode_CheckedChanged);
			// 
			// textBox1
			// 
			this.textBox1.AcceptsReturn = true;
			this.textBox1.AcceptsTab = true;
			this.textBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
			this.textBox1.Location = new System.Drawing.Point(12, 161);
			this.textBox1.Multiline = true;
			this.textBox1.Name = "textBox1";
			this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textBox1.Size = new System.Drawing.Size(241, 107);
			this.textBox1.TabIndex = 1;
			this.textBox1.Text = "--------------------------------------------------\r\n* @title - @date\r\n-------------------------\r\n  @content\r\n--------------------------------------------------\r\n\r\n\r\n";
			this.textBox1.WordWrap = false;
			this.textBox1.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 146);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(85, 12);
			this.label1.TabIndex = 1;
			this.label1.Text = "記事フォーマット :";
			// 
			// linkLabelTemplate
			// 
			this.linkLabelTemplate.AutoSize = true;
			this.linkLabelTemplate.Location = new System.Drawing.Point(161, 146);
			this.linkLabelTemplate.Name = "linkLabelTemplate";
			this.linkLabelTemplate.Size = new System.Drawing.Size(92, 12);
			this.linkLabelTemplate.TabIndex = 0;
			this.linkLabelTemplate.TabStop = true;
			this.linkLabelTemplate.Text = "テンプレートを選択";
			this.linkLabelTemplate.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelTemplate_LinkClicked);
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			this.contextMenuStrip1.Size = new System.Drawing.Size(61, 4);
			this.contextMenuStrip1.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.contextMenuStrip1_ItemClicked);
			// 
			// ExportAsTextDialog
			// 
			this.AcceptButton = this.buttonExport;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(511, 309);
			this.Controls.Add(this.textBox1);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.linkLabelTemplate);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.textBoxPreview);
			this.Controls.Add(this.buttonExport);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label6);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ExportAsTextDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "テキスト形式でエクスポート";
			this.Shown += new System.EventHandler(this.ExportAsTextDialog_Shown);
			this.panelWrap.ResumeLayout(false);
			this.panelWrap.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownWrap)).EndInit();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

        }

        #endregion

		private System.Windows.Forms.ComboBox comboBoxDateFormat;
		private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel panelWrap;
        private System.Windows.Forms.NumericUpDown numericUpDownWrap;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.CheckBox checkBoxWrap;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox textBoxPreview;
        private System.Windows.Forms.Button buttonExport;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox checkBoxHTMLEncode;
		private System.Windows.Forms.LinkLabel linkLabelTemplate;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
    }
}
