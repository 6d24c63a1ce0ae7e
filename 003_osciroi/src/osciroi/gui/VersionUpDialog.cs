/*
 * A wizard dialog that moves a user from an older Osciroi to this one. The state field picks which
 * of three panels, all placed at the same spot, is visible. buttonNext_Click reads the state and
 * the checked radio button, then calls InitializePanel to switch to the next state: First, then
 * Next, then Finder or Ready, then closing with OK. The caller reads DiaryPath or SettingPath
 * after the dialog returns. While the dialog is in the Next or Finder state, closing it asks for
 * confirmation first.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using landera.localization;
using osciroi.diary;


namespace osciroi.gui {
    /// <summary>
    /// バージョン1.0以前から移行するときに使用する移行ダイアログ
    /// </summary>
    public class VersionUpDialog : Form {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Disposes the designer container only on an explicit dispose (disposing true), then lets
        /// Form release its controls and window.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// panelNextWay, panelSelectDiary and panelFirst share location (177,57); InitializePanel
        /// makes at most one of them visible.
        /// </summary>
        private System.Windows.Forms.Panel panelNextWay;
        private System.Windows.Forms.Panel panelSelectDiary;
        private System.Windows.Forms.Panel panelFirst;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.RadioButton radioButtonVersionUp;
        private System.Windows.Forms.Button buttonNext;
        private System.Windows.Forms.Button buttonBack;
        private System.Windows.Forms.RadioButton radioButtonContinue;
        private System.Windows.Forms.RadioButton radioButtonFirst;
        private System.Windows.Forms.RadioButton radioButtonChooseDiaryYourself;
        private System.Windows.Forms.RadioButton radioButtonChooseDiaryAuto;
        private System.Windows.Forms.TextBox textBoxFilePath;
        private System.Windows.Forms.Button buttonSetFilePath;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.PictureBox pictureBox2;
        /// <summary>
        /// バージョンアップダイアログの図
        /// </summary>
        public Image Image {
            // Writes into the picture docked on the left edge of the dialog.
            set { pictureBox1.Image = value; }
        }
        
        /// <summary>
        /// Builds and lays out every control inside a Suspend/ResumeLayout pair and wires all event
        /// handlers; panelFirst starts visible while the other two panels start hidden.
        /// </summary>
        private void InitializeComponent() {
            this.label1 = new System.Windows.Forms.Label();
            this.panelNextWay = new System.Windows.Forms.Panel();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.textBoxFilePath = new System.Windows.Forms.TextBox();
            this.buttonSetFilePath = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.radioButtonChooseDiaryAuto = new System.Windows.Forms.RadioButton();
            this.radioButtonChooseDiaryYourself = new System.Windows.Forms.RadioButton();
            this.radioButtonVersionUp = new System.Windows.Forms.RadioButton();
            this.panelSelectDiary = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.panelFirst = new System.Windows.Forms.Panel();
            this.radioButtonContinue = new System.Windows.Forms.RadioButton();
            this.radioButtonFirst = new System.Windows.Forms.RadioButton();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.buttonNext = new System.Windows.Forms.Button();
            this.buttonBack = new System.Windows.Forms.Button();
            this.panelNextWay.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.panelSelectDiary.SuspendLayout();
            this.panelFirst.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(175, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(35, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "label1";
            // 
            // panelNextWay
            // 
            this.panelNextWay.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelNextWay.Controls.Add(this.pictureBox2);
            this.panelNextWay.Controls.Add(this.textBoxFilePath);
            this.panelNextWay.Controls.Add(this.buttonSetFilePath);
            this.panelNextWay.Controls.Add(this.label3);
            this.panelNextWay.Controls.Add(this.radioButtonChooseDiaryAuto);
            this.panelNextWay.Controls.Add(this.radioButtonChooseDiaryYourself);
            this.panelNextWay.Controls.Add(this.radioButtonVersionUp);
            this.panelNextWay.Location = new System.Drawing.Point(177, 57);
            this.panelNextWay.Margin = new System.Windows.Forms.Padding(24, 24, 0, 24);
            this.panelNextWay.Name = "panelNextWay";
            this.panelNextWay.Size = new System.Drawing.Size(360, 161);
            this.panelNextWay.TabIndex = 2;
            this.panelNextWay.Visible = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Location = new System.Drawing.Point(284, 69);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(64, 64);
            this.pictureBox2.TabIndex = 16;
            this.pictureBox2.TabStop = false;
            // 
            // textBoxFilePath
            // 
            this.textBoxFilePath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxFilePath.Location = new System.Drawing.Point(176, 139);
            this.textBoxFilePath.Name = "textBoxFilePath";
            this.textBoxFilePath.Size = new System.Drawing.Size(156, 19);
            this.textBoxFilePath.TabIndex = 4;
            this.textBoxFilePath.TextChanged += new System.EventHandler(this.textBoxFilePath_TextChanged);
            // 
            // buttonSetFilePath
            // 
            this.buttonSetFilePath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSetFilePath.Location = new System.Drawing.Point(338, 139);
            this.buttonSetFilePath.Name = "buttonSetFilePath";
            this.buttonSetFilePath.Size = new System.Drawing.Size(19, 19);
            this.buttonSetFilePath.TabIndex = 5;
            this.buttonSetFilePath.Text = "...";
            this.buttonSetFilePath.UseVisualStyleBackColor = true;
            this.buttonSetFilePath.Click += new System.EventHandler(this.buttonSetFilePath_Click);
            // 
            // label3
            // 
            this.label3.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label3.Location = new System.Drawing.Point(3, 139);
            this.label3.Margin = new System.Windows.Forms.Padding(0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(170, 16);
            this.label3.TabIndex = 3;
            this.label3.Text = "旧バージョンのOsciroiの場所 :";
            this.label3.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            // 
            // radioButtonChooseDiaryAuto
            // 
            this.radioButtonChooseDiaryAuto.AutoSize = true;
            this.radioButtonChooseDiaryAuto.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.radioButtonChooseDiaryAuto.Location = new System.Drawing.Point(3, 25);
            this.radioButtonChooseDiaryAuto.Name = "radioButtonChooseDiaryAuto";
            this.radioButtonChooseDiaryAuto.Size = new System.Drawing.Size(282, 16);
            this.radioButtonChooseDiaryAuto.TabIndex = 1;
            this.radioButtonChooseDiaryAuto.Text = "継続する日記を自動的に探索(本体設定は継承不可)";
            this.radioButtonChooseDiaryAuto.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.radioButtonChooseDiaryAuto.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.radioButtonChooseDiaryAuto.UseVisualStyleBackColor = true;
            this.radioButtonChooseDiaryAuto.CheckedChanged += new System.EventHandler(this.radioButtonChooseDiaryAuto_CheckedChanged);
            // 
            // radioButtonChooseDiaryYourself
            // 
            this.radioButtonChooseDiaryYourself.AutoSize = true;
            this.radioButtonChooseDiaryYourself.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.radioButtonChooseDiaryYourself.Location = new System.Drawing.Point(3, 47);
            this.radioButtonChooseDiaryYourself.Name = "radioButtonChooseDiaryYourself";
            this.radioButtonChooseDiaryYourself.Size = new System.Drawing.Size(237, 16);
            this.radioButtonChooseDiaryYourself.TabIndex = 2;
            this.radioButtonChooseDiaryYourself.Text = "継続する日記を指定(本体設定は継承不可)";
            this.radioButtonChooseDiaryYourself.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.radioButtonChooseDiaryYourself.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.radioButtonChooseDiaryYourself.UseVisualStyleBackColor = true;
            this.radioButtonChooseDiaryYourself.CheckedChanged += new System.EventHandler(this.radioButtonChooseDiaryYourself_CheckedChanged);
            // 
            // radioButtonVersionUp
            // 
            this.radioButtonVersionUp.AutoSize = true;
            this.radioButtonVersionUp.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.radioButtonVersionUp.Location = new System.Drawing.Point(3, 3);
            this.radioButtonVersionUp.Name = "radioButtonVersionUp";
            this.radioButtonVersionUp.Size = new System.Drawing.Size(147, 16);
            this.radioButtonVersionUp.TabIndex = 0;
            this.radioButtonVersionUp.Text = "旧バージョンの設定を継承";
            this.radioButtonVersionUp.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.radioButtonVersionUp.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.radioButtonVersionUp.UseVisualStyleBackColor = true;
            this.radioButtonVersionUp.CheckedChanged += new System.EventHandler(this.radioButtonVersionUp_CheckedChanged);
            // 
            // panelSelectDiary
            // 
            this.panelSelectDiary.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelSelectDiary.Controls.Add(this.label2);
            this.panelSelectDiary.Controls.Add(this.listBox1);
            this.panelSelectDiary.Location = new System.Drawing.Point(177, 57);
            this.panelSelectDiary.Margin = new System.Windows.Forms.Padding(0);
            this.panelSelectDiary.Name = "panelSelectDiary";
            this.panelSelectDiary.Size = new System.Drawing.Size(360, 142);
            this.panelSelectDiary.TabIndex = 3;
            this.panelSelectDiary.Visible = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(35, 12);
            this.label2.TabIndex = 0;
            this.label2.Text = "日記 :";
            // 
            // listBox1
            // 
            this.listBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listBox1.FormattingEnabled = true;
            this.listBox1.ItemHeight = 12;
            this.listBox1.Location = new System.Drawing.Point(3, 15);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(354, 124);
            this.listBox1.TabIndex = 1;
            this.listBox1.SelectedIndexChanged += new System.EventHandler(this.listBox1_SelectedIndexChanged);
            // 
            // panelFirst
            // 
            this.panelFirst.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelFirst.Controls.Add(this.radioButtonContinue);
            this.panelFirst.Controls.Add(this.radioButtonFirst);
            this.panelFirst.Location = new System.Drawing.Point(177, 57);
            this.panelFirst.Margin = new System.Windows.Forms.Padding(0, 24, 0, 0);
            this.panelFirst.Name = "panelFirst";
            this.panelFirst.Size = new System.Drawing.Size(360, 62);
            this.panelFirst.TabIndex = 1;
            // 
            // radioButtonContinue
            // 
            this.radioButtonContinue.AutoSize = true;
            this.radioButtonContinue.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.radioButtonContinue.Location = new System.Drawing.Point(3, 26);
            this.radioButtonContinue.Name = "radioButtonContinue";
            this.radioButtonContinue.Size = new System.Drawing.Size(123, 16);
            this.radioButtonContinue.TabIndex = 1;
            this.radioButtonContinue.Text = "続きから日記をつける";
            this.radioButtonContinue.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.radioButtonContinue.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.radioButtonContinue.UseVisualStyleBackColor = true;
            this.radioButtonContinue.CheckedChanged += new System.EventHandler(this.radioButtonContinue_CheckedChanged);
            // 
            // radioButtonFirst
            // 
            this.radioButtonFirst.AutoSize = true;
            this.radioButtonFirst.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.radioButtonFirst.Location = new System.Drawing.Point(3, 4);
            this.radioButtonFirst.Name = "radioButtonFirst";
            this.radioButtonFirst.Size = new System.Drawing.Size(122, 16);
            this.radioButtonFirst.TabIndex = 0;
            this.radioButtonFirst.Text = "はじめて日記をつける";
            this.radioButtonFirst.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.radioButtonFirst.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.radioButtonFirst.UseVisualStyleBackColor = true;
            this.radioButtonFirst.CheckedChanged += new System.EventHandler(this.radioButtonFirst_CheckedChanged);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(150, 280);
            this.pictureBox1.TabIndex = 9;
            this.pictureBox1.TabStop = false;
            // 
            // buttonNext
            // 
            this.buttonNext.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.buttonNext.Location = new System.Drawing.Point(378, 245);
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.Size = new System.Drawing.Size(75, 23);
            this.buttonNext.TabIndex = 4;
            this.buttonNext.Text = "次へ(&N)";
            this.buttonNext.UseVisualStyleBackColor = true;
            this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
            // 
            // buttonBack
            // 
            this.buttonBack.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.buttonBack.Location = new System.Drawing.Point(459, 245);
            this.buttonBack.Name = "buttonBack";
            this.buttonBack.Size = new System.Drawing.Size(75, 23);
            this.buttonBack.TabIndex = 5;
            this.buttonBack.Text = "戻る(&B)";
            this.buttonBack.UseVisualStyleBackColor = true;
            this.buttonBack.Click += new System.EventHandler(this.buttonBack_Click);
            // 
            // VersionUpDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(546, 280);
            this.Controls.Add(this.buttonBack);
            this.Controls.Add(this.buttonNext);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.panelNextWay);
            this.Controls.Add(this.panelSelectDiary);
            this.Controls.Add(this.panelFirst);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AssistVersionUpDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Osciroiバージョンアップアシスタント";
            this.Load += new System.EventHandler(this.panelFirst_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.VersionUpDialog_FormClosing);
            this.panelNextWay.ResumeLayout(false);
            this.panelNextWay.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.panelSelectDiary.ResumeLayout(false);
            this.panelSelectDiary.PerformLayout();
            this.panelFirst.ResumeLayout(false);
            this.panelFirst.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        
        /// <summary>
        /// バージョンアップダイアログのコンストラクタ
        /// </summary>
        public VersionUpDialog() {
            InitializeComponent();
            // Must follow InitializeComponent, because InitializePanel sets properties on the
            // controls created there.
            InitializePanel(VersionUpDialogState.First);
        }
        /// <summary>
        /// Both paths stay empty strings unless a Next click finds an existing diary or setting
        /// file.
        /// </summary>
        string selectedPath = "";
        string settingFilePath = "";
        /// <summary>
        /// 日記ファイルのパス。未設定の場合は空文字列を返す
        /// </summary>
        public string DiaryPath {
            get { return selectedPath; }
        }
        /// <summary>
        /// 設定ファイルのパス。未設定の場合は空文字列を返す
        /// </summary>
        public string SettingPath {
            get { return settingFilePath; }
        }

        /// <summary>
        /// ダイアログの現在の状態
        /// </summary>
        VersionUpDialogState state;

        /// <summary>
        /// EasyDirayFinderが返した各日記の情報
        /// </summary>
        EasyDiaryInfo[] easyDiaryInfos;

        /// <summary>
        /// 見つかった日記の一覧をリストに表示する
        /// </summary>
        void CreateDiaryList() {
            listBox1.BeginUpdate();
            listBox1.Items.Clear();
            foreach (EasyDiaryInfo info in easyDiaryInfos) {
                listBox1.Items.Add(info.Title);
            }
            listBox1.EndUpdate();
        }

        /// <summary>
        /// VersionUpDialogを状態(state)で初期化する
        /// </summary>
        void InitializePanel(VersionUpDialogState state) {
            this.state = state;
            // Ready and End match none of these three, so in those states all panels are hidden
            // and only label1 and the buttons remain.
            panelFirst.Visible = this.state == VersionUpDialogState.First;
            panelNextWay.Visible = this.state == VersionUpDialogState.Next;
            panelSelectDiary.Visible = this.state == VersionUpDialogState.Finder;
            switch (this.state = state) {
                case VersionUpDialogState.First:
                    // Both choices are cleared so that re-entering First starts with nothing
                    // picked; Next stays disabled until a CheckedChanged handler enables it.
                    radioButtonFirst.AutoCheck = radioButtonContinue.AutoCheck = false;
                    radioButtonFirst.Checked = radioButtonContinue.Checked = false;
                    radioButtonFirst.AutoCheck = radioButtonContinue.AutoCheck = true;
                    buttonBack.Enabled = false;
                    buttonNext.Enabled = false;
                    label1.Text = "Osciroiをダウンロードいただき、ありがとうございます。"
                        + Environment.NewLine
                        + "該当する方を選択し、「次へ」を押してください。";
                    break;
                case VersionUpDialogState.Next:
                    buttonNext.Enabled = false;
                    buttonBack.Enabled = true;
                    // Checking this raises radioButtonVersionUp_CheckedChanged only when it was
                    // not already checked. On returning to this state, the path box keeps its old
                    // text, and Next follows it.
                    radioButtonVersionUp.Checked = true;
                    // Worked out after the check above, so Next is off when the handler has just
                    // cleared the box, and follows the kept text otherwise.
                    buttonNext.Enabled = textBoxFilePath.Text != "";
                    // Turned back on here because the automatic search disables this choice when
                    // it finds no diary.
                    radioButtonChooseDiaryAuto.Enabled = true;
                    label1.Text = "バージョンアップ方法を選択し、「次へ」を押してください。";
                    break;
                case VersionUpDialogState.Finder:
                    buttonNext.Enabled = false;
                    buttonBack.Enabled = true;
                    // easyDiaryInfos is filled by the automatic-search handler, and
                    // buttonNext_Click enters Finder only when it holds at least one entry.
                    label1.Text = "日記が" + easyDiaryInfos.Length + "つ見つかりました。"
                        + Environment.NewLine
                        + "継続してつける日記を選択して、「次へ」を押してください。";
                    CreateDiaryList();
                    break;
                case VersionUpDialogState.End:
                    // Taken for the first-time choice, so both path properties stay empty; Close
                    // raises FormClosing, which lets End through without asking.
                    DialogResult = DialogResult.OK;
                    Close();
                    break;
                case VersionUpDialogState.Ready:
                    // In Ready the Next button becomes the finish button; a further click closes
                    // the dialog with OK.
                    buttonNext.Text = "完了(&N)";
                    buttonBack.Enabled = false;
                    label1.Text = "移行の準備が完了しました。" + Environment.NewLine
                        + "引き続き、Osciroiで日記をお楽しみください。";
                    break;
            }//switch
        }

        /// <summary>
        /// Each state looks at its own choice; a state change happens only through InitializePanel,
        /// which also resets the buttons.
        /// </summary>
        void buttonNext_Click(object sender, EventArgs e) {
            //Stateによる最初の場合わけ
            switch (state) {
                case VersionUpDialogState.First:
                    if (radioButtonFirst.Checked) {
                        InitializePanel(VersionUpDialogState.End);
                        return;
                    }
                    else if (radioButtonContinue.Checked) {
                        InitializePanel(VersionUpDialogState.Next);
                        return;
                    }
                    break;
                case VersionUpDialogState.Next:
                    if (radioButtonVersionUp.Checked) {
                        // The text box holds the old exe path; osciroi.ini is looked for next to
                        // it. A root-only path or one with invalid characters has no folder, and
                        // counts as not found.
                        try {
                            // For a box holding a path such as C:\old\osciroi.exe this gives
                            // C:\old\osciroi.ini. A root path has no folder, and the resulting
                            // ArgumentNullException is a subclass of ArgumentException, so it is
                            // caught here too.
                            settingFilePath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(textBoxFilePath.Text), "osciroi.ini");
                        }
                        catch (ArgumentException) {
                            settingFilePath = "";
                        }
                        // An empty settingFilePath fails this test, so both the not-found case and
                        // the caught case show the warning.
                        if (System.IO.File.Exists(settingFilePath)) {
                            InitializePanel(VersionUpDialogState.Ready);
                        }
                        else {
                            MessageBox.Show(this,
                                "設定ファイルが見つかりません。"
                                + Environment.NewLine
                                + "他の方法を選択してください。",
                                this.Text,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning
                            );
                            // Switching the choice runs its CheckedChanged handler, which clears
                            // the box, disables Next and changes the browse filter to diary files.
                            radioButtonChooseDiaryYourself.Checked = true;
                        }
                    }
                    else
                        if (radioButtonChooseDiaryAuto.Checked) {
                            // With no diaries found, nothing happens here: the search handler has
                            // already disabled this choice and switched to choosing a diary file.
                            if (easyDiaryInfos.Length > 0) {
                                InitializePanel(VersionUpDialogState.Finder);
                            }
                        }
                        else {
                            // selectedPath is set only once the typed or browsed file exists.
                            if (System.IO.File.Exists(textBoxFilePath.Text)) {
                                selectedPath = textBoxFilePath.Text;
                                InitializePanel(VersionUpDialogState.Ready);
                            }
                            else {
                                MessageBox.Show(this,
                                "日記ファイルが見つかりません。"
                                + Environment.NewLine
                                + "他のファイルを選択してください。",
                                this.Text,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning
                            );
                                textBoxFilePath.Focus();
                            }
                        }
                    break;
                case VersionUpDialogState.Finder:
                    if (listBox1.SelectedIndex >= 0) {
                        // The list index matches the array index, because CreateDiaryList adds
                        // titles in array order.
                        selectedPath = easyDiaryInfos[listBox1.SelectedIndex].Path;
                        InitializePanel(VersionUpDialogState.Ready);
                    };
                    break;
                case VersionUpDialogState.Ready:
                    // The state is Ready, so FormClosing lets the close through without asking.
                    DialogResult = DialogResult.OK;
                    this.Close();
                    break;
            }
        }

        void buttonBack_Click(object sender, EventArgs e) {
            // Back works only from Next and Finder; First and Ready disable the button.
            switch (state) {
                case VersionUpDialogState.Next:
                    InitializePanel(VersionUpDialogState.First);
                    break;
                case VersionUpDialogState.Finder:
                    InitializePanel(VersionUpDialogState.Next);
                    break;
            }
        }

        private void radioButtonFirst_CheckedChanged(object sender, EventArgs e) {
            // Checking enables Next; unchecking leaves it unchanged.
            if (radioButtonFirst.Checked) {
                buttonNext.Enabled = true;
            }
        }

        private void radioButtonContinue_CheckedChanged(object sender, EventArgs e) {
            if (radioButtonContinue.Checked) {
                buttonNext.Enabled = true;
            }
        }

        private void listBox1_SelectedIndexChanged(object sender, EventArgs e) {
            // A click that leaves no selection (-1) keeps Next in its current state.
            if (listBox1.SelectedIndex >= 0) {
                buttonNext.Enabled = true;
            }
        }

        private void panelFirst_Load(object sender, EventArgs e) {
        }

        private void radioButtonChooseDiaryAuto_CheckedChanged(object sender, EventArgs e) {
            // Each time this choice is checked, the path row is hidden and the search runs again.
            if (radioButtonChooseDiaryAuto.Checked) {
                label3.Visible = false;
                textBoxFilePath.Visible = false;
                buttonSetFilePath.Visible = false;
                easyDiaryInfos = EasyDiaryFinder.Find();
                if (easyDiaryInfos.Length == 0) {
                    MessageBox.Show(this,
                        "日記が見つかりません。"
                            + Environment.NewLine
                            + "継続する日記を直接指定してください。",
                            this.Text,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Information
                        );
                    // Disabled so it can't be picked again until the Next state turns it back on.
                    radioButtonChooseDiaryAuto.Enabled = false;
                    radioButtonChooseDiaryYourself.Checked = true;
                }
                else {
                    buttonNext.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Set by the two path choices; uses the OpenFileDialog format of description|pattern
        /// pairs.
        /// </summary>
        string fileFilter;

        private void buttonSetFilePath_Click(object sender, EventArgs e) {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = fileFilter;
            if (ofd.ShowDialog() == DialogResult.OK) {
                // Setting the text raises TextChanged, which enables Next for any non-empty path.
                textBoxFilePath.Text = ofd.FileName;
            }
            // Disposed on both OK and cancel once the result has been read.
            ofd.Dispose();
        }

        private void radioButtonVersionUp_CheckedChanged(object sender, EventArgs e) {
            if (radioButtonVersionUp.Checked) {
                label3.Text = "旧バージョンのOsciroiの場所 :";
                // Clearing the box raises TextChanged, which disables Next; the next line keeps it
                // disabled either way.
                textBoxFilePath.Text = "";
                buttonNext.Enabled = false;
                fileFilter = "旧バージョンのOsciroi(*.exe)|*.exe|全てのファイル(*.*)|*.*";
                label3.Visible = true;
                textBoxFilePath.Visible = true;
                buttonSetFilePath.Visible = true;
                textBoxFilePath.Focus();
            }
        }

        private void radioButtonChooseDiaryYourself_CheckedChanged(object sender, EventArgs e) {
            if (radioButtonChooseDiaryYourself.Checked) {
                label3.Text = "継続する日記の場所 :";
                // The box is cleared because its text now names a diary file, not the old program.
                textBoxFilePath.Text = "";
                buttonNext.Enabled = false;
                fileFilter = "Osciroi日記ファイル(*.osc)|*.osc|全てのファイル(*.*)|*.*";
                label3.Visible = true;
                textBoxFilePath.Visible = true;
                buttonSetFilePath.Visible = true;
                textBoxFilePath.Focus();
            }
        }

        private void textBoxFilePath_TextChanged(object sender, EventArgs e) {
            // An empty box disables Next; any other text enables it, whether or not the path
            // exists.
            buttonNext.Enabled = textBoxFilePath.Text != "";
        }

        private void VersionUpDialog_FormClosing(object sender, FormClosingEventArgs e) {
            // First, Ready and End close at once; Next and Finder ask, and any answer other than
            // Yes cancels the close.
            switch (state) {
                case VersionUpDialogState.First:
                case VersionUpDialogState.Ready:
                case VersionUpDialogState.End:
                    break;
                default:
                    if (MessageBox.Show(this,
                        "バージョンアップ補助を中止します。"
                            + Environment.NewLine
                            + "よろしいですか?",
                            this.Text,
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Question) != DialogResult.Yes) {
                        e.Cancel = true;
                    }
                    break;
            }
        }
    }
}
