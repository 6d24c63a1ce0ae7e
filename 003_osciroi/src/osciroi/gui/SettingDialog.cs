/*
 * Dialog that edits an OsciroiSetting. The Shown handler copies the setting into the controls, and
 * the OK click copies the controls back, so the setting changes only on OK. DatePattern and
 * FixedPhrase fill the lists of the two combo boxes. The date format text is tried on every edit,
 * and OK stays disabled while that text is not a usable format.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using landera.str;
using osciroi.setting;

namespace osciroi.gui
{
	/// <summary>
	///     <para>設定ダイアログ。</para>
	/// </summary>
	public class SettingDialog : Form
	{
		private const string exeFilter = "実行可能ファイル(*.exe)|*.exe";
		private IContainer components;
		private GroupBox groupBoxDisplay;
		private ComboBox comboBoxDateFormat;
		private Label labelDateFormat;
		private Button buttonOK;
		private Button buttonCancel;
		private ComboBox comboBoxUntitled;
		private Label labelUntitled;
		private GroupBox groupBoxAction;
		private CheckBox checkBoxAutoOpen;
		private Button buttonSetBrowserPath;
		private TextBox textBoxBrowserPath;
		private Label labelBrowserPath;
		private NumericUpDown upDownNumDisplays;
		private Label labelNumDisplays;
		private CheckBox checkBoxEnableURL;
		private Button buttonHelp;
		private Label label3;
		private ComboBox comboBoxFixedPhrase;
		private ComboBox comboBoxUpdateInterval;
		private Label labelUpdateInterval;
		private string[] datePattern;
		private string[] fixedPhrase;
		private OsciroiSetting setting;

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
			groupBoxDisplay = new GroupBox();
			upDownNumDisplays = new NumericUpDown();
			comboBoxUntitled = new ComboBox();
			labelNumDisplays = new Label();
			labelUntitled = new Label();
			labelDateFormat = new Label();
			comboBoxDateFormat = new ComboBox();
			buttonOK = new Button();
			buttonCancel = new Button();
			groupBoxAction = new GroupBox();
			comboBoxUpdateInterval = new ComboBox();
			label3 = new Label();
			comboBoxFixedPhrase = new ComboBox();
			buttonSetBrowserPath = new Button();
			textBoxBrowserPath = new TextBox();
			labelUpdateInterval = new Label();
			labelBrowserPath = new Label();
			checkBoxEnableURL = new CheckBox();
			checkBoxAutoOpen = new CheckBox();
			buttonHelp = new Button();
			groupBoxDisplay.SuspendLayout();
			((ISupportInitialize)upDownNumDisplays).BeginInit();
			groupBoxAction.SuspendLayout();
			SuspendLayout();
			groupBoxDisplay.Anchor =
				AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			groupBoxDisplay.AutoSize = true;
			groupBoxDisplay.Controls.Add(upDownNumDisplays);
			groupBoxDisplay.Controls.Add(comboBoxUntitled);
			groupBoxDisplay.Controls.Add(labelNumDisplays);
			groupBoxDisplay.Controls.Add(labelUntitled);
			groupBoxDisplay.Controls.Add(labelDateFormat);
			groupBoxDisplay.Controls.Add(comboBoxDateFormat);
			groupBoxDisplay.Location = new Point(12, 12);
			groupBoxDisplay.Name = "groupBox1";
			groupBoxDisplay.Padding = new Padding(12, 12, 12, 0);
			groupBoxDisplay.Size = new Size(373, 113);
			groupBoxDisplay.TabIndex = 0;
			groupBoxDisplay.TabStop = false;
			groupBoxDisplay.Text = "表示";
			upDownNumDisplays.Anchor =
				AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			upDownNumDisplays.Location = new Point(156, 79);
			upDownNumDisplays.Maximum = new decimal(new int[]
				{
					50,
					0,
					0,
					0
				});
			upDownNumDisplays.Minimum = new decimal(new int[]
				{
					1,
					0,
					0,
					0
				});
			upDownNumDisplays.Name = "upDownNumDisplays";
			upDownNumDisplays.Size = new Size(202, 19);
			upDownNumDisplays.TabIndex = 5;
			upDownNumDisplays.Value = new decimal(new int[]
				{
					1,
					0,
					0,
					0
				});
			comboBoxUntitled.Anchor =
				AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			comboBoxUntitled.FormattingEnabled = true;
			comboBoxUntitled.Items.AddRange(new object[]
				{
					"無題",
					"untitled"
				});
			comboBoxUntitled.Location = new Point(156, 53);
			comboBoxUntitled.Name = "comboBoxUntitled";
			comboBoxUntitled.Size = new Size(202, 20);
			comboBoxUntitled.TabIndex = 3;
			labelNumDisplays.AutoSize = true;
			labelNumDisplays.Location = new Point(39, 81);
			labelNumDisplays.Name = "label5";
			labelNumDisplays.Size = new Size(111, 12);
			labelNumDisplays.TabIndex = 4;
			labelNumDisplays.Text = "一度に表示する日数 :";
			labelUntitled.AutoSize = true;
			labelUntitled.Location = new Point(42, 56);
			labelUntitled.Name = "label2";
			labelUntitled.Size = new Size(108, 12);
			labelUntitled.TabIndex = 2;
			labelUntitled.Text = "無題のときの表示名 :";
			labelDateFormat.AutoSize = true;
			labelDateFormat.Location = new Point(81, 30);
			labelDateFormat.Name = "label1";
			labelDateFormat.Size = new Size(69, 12);
			labelDateFormat.TabIndex = 0;
			labelDateFormat.Text = "日付の形式 :";
			comboBoxDateFormat.Anchor =
				AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			comboBoxDateFormat.FormattingEnabled = true;
			comboBoxDateFormat.Location = new Point(156, 27);
			comboBoxDateFormat.Name = "comboBoxDateFormat";
			comboBoxDateFormat.Size = new Size(202, 20);
			comboBoxDateFormat.TabIndex = 1;
			comboBoxDateFormat.TextChanged +=
				comboBoxDateFormat_TextChanged;
			buttonOK.Anchor =
				AnchorStyles.Bottom | AnchorStyles.Right;
			buttonOK.AutoSize = true;
			buttonOK.DialogResult = DialogResult.OK;
			buttonOK.Location = new Point(219, 303);
			buttonOK.Margin = new Padding(3, 12, 3, 3);
			buttonOK.Name = "buttonOK";
			buttonOK.Size = new Size(82, 23);
			buttonOK.TabIndex = 2;
			buttonOK.Text = "決定(&O)";
			buttonOK.UseVisualStyleBackColor = true;
			buttonOK.Click += buttonOK_Click;
			buttonCancel.Anchor =
				AnchorStyles.Bottom | AnchorStyles.Right;
			buttonCancel.AutoSize = true;
			buttonCancel.DialogResult = DialogResult.Cancel;
			buttonCancel.Location = new Point(307, 303);
			buttonCancel.Margin = new Padding(3, 12, 3, 3);
			buttonCancel.Name = "buttonCancel";
			buttonCancel.Size = new Size(78, 23);
			buttonCancel.TabIndex = 3;
			buttonCancel.Text = "取消(&C)";
			buttonCancel.UseVisualStyleBackColor = true;
			groupBoxAction.Anchor =
				AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			groupBoxAction.AutoSize = true;
			groupBoxAction.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			groupBoxAction.Controls.Add(comboBoxUpdateInterval);
			groupBoxAction.Controls.Add(label3);
			groupBoxAction.Controls.Add(comboBoxFixedPhrase);
			groupBoxAction.Controls.Add(buttonSetBrowserPath);
			groupBoxAction.Controls.Add(textBoxBrowserPath);
			groupBoxAction.Controls.Add(labelUpdateInterval);
			groupBoxAction.Controls.Add(labelBrowserPath);
			groupBoxAction.Controls.Add(checkBoxEnableURL);
			groupBoxAction.Controls.Add(checkBoxAutoOpen);
			groupBoxAction.Location = new Point(12, 131);
			groupBoxAction.Name = "groupBox2";
			groupBoxAction.Padding = new Padding(12, 12, 12, 0);
			groupBoxAction.Size = new Size(373, 157);
			groupBoxAction.TabIndex = 1;
			groupBoxAction.TabStop = false;
			groupBoxAction.Text = "動作";
			comboBoxUpdateInterval.Anchor =
				AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			comboBoxUpdateInterval.DropDownStyle = ComboBoxStyle.DropDownList;
			comboBoxUpdateInterval.FormattingEnabled = true;
			comboBoxUpdateInterval.Items.AddRange(new object[]
				{
					"(なし)",
					"毎回",
					"毎日",
					"1週間おき",
					"1ヶ月おき"
				});
			comboBoxUpdateInterval.Location = new Point(156, 122);
			comboBoxUpdateInterval.Name = "comboBoxUpdateInterval";
			comboBoxUpdateInterval.Size = new Size(202, 20);
			comboBoxUpdateInterval.TabIndex = 7;
			label3.AutoSize = true;
			label3.Location = new Point(45, 74);
			label3.Name = "label3";
			label3.Size = new Size(105, 12);
			label3.TabIndex = 6;
			label3.Text = "新規記事の定型文 :";
			comboBoxFixedPhrase.Anchor =
				AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			comboBoxFixedPhrase.DropDownStyle = ComboBoxStyle.DropDownList;
			comboBoxFixedPhrase.FormattingEnabled = true;
			comboBoxFixedPhrase.Location = new Point(156, 71);
			comboBoxFixedPhrase.Name = "comboBoxFixedPhrase";
			comboBoxFixedPhrase.Size = new Size(202, 20);
			comboBoxFixedPhrase.TabIndex = 5;
			buttonSetBrowserPath.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			buttonSetBrowserPath.Location = new Point(339, 97);
			buttonSetBrowserPath.Name = "buttonSetBrowserPath";
			buttonSetBrowserPath.Size = new Size(19, 19);
			buttonSetBrowserPath.TabIndex = 4;
			buttonSetBrowserPath.Text = "...";
			buttonSetBrowserPath.UseVisualStyleBackColor = true;
			buttonSetBrowserPath.Click += buttonSetBrowserPath_Click;
			textBoxBrowserPath.Anchor =
				AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			textBoxBrowserPath.Location = new Point(156, 97);
			textBoxBrowserPath.Name = "textBoxBrowserPath";
			textBoxBrowserPath.ReadOnly = true;
			textBoxBrowserPath.Size = new Size(177, 19);
			textBoxBrowserPath.TabIndex = 3;
			labelUpdateInterval.AutoSize = true;
			labelUpdateInterval.Location = new Point(45, 125);
			labelUpdateInterval.Name = "label7";
			labelUpdateInterval.Size = new Size(105, 12);
			labelUpdateInterval.TabIndex = 2;
			labelUpdateInterval.Text = "最新版の確認頻度 :";
			labelBrowserPath.AutoSize = true;
			labelBrowserPath.Location = new Point(15, 100);
			labelBrowserPath.Name = "label4";
			labelBrowserPath.Size = new Size(135, 12);
			labelBrowserPath.TabIndex = 2;
			labelBrowserPath.Text = "ヘルプやURLを開くブラウザ :";
			checkBoxEnableURL.AutoSize = true;
			checkBoxEnableURL.Location = new Point(15, 49);
			checkBoxEnableURL.Name = "checkBoxEnableURL";
			checkBoxEnableURL.Size = new Size(158, 16);
			checkBoxEnableURL.TabIndex = 1;
			checkBoxEnableURL.Text = "文章内のURLにリンクを付加";
			checkBoxEnableURL.UseVisualStyleBackColor = true;
			checkBoxAutoOpen.AutoSize = true;
			checkBoxAutoOpen.Location = new Point(15, 27);
			checkBoxAutoOpen.Name = "checkBoxAutoOpen";
			checkBoxAutoOpen.Size = new Size(184, 16);
			checkBoxAutoOpen.TabIndex = 0;
			checkBoxAutoOpen.Text = "最後に開いた日記を起動時に開く";
			checkBoxAutoOpen.UseVisualStyleBackColor = true;
			buttonHelp.Anchor =
				AnchorStyles.Bottom | AnchorStyles.Right;
			buttonHelp.AutoSize = true;
			buttonHelp.FlatStyle = FlatStyle.Popup;
			buttonHelp.Image = Resource1.question;
			buttonHelp.ImageAlign = ContentAlignment.MiddleLeft;
			buttonHelp.Location = new Point(12, 303);
			buttonHelp.Margin = new Padding(3, 12, 3, 3);
			buttonHelp.Name = "buttonHelp";
			buttonHelp.Size = new Size(82, 23);
			buttonHelp.TabIndex = 3;
			buttonHelp.Text = "ヘルプ(&H)";
			buttonHelp.TextAlign = ContentAlignment.MiddleRight;
			buttonHelp.UseVisualStyleBackColor = true;
			buttonHelp.Click += buttonHelp_Click;
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
			ClientSize = new Size(397, 338);
			Controls.Add(groupBoxAction);
			Controls.Add(buttonHelp);
			Controls.Add(buttonCancel);
			Controls.Add(buttonOK);
			Controls.Add(groupBoxDisplay);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "SettingDialog";
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "設定";
			Shown += SettingDialog_Shown;
			groupBoxDisplay.ResumeLayout(false);
			groupBoxDisplay.PerformLayout();
			((ISupportInitialize)upDownNumDisplays).EndInit();
			groupBoxAction.ResumeLayout(false);
			groupBoxAction.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}

		/// <summary>
		///     <para>あとからDateFormat一覧を設定する時に使う</para>
		/// </summary>
		public string[] DatePattern
		{
			get => datePattern;
			set
			{
				datePattern = value;
				SetDateFormatComboBox();
			}
		}

		/// <summary>
		///     <para>あとからFixedPhrase一覧を設定する時に使う</para>
		/// </summary>
		public string[] FixedPhrase
		{
			get => fixedPhrase;
			set
			{
				fixedPhrase = value;
				SetFixedPhraseComboBox();
			}
		}

		private void SetDateFormatComboBox()
		{
			comboBoxDateFormat.Items.Clear();
			if(datePattern != null)
			{
				foreach (var p in datePattern)
				{
					comboBoxDateFormat.Items.Add(p);
				}
			}
		}

		private void SetFixedPhraseComboBox()
		{
			comboBoxFixedPhrase.Items.Clear();
			// The (なし) entry always sits at index 0, so list index i holds fixedPhrase[i - 1];
			// both buttonOK_Click and SettingDialog_Shown rely on this offset.
			comboBoxFixedPhrase.Items.Add("(なし)");
			if(fixedPhrase != null)
			{
				foreach (var p in fixedPhrase)
				{
					comboBoxFixedPhrase.Items.Add(p);
				}
			}
		}

		/// <summary>
		///     <para>OsciroiSettingのインスタンスを与える必要があります。</para>
		/// </summary>
		public SettingDialog(OsciroiSetting setting)
		{
			InitializeComponent();
			this.setting = setting;
			// FixedPhrase が渡されなくても「(なし)」は選べる
			SetFixedPhraseComboBox();
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			setting.DateFormat = comboBoxDateFormat.Text;
			setting.UntitledString = comboBoxUntitled.Text;
			setting.AutoOpenLastDiary = checkBoxAutoOpen.Checked;
			setting.LinkURL = checkBoxEnableURL.Checked;
			setting.BrowserPath = textBoxBrowserPath.Text;
			setting.Days = (int)upDownNumDisplays.Value;
			// Index 0, meaning (なし), and index -1, meaning nothing is selected, both store an
			// empty string; any other index stores the shown phrase text.
			if (comboBoxFixedPhrase.SelectedIndex <= 0)
			{
				setting.FixedPhrase = "";
			}
			else
			{
				setting.FixedPhrase = comboBoxFixedPhrase.Text;
			}
			// The list index is cast straight to UpdateInterval, so the item order, from none
			// through every time, daily, weekly and monthly, must match the enum values 0 to 4.
			setting.UpdateInterval =
				(UpdateInterval)comboBoxUpdateInterval.SelectedIndex;
		}

		private void comboBoxDateFormat_TextChanged(object sender, EventArgs e)
		{
			buttonOK.Enabled = true;
			try
			{
				// The current time is formatted only to test the pattern, and the result is thrown
				// away. A FormatException disables OK, while empty text passes because it falls
				// back to the general pattern.
				DateTime.Now.ToString(comboBoxDateFormat.Text, System.Globalization.DateTimeFormatInfo.InvariantInfo);
			}
			catch (FormatException)
			{
				buttonOK.Enabled = false;
			}
		}

		private void buttonSetBrowserPath_Click(object sender, EventArgs e)
		{
			var ofd = new OpenFileDialog();
			// The text box is read-only, so this file dialog is the only way to change the browser
			// path, and it opens at the current path.
			ofd.FileName = textBoxBrowserPath.Text;
			ofd.Filter = exeFilter;
			if(ofd.ShowDialog() == DialogResult.OK)
			{
				textBoxBrowserPath.Text = ofd.FileName;
			}
			ofd.Dispose();
		}

		private void SettingDialog_Shown(object sender, EventArgs e)
		{
			comboBoxDateFormat.Text = setting.DateFormat;
			comboBoxUntitled.Text = setting.UntitledString;
			// If filling the list throws DirectoryNotFoundException, an error box is shown and the
			// dialog closes as cancelled before the remaining controls are loaded.
			try
			{
				SetDateFormatComboBox();
			}
			catch (DirectoryNotFoundException)
			{
				MessageBox.Show(MultiLiner.Join(
				                                     "スタイル用のフォルダが見つかりません。",
				                                     "Osciroiを再インストールしてください。"
				                                    ), "Osciroi", MessageBoxButtons.OK, MessageBoxIcon.Error);
				DialogResult = DialogResult.Cancel;
				return;
			}
			checkBoxAutoOpen.Checked = setting.AutoOpenLastDiary;
			checkBoxEnableURL.Checked = setting.LinkURL;
			textBoxBrowserPath.Text = setting.BrowserPath;
			comboBoxFixedPhrase.SelectedIndex = 0;
			// The stored phrase is matched by exact string, counting from 1 to skip (なし). For
			// example, with fixedPhrase {a, b} and a stored b, index 2 is selected. If there is no
			// match, (なし) stays selected.
			if (fixedPhrase != null && setting.FixedPhrase != "")
			{
				var i = 1;
				foreach (var p in fixedPhrase)
				{
					if (setting.FixedPhrase == p)
					{
						comboBoxFixedPhrase.SelectedIndex = i;
						break;
					}
					i++;
				}
			}
			try
			{
				// The control accepts only 1 to 50 and throws ArgumentOutOfRangeException
				// otherwise, so a stored Days of 0 or 100 is shown as 10.
				upDownNumDisplays.Value = setting.Days;
			}
			catch (ArgumentOutOfRangeException)
			{
				upDownNumDisplays.Value = 10;
			}
			// The enum is cast back to a list index, so a stored value outside 0 to 4 throws here.
			comboBoxUpdateInterval.SelectedIndex = (int)setting.UpdateInterval;
		}

		private void buttonHelp_Click(object sender, EventArgs e)
		{
			help.HelpFileLocator.Open("setting.html");
		}
	}
}
