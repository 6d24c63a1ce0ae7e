/*
 * Dialog that builds a search filter from a keyword, checked categories and an optional date
 * range. The caller sets MinDate, MaxDate and the categories, may call SetupTag to restore an
 * earlier filter, and then shows the dialog. OnLoad fits the date pickers to that range. OK
 * validates a regex keyword, and GetFilter turns the screen state into a CompositeFilter whose
 * elements must all accept an item.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using osciroi.diary.filter;

namespace osciroi.gui {
	/// <summary>
	/// キーワード・カテゴリ・期間から記事の検索条件を作らせる。
	/// GetFilter はすべての条件を満たす記事を選ぶ CompositeFilter を返す。
	/// </summary>
	public class CreateFilterDialog : Form {
		private IContainer components;
		private Label labelKeyword;
		private TextBox textBoxKeyword;
		private CheckBox checkBoxRegex;
		private CheckBox checkBoxCase;
		private Label labelCategory;
		private CheckedListBox checkedListBoxCategory;
		private CheckBox checkBoxDate;
		private DateTimePicker dateTimePickerFrom;
		private DateTimePicker dateTimePickerTo;
		private Button buttonOK;
		private Button buttonCancel;
		/// <summary>
		/// The start values are deliberately inverted, so unless both MinDate and MaxDate are set
		/// with min not after max, OnLoad disables the date range.
		/// </summary>
		private DateTime minDate = DateTime.MaxValue;
		private DateTime maxDate = DateTime.MinValue;

		public CreateFilterDialog() {
			InitializeComponent();
			return;
		}

		/// <summary>
		/// 決定ボタンの文字列
		/// </summary>
		public string Submit {
			set { buttonOK.Text = value; }
		}

		/// <summary>
		/// 期間に選べる最初の日
		/// </summary>
		public DateTime MinDate {
			set { minDate = value; }
		}

		/// <summary>
		/// 期間に選べる最後の日
		/// </summary>
		public DateTime MaxDate {
			set { maxDate = value; }
		}

		/// <summary>
		/// 検索するキーワード
		/// </summary>
		public string Keyword {
			get { return textBoxKeyword.Text; }
		}

		/// <summary>
		/// キーワードを正規表現として扱うかどうか
		/// </summary>
		public bool IsRegex {
			get { return checkBoxRegex.Checked; }
		}

		/// <summary>
		/// 大文字と小文字を区別するかどうか
		/// </summary>
		public bool IsCaseSensitive {
			get { return checkBoxCase.Checked; }
		}

		/// <summary>
		/// 選べるカテゴリを設定する。
		/// </summary>
		public void SetupCategory( string[] categories ) {
			checkedListBoxCategory.Items.Clear();
			checkedListBoxCategory.Items.AddRange( categories );
		}

		/// <summary>
		/// 以前に作った条件を画面に戻す。null なら何もしない。
		/// </summary>
		public void SetupTag( CompositeFilter filter ) {
			if( filter == null ) {
				return;
			}
			foreach( DiaryItemFilter f in filter.GetElementList() ) {
				if( f is KeywordFilter ) {
					textBoxKeyword.Text = ((KeywordFilter)f).Keyword;
					checkBoxRegex.Checked = ((KeywordFilter)f).IsRegex;
					checkBoxCase.Checked = ((KeywordFilter)f).IsCaseSensitive;
				} else if( f is CategoryFilter ) {
					// Categories are matched against the list's current items, so SetupCategory
					// must run before SetupTag. A restored category that is no longer listed is
					// silently dropped.
					int index = checkedListBoxCategory.Items.IndexOf( ((CategoryFilter)f).Category );
					if( index >= 0 ) {
						checkedListBoxCategory.SetItemChecked( index, true );
					}
				} else if( f is DateFilter ) {
					// Checking the box here is what stops OnLoad from resetting the restored dates
					// to the full range.
					checkBoxDate.Checked = true;
					dateTimePickerFrom.Value = ((DateFilter)f).From;
					dateTimePickerTo.Value = ((DateFilter)f).To;
				}
			}
		}

		/// <summary>
		/// 画面で選んだ条件をすべて満たす記事を選ぶフィルタを返す。
		/// </summary>
		public CompositeFilter GetFilter() {
			CompositeFilter filter = new CompositeFilter();
			// An empty keyword adds no keyword condition at all.
			if( textBoxKeyword.Text != "" ) {
				filter.Add( new KeywordFilter( textBoxKeyword.Text, checkBoxRegex.Checked, checkBoxCase.Checked ) );
			}
			// Each checked category adds its own CategoryFilter. Because CompositeFilter requires
			// every element to accept, an item must carry all checked categories.
			foreach( string category in checkedListBoxCategory.CheckedItems ) {
				filter.Add( new CategoryFilter( category ) );
			}
			if( checkBoxDate.Checked ) {
				filter.Add( new DateFilter( dateTimePickerFrom.Value, dateTimePickerTo.Value ) );
			}
			// If nothing is selected the filter has no elements and accepts every item.
			return filter;
		}

		protected override void OnLoad( EventArgs e ) {
			// 日記に記事がなければ期間は選べない
			if( minDate <= maxDate ) {
				// Both pickers share one range, with the time of day removed.
				dateTimePickerFrom.MinDate = dateTimePickerTo.MinDate = minDate.Date;
				dateTimePickerFrom.MaxDate = dateTimePickerTo.MaxDate = maxDate.Date;
				// Dates restored by SetupTag are kept. Otherwise the pickers start at the full
				// range.
				if( !checkBoxDate.Checked ) {
					dateTimePickerFrom.Value = minDate.Date;
					dateTimePickerTo.Value = maxDate.Date;
				}
			} else {
				// Both Checked and Enabled become false, so the range cannot be turned on.
				checkBoxDate.Checked = checkBoxDate.Enabled = false;
			}
			// Called directly because CheckedChanged fires only on a change, and the pickers'
			// Enabled state must match the box even when it did not change.
			checkBoxDate_CheckedChanged( this, e );
			base.OnLoad( e );
		}

		protected override void Dispose( bool disposing ) {
			if( disposing && components != null ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void checkBoxDate_CheckedChanged( object sender, EventArgs e ) {
			dateTimePickerFrom.Enabled = dateTimePickerTo.Enabled = checkBoxDate.Checked;
		}

		private void buttonOK_Click( object sender, EventArgs e ) {
			if( checkBoxRegex.Checked ) {
				try {
					// The pattern is built only to validate it. An invalid pattern throws
					// ArgumentException, and the dialog stays open. A plain keyword needs no
					// check, because KeywordFilter escapes it.
					new Regex( textBoxKeyword.Text );
				} catch( ArgumentException ex ) {
					MessageBox.Show( this, "正規表現が正しくありません。" + Environment.NewLine + ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning );
					return;
				}
			}
			// buttonOK has no DialogResult in the designer code, so the result is set only here,
			// after validation. Enter reaches this handler through AcceptButton.
			DialogResult = DialogResult.OK;
			Close();
		}

		private void InitializeComponent() {
			this.labelKeyword = new Label();
			this.textBoxKeyword = new TextBox();
			this.checkBoxRegex = new CheckBox();
			this.checkBoxCase = new CheckBox();
			this.labelCategory = new Label();
			this.checkedListBoxCategory = new CheckedListBox();
			this.checkBoxDate = new CheckBox();
			this.dateTimePickerFrom = new DateTimePicker();
			this.dateTimePickerTo = new DateTimePicker();
			this.buttonOK = new Button();
			this.buttonCancel = new Button();
			this.SuspendLayout();
			// labelKeyword
			this.labelKeyword.AutoSize = true;
			this.labelKeyword.Location = new Point( 12, 9 );
			this.labelKeyword.Name = "labelKeyword";
			this.labelKeyword.TabIndex = 0;
			this.labelKeyword.Text = "キーワード :";
			// textBoxKeyword
			this.textBoxKeyword.Location = new Point( 14, 24 );
			this.textBoxKeyword.Name = "textBoxKeyword";
			this.textBoxKeyword.Size = new Size( 296, 19 );
			this.textBoxKeyword.TabIndex = 1;
			// checkBoxRegex
			this.checkBoxRegex.AutoSize = true;
			this.checkBoxRegex.Location = new Point( 14, 49 );
			this.checkBoxRegex.Name = "checkBoxRegex";
			this.checkBoxRegex.TabIndex = 2;
			this.checkBoxRegex.Text = "正規表現(&R)";
			this.checkBoxRegex.UseVisualStyleBackColor = true;
			// checkBoxCase
			this.checkBoxCase.AutoSize = true;
			this.checkBoxCase.Location = new Point( 130, 49 );
			this.checkBoxCase.Name = "checkBoxCase";
			this.checkBoxCase.TabIndex = 3;
			this.checkBoxCase.Text = "大文字と小文字を区別(&A)";
			this.checkBoxCase.UseVisualStyleBackColor = true;
			// labelCategory
			this.labelCategory.AutoSize = true;
			this.labelCategory.Location = new Point( 12, 76 );
			this.labelCategory.Name = "labelCategory";
			this.labelCategory.TabIndex = 4;
			this.labelCategory.Text = "カテゴリ（すべてを含む記事） :";
			// checkedListBoxCategory
			this.checkedListBoxCategory.CheckOnClick = true;
			this.checkedListBoxCategory.Location = new Point( 14, 91 );
			this.checkedListBoxCategory.Name = "checkedListBoxCategory";
			this.checkedListBoxCategory.Size = new Size( 296, 88 );
			this.checkedListBoxCategory.TabIndex = 5;
			// checkBoxDate
			this.checkBoxDate.AutoSize = true;
			this.checkBoxDate.Location = new Point( 14, 189 );
			this.checkBoxDate.Name = "checkBoxDate";
			this.checkBoxDate.TabIndex = 6;
			this.checkBoxDate.Text = "期間(&D) :";
			this.checkBoxDate.UseVisualStyleBackColor = true;
			this.checkBoxDate.CheckedChanged += new EventHandler( this.checkBoxDate_CheckedChanged );
			// dateTimePickerFrom
			this.dateTimePickerFrom.Format = DateTimePickerFormat.Short;
			this.dateTimePickerFrom.Location = new Point( 90, 187 );
			this.dateTimePickerFrom.Name = "dateTimePickerFrom";
			this.dateTimePickerFrom.Size = new Size( 105, 19 );
			this.dateTimePickerFrom.TabIndex = 7;
			// dateTimePickerTo
			this.dateTimePickerTo.Format = DateTimePickerFormat.Short;
			this.dateTimePickerTo.Location = new Point( 205, 187 );
			this.dateTimePickerTo.Name = "dateTimePickerTo";
			this.dateTimePickerTo.Size = new Size( 105, 19 );
			this.dateTimePickerTo.TabIndex = 8;
			// buttonOK
			this.buttonOK.Location = new Point( 151, 218 );
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new Size( 75, 23 );
			this.buttonOK.TabIndex = 9;
			this.buttonOK.Text = "決定(&O)";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new EventHandler( this.buttonOK_Click );
			// buttonCancel
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Location = new Point( 232, 218 );
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new Size( 78, 23 );
			this.buttonCancel.TabIndex = 10;
			this.buttonCancel.Text = "取消(&C)";
			this.buttonCancel.UseVisualStyleBackColor = true;
			// CreateFilterDialog
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.AutoScaleDimensions = new SizeF( 6F, 12F );
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size( 322, 253 );
			this.Controls.Add( this.buttonCancel );
			this.Controls.Add( this.buttonOK );
			this.Controls.Add( this.dateTimePickerTo );
			this.Controls.Add( this.dateTimePickerFrom );
			this.Controls.Add( this.checkBoxDate );
			this.Controls.Add( this.checkedListBoxCategory );
			this.Controls.Add( this.labelCategory );
			this.Controls.Add( this.checkBoxCase );
			this.Controls.Add( this.checkBoxRegex );
			this.Controls.Add( this.textBoxKeyword );
			this.Controls.Add( this.labelKeyword );
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CreateFilterDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "記事を検索";
			this.ResumeLayout( false );
			this.PerformLayout();
		}
	}
}
