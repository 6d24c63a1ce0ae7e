/*
 * Walks the user through choosing where a new diary file goes. SetState switches the shown panel
 * and button labels between three steps: choosing a location, warning that diaries already exist
 * there, and waiting while the user moves files in Explorer. ButtonNext_Click and ButtonBack_Click
 * move between these steps. The dialog closes with OK and CurrentState DoClose when the chosen
 * location holds no diary, or with DoOpenError and SelectedDiaryFile set to an existing .osc file
 * to open. Back on the first step closes with Cancel. OsciroiDirectory should be set before the
 * dialog is shown, because the third choice builds its path from it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using landera;
using landera.str;
using osciroi.diary;

namespace osciroi.gui
{
	/// <summary>
	/// 日記を保存するダイアログです。
	/// </summary>
	public class SaveDiaryDialog : Form
	{
		/// <summary>
		/// Set by ButtonNext_Click and read by the caller through SelectedDiaryFile after the
		/// dialog closes.
		/// </summary>
		private String path;
		private String osciroiDirectory;

		/// <summary>
		/// The closing states DoClose and DoOpenError are assigned directly, not through SetState,
		/// since no panel is shown for them.
		/// </summary>
		private SaveDiaryDialogState state;

		#region Designer
		private IContainer components;
		private GroupBox groupBoxPath;
		private Button buttonSetSavePath;
		private TextBox textBox1;
		private RadioButton radioButton2;
		private RadioButton radioButton3;
		private RadioButton radioButton1;
		private Button buttonNext;
		private Button buttonBack;
		private Label label1;
		private GroupBox groupBox2;
		private RadioButton radioButtonExplore;
		private RadioButton radioButtonOpen;

		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.groupBoxPath = new System.Windows.Forms.GroupBox();
			this.buttonSetSavePath = new System.Windows.Forms.Button();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.radioButton2 = new System.Windows.Forms.RadioButton();
			this.radioButton3 = new System.Windows.Forms.RadioButton();
			this.radioButton1 = new System.Windows.Forms.RadioButton();
			this.buttonNext = new System.Windows.Forms.Button();
			this.buttonBack = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.radioButtonExplore = new System.Windows.Forms.RadioButton();
			this.radioButtonOpen = new System.Windows.Forms.RadioButton();
			this.groupBoxPath.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBoxPath
			// 
			this.groupBoxPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBoxPath.Controls.Add(this.buttonSetSavePath);
			this.groupBoxPath.Controls.Add(this.textBox1);
			this.groupBoxPath.Controls.Add(this.radioButton2);
			this.groupBoxPath.Controls.Add(this.radioButton3);
			this.groupBoxPath.Controls.Add(this.radioButton1);
			this.groupBoxPath.Location = new System.Drawing.Point(12, 45);
			this.groupBoxPath.Margin = new System.Windows.Forms.Padding(3, 12, 3, 12);
			this.groupBoxPath.Name = "groupBox1";
			this.groupBoxPath.Padding = new System.Windows.Forms.Padding(12);
			this.groupBoxPath.Size = new System.Drawing.Size(352, 127);
			this.groupBoxPath.TabIndex = 2;
			this.groupBoxPath.TabStop = false;
			this.groupBoxPath.Text = "日記の保存先";
			// 
			// buttonSetSavePath
			// 
			this.buttonSetSavePath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonSetSavePath.Enabled = false;
			this.buttonSetSavePath.Location = new System.Drawing.Point(318, 93);
			this.buttonSetSavePath.Name = "buttonSetSavePath";
			this.buttonSetSavePath.Size = new System.Drawing.Size(19, 19);
			this.buttonSetSavePath.TabIndex = 4;
			this.buttonSetSavePath.Text = "...";
			this.buttonSetSavePath.UseVisualStyleBackColor = true;
			this.buttonSetSavePath.Click += new System.EventHandler(this.ButtonSetBrowse_Click);
			// 
			// textBox1
			// 
			this.textBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.textBox1.Enabled = false;
			this.textBox1.Location = new System.Drawing.Point(33, 93);
			this.textBox1.Margin = new System.Windows.Forms.Padding(36, 3, 3, 3);
			this.textBox1.Name = "textBox1";
			this.textBox1.ReadOnly = true;
			this.textBox1.Size = new System.Drawing.Size(279, 19);
			this.textBox1.TabIndex = 3;
			// 
			// radioButton2
			// 
			this.radioButton2.AutoSize = true;
			this.radioButton2.Location = new System.Drawing.Point(15, 71);
			this.radioButton2.Name = "radioButton2";
			this.radioButton2.Size = new System.Drawing.Size(92, 16);
			this.radioButton2.TabIndex = 2;
			this.radioButton2.Text = "保存先を指定";
			this.radioButton2.UseVisualStyleBackColor = true;
			this.radioButton2.CheckedChanged += new System.EventHandler(this.RadioButtonSelected_CheckedChanged);
			// 
			// radioButton3
			// 
			this.radioButton3.AutoSize = true;
			this.radioButton3.Location = new System.Drawing.Point(15, 49);
			this.radioButton3.Name = "radioButton3";
			this.radioButton3.Size = new System.Drawing.Size(284, 16);
			this.radioButton3.TabIndex = 1;
			this.radioButton3.Text = "本体と同じ (USBメモリ等で本体と一緒に持ち運びます)";
			this.radioButton3.UseVisualStyleBackColor = true;
			// 
			// radioButton1
			// 
			this.radioButton1.AutoSize = true;
			this.radioButton1.Checked = true;
			this.radioButton1.Location = new System.Drawing.Point(15, 27);
			this.radioButton1.Name = "radioButton1";
			this.radioButton1.Size = new System.Drawing.Size(217, 16);
			this.radioButton1.TabIndex = 0;
			this.radioButton1.TabStop = true;
			this.radioButton1.Text = "おまかせ (マイドキュメント内に保存します)";
			this.radioButton1.UseVisualStyleBackColor = true;
			// 
			// buttonNext
			// 
			this.buttonNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonNext.Location = new System.Drawing.Point(202, 187);
			this.buttonNext.Name = "buttonNext";
			this.buttonNext.Size = new System.Drawing.Size(78, 23);
			this.buttonNext.TabIndex = 3;
			this.buttonNext.Text = "保存(&S)";
			this.buttonNext.UseVisualStyleBackColor = true;
			this.buttonNext.Click += new System.EventHandler(this.ButtonNext_Click);
			// 
			// buttonBack
			// 
			this.buttonBack.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonBack.Location = new System.Drawing.Point(286, 187);
			this.buttonBack.Name = "buttonBack";
			this.buttonBack.Size = new System.Drawing.Size(78, 23);
			this.buttonBack.TabIndex = 4;
			this.buttonBack.Text = "取消(&C)";
			this.buttonBack.UseVisualStyleBackColor = true;
			this.buttonBack.Click += new System.EventHandler(this.ButtonBack_Click);
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 9);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(35, 12);
			this.label1.TabIndex = 0;
			this.label1.Text = "label1";
			// 
			// groupBox2
			// 
			this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.groupBox2.Controls.Add(this.radioButtonExplore);
			this.groupBox2.Controls.Add(this.radioButtonOpen);
			this.groupBox2.Location = new System.Drawing.Point(12, 45);
			this.groupBox2.Margin = new System.Windows.Forms.Padding(3, 12, 3, 12);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Padding = new System.Windows.Forms.Padding(12);
			this.groupBox2.Size = new System.Drawing.Size(352, 80);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "対処方法";
			// 
			// radioButtonExplore
			// 
			this.radioButtonExplore.AutoSize = true;
			this.radioButtonExplore.Location = new System.Drawing.Point(15, 49);
			this.radioButtonExplore.Name = "radioButtonExplore";
			this.radioButtonExplore.Size = new System.Drawing.Size(138, 16);
			this.radioButtonExplore.TabIndex = 1;
			this.radioButtonExplore.TabStop = true;
			this.radioButtonExplore.Text = "エクスプローラで確認する";
			this.radioButtonExplore.UseVisualStyleBackColor = true;
			// 
			// radioButtonOpen
			// 
			this.radioButtonOpen.AutoSize = true;
			this.radioButtonOpen.Location = new System.Drawing.Point(15, 27);
			this.radioButtonOpen.Name = "radioButtonOpen";
			this.radioButtonOpen.Size = new System.Drawing.Size(108, 16);
			this.radioButtonOpen.TabIndex = 0;
			this.radioButtonOpen.TabStop = true;
			this.radioButtonOpen.Text = "既存の日記を開く";
			this.radioButtonOpen.UseVisualStyleBackColor = true;
			// 
			// SaveDiaryDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(376, 222);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.groupBoxPath);
			this.Controls.Add(this.buttonBack);
			this.Controls.Add(this.buttonNext);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SaveDiaryDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "日記を保存";
			this.groupBoxPath.ResumeLayout(false);
			this.groupBoxPath.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// SaveToDialogを初めて生成します。
		/// </summary>
		public SaveDiaryDialog()
		{
			InitializeComponent();

			// SetState runs after InitializeComponent because it writes to the controls.
			SetState(SaveDiaryDialogState.SetupLocation);

			// The prefilled text is the same default path as the first choice, and
			// ButtonSetBrowse_Click starts from it.
			textBox1.Text = PathConnector.Connect(
					Environment.GetFolderPath(Environment.SpecialFolder.Personal),
					"osciroi",
					"osciroi_diary.osc");
		}

		/// <summary>
		/// unityを起動する前に選択された日記ファイルパスを取得します。
		/// </summary>
		public string SelectedDiaryFile
		{
			get
			{
				return path;
			}
			set
			{
				path = value;
			}
		}

		/// <summary>
		/// 本体が置かれているディレクトリを取得または設定します。
		/// </summary>
		public string OsciroiDirectory
		{
			get
			{
				return osciroiDirectory;
			}
			set
			{
				osciroiDirectory = value;
			}
		}

		/// <summary>
		/// 現在のステートを取得します。
		/// </summary>
		public SaveDiaryDialogState CurrentState
		{
			get
			{
				return state;
			}
		}

		private void SetState(SaveDiaryDialogState newstate)
		{
			state = newstate;
			switch (state)
			{
				case SaveDiaryDialogState.SetupLocation:
					label1.Text = "日記をつける前に、まず日記ファイルの保存先を設定してください。";
					groupBoxPath.Visible = true;
					groupBox2.Visible = false;
					buttonNext.Text = "次へ(&N)";
					buttonBack.Text = "取消(&C)";
					buttonBack.Enabled = true;
					break;
				case SaveDiaryDialogState.WarnDuplicatedDiary:
					label1.Text = "指定された場所には既に日記が存在します。" + Environment.NewLine + "処理を選択してください。";
					// The open choice is preselected each time the warning appears.
					radioButtonOpen.Checked = true;
					groupBoxPath.Visible = false;
					groupBox2.Visible = true;
					buttonNext.Text = "次へ(&N)";
					buttonBack.Text = "戻る(&B)";
					buttonBack.Enabled = true;
					break;
				case SaveDiaryDialogState.WaitExploringDiaryFile:
					label1.Text = "手動で日記を移動した後、「再試行」を押して次に進みます。";
					groupBoxPath.Visible = false;
					groupBox2.Visible = false;
					buttonNext.Text = "再試行(&R)";
					buttonBack.Text = "戻る(&B)";
					// Back is disabled here, so among the buttons only Retry leaves this step.
					buttonBack.Enabled = false;
					try
					{
						// Explorer opens on the folder of the chosen diary path so the user can
						// move the existing files. If Explorer fails to start, the error is
						// ignored and the step is still shown.
						System.Diagnostics.Process.Start("EXPLORER.EXE", "/e, " + Path.GetDirectoryName(path));
					}
					catch (Exception)
					{
						// おこられたけど黙殺する
					}
					break;
			}

		}

		private void ButtonNext_Click(object sender, System.EventArgs e)
		{
			string[] array;
			switch (state)
			{
				case SaveDiaryDialogState.SetupLocation:
					// The first choice uses the documents folder and the second the browsed path.
					// Any other radio button state uses the mydiary folder beside the program.
					if (radioButton1.Checked)
					{
						path = PathConnector.Connect(
									Environment.GetFolderPath(Environment.SpecialFolder.Personal),
									"osciroi",
									"osciroi_diary.osc");
					}
					else if (radioButton2.Checked)
					{
						path = textBox1.Text;
					}
					else
					{
						path = PathConnector.Connect(
									osciroiDirectory,
									"mydiary",
									"osciroi_diary.osc");
					}

					// An empty result means nothing is in the way, so the dialog closes with OK;
					// otherwise it moves to the warning step.
					if (Diary.CollectDiaryFiles(path).Length == 0)
					{
						state = SaveDiaryDialogState.DoClose;
						DialogResult = DialogResult.OK;
						Close();
					}
					else
					{
						SetState(SaveDiaryDialogState.WarnDuplicatedDiary);
					}
					break;
				case SaveDiaryDialogState.WarnDuplicatedDiary:
					if (radioButtonOpen.Checked)
					{
						// Only the top level of the chosen folder is searched, and the first file
						// found is taken. When none is found, nothing happens and the warning step
						// stays.
						array = EasyDiaryFinder.FilesByMask(Path.GetDirectoryName(path), System.IO.SearchOption.TopDirectoryOnly);
						if (array.Length > 0)
						{
							path = array[0];
							state = SaveDiaryDialogState.DoOpenError;
							DialogResult = DialogResult.OK;
							Close();
						}
					}
					else
					{
						SetState(SaveDiaryDialogState.WaitExploringDiaryFile);
					}
					break;
				case SaveDiaryDialogState.WaitExploringDiaryFile:
					// Retry checks the same path again and returns to the warning while diary
					// files are still there.
					if (Diary.CollectDiaryFiles(path).Length == 0)
					{
						state = SaveDiaryDialogState.DoClose;
						DialogResult = DialogResult.OK;
						Close();
					}
					else
					{
						SetState(SaveDiaryDialogState.WarnDuplicatedDiary);
					}
					break;
				default: break;
			}
		}

		private void ButtonSetBrowse_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog sfd = new SaveFileDialog();

			sfd.Filter = "Osciroi 日記(*.osc)|*.osc";
			// An empty box leaves the save dialog's own default name, and cancelling the save
			// dialog keeps the text unchanged.
			if (textBox1.Text != "")
			{
				sfd.FileName = textBox1.Text;
			}
			if (sfd.ShowDialog() == DialogResult.OK)
			{
				textBox1.Text = sfd.FileName;
			}
		}

		private void RadioButtonSelected_CheckedChanged(object sender, System.EventArgs e)
		{
			// Only radioButton2 has this handler. CheckedChanged fires on both checking and
			// unchecking, so the text box and browse button follow its state.
			textBox1.Enabled = radioButton2.Checked;
			buttonSetSavePath.Enabled = radioButton2.Checked;
		}

		private void ButtonBack_Click(object sender, System.EventArgs e)
		{
			// Back from the first step cancels the whole dialog; from later steps it goes back one
			// step.
			switch( state )
			{
				case SaveDiaryDialogState.SetupLocation:
					DialogResult = DialogResult.Cancel;
					Close();
					break;
				case SaveDiaryDialogState.WarnDuplicatedDiary:
					SetState(SaveDiaryDialogState.SetupLocation);
					break;
				case SaveDiaryDialogState.WaitExploringDiaryFile:
					SetState(SaveDiaryDialogState.WarnDuplicatedDiary);
					break;
			}			
		}


	}
}
