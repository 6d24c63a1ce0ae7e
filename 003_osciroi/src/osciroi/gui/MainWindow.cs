/*
 * Runs the diary window. The diary is shown as HTML in a WebBrowser, with a calendar beside it,
 * and an edit panel replaces both while an article is edited. Menu, toolbar, calendar and in-page
 * link events all lead into a few hubs: OpenHistoryFile loads a diary, ViewDiaries and
 * DisplayDiaryInBrowser render it, and BeginEdit and DecideEdit handle editing. These share the
 * _diary, _curFilter, the search Pattern on _htmlBuilder, the edit date and index, and the
 * controller's Selector, which remembers the range of days on screen. Controller must be set and
 * Initialize called before the form loads, because MainWindow_Load reads _controller and renders
 * through _htmlBuilder. Closing saves a diary that has a path and always writes the settings file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Globalization;
using System.Diagnostics;
using landera.io.ini;
using landera.localization;
using landera.security;
using landera.str;
using landera.windows.forms;
using osciroi.diary;
using osciroi.diary.extender;
using osciroi.diary.filter;
using osciroi.diary.manager;
using osciroi.diary.selector;
using osciroi.diary.style;
using osciroi.exception;
using osciroi.help;
using osciroi.setting;

namespace osciroi.gui
{
	/// <summary>
	/// メインウィンドウを表すクラスです。
	/// </summary>
	public class MainWindow : Form
	{
		/// <summary>
		/// ウィンドウのタイトルの基本となる日本語を表します。
		/// </summary>
		public const string AppTitle = "Osciroi";

		/// <summary>
		/// "全てのファイル(*.*)|*.*" を表します。
		/// </summary>
		private const string AllFileFilter = "全てのファイル(*.*)|*.*";

		/// <summary>
		/// "テキストファイル(*.txt)|*.txt" を表します。
		/// </summary>
		private const string TextFileFilter = "テキストファイル(*.txt)|*.txt";

		/// <summary>
		/// "Osciroi 日記(*.osc)|*.osc" を表します。
		/// </summary>
		public const string DiaryFileFilter = "Osciroi 日記(*.osc)|*.osc";

		/// <summary>
		/// "yyyy年MM月dd日" を表します。
		/// </summary>
		private const string DateFormat = "yyyy年MM月dd日";

		/// <summary>
		/// 編集状態の記事の番号を表します。新規投稿記事の番号は -1 です。
		/// </summary>
		private int _editListIndex;

		/// <summary>
		/// カテゴリ選択メニューを表示してよいかどうかを表します。
		/// </summary>
		private bool CtgListShowBlocker = true;

		/// <summary>
		/// カテゴリのリストを表します。
		/// </summary>
		private string[] _categoryList;

		/// <summary>
		/// 編集状態の記事が属する日付を表します。
		/// </summary>
		private DateTime _editBelongingDate;

		/// <summary>
		/// HTML 文字列を出力するクラスを表します。
		/// </summary>
		private DiaryHtmlBuilder _htmlBuilder;

		/// <summary>
		/// 表示中の日記を表します。
		/// </summary>
		private Diary _diary = new Diary();

		/// <summary>
		/// ショートカット対応状況リストを表します。
		/// </summary>
		private MenuShortcutList _msl;

		/// <summary>
		/// 表示中抽出フィルターを表します。
		/// </summary>
		private DiaryItemFilter _curFilter;

		/// <summary>
		/// カレンダーウィンドウがメインウィンドウの領域にかけた白く透き通った領域を生成するオブジェクトを表します。
		/// </summary>
		private CalendarMarginExtender _margExtender;

		/// <summary>
		/// 使用中の DiaryStyle オブジェクトを表します。
		/// </summary>
		private DiaryStyle _style;

		/// <summary>
		/// カテゴリ欄の説明を表示するツールチップを表します。
		/// </summary>
		private ToolTip tooltip;

		/// <summary>
		/// ウィンドウ終了時に行う処理のコントローラーを表します。
		/// </summary>
		private MainWindowController _controller;

		/// <summary>
		/// Container for the three context menus created with it, so Dispose releases them along
		/// with the form.
		/// </summary>
		private IContainer components;
		private WebBrowser webBrowser1;
		private MenuStrip menuStrip1;
		private ToolStripMenuItem menuFile;
		private ToolStripMenuItem menuOther;
		private ToolStripMenuItem menuDiary;
		private ToolStripMenuItem menuOpen;
		private ToolStripMenuItem menuNew;
		private ToolStripMenuItem menuExit;
		private ToolStripSeparator toolStripSeparatorFile3;
		private ToolStripMenuItem menuOtherDay;
		private ToolStripMenuItem menuExport;
		private ToolStripMenuItem menuExportAsText;
		private ToolStripMenuItem menuAbout;
		private TextBox textBoxTitle;
		private Label label2;
		private Button buttonCancelEdit;
		private Button buttonDecideEdit;
		private TextBox textBoxContent;
		private Panel panelEdit;
		private TextBox textBoxCtg;
		private Label label3;
		/// <summary>
		/// The first three items are fixed: clear filter, modify filter and a separator.
		/// UpdateDiaryCategoryInfo keeps those three and replaces everything after them with one
		/// item per category.
		/// </summary>
		private ContextMenuStrip contextMenuStripTag;
		private LinkLabel linkLabelAddCtg;
		private ToolStripContainer toolStripContainer1;
		private StatusStrip statusStrip1;
		private ToolStripStatusLabel statusLabel;
		private ToolStripMenuItem menuFind;
		private ToolStripMenuItem menuRename;
		private Label label4;
		/// <summary>
		/// Ends with a separator and the clear-history item. InsertHistoryMenu puts file entries in
		/// front of these two and removes them again from there.
		/// </summary>
		private ToolStripMenuItem menuHistory;
		private ToolStripSeparator toolStripSeparatorDiary3;
		private ToolStripMenuItem menuClearHistory;
		/// <summary>
		/// Its selection, visible month and bolded days drive most of the navigation. Its
		/// PreviewKeyDown is wired to the same handler as the browser's.
		/// </summary>
		private HtmlCalendar htmlCalendar1;
		private ToolStripMenuItem menuTool;
		private ToolStripMenuItem menuRepair;
		private ToolStripMenuItem menuClean;
		private ContextMenuStrip contextMenuStripBrowser;
		private ToolStripMenuItem menuCopyBrowserText;
		private ToolStripMenuItem menuCopyBrowserImage;
		private ToolStripMenuItem menuOpenBrowserImage;
		private ToolStripSeparator toolStripSeparatorFile5;
		private ToolStripMenuItem menuPassword;
		private ToolStripSeparator toolStripSeparatorFile1;
		private ToolStripSeparator toolStripSeparatorFile4;
		private ToolStripSeparator toolStripSeparatorDiary1;
		private ToolStripSeparator toolStripSeparatorDiary2;
		/// <summary>
		/// Its four children hold a point size in Tag, which MainWindow_Load replaces with values
		/// from the controller's config.
		/// </summary>
		private ToolStripMenuItem menuSelectFontSize;
		private ToolStripMenuItem menuFontSizeLarge;
		private ToolStripMenuItem menuFontSizeMedium;
		private ToolStripMenuItem menuFontSizeSmall;
		private ToolStripMenuItem menuFontSizeXLarge;
		/// <summary>
		/// Four fixed items (date label, separator, new article, separator) are followed by one
		/// item per article of the day. Its Tag holds the DateTime that the menu acts on.
		/// </summary>
		private ContextMenuStrip contextMenuStripSelectItem;
		private ToolStripMenuItem menuNewDiary;
		private ToolStripSeparator toolStripSeparator10;
		private ToolStripMenuItem menuDiaryDayView;
		private ToolStripSeparator toolStripSeparatorOther1;
		/// <summary>
		/// Exactly one of toolStripView and toolStripEdit is visible at a time; BeginEdit and
		/// DecideEdit swap them.
		/// </summary>
		private ToolStrip toolStripView;
		private ToolStripButton toolStripButtonShowOldest;
		private ToolStripButton toolStripButtonShowPrevYear;
		private ToolStripButton toolStripButtonShowToday;
		private ToolStripButton toolStripButtonShowNextYear;
		private ToolStripButton toolStripButtonShowNewest;
		private ToolStripSeparator toolStripSeparator11;
		private ToolStripButton toolStripButtonOtherDay;
		private ToolStripButton toolStripButtonOpen;
		private ToolStripSeparator toolStripSeparatorToolView2;
		private ToolStrip toolStripEdit;
		private ToolStripButton toolStripButtonLink;
		private ToolStripDropDownButton menuInsertImage;
		private ToolStripMenuItem menuImageFromFile;
		private ToolStripMenuItem menuImageFromClipBoard;
		private ToolStripSeparator toolStripSeparator12;
		private ToolStripMenuItem menuAdvancedSetting;
		private ToolStripSeparator toolStripSeparatorToolView1;
		private ToolStripMenuItem menuReportBug;
		private ToolStripMenuItem menuModifyFilter;
		private ToolStripMenuItem menuClearCategory;
		private ToolStripSeparator toolStripSeparatorCategory;
		private Button buttonSelectFilter;
		private SplitContainer splitContainerBrowser;
		private ToolStripSeparator toolStripSeparatorToolEdit1;
		private ToolStripMenuItem menuPrint;
		private ToolStripMenuItem menuSetting;
		private ToolStripMenuItem menuChangeDiaryStyle;
		private ToolStripMenuItem menuCategory;
		private ToolStripMenuItem menuToday;
		private ToolStripMenuItem menuEditCategory;
		private ToolStripSeparator toolStripSeparatorToolView3;
		private ToolStripButton toolStripButtonHideArticle;
		private ToolStripMenuItem menuRemoveUnusedCategory;
		private ToolStripSeparator toolStripSeparatorDiary4;
		private ToolStripSeparator toolStripSeparatorSetting1;
		private ToolStripMenuItem menuHelp;
		private ToolStripSeparator toolStripSeparatorHistory1;
		private ToolStripSeparator toolStripSeparatorFile2;
		private ToolStripMenuItem menuBackup;
		private ToolStripDropDownButton menuInsertDateTime;
		private ToolStripDropDownButton menuInsertFixedPhrase;
		private ToolStripButton menuInsertQuote;
		private ToolStripMenuItem menuCheckForUpdate;
		private ToolStripSeparator toolStripSeparatorOther2;
		private ToolStripSeparator toolStripSeparatorTool1;
		private ToolStripMenuItem menuOpenDiaryDir;
		private ToolStripMenuItem menuI18n;

		/// <summary>
		/// プログラムを初期化します。
		/// </summary>
		public MainWindow()
		{
			// Only builds the controls. Controller has to be assigned and Initialize called before
			// the form's Load event.
			InitializeComponent();
		}

		/// <summary>
		/// ウィンドウ終了時に行う処理のコントローラーを取得または設定します。
		/// </summary>
		public MainWindowController Controller
		{
			get { return _controller; }
			set { _controller = value; }
		}

		/// <summary>
		/// ダイアログを表示します。
		/// </summary>
		/// <param name="str">内容</param>
		private void ShowMsgBox(string str)
		{
			// Every warning in the window goes through here, with AppTitle as the caption and the
			// form as owner.
			MessageBox.Show(this, str, MainWindow.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		/// <summary>
		/// Osciroi の起動時に必要な初期化を行います。
		/// </summary>
		public void Initialize()
		{
			//  HTML 文字列を出力するオブジェクトの初期化
			///////////////////////////////////////////////////////
			this._htmlBuilder = new DiaryHtmlBuilder();
			// Reads from the controller, so Controller must be set before Initialize runs.
			this._htmlBuilder.CurrentItem = this._controller.GetEmptyPageData();

			//  HTML と css の初期化
			//////////////////////////////////////////////////
			// スタイルフォルダパスの初期化
			// 矛盾が生じないように、必ずスタイルの初期化処理より前にパス設定の処理を行う
			DiaryStyle.CurrentDirectory = this._controller.GetPath("style");

			// A fresh DiaryStyle is applied at once; if it yields no template, ApplyDiaryStyle
			// falls back to the default style or ends the process.
			this._style = new DiaryStyle();
			this.ApplyDiaryStyle();

			// ヘルプフォルダパスの初期化
			// 矛盾が生じないように、必ずヘルプを開く処理よりも前にパス設定の処理を行う
			HelpFileLocator.HomeDir = this._controller.GetPath("help");

			//  ショートカット対応状況リストを初期化
			////////////////////////////////////////////////////
			this._msl = new MenuShortcutList();
			// Keys pressed while the browser has focus are looked up against this menu strip in
			// webBrowser1_PreviewKeyDown.
			this._msl.BaseMenu = this.MainMenuStrip;

			// 祝日一覧
			///////////////////////////////////////////////////////
			this.htmlCalendar1.Holidays = this._controller.GetHolidays();

			// ツールチップ
			/////////////////////////////////////////////////////
			this.tooltip = new ToolTip();
			this.tooltip.ShowAlways = false; // false : フォーカスのない状態では表示しない
		}

		/// <summary>
		/// maniMenuStrip 内の項目を有効または無効にします。
		/// </summary>
		/// <param name="mnuitem">親項目</param>
		/// <param name="val">ある項目を有効または無効にするか</param>
		private void SetMenuItemsState(ToolStripMenuItem mnuitem, bool val)
		{
			// Recurses only into ToolStripMenuItem children; separators and other item types keep
			// their state.
			mnuitem.Enabled = val;

			foreach (ToolStripItem item in mnuitem.DropDownItems)
			{
				if (item is ToolStripMenuItem)
				{
					this.SetMenuItemsState((ToolStripMenuItem)item, val);
				}
			}
		}

		/// <summary>
		/// ウィンドウのタイトルバーに表示されるウィンドウ名を設定します。
		/// </summary>
		private void UpdateTitleBar()
		{
			// An empty FilePath marks a diary that has never been saved. A diary at diary.osc
			// shows "diary.osc - Osciroi 0.463".
			if (this._diary.FilePath == "")
			{
				// The format string has no placeholders, so the text is used exactly as written.
				this.Text = string.Format("新規 - Osciroi 0.463", new object[] { });
			}
			else
			{
				this.Text = this._diary.FilePath + " - Osciroi 0.463";
			}
		}

		/// <summary>
		/// 指定された MenuStrip 内の項目を有効または無効にします。
		/// </summary>
		/// <param name="menuStrip">MenuStrip コントロール</param>
		/// <param name="val">ある項目を有効または無効にするか</param>
		private void SetMenuItemsState(MenuStrip menuStrip, bool val)
		{
			// Each top-level item is cast to ToolStripMenuItem; InitializeComponent adds only such
			// items (file, diary, settings, other) to menuStrip1.
			foreach (ToolStripMenuItem mnu in menuStrip.Items)
			{
				SetMenuItemsState(mnu, val);
			}
		}

		/// <summary>
		/// 指定した日の記事の編集を開始します。
		/// </summary>
		/// <param name="date">編集する日</param>
		/// <param name="itemListIndex">編集する記事の DiaryDay.ItemList 内のインデックス。新規投稿では -1。</param>
		private void BeginEdit(DateTime date, int itemListIndex)
		{
			// Editing needs a file path, so a never-saved diary is saved first. A false result
			// (cancel or failure) returns before anything switches to edit mode.
			if (this._diary.FilePath == "")
			{
				if (this.DoSaveDiary() == false)
				{
					return;
				}
				else
				{
					this.UpdateTitleBar();
				}
			}

			// DecideEdit and both image-insert handlers read these two fields later. The date also
			// names inserted image files.
			this._editBelongingDate = date;
			this._editListIndex = itemListIndex;

			// Switches to edit mode: the edit toolbar replaces the view toolbar and the whole main
			// menu is disabled. The filter entries of contextMenuStripTag are hidden because in
			// edit mode that menu only adds categories to the field.
			this.toolStripView.Visible = false;
			this.toolStripEdit.Visible = true;
			this.SetMenuItemsState(MainMenuStrip, false);
			this.menuModifyFilter.Visible = false;
			this.menuClearCategory.Visible = false;
			this.toolStripSeparatorCategory.Visible = false;

			// A null result takes the new-article branch. This covers index -1 and also index 0 on
			// a day with no articles, which menuToday_Click passes.
			if (this._diary.GetDiaryItem(date, itemListIndex) != null)
			{
				DiaryItem item = this._diary.GetDiaryItem(date, itemListIndex);

				this.textBoxTitle.Text = item.Title;
				this.textBoxCtg.Text = item.Category;
				this.textBoxContent.Text = item.Content;

				//最後にキャレットを移動させる
				this.textBoxContent.Select(this.textBoxContent.Text.Length, 0);
			}
			else
			{
				// 新規
				this.textBoxTitle.Text = "";
				this.textBoxCtg.Text = "";
				this.textBoxContent.Text = "";

				// A non-empty FixedPhrase setting names a template under template/article. Its
				// text is inserted into the content box, which has just been cleared.
				if (this.Controller.Setting.FixedPhrase != "")
				{
					this.LoadTemplateTextIntoEdit(this.Controller.Setting.FixedPhrase);
				}
			}

			// The edit panel takes the place of the calendar and browser split container;
			// DecideEdit reverses this.
			this.panelEdit.Visible = true;
			this.splitContainerBrowser.Visible = false;
			this.textBoxTitle.Focus();

			// The date is written with DateFormat in the invariant culture, and SetStatusText
			// appends a timestamp.
			this.SetStatusText(date.ToString(MainWindow.DateFormat, DateTimeFormatInfo.InvariantInfo) + "の日記を編集しています...");
		}

		/// <summary>
		/// 日記の記事に行った編集を、日記に反映します。
		/// </summary>
		private void DecideEdit(bool ok)
		{
			// ok=true commits the text boxes to the diary. ok=false discards them, asking first
			// only when they differ from what BeginEdit loaded.
			if (ok)
			{
				DiaryItem newitem = new DiaryItem(_editBelongingDate, this.textBoxTitle.Text, this.textBoxCtg.Text, this.textBoxContent.Text);

				// CreateDate is set only when no article exists at the edited index, so a modified
				// article is not given this value here.
				if (this._diary.GetDiaryItem(_editBelongingDate, _editListIndex) == null)
				{
					newitem.CreateDate = DateTime.Now;
				}

				try
				{
					// The sign of _editListIndex alone chooses the path: -1 adds the article, and
					// any index from 0 up goes to ModifyDiaryItem.
					if (this._editListIndex < 0)
					{
						this._diary.AddDiaryItem(newitem, true, true);
					}
					else
					{
						this._diary.ModifyDiaryItem(newitem, this._editListIndex, true, true);
					}
				}
				catch (UnauthorizedAccessException)
				{
					// Both failure paths return while still in edit mode, so the typed text stays
					// in the boxes for another try.
					this.ShowMsgBox(MultiLiner.Join(new string[] { "記事の追加に失敗しました。", "", "詳細:", "ファイルが「読み取り専用」です。属性を解除してください。" }));
					return;
				}
				catch (Exception ex)
				{
					this.ShowMsgBox(MultiLiner.Join(new string[] { "記事の追加に失敗しました。", "", "詳細:", ex.Message }));
					return;
				}

				this.SetStatusText("日記を保存しました。");

				// Categories may have changed, so the category menu is rebuilt and the filter is
				// reset to none before the page is redrawn.
				this.UpdateDiaryCategoryInfo();
				this.SetUpCategoryFilter("");

				// A non-null Pattern means search highlighting is on. ViewDiaries clears it and
				// also moves the calendar to the date's month, while the else branch only
				// refreshes the marks and the page.
				if (this._htmlBuilder.Pattern != null)
				{
					this.ViewDiaries(this._editBelongingDate);
				}
				else
				{
					this.UpdateCalendarMark();
					this.DisplayDiaryInBrowser(this._editBelongingDate);
				}
			}
			else
			{
				DiaryItem item = this._diary.GetDiaryItem(_editBelongingDate, _editListIndex);
				// b becomes true when the boxes hold something worth confirming before it is
				// thrown away.
				bool b = false;

				if (item == null)
				{
					//新規作成の場合
					b = textBoxTitle.Text.Length > 0 || textBoxContent.Text.Length > 0 || textBoxCtg.Text.Length > 0;
				}
				else
				{
					//編集の場合
					b = textBoxTitle.Text != item.Title || textBoxContent.Text != item.Content || textBoxCtg.Text != item.Category;
				}

				// With nothing changed, no dialog appears. The default button is Cancel, and only
				// Cancel keeps edit mode (the return below); OK discards the text.
				if (b == false || MessageBox.Show(this, "変更を取り消しますか?", MainWindow.AppTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Cancel)
				{
					this.SetStatusText("記事の編集を取り消しました。");
				}
				else
				{
					return;
				}
			}

			// Back to view mode: browser area, view toolbar and menu are restored in the reverse
			// of BeginEdit's order.
			this.splitContainerBrowser.Visible = true;
			this.panelEdit.Visible = false;
			this.toolStripEdit.Visible = false;
			this.toolStripView.Visible = true;

			this.SetMenuItemsState(MainMenuStrip, true);
			this.menuClearCategory.Visible = true;

			// The modify-filter item comes back only while a search (CompositeFilter) is the
			// active filter. After a commit, SetUpCategoryFilter has already cleared the filter.
			if (this._curFilter is CompositeFilter)
			{
				this.menuModifyFilter.Visible = true;
			}
			this.toolStripSeparatorCategory.Visible = true;
		}

		/// <summary>
		/// ブラウザー内の表示を更新します。
		/// </summary>
		/// <param name="days">表示する日の一覧</param>
		private void DisplayDiaryInBrowser(DiaryDay[] days)
		{
			// BasePath is the diary's data directory, the same folder the image-insert handlers
			// copy pictures into.
			this._htmlBuilder.BasePath = Diary.GetDataDirectory(this._diary.FilePath);
			// With Days = 7 the links read "次の7日を表示" and "前の7日を表示".
			this._htmlBuilder.NextTxt = "次の" + this._controller.Setting.Days + "日を表示";
			this._htmlBuilder.PrevTxt = "前の" + this._controller.Setting.Days + "日を表示";

			try
			{
				// Once a document exists, the page is rewritten in place with OpenNew and Write,
				// and the context-menu handler is attached after each write. On the first render
				// DocumentText is assigned instead and no handler is attached on that pass.
				if (this.webBrowser1.Document != null)
				{
					this.webBrowser1.Document.OpenNew(true);
					this.webBrowser1.Document.Write(this._htmlBuilder.GenerateContents(days, this._diary.Title, this.Controller.Setting));
					this.webBrowser1.Document.ContextMenuShowing += new HtmlElementEventHandler(doc_ContextMenuShowing);
				}
				else
				{
					this.webBrowser1.DocumentText = this._htmlBuilder.GenerateContents(days, this._diary.Title, this.Controller.Setting);
				}

				if (this.webBrowser1.Document != null)
				{
					// The page's script functions oscInit and oscInit2 run after the HTML is
					// written; they come from the style template.
					this.webBrowser1.Document.InvokeScript("oscInit");
					this.webBrowser1.Document.InvokeScript("oscInit2");
				}

				// Pushes the stored size into the new page. This also writes the setting back and
				// resizes the edit box font.
				this.SetFontSizeOfBrowser(this._controller.Setting.FontSize);

				// The calendar selection follows the date the selector settled on.
				this.htmlCalendar1.Selection = this._controller.Selector.CurrentDate;
			}
			catch (Exception ex)
			{
				// Any failure while building or writing the page is shown as a warning and not
				// passed on to the caller.
				this.ShowMsgBox(MultiLiner.Join(new string[] { "日記の表示に失敗しました。", "", "詳細:", ex.Message }));
			}
		}

		/// <summary>
		/// 指定した日付を基準に、ブラウザー内の表示を更新します。
		/// </summary>
		/// <param name="date">基準となる日付</param>
		private void DisplayDiaryInBrowser(DateTime date)
		{
			// Month data is loaded only when the date's year or month differs from the one the
			// diary currently holds.
			if (this._diary.DisplayedYear != date.Year || this._diary.DisplayedMonth != date.Month)
			{
				this._diary.OpenMonthData(date.Year, date.Month, false);
			}

			// date.Date drops the time of day, so callers passing DateTime.Now get the same days
			// as with DateTime.Today.
			DiaryDay[] days = this._controller.Selector.GetTargetDays(this._diary, this._curFilter, date.Date);

			this.DisplayDiaryInBrowser(days);
		}

		/// <summary>
		/// 次のページを表示します。
		/// </summary>
		private void ShowNextPage()
		{
			// The next page starts the day after the current EndDate, and IsForward makes the
			// selector collect days forward from there. The view then scrolls to the first article
			// of the new StartDate.
			DateTime date = this._controller.Selector.EndDate.AddDays(1);
			this._controller.Selector.IsForward = true;
			this.DisplayDiaryInBrowser(date);
			this.UpdateCalendarMark();
			this.ScrollToDiaryItem(this._controller.Selector.StartDate, 0);
		}

		/// <summary>
		/// 前のページを表示します。
		/// </summary>
		private void ShowPreviousPage()
		{
			// Collects backward from the day before StartDate; unlike ShowNextPage, it does not
			// scroll.
			this._controller.Selector.IsForward = false;
			this.DisplayDiaryInBrowser(this._controller.Selector.StartDate.AddDays(-1));
			this.UpdateCalendarMark();
		}

		/// <summary>
		/// この日付を含む週を表示します。
		/// </summary>
		/// <param name="date">表示する日付</param>
		public void ViewDiaries(DateTime date)
		{
			// Clearing Pattern ends search highlighting. The calendar is moved to the date's month
			// first because UpdateCalendarMark reads the calendar's visible year and month.
			this._htmlBuilder.Pattern = null;
			this.htmlCalendar1.showMonth(date.Year, date.Month);
			this.UpdateCalendarMark();
			this.DisplayDiaryInBrowser(date);
		}

		/// <summary>
		/// 強調する語句を指定して、日記を表示します。
		/// </summary>
		/// <param name="date">表示する日付</param>
		/// <param name="title">強調する語句</param>
		/// <param name="regex">正規表現を使うかどうか</param>
		/// <param name="caseSensitive">大文字と小文字を区別するかどうか</param>
		private void ViewDiaries(DateTime date, string title, bool regex, bool caseSensitive)
		{
			// Unlike the other overload, this leaves the calendar on its current month and turns
			// highlighting on with the given options.
			this._htmlBuilder.Pattern = title;
			this._htmlBuilder.IgnoreCase = !caseSensitive;
			this._htmlBuilder.UseRegex = regex;
			this.UpdateCalendarMark();
			this.DisplayDiaryInBrowser(date);
		}

		/// <summary>
		/// 抽出カテゴリを設定します。空文字列の場合は抽出を解除します。
		/// </summary>
		/// <param name="ctgname">カテゴリ名</param>
		private void SetUpCategoryFilter(string ctgname)
		{
			// Any search-modify entry is hidden because a category filter, or none, replaces the
			// search. A null _curFilter means no filtering.
			this.menuModifyFilter.Visible = false;

			if (ctgname == "")
			{
				this.buttonSelectFilter.Text = "(なし)";
				this._curFilter = null;
				return;
			}

			this.buttonSelectFilter.Text = ctgname;
			this._curFilter = new CategoryFilter(ctgname);
		}

		/// <summary>
		/// カレンダーで記事のある日を太字にします。
		/// </summary>
		private void UpdateCalendarMark()
		{
			// Loads the calendar's visible month into the diary, which changes the diary's
			// displayed month, then bolds each day GetVisibleDiaries returns under the current
			// filter.
			List<DateTime> list = new List<DateTime>();
			this._diary.OpenMonthData(this.htmlCalendar1.VisibleYear, this.htmlCalendar1.VisibleMonth, false);
			foreach (DiaryDay d in this._diary.GetVisibleDiaries(this._curFilter))
			{
				list.Add(d.Date);
			}

			this.htmlCalendar1.BoldedDates = list.ToArray();
		}

		/// <summary>
		/// 設定ファイルの情報を更新します。
		/// </summary>
		private void WriteSettingFile()
		{
			try
			{
				// Settings and history are serialized separately and merged into one INI file,
				// saved in the system's default ANSI encoding.
				Ini ini1 = this._controller.Setting.ToIni();
				Ini ini2 = this._controller.History.ToIni();
				Ini merged = Ini.Merge(ini1, ini2);
				merged.Save(this._controller.GetPath("osciroi.ini"), Encoding.Default);
			}
			catch (UnauthorizedAccessException)
			{
				// A read-only settings file gets a specific hint; any other error shows the full
				// exception text.
				ShowMsgBox(MultiLiner.Join(new string[] { "設定の保存に失敗しました。", "", "詳細:", "設定ファイル(osciroi.ini)が「読み取り専用」です。属性を解除してください。" }));
			}
			catch (Exception ex)
			{
				ShowMsgBox(MultiLiner.Join(new string[] { "設定の保存に失敗しました。", "", "詳細:", ex.ToString() }));
			}
		}

		/// <summary>
		/// 履歴メニューの項目をクリックしたときに、その日記を開きます。
		/// </summary>
		private void menuHistoryItem_Click(Object sender, EventArgs e)
		{
			// Tag holds the entry's position from InsertHistoryMenu, which is used to look the
			// path up again.
			OpenHistoryFile(this._controller.History.GetHistoryPath((int)((ToolStripMenuItem)sender).Tag, true));
		}

		/// <summary>
		/// FileMenu の FilePathItem に履歴メニューを追加します。
		/// </summary>
		public void InsertHistoryMenu()
		{
			//  以前追加した履歴分を FilePathItem から全対解除
			////////////////////////////////////////////////////////////////
			int i = this.menuHistory.DropDownItems.Count - 3;

			// Count - 3 is the index of the last file entry, because the menu always ends with the
			// separator and the clear item. With 5 items (3 files and 2 fixed), i starts at 2 and
			// removes indexes 2, 1, 0. Working from the end backward means removals never shift
			// the items still to be removed.
			for (; i >= 0; i--)
			{
				this.menuHistory.DropDownItems.RemoveAt(i);
			}

			//  新に履歴分を整備
			////////////////////////////////////////////////////////////////
			i = 0;

			// Entries are inserted from index 0 upward, so they stay ahead of the fixed pair in
			// the order GetHistories returns them. Each Tag records that position.
			foreach (string previous_file in this._controller.History.GetHistories(false))
			{
				this.menuHistory.DropDownItems.Insert(i, new ToolStripMenuItem(previous_file));
				this.menuHistory.DropDownItems[i].Tag = i;
				this.menuHistory.DropDownItems[i].Click += new EventHandler(menuHistoryItem_Click);
				++i;
			}
		}

		/// <summary>
		/// 指定した日記に関係するファイルの一覧を表示し、選択したファイルを削除します。
		/// </summary>
		/// <param name="srcpath">日記のパス</param>
		private bool DeleteSelectedFiles(string srcpath)
		{
			// Lists the files CollectDiaryFiles reports for the path and deletes those the user
			// checks. The result is false only when the dialog is cancelled, and true otherwise,
			// including when there is nothing to list.
			string[] overflows = Diary.CollectDiaryFiles(srcpath);

			if (overflows.Length != 0)
			{
				int num_d = 0;
				SelectItemDialog dia = new SelectItemDialog();
				dia.SetItems(overflows, true);
				dia.Text = "削除を推奨するファイルが " + overflows.Length + " 個見つかりました";
				dia.Comment = "削除するファイルを選択 :";

				if (dia.ShowDialog() != DialogResult.OK)
				{
					return false;
				}

				int now = 0;

				// dia.Checked is walked in step with overflows, so position now in the check list
				// is the same position in the file array.
				foreach (bool b in dia.Checked)
				{
					if (b)
					{
						File.Delete(overflows[now]);
						++num_d;
					}

					++now;
				}

				// num_d counts the deletions, which decides which of the two notices appears.
				if (num_d == 0)
				{
					MessageBox.Show("削除するファイルはありませんでした。", MainWindow.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
				else
				{
					MessageBox.Show("選択したファイルを削除しました。", MainWindow.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
			}

			return true;
		}

		//まだ一度も保存されていない日記を保存する
		//戻り値が false の場合は、「キャンセル」を押されたか、保存に失敗したことを意味する
		private bool DoSaveDiary()
		{
			try
			{
				//保存しようとするドキュメントはまだ一度も保存されていないファイル名を持っている
				SaveDiaryDialog dia = new SaveDiaryDialog();
				// The dialog starts from the controller's current path.
				dia.OsciroiDirectory = this._controller.CurrentPath;

				if (dia.ShowDialog() == DialogResult.OK)
				{
					// After OK, the dialog's state decides the action. DoOpenError opens the
					// chosen file as an existing diary; DoClose gives the in-memory diary that
					// path, then initializes and saves it. Any other state does neither, but the
					// path is still added to history below.
					switch (dia.CurrentState)
					{
						case SaveDiaryDialogState.DoOpenError:
							OpenHistoryFile(dia.SelectedDiaryFile);
							break;

						case SaveDiaryDialogState.DoClose:
							this._diary.SetFilePath(dia.SelectedDiaryFile);
							this._diary.Initialize();
							this._diary.Save();
							break;
					}
				}
				else
				{
					// "キャンセル"を押された場合
					this.SetStatusText("保存は取り消されました。");
					return false;
				}

				// The chosen path is recorded and the history menu is rebuilt from it.
				this._controller.History.AddHistoryList(dia.SelectedDiaryFile);

				this.InsertHistoryMenu();
			}
			catch (Exception ex)
			{
				// Any exception from the dialog, opening or saving ends here and yields false, so
				// BeginEdit does not start editing.
				ShowMsgBox(MultiLiner.Join(new string[] { "日記の保存に失敗しました。", "", "詳細:", ex.Message }));

				return false;
			}

			return true;
		}

		/// <summary>
		/// 日記記事のカテゴリをもとに、表示用か抽出用のカテゴリリストを更新します。
		/// </summary>
		public void UpdateDiaryCategoryInfo()
		{
			// The cached list is what SelectFilter_Click's menu items are built from.
			this._categoryList = this._diary.GetCategoryList();
			int i, size;

			size = this.contextMenuStripTag.Items.Count;
			// RemoveAt(3) runs size - 3 times, each time taking whatever now sits at index 3. With
			// 8 items, i goes from 3 to 7, giving five removals and leaving the three fixed items.
			for (i = 3; i < size; ++i)
			{
				this.contextMenuStripTag.Items.RemoveAt(3);
			}

			foreach (string ctg in this._categoryList)
			{
				ToolStripMenuItem mnu = new ToolStripMenuItem(ctg);
				// Every category item uses SelectFilter_Click, which either filters the view or
				// fills the category field, depending on the mode.
				mnu.Click += new EventHandler(this.SelectFilter_Click);
				this.contextMenuStripTag.Items.Add(mnu);
			}
		}

		/// <summary>
		/// 抽出カテゴリおよび抽出条件を選択するメニューをクリックします。
		/// </summary>
		private void SelectFilter_Click(object sender, EventArgs e)
		{
			// The item text is the category name; the same menu serves as filter chooser in view
			// mode and as category picker in edit mode.
			string ctgname = ((ToolStripMenuItem)sender).Text;

			if (this.panelEdit.Visible) // 記事編集中。この場合は、カテゴリ欄への追加
			{
				// Appends to the semicolon-separated field. Empty becomes "x"; "a;" becomes
				// "a;x;"; "a" becomes "a;x;".
				if (this.textBoxCtg.Text.Length == 0)
				{
					this.textBoxCtg.Text = ctgname;
				}
				else if (this.textBoxCtg.Text.Substring(this.textBoxCtg.Text.Length - 1) == ";")
				{
					this.textBoxCtg.Text += ctgname + ";";
				}
				else
				{
					this.textBoxCtg.Text += ";" + ctgname + ";";
				}

				// Moves the caret to the end and gives the box focus, so typing continues after
				// the added name.
				this.textBoxCtg.Select(this.textBoxCtg.Text.Length, 0);
				this.textBoxCtg.Focus();
			}
			else
			{
				// In view mode the clicked name becomes the filter and the view jumps to the
				// diary's last date.
				this.SetUpCategoryFilter(ctgname);
				this.ViewDiaries(this._diary.LastDate);
			}
		}

		/// <summary>
		/// 指定されたファイルを OSC ファイルとして開きます。
		/// </summary>
		/// <param name="path"></param>
		public void OpenHistoryFile(string path)
		{
			try
			{
				try
				{
					// The first attempt uses an empty password; InvalidPasswordException means the
					// diary is protected.
					this._diary.Open(path, "");
				}
				catch (InvalidPasswordException)
				{
					InputDialog dia = new InputDialog("パスワードの確認", "この日記を閲覧・編集するにはパスワードが必要です", "");
					dia.PasswordChar = '*';

					// The prompt repeats until a password opens the diary (break) or the user
					// cancels. Each entry is hashed with MD5 over the default encoding before it
					// is passed to Open.
					while (dia.ShowDialog() == DialogResult.OK)
					{
						try
						{
							this._diary.Open(path, MD5Generator.GenerateMD5(dia.ValueString, Encoding.Default));
							break;
						}
						catch (InvalidPasswordException)
						{
							dia.ValueLabel = "正しいパスワードを入力してください";
							dia.ValueString = "";
						}
					}

					// DialogResult is still OK only after the successful break. A cancel resets to
					// an empty diary through cleanUp and returns, skipping the rest.
					if (dia.DialogResult != DialogResult.OK)
					{
						this.cleanUp();
						return;
					}
				}

				// The internationalize command is offered only for diaries not yet stored as
				// UTF-8.
				this.menuI18n.Visible = (this._diary.Encoding != Encoding.UTF8);

				try
				{
					// A style that fails to load is ignored. ApplyDiaryStyle then uses whatever
					// _style holds, or the default template if that yields none.
					this._style.Load(Path.Combine(DiaryStyle.CurrentDirectory, this._diary.Style), OsciroiInfo.ENC);
				}
				catch (Exception) { }

				this.ApplyDiaryStyle();
				this.UpdateTitleBar();
				this.UpdatePasswordMenu();
				this.SetStatusText("日記を読み込みました。");
				this.UpdateDiaryCategoryInfo();
				// A new by-month extender is built for each opened diary. The calendar's Extending
				// and Navigating handlers read it.
				this._margExtender = new ByMonthExtender();
				this._margExtender.Initialize(this._diary, this._controller.Setting);
				this.Controller.History.AddHistoryList(path);
				this.InsertHistoryMenu();
			}
			catch (DirectoryNotFoundException)
			{
				// DirectoryNotFoundException and FileNotFoundException derive from IOException, so
				// they have to be caught before it; the reverse order would not build.
				ShowMsgBox(MultiLiner.Join(new string[] { "日記の読み込みに失敗しました。", "", "詳細:", "\"" + path + "\"", "フォルダが見つかりません。" }));
			}
			catch (FileNotFoundException)
			{
				ShowMsgBox(MultiLiner.Join(new string[] { "日記の読み込みに失敗しました。", "", "詳細:", "\"" + path + "\"", "ファイルが見つかりません。" }));
			}
			catch (IOException)
			{
				ShowMsgBox(MultiLiner.Join(new string[] { "日記の読み込みに失敗しました。", "", "詳細:", "\"" + path + "\"", "ファイルが置かれているドライブ \"" + Path.GetPathRoot(path) + "\" が正しく動作しているか確認してください。" }));
			}
			catch (UnauthorizedAccessException)
			{
				ShowMsgBox(MultiLiner.Join(new string[] { "日記の読み込みに失敗しました。", "", "詳細:", "\"" + path + "\"", "ファイルの「読み取り専用」を解除してください。" }));
			}
			catch (DiaryException ex)
			{
				ShowMsgBox(ex.ToString());
			}

			// Reached after success and after each caught failure, so the view is always rebuilt
			// around today.
			this.ViewDiaries(DateTime.Now);
			this.htmlCalendar1.Selection = DateTime.Now;
		}

		/// <summary>
		/// 日記を初期化します。
		/// </summary>
		private void cleanUp()
		{
			// Resets the diary in memory and refreshes every view that depends on it: page,
			// password menu, title and category menu.
			this._diary.CleanUp();
			this.ViewDiaries(DateTime.Now);
			this.UpdatePasswordMenu();
			this.UpdateTitleBar();
			this.UpdateDiaryCategoryInfo();
		}

		/// <summary>
		/// 指定した日記に含まれる指定した DiaryDay にある指定した DiaryItem を表示します。
		/// </summary>
		/// <param name="belongday"></param>
		/// <param name="listid"></param>
		/// <returns></returns>
		private bool ScrollToDiaryItem(DateTime belongday, int listid)
		{
			int top = 0;

			try
			{
				// Article anchors have ids of the form yyyyMMdd_index, for example yyyyMMdd_0 for
				// a day's first article. A missing element gives null, and the
				// NullReferenceException becomes false.
				top = this.webBrowser1.Document.GetElementById(belongday.ToString("yyyyMMdd", DateTimeFormatInfo.InvariantInfo) + "_" + listid).OffsetRectangle.Top;
				this.webBrowser1.Document.Window.ScrollTo(0, top);
			}
			catch (NullReferenceException)
			{
				// htmlCalendar1_DateChanged uses false to decide that the page must be rebuilt
				// before scrolling.
				return false;
			}

			return true;
		}

		/// <summary>
		/// 現在の簡易パスワードの保護設定の有無に応じて、メニューの表示文字列を変更します。
		/// </summary>
		private void UpdatePasswordMenu()
		{
			// A null or empty Password counts as unprotected, so the menu offers to set one.
			if (String.IsNullOrEmpty(this._diary.Password))
			{
				this.menuPassword.Text = "簡易パスワードを設定(&L)...";
			}
			else
			{
				this.menuPassword.Text = "簡易パスワードを解除(&L)";
			}
		}

		/// <summary>
		/// StatusBarpanelText に Text を設定します。
		/// </summary>
		/// <param name="text"></param>
		public void SetStatusText(string text)
		{
			// Empty text clears the label. Otherwise " - " and the current time in invariant
			// yyyy/MM/dd HH:mm:ss are appended.
			if (text == "")
			{
				this.statusLabel.Text = "";
			}
			else
			{
				this.statusLabel.Text = text + " - " +
					DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss",
					DateTimeFormatInfo.InvariantInfo);
			}
		}

		/// <summary>
		/// Webブラウザと編集画面の文字サイズを変更します。
		/// </summary>
		/// <param name="size"></param>
		private void SetFontSizeOfBrowser(int size)
		{
			// The size is passed as the only argument to the page script, stored in settings, and
			// used minus 2 points for the edit box. A size of 12 gives the content box a 10-point
			// font.
			object[] argv = { size };
			if (this.webBrowser1.Document != null)
			{
				this.webBrowser1.Document.InvokeScript("oscChangeFontSize", argv);
			}
			this._controller.Setting.FontSize = size;
			this.textBoxContent.Font = new Font(this.textBoxContent.Font.FontFamily, size - 2);
		}

		/// <summary>
		/// 現在の文字サイズと最も近い大きさの FontSizeItem を選択します。
		/// </summary>
		public void SelectNearestFontSizeItem()
		{
			// Finds the Tag size with the smallest absolute difference from the setting; strict >
			// keeps the first item on ties. With setting 14 and tags 20, 16, 12, 10 the
			// differences are 6, 2, 2, 4, so 16, listed before 12, wins.
			int mn = Int32.MaxValue, num;
			ToolStripMenuItem mni = null;

			foreach (ToolStripMenuItem item in this.menuSelectFontSize.DropDownItems)
			{
				num = (int)(item.Tag);

				if (mn > Math.Abs(num - this._controller.Setting.FontSize))
				{
					mn = Math.Abs(num - this._controller.Setting.FontSize);
					mni = item;
				}
			}

			if (mni != null)
			{
				// PerformClick goes through menuFontSize_Click, which applies that size, stores it
				// in settings and moves the check mark.
				mni.PerformClick();
			}
		}

		/// <summary>
		/// Tag プロパティを作成要求された日付に変更し、「編集」の追加コントロールを更新します。
		/// </summary>
		/// <param name="requestdate"></param>
		private int SetupTag_contextMenuStripSelectItem(DateTime requestdate)
		{
			int totalitems;
			// Count - 4 is the number of per-article items from the previous call, all placed
			// after the four fixed items. The loop removes them from the end.
			int SelfMenuCount = this.contextMenuStripSelectItem.Items.Count - 4;
			string title;
			ToolStripMenuItem mi;
			DiaryItem[] dis = this._diary.GetDiaryItems(requestdate.Date);

			//初期化
			this.contextMenuStripSelectItem.Tag = requestdate;
			this.menuDiaryDayView.Text = "(" + requestdate.ToString(DateFormat, DateTimeFormatInfo.InvariantInfo) + ")";
			for (totalitems = 0; totalitems < SelfMenuCount; ++totalitems)
			{
				this.contextMenuStripSelectItem.Items.RemoveAt(this.contextMenuStripSelectItem.Items.Count - 1);
			}

			//NullChecking
			if (dis == null)
			{
				// A null list means the day has no data, so only the fixed items remain and 0 is
				// returned.
				return 0;
			}

			//記事ごとの編集メニューの追加
			totalitems = 0;
			foreach (DiaryItem item in dis)
			{
				// Untitled articles show the configured placeholder. Each Tag is the article's
				// position in the day's list, which BeginEdit later gets as the index.
				title = "\"" + (item.Title == "" ? this.Controller.Setting.UntitledString : item.Title) + "\" を編集";
				mi = new ToolStripMenuItem(title);
				mi.Tag = totalitems;
				mi.Click += new EventHandler(menuArticle_Click);
				this.contextMenuStripSelectItem.Items.Add(mi);
				totalitems++;
			}

			// Callers treat 0 as no articles and open the editor directly.
			return totalitems;
		}

		/// <summary>
		/// 記事のテンプレートの名前の一覧を取得します。
		/// </summary>
		private string[] GetTemplateNames()
		{
			List<string> names = new List<string>();

			try
			{
				// Only .txt files in template/article count, and their names drop the extension.
				// The comparison is case-sensitive, so a file ending in .TXT is not listed. Any
				// error returns the names collected so far, possibly none.
				foreach (string file in Directory.GetFiles(this._controller.GetPath("template", "article")))
				{
					if (Path.GetExtension(file) == ".txt")
					{
						names.Add(Path.GetFileNameWithoutExtension(file));
					}
				}
			}
			catch (Exception) { }

			return names.ToArray();
		}

		/// <summary>
		/// 使用中のスタイルを HTML 出力に反映します。失敗した場合は初期スタイルを使います。
		/// </summary>
		private void ApplyDiaryStyle()
		{
			try
			{
				// Fallback chain: the current style, then the default style read with
				// OsciroiInfo.ENC, then a message and Environment.Exit(1).
				this._htmlBuilder.SetBaseTemplate(this._style.GetTemplate());
			}
			catch (Exception)
			{
				try
				{
					this._style = DiaryStyle.GetDefaultStyle(OsciroiInfo.ENC);
					this._htmlBuilder.SetBaseTemplate(this._style.GetTemplate());
				}
				catch (Exception)
				{
					this.ShowMsgBox(MultiLiner.Join(new string[] { "初期スタイルが見つかりません。", "Osciroiを再インストールしてください。" }));
					Environment.Exit(1);
				}
			}
		}

		/// <summary>
		/// 初回起動時のスタートページを表示します。
		/// </summary>
		private void ShowStartPage()
		{
			// Builds a one-day, one-article page for today in memory from data/startpage.txt;
			// nothing is added to _diary. If the file cannot be read, the article shows with the
			// title and content the DiaryItem constructor gave it.
			DiaryItem item = new DiaryItem(DateTime.Now);
			DiaryDay day = new DiaryDay(DateTime.Now);

			try
			{
				using (StreamReader reader = new StreamReader(this._controller.GetPath("data", "startpage.txt"), OsciroiInfo.ENC))
				{
					item.Title = "<ようこそ>";
					item.Content = reader.ReadToEnd();
				}
			}
			catch (Exception) { }

			day.PutDiaryItem(item, true);
			this.DisplayDiaryInBrowser(new DiaryDay[] { day });
		}

		/// <summary>
		/// 設定の内容をアプリケーションに反映します。
		/// </summary>
		public void ApplySetting()
		{
			// Copies the days-per-page count into the selector and the browser path into the help
			// locator; callers re-render afterwards.
			this._controller.Selector.Days = this._controller.Setting.Days;
			HelpFileLocator.Viewer = this._controller.Setting.BrowserPath;
		}

		/// <summary>
		/// 指定した名前のテンプレートを編集画面に挿入します。
		/// </summary>
		/// <param name="name">テンプレートの名前</param>
		private void LoadTemplateTextIntoEdit(string name)
		{
			try
			{
				// Assigning SelectedText replaces the selection or inserts at the caret. Only a
				// missing file is ignored; other errors reach the caller.
				string path = this._controller.GetPath("template", "article", name + ".txt");

				using (StreamReader reader = new StreamReader(path, OsciroiInfo.ENC))
				{
					this.textBoxContent.SelectedText = reader.ReadToEnd();
				}
			}
			catch (FileNotFoundException) { }
		}

		/// <summary>
		/// 画像を表示する記法の文字列を作成します。
		/// </summary>
		/// <param name="fileName">画像のファイル名</param>
		/// <param name="scale">拡大率</param>
		/// <param name="inline">行内に表示するかどうか</param>
		private string CreateImageTag(string fileName, int scale, bool inline)
		{
			string option;

			// Scale 100 adds no option. Otherwise the option is the parser's first link separator
			// followed by scl=. Name a_0.png at scale 50 gives [[img:a_0.png, the separator,
			// scl=50]]; without inline, the tag sits on a line of its own.
			if (scale == 100)
			{
				option = "";
			}
			else
			{
				option = string.Format("{0}scl={1}", DiaryContentParser.link_separator[0], scale);
			}

			if (inline)
			{
				return "[[img:" + fileName + option + "]]";
			}

			return Environment.NewLine + "[[img:" + fileName + option + "]]" + Environment.NewLine;
		}

		/// <summary>
		/// 日記を指定した場所にバックアップします。
		/// </summary>
		/// <returns>バックアップを行った場合は true</returns>
		private bool BackupDiary()
		{
			// Returns true only after a relocation. It returns false for an unsaved diary, a diary
			// with no files, or a cancelled folder dialog.
			if (this._diary.FilePath == "")
			{
				return false;
			}

			if (Diary.CollectDiaryFiles(this._diary.FilePath).Length > 0)
			{
				FolderBrowserDialog dialog = new FolderBrowserDialog();
				dialog.Description = "バックアップ先を選択してください。";

				// The folder dialog reopens until a folder without an existing diary in its osc
				// subfolder is picked, or the user cancels.
				while (dialog.ShowDialog() == DialogResult.OK)
				{
					if (Diary.CollectDiaryFiles(Path.Combine(dialog.SelectedPath, "osc")).Length > 0)
					{
						this.ShowMsgBox("指定された場所には既に日記が存在します。" + Environment.NewLine + "他の場所を指定してください。");
					}
					else
					{
						// Relocate gets the diary file, its folder and the chosen folder.
						DiaryRelocator.Relocate(new string[] { this._diary.FilePath }, Path.GetDirectoryName(this._diary.FilePath), dialog.SelectedPath);
						this.SetStatusText("バックアップが完了しました。");
						return true;
					}
				}

				return false;
			}

			return false;
		}

		/// <summary>
		/// ブラウザー内のリンクをクリックしたときの処理を行います。
		/// </summary>
		private void webBrowser1_Navigating(object sender, WebBrowserNavigatingEventArgs e)
		{
			// Every navigation inside the page is cancelled and treated as a command, and only
			// JavaScript URLs are let through. HRefAnalyzer parses the URL into a type plus the
			// Date, Index, Value and UseBrowser fields the cases read.
			HRefAnalyzer analyzer = new HRefAnalyzer();
			e.Cancel = true;

			try
			{
				switch (analyzer.Analyze(e.Url.ToString()))
				{
					case HRefType.Today:
						// A today link edits today's article at the link's index.
						this.BeginEdit(DateTime.Now, analyzer.Index);
						break;

					case HRefType.Edit:
						this.BeginEdit(analyzer.Date, analyzer.Index);
						break;

					case HRefType.Prev:
						this.ShowPreviousPage();
						break;

					case HRefType.Next:
						this.ShowNextPage();
						break;

					case HRefType.SearchCategory:
						// A category link filters by that name and shows the days around today.
						this.SetUpCategoryFilter(analyzer.Value);
						this.ViewDiaries(DateTime.Now);
						break;

					case HRefType.Delete:
						if (MessageBox.Show(this, "この記事を削除します。本当によろしいですか?", MainWindow.AppTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
						{
							try
							{
								// Only a read-only error is caught here; it leaves the page
								// unchanged. Other errors reach the outer catch.
								this._diary.RemoveDiaryItem(analyzer.Date, analyzer.Index);
							}
							catch (UnauthorizedAccessException)
							{
								this.ShowMsgBox(MultiLiner.Join(new string[] { "記事の削除に失敗しました。", "", "詳細:", "ファイルが「読み取り専用」です。属性を解除してください。" }));
								return;
							}

							// After a deletion, the marks and the page are rebuilt around the
							// calendar selection.
							this.UpdateCalendarMark();
							this.DisplayDiaryInBrowser(this.htmlCalendar1.Selection);
						}
						break;

					case HRefType.Open:
						if (analyzer.UseBrowser)
						{
							try
							{
								// The URL is passed in quotes with each " turned into %22, so it
								// stays one argument. a"b becomes "a%22b".
								Process.Start(this._controller.Setting.BrowserPath, "\"" + analyzer.Value.Replace("\"", "%22") + "\"");
							}
							catch (Win32Exception)
							{
								this.ShowMsgBox(MultiLiner.Join(new string[] { "指定されたブラウザが存在しません。", "設定を確認してください。", "ブラウザ:", "\"" + this._controller.Setting.BrowserPath + "\"" }));
							}
							break;
						}

						try
						{
							// A link that fails IsOpenableLink is handled like a failed start,
							// giving the same can't-open message.
							if (!this.IsOpenableLink(analyzer.Value))
							{
								throw new Win32Exception();
							}

							Process.Start(analyzer.Value);
						}
						catch (Win32Exception)
						{
							this.ShowMsgBox(MultiLiner.Join(new string[] { "リンク先 \"" + analyzer.Value + "\" を開けません。", "アドレスが正しいか確認してください。" }));
						}
						break;

					case HRefType.JavaScript:
						// JavaScript URLs are the one case where the browser is allowed to
						// navigate.
						e.Cancel = false;
						return;

					default:
						this.ShowMsgBox(string.Format("参照の解析に失敗しました : \"{0}\"", e.Url.ToString()));
						break;
				}
			}
			catch (Exception ex)
			{
				// Any other exception in a command is shown with its full text.
				this.ShowMsgBox(ex.ToString());
			}
		}

		/// <summary>
		/// リンク先が既定のプログラムで開けるアドレスかどうかを調べます。
		/// </summary>
		/// <param name="value">リンク先</param>
		private bool IsOpenableLink(string value)
		{
			Uri uri;

			// Only absolute URIs with an http, https, ftp or mailto scheme pass. "mailto:x"
			// passes; a relative path or a file URI fails.
			if (!Uri.TryCreate(value, UriKind.Absolute, out uri))
			{
				return false;
			}

			return uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps
				|| uri.Scheme == Uri.UriSchemeFtp || uri.Scheme == Uri.UriSchemeMailto;
		}

		/// <summary>
		/// 今日の日記をつけます。記事がある場合は、編集する記事を選ぶメニューを表示します。
		/// </summary>
		private void menuToday_Click(object sender, EventArgs e)
		{
			// Rebuilds the article chooser for today. With no articles the editor opens at index
			// 0; otherwise the chooser appears at the mouse.
			int count = this.SetupTag_contextMenuStripSelectItem(DateTime.Now);

			if (count == 0)
			{
				this.BeginEdit(DateTime.Now, 0);
				return;
			}

			this.contextMenuStripSelectItem.Show(System.Windows.Forms.Cursor.Position);
		}

		/// <summary>
		/// 選択日の日記をつけます。記事がある場合は、編集する記事を選ぶメニューを表示します。
		/// </summary>
		private void menuOtherDay_Click(object sender, EventArgs e)
		{
			// For today it defers to menuToday_Click, so today keeps that path; the equality holds
			// only while Selection is exactly midnight today.
			if (DateTime.Today == this.htmlCalendar1.Selection)
			{
				this.menuToday_Click(sender, e);
				return;
			}

			int count = this.SetupTag_contextMenuStripSelectItem(this.htmlCalendar1.Selection);

			if (count == 0)
			{
				this.BeginEdit(this.htmlCalendar1.Selection, 0);
				return;
			}

			this.contextMenuStripSelectItem.Show(System.Windows.Forms.Cursor.Position);
		}

		/// <summary>
		/// 編集する対象を指定して、編集ページへ誘導します。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void menuArticle_Click(object sender, EventArgs e)
		{
			ToolStripMenuItem contexitem = (ToolStripMenuItem)sender;
			int index = (int)contexitem.Tag;
			// Owner is contextMenuStripSelectItem, whose Tag SetupTag_contextMenuStripSelectItem
			// set to the day's date.
			DateTime selectDate = (DateTime)contexitem.Owner.Tag;
			this.BeginEdit(selectDate, index);
		}

		/// <summary>
		/// 新しい項目を作成します。
		/// </summary>
		private void menuNewDiary_Click(Object sender, EventArgs e)
		{
			// Index -1 makes BeginEdit start a new article and DecideEdit add it.
			this.BeginEdit(((DateTime)((ToolStripMenuItem)sender).Owner.Tag), -1);
		}

		/// <summary>
		/// 編集画面にある「確定」をクリックしたときの処理。
		/// </summary>
		private void buttonDecideEdit_Click(Object sender, EventArgs args)
		{
			this.DecideEdit(true);
		}

		/// <summary>
		/// OpenFileDialog を生成して表示し、日記ファイルを開きます。
		/// </summary>
		private void menuOpen_Click(Object sender, EventArgs e)
		{
			OpenFileDialog kdl = new OpenFileDialog();
			// Only .osc diary files are offered.
			kdl.Filter = MainWindow.DiaryFileFilter;

			if (kdl.ShowDialog() == DialogResult.OK)
			{
				this.OpenHistoryFile(kdl.FileName);
			}
		}

		/// <summary>
		/// メニュー「新規作成」クリック時の処理を行います。
		/// </summary>
		private void menuNew_Click(object sender, EventArgs e)
		{
			// A new diary has no path until BeginEdit asks for one on the first edit.
			this.cleanUp();
		}

		/// <summary>
		/// メニュー「終了」クリック時の処理を行います。
		/// </summary>
		private void menuExit_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// 編集画面にある「取消」をクリックしたときの処理。
		/// </summary>
		private void buttonCancelEdit_Click(Object sender, EventArgs args)
		{
			this.DecideEdit(false);
		}

		/// <summary>
		/// ウィンドウを閉じる際の処理を行います。
		/// </summary>
		private void form_FormClosing(object sender, FormClosingEventArgs e)
		{
			// 編集画面にある場合は、記事はキャンセルするものとして閉じる.
			if (this.toolStripEdit.Visible)
			{
				// Closing during an edit runs the cancel path and always cancels this close, so
				// the user has to close again from view mode.
				this.DecideEdit(false);
				e.Cancel = true;
				return;
			}

			//日記を保存する
			if (this._diary.FilePath != "")
			{
				// A diary without a path is not saved, but the settings file is always written.
				this._diary.Save();
			}

			this.WriteSettingFile(); //設定の書き出し
		}

		/// <summary>
		/// 日記をテキスト形式でエクスポートします。
		/// </summary>
		private void menuExportAsText_Click(object sender, EventArgs e)
		{
			// The dialog gets the diary, the settings and the template/export folder. The export
			// is written with OsciroiInfo.ENC only after a destination is chosen.
			ExportAsTextDialog dia = new ExportAsTextDialog(this._diary, this._controller.Setting, this._controller.GetPath("template", "export"));
			dia.DateFormats = this._controller.GetDateFormats();

			if (dia.ShowDialog(this) == DialogResult.OK)
			{
				SaveFileDialog sfd = new SaveFileDialog();
				sfd.Filter = MainWindow.TextFileFilter;
				sfd.OverwritePrompt = true;

				if (sfd.ShowDialog() == DialogResult.OK)
				{
					dia.Export.Export(sfd.FileName, this._diary, OsciroiInfo.ENC);
					this.SetStatusText("日記のエクスポートが完了しました。");
				}
			}
		}

		/// <summary>
		/// 詳細設定の画面を開きます。
		/// </summary>
		private void menuAdvancedSetting_Click(Object sender, EventArgs e)
		{
			SettingDialog sd = new SettingDialog(this._controller.Setting);
			// The dialog gets the date formats and template names; on OK the settings are applied
			// and the page is re-rendered around the calendar selection.
			sd.DatePattern = this._controller.GetDateFormats();
			sd.FixedPhrase = this.GetTemplateNames();

			if (sd.ShowDialog(this) == DialogResult.OK)
			{
				this.ApplySetting();
				this.DisplayDiaryInBrowser(this.htmlCalendar1.Selection);
			}
		}

		/// <summary>
		/// このソフトについての情報を表示します。
		/// </summary>
		private void menuAbout_Click(object sender, EventArgs e)
		{
			string message = "Osciroi 0.463" + Environment.NewLine + "Copyright(C) HK All rights reserved.";

			// Any failure, a missing about.png included, falls back to a plain message box with
			// the same text.
			try
			{
				AboutDialog dia = new AboutDialog();
				dia.Image = Image.FromFile(this._controller.GetPath("data", "about.png"));
				dia.Message = message;
				dia.ShowDialog();
				// The image loaded from file is disposed after the dialog closes, then the dialog
				// itself.
				dia.Image.Dispose();
				dia.Dispose();
			}
			catch (Exception)
			{
				MessageBox.Show(this, message, MainWindow.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}

		private void LinkLabelAddCtg_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// Opens the category menu under the link; in edit mode SelectFilter_Click appends the
			// picked name to the field.
			this.contextMenuStripTag.Show(this.linkLabelAddCtg, 0, this.linkLabelAddCtg.Height);
		}

		/// <summary>
		/// webBrowser1のキーイベントに対する処理
		/// コピーとショートカットキーを処理する
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void webBrowser1_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
			// The browser's own shortcuts are off (WebBrowserShortcutsEnabled is false), so Ctrl+C
			// is handled here. The page script oscGetSelectedText runs, then the text of element
			// osc_seltext goes to the clipboard.
			if (e.Control && e.KeyCode == Keys.C)
			{
				// コントロールキー＋Cでコピーを実行する
				//まずは選択されているテキストの獲得
				webBrowser1.Document.InvokeScript("oscGetSelectedText");

				string seltext = this.webBrowser1.Document.GetElementById("osc_seltext").InnerText;
				if (seltext != null)
				{
					//選択文字列をクリボードにコピー
					System.Windows.Forms.Clipboard.SetData(DataFormats.Text, seltext);
				}
			}
			else if (e.Alt)
			{
				// Alt が押下された時、メニューを活性にする
				this.menuStrip1.Focus();
			}
			else // メニューアイテムのショートカットキーへのイベント伝播処理
			{
				// Other keys are matched against main-menu shortcuts, and a matching item is
				// clicked by hand.
				ToolStripMenuItem mnu = _msl.SearchMenuItem(e.KeyData);

				if (null != mnu)
				{
					mnu.PerformClick();
				}
			}
		}

		/// <summary>
		/// 記事を検索します。
		/// </summary>
		private void menuFind_Click(object sender, EventArgs args)
		{
			// The search range is limited to the oldest and last dates. On OK the new filter
			// replaces the current one and the view jumps to the last date, highlighting the
			// keyword with the chosen options.
			CreateFilterDialog dia = new CreateFilterDialog();

			dia.Submit = "検索(&F)";
			dia.Text = "記事を検索";
			dia.SetupCategory(this._diary.GetCategoryList());
			dia.MinDate = this._diary.OldestDate;
			dia.MaxDate = this._diary.LastDate;

			if (dia.ShowDialog() == DialogResult.OK)
			{
				this._curFilter = dia.GetFilter();
				this.buttonSelectFilter.Text = "(検索結果)";
				this.menuModifyFilter.Visible = true;

				this.ViewDiaries(this._diary.LastDate, dia.Keyword, dia.IsRegex, dia.IsCaseSensitive);
			}
		}

		/// <summary>
		/// 日記タイトルを変更します。
		/// </summary>
		private void rename_Click(object sender, EventArgs e)
		{
			InputDialog dia = new InputDialog("日記名を変更", "新しい名前", this._diary.Title);
			if (dia.ShowDialog(this) == DialogResult.OK)
			{
				// The new title appears in generated pages, so the view is rebuilt.
				this._diary.Title = dia.ValueString;
				this.ViewDiaries(DateTime.Now);
			}
		}

		/// <summary>
		/// ファイル履歴メニューの「履歴を消去」をクリックしたときの処理を行います。
		/// </summary>
		private void clearHistoryToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Clears the stored history and rebuilds the menu, leaving only the fixed pair.
			this._controller.History.ClearHistories();
			this.InsertHistoryMenu();
		}

		/// <summary>
		/// カレンダーの選択日が変わったときに、メニューの表示とブラウザー内の表示を更新します。
		/// </summary>
		private void htmlCalendar1_DateChanged(object sender, EventArgs e)
		{
			// The menu text follows the selection even when no diary file is open.
			menuOtherDay.Text = "選択日 (" +
				this.htmlCalendar1.Selection.ToString(DateFormat, DateTimeFormatInfo.InvariantInfo) +
				") の日記をつける";

			if (this._diary.FilePath == "")
			{
				return;
			}

			// Only bold days, those with articles, act. If the day's first article is already on
			// the page it just scrolls; otherwise the page is rebuilt forward from that day and
			// then scrolled.
			if (this.htmlCalendar1.isBold(this.htmlCalendar1.Selection) && (!this.ScrollToDiaryItem(this.htmlCalendar1.Selection, 0)))
			{
				this._controller.Selector.IsForward = true;
				this.DisplayDiaryInBrowser(this.htmlCalendar1.Selection);
				this.ScrollToDiaryItem(this.htmlCalendar1.Selection, 0);
			}
		}

		/// <summary>
		/// 表示月が変わったときに、その月を読み込んで更新します。
		/// </summary>
		/// <param name="sender">無視されます</param>
		/// <param name="e">無視されます</param>
		private void htmlCalendar1_DisplayedMonthChanged(object sender, EventArgs e)
		{
			if (this._diary.FilePath == "")
			{
				return;
			}

			// Loads the newly shown month and bolds its article days; nothing happens while the
			// diary has no path.
			this._diary.OpenMonthData(this.htmlCalendar1.VisibleYear, this.htmlCalendar1.VisibleMonth, false);
			this.UpdateCalendarMark();
		}

		/// <summary>
		/// ファイルから画像を挿入します。
		/// </summary>
		private void menuImageFromFile_Click(object sender, EventArgs e)
		{
			OpenFileDialog ofd = new OpenFileDialog();
			ofd.Filter = "画像ファイル(*.bmp;*.gif;*.jpg;*.png)|*.bmp;*.gif;*.jpg;*.png|" + MainWindow.AllFileFilter;

			if (ofd.ShowDialog() == DialogResult.OK)
			{
				SelectImageDisplayModeDialog mode = new SelectImageDisplayModeDialog();

				if (mode.ShowDialog() == DialogResult.OK)
				{
					// Picks the first free name of the form yyyyMMdd_N plus the source extension,
					// with N starting at 0 and the date taken from the edited article. With _0.jpg
					// and _1.jpg already present, a new JPEG becomes _2.jpg.
					int index = 0;
					string dir = Diary.GetDataDirectory(this._diary.FilePath);
					string name;
					string ext = Path.GetExtension(ofd.FileName);

					do
					{
						name = this._editBelongingDate.ToString("yyyyMMdd", DateTimeFormatInfo.InvariantInfo) + "_" + index + ext;
						index++;
					}
					while (File.Exists(Path.Combine(dir, name)));

					// The picture is copied into the data directory, and the tag for it is
					// inserted at the caret.
					File.Copy(ofd.FileName, Path.Combine(dir, name));
					this.textBoxContent.SelectedText = this.CreateImageTag(name, mode.Scale, mode.Inline);
					this.textBoxContent.Focus();
				}
			}
		}

		/// <summary>
		/// クリップボードの画像を挿入します。
		/// </summary>
		private void menuImageFromClipBoard_Click(object sender, EventArgs e)
		{
			ClipboardViewer viewer = new ClipboardViewer();

			if (viewer.ShowDialog() == DialogResult.OK)
			{
				// Same naming as for files, but the extension and save format come from the
				// viewer.
				int index = 0;
				string dir = Diary.GetDataDirectory(this._diary.FilePath);
				string name;
				string ext = viewer.Extension;

				do
				{
					name = this._editBelongingDate.ToString("yyyyMMdd", DateTimeFormatInfo.InvariantInfo) + "_" + index + ext;
					index++;
				}
				while (File.Exists(Path.Combine(dir, name)));

				viewer.Image.Save(Path.Combine(dir, name), viewer.ImageFormat);
				this.textBoxContent.SelectedText = this.CreateImageTag(name, viewer.Scale, viewer.Inline);
				this.textBoxContent.Focus();
			}
		}

		/// <summary>
		/// 日記情報を修復します。
		/// </summary>
		private void menuRepair_Click(object sender, EventArgs e)
		{
			if (this._diary.FilePath == "")
			{
				return;
			}

			// Does nothing for an unsaved diary. FindMinmax runs before Save, so the saved file
			// holds the recomputed values.
			this._diary.FindMinmax();
			this._diary.Save();
			this.UpdateDiaryCategoryInfo();
			this.SetStatusText("各種日記情報を修復しました。");
		}

		/// <summary>
		/// 記事から参照されていない画像を探し、選択したものを削除します。
		/// </summary>
		private void menuClean_Click(object sender, EventArgs e)
		{
			if (this._diary.FilePath == "")
			{
				return;
			}

			// Returns early with a notice when nothing is found. Otherwise the checked list is
			// walked in step with files, as in DeleteSelectedFiles.
			string[] files = UnusedImageFinder.Find(this._diary);

			if (files.Length == 0)
			{
				MessageBox.Show("未参照画像はありませんでした。", MainWindow.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return;
			}

			SelectItemDialog dia = new SelectItemDialog();
			dia.Text = " 該当ファイル : " + files.Length + " 個";
			dia.Comment = "削除するファイルを選択 :";
			dia.SetItems(files, true);

			if (dia.ShowDialog() == DialogResult.OK)
			{
				int now = 0;
				int num_d = 0;

				foreach (bool b in dia.Checked)
				{
					if (b)
					{
						File.Delete(files[now]);
						++num_d;
					}

					++now;
				}

				if (num_d == 0)
				{
					MessageBox.Show("該当する未参照画像はありませんでした。", MainWindow.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return;
				}

				MessageBox.Show("選択した未参照画像を削除しました。", MainWindow.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}

		/// <summary>
		/// 日記メニューを開くときに、日記をつけるメニューの表示を更新します。
		/// </summary>
		private void menuDiary_DropDownOpening(object sender, EventArgs e)
		{
			// The today label is rebuilt each time the menu opens, so it shows the current date.
			this.menuToday.Text = "今日 (" + DateTime.Now.ToString(DateFormat, DateTimeFormatInfo.InvariantInfo) + ") の日記をつける";
			// The selected-day item is shown and enabled only when the selection is not today.
			this.menuOtherDay.Enabled = this.menuOtherDay.Visible = DateTime.Today != this.htmlCalendar1.Selection;
			// While the selected-day item is hidden, menuToday borrows its image.
			this.menuToday.Image = !this.menuOtherDay.Enabled ? this.menuOtherDay.Image : null;
		}

		/// <summary>
		/// ブラウズのコンテキストメニューを表示する
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void doc_ContextMenuShowing(object sender, HtmlElementEventArgs e)
		{
			// The element under the mouse decides the image items. For an IMG, its src is turned
			// into a local path with Uri.LocalPath and stored in both image items' Tag.
			HtmlElement elem = webBrowser1.Document.GetElementFromPoint(e.MousePosition);

			this.webBrowser1.Document.InvokeScript("oscGetSelectedText");

			string seltext = this.webBrowser1.Document.GetElementById("osc_seltext").InnerText;

			if (elem.TagName == "IMG")
			{
				menuCopyBrowserImage.Visible = true;
				menuOpenBrowserImage.Visible = true;

				menuCopyBrowserImage.Tag
					= menuOpenBrowserImage.Tag
					= (new Uri(elem.GetAttribute("src"))
						).LocalPath;
			}
			else
			{
				menuCopyBrowserImage.Visible = false;
				menuOpenBrowserImage.Visible = false;
			}

			// The copy-text item appears only when the script left text in osc_seltext; the text
			// rides in its Tag.
			if (seltext != null)
			{
				menuCopyBrowserText.Visible = true;
				menuCopyBrowserText.Tag = seltext;
			}
			else
			{
				menuCopyBrowserText.Visible = false;
			}

			this.contextMenuStripBrowser.Show(System.Windows.Forms.Cursor.Position);
		}

		/// <summary>
		/// マウスの位置にあるテキストのコピー操作を行います。
		/// </summary>
		private void menuCopyBrowserText_Click(object sender, EventArgs e)
		{
			System.Windows.Forms.Clipboard.SetData(DataFormats.Text, menuCopyBrowserText.Tag);
		}

		/// <summary>
		/// マウスの位置にある画像のコピー操作を行います。
		/// </summary>
		private void menuCopyBrowserImage_Click(object sender, EventArgs e)
		{
			// Loads the picture from the path stored by doc_ContextMenuShowing and puts it on the
			// clipboard as a bitmap.
			Clipboard.SetData(DataFormats.Bitmap, Image.FromFile((string)menuCopyBrowserImage.Tag));
		}

		/// <summary>
		/// マウスの位置にある画像ファイルをデフォルトのプログラムで開きます。
		/// </summary>
		private void menuOpenBrowserImage_Click(Object sender, EventArgs e)
		{
			try
			{
				// Opens the path with its associated program; any error is ignored.
				Process.Start((string)this.menuOpenBrowserImage.Tag);
			}
			catch (Exception) { }
		}

		/// <summary>
		/// ウィンドウサイズを変更した際の処理を行います。
		/// </summary>
		private void MainWindow_Resize(object sender, EventArgs e)
		{
			// Resize can fire while Controller is still unassigned. The size is stored only in
			// Normal state, so a maximized or minimized size never replaces the restored one.
			if (this._controller != null)
			{
				this._controller.Setting.WindowState = this.WindowState;

				if (this.WindowState == FormWindowState.Normal)
				{
					this._controller.Setting.WindowSize = this.Size;
				}
			}
		}

		/// <summary>
		/// ウィンドウを移動した際の処理を行います。
		/// </summary>
		private void MainWindow_Move(object sender, EventArgs e)
		{
			// Only the Normal-state location is kept, for the same reason as the size.
			if (this._controller != null && this.WindowState == FormWindowState.Normal)
			{
				this._controller.Setting.WindowLocation = this.Location;
			}
		}

		/// <summary>
		/// カレンダー内の移動を、余白を生成するオブジェクトに伝えます。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void htmlCalendar1_Navigating(object sender, WebBrowserNavigatingEventArgs e)
		{
			if (this._margExtender != null)
			{
				// Passes each calendar URL to the extender, which reacts to clicks on its margin.
				this._margExtender.PerformByClick(this, e.Url.ToString());
			}
		}

		/// <summary>
		/// 簡易パスワードを設定または解除します。
		/// </summary>
		private void menuPassword_Click(object sender, EventArgs e)
		{
			// Sets a password through the dialog, or clears it directly with no confirmation.
			if (String.IsNullOrEmpty(this._diary.Password))
			{
				PasswordDialog dia = new PasswordDialog();

				if (dia.ShowDialog() == DialogResult.OK)
				{
					this._diary.Password = dia.Password;
					this.SetStatusText("簡易パスワードを設定しました。");
				}
			}
			else
			{
				this._diary.Password = "";
				this.SetStatusText("簡易パスワードを解除しました。");
			}

			this.UpdatePasswordMenu();
		}

		/// <summary>
		/// ブラウザーの標準のコンテキストメニューを有効にします。
		/// </summary>
		private void label4_DoubleClick(object sender, EventArgs e)
		{
			// Turns on the browser's native context menu and resets the title to the bare
			// application name.
			this.Text = "Osciroi 0.463";
			this.webBrowser1.IsWebBrowserContextMenuEnabled = true;
		}

		/// <summary>
		/// FontSizeItem.Click が発生した時に実行され、格納されている大きさに文字の大きさを変更します。
		/// </summary>
		private void menuFontSize_Click(object sender, EventArgs e)
		{
			// Unchecks all four size items, then checks the sender, so exactly one stays checked.
			int size = (int)((ToolStripMenuItem)sender).Tag;
			this.SetFontSizeOfBrowser(size);
			this.menuFontSizeXLarge.Checked = false;
			this.menuFontSizeLarge.Checked = false;
			this.menuFontSizeMedium.Checked = false;
			this.menuFontSizeSmall.Checked = false;
			((ToolStripMenuItem)sender).Checked = true;
		}

		private void toolStripButtonShowToday_Click(object sender, EventArgs e)
		{
			// These navigation buttons only change htmlCalendar1.Selection and call nothing else
			// here.
			this.htmlCalendar1.Selection = DateTime.Today;
		}

		private void toolStripButtonShowPrevYear_Click(object sender, EventArgs e)
		{
			try
			{
				// AddYears throws ArgumentOutOfRangeException before year 1 or after 9999, so the
				// selection is clamped to DateTime.MinValue or MaxValue.
				this.htmlCalendar1.Selection = this.htmlCalendar1.Selection.AddYears(-1);
			}
			catch (ArgumentOutOfRangeException)
			{
				this.htmlCalendar1.Selection = DateTime.MinValue;
			}
		}

		private void toolStripButtonShowNextYear_Click(object sender, EventArgs e)
		{
			try
			{
				this.htmlCalendar1.Selection = this.htmlCalendar1.Selection.AddYears(1);
			}
			catch (ArgumentOutOfRangeException)
			{
				this.htmlCalendar1.Selection = DateTime.MaxValue;
			}
		}

		private void toolStripButtonShowOldest_Click(object sender, EventArgs e)
		{
			this.htmlCalendar1.Selection = this._diary.OldestDate;
		}

		private void toolStripButtonShowNewest_Click(object sender, EventArgs e)
		{
			this.htmlCalendar1.Selection = this._diary.LastDate;
		}

		/// <summary>
		/// リンクの挿入の処理をします
		/// </summary>
		private void toolStripButtonLink_Click(object sender, EventArgs e)
		{
			InsertLinkDialog il = new InsertLinkDialog();

			// A non-blank selection pre-fills the alt text. With alt text the result is
			// [[link:alt|url]]; without it, [[link:url]].
			if (this.textBoxContent.SelectedText.Trim() != "")
			{
				il.AltText = this.textBoxContent.SelectedText;
			}

			if (il.ShowDialog() == DialogResult.OK)
			{
				if (il.AltText != "")
				{
					this.textBoxContent.SelectedText = "[[link:" + il.AltText + "|" + il.Link + "]]";
				}
				else
				{
					this.textBoxContent.SelectedText = "[[link:" + il.Link + "]]";
				}

				this.textBoxContent.Focus();
			}
		}

		/// <summary>
		/// カテゴリに「(なし)」を指定する
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void menuClearCategory_Click(object sender, EventArgs e)
		{
			// Clears the filter and shows the days around the diary's last date.
			this.SetUpCategoryFilter("");
			this.ViewDiaries(this._diary.LastDate);
		}

		/// <summary>
		/// フィルタの変更
		/// </summary>
		private void menuModifyFilter_Click(object sender, EventArgs e)
		{
			// Pre-fills the dialog from the current search. The first KeywordFilter in the new
			// composite restores highlighting; with none, an empty pattern is passed.
			CreateFilterDialog dia = new CreateFilterDialog();
			dia.SetupCategory(this._diary.GetCategoryList());
			if (this._curFilter is CompositeFilter)
			{
				dia.SetupTag((CompositeFilter)_curFilter);
			}

			if (dia.ShowDialog() == DialogResult.OK)
			{
				bool isRegex = false;
				bool IsCaseSensitive = false;
				string filter = "";

				this._curFilter = dia.GetFilter();
				foreach (DiaryItemFilter f in ((CompositeFilter)_curFilter).GetElementList())
				{
					if (f is KeywordFilter) // NullChecking を記述しなくても NullPointerReferenceException が失せます
					{
						filter = ((KeywordFilter)f).Keyword;
						isRegex = ((KeywordFilter)f).IsRegex;
						IsCaseSensitive = ((KeywordFilter)f).IsCaseSensitive;
						break;
					}
				}

				this.ViewDiaries(this._diary.LastDate, filter, isRegex, IsCaseSensitive);
			}
		}

		private void buttonSelectFilter_Click(object sender, EventArgs e)
		{
			// The first click shows the menu and clears the flag, and contextMenuStripTag_Closed
			// sets it back. A click while the flag is false hides the menu.
			if (CtgListShowBlocker)
			{
				CtgListShowBlocker = false;
				this.contextMenuStripTag.Show(this.buttonSelectFilter, 0, this.buttonSelectFilter.Height);
			}
			else
			{
				this.contextMenuStripTag.Hide();
			}

		}

		/// <summary>
		/// 印刷プレビューを生成します。
		/// </summary>
		private void menuPrint_Click(object sender, EventArgs e)
		{
			// AllSelector collects every day that passes the print filter, optionally reversed so
			// the newest come first. The days are rendered into a separate off-screen WebBrowser.
			SetPrintTargetDialog dia = new SetPrintTargetDialog(this._curFilter, this._diary);

			if (dia.ShowDialog() == DialogResult.OK)
			{
				WebBrowser wb = new WebBrowser();
				AllSelector AllSel = new AllSelector();
				List<DiaryDay> days = new List<DiaryDay>();

				days.AddRange(AllSel.GetTargetDays(this._diary, dia.PrintFilter, this._diary.LastDate));

				if (dia.NewerFirst)
				{
					days.Reverse();
				}

				//DocumentCompleted イベントが発生したら、印刷プレビューを開始する
				wb.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(printBrowser_DocumentCompleted);
				wb.DocumentText = this._htmlBuilder.GenerateContents(days.ToArray(), this._diary.Title, this.Controller.Setting);
			}
		}

		private void printBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
		{
			WebBrowser wb = (WebBrowser)sender;
			// The preview runs only here, after the generated page has finished loading.
			wb.ShowPrintPreviewDialog();
		}

		/// <summary>
		/// カレンダーの余白に使う文字列表現を取得します。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private string htmlCalendar1_Extending(object sender, EventArgs e)
		{
			// Stays empty until OpenHistoryFile has created an extender.
			return this._margExtender == null ? "" : this._margExtender.Variable;
		}

		/// <summary>
		/// カレンダーの選択日をクリックしたときに、記事を選ぶメニューを表示します。
		/// </summary>
		private void htmlCalendar1_SelectionDateClicked(object sender, EventArgs e)
		{
			// Unlike menuToday_Click, this always shows the chooser, even for a day with no
			// articles. Today uses DateTime.Now, as menuToday_Click does.
			if (DateTime.Today == htmlCalendar1.Selection)
			{
				//今日の日記をつけるか、今日の記事の日付欄
				this.SetupTag_contextMenuStripSelectItem(DateTime.Now);
			}
			else
			{
				this.SetupTag_contextMenuStripSelectItem(htmlCalendar1.Selection);
			}

			this.contextMenuStripSelectItem.Show(System.Windows.Forms.Cursor.Position);
		}

		private void contextMenuStripTag_Closed(Object sender, ToolStripDropDownClosedEventArgs e)
		{
			// Re-arms buttonSelectFilter_Click so its next click shows the menu again.
			CtgListShowBlocker = true;
		}

		/// <summary>
		/// webBrowser1 内の表示スタイルを変更するための画面
		/// </summary>
		private void menuChangeDiaryStyle_Click(object sender, EventArgs e)
		{
			SelectStyleDialog dia = new SelectStyleDialog();
			dia.SetStyleDir(DiaryStyle.CurrentDirectory);

			if (dia.ShowDialog() == DialogResult.OK)
			{
				// The chosen style's directory name is saved in the diary, so OpenHistoryFile
				// loads it from DiaryStyle.CurrentDirectory the next time.
				this._style = dia.SelectedStyle;
				this.ApplyDiaryStyle();
				this._diary.Style = this._style.DirectoryName;
				this._diary.Save();
				this.DisplayDiaryInBrowser(this.htmlCalendar1.Selection);
			}
		}

		/// <summary>
		/// カテゴリの編集画面を開きます。
		/// </summary>
		private void editCategoryToolStripMenuItem_Click(object sender, EventArgs e)
		{
			EditCategoryDialog dia = new EditCategoryDialog(this._diary);
			dia.SetCategoryList(this._diary.GetCategoryList());
			dia.ShowDialog();

			// The menu and page are refreshed only when the dialog reports a change.
			if (dia.Modified)
			{
				this.UpdateDiaryCategoryInfo();

				this.ViewDiaries(this._diary.LastDate);
			}
		}

		/// <summary>
		/// 記事で使われていないカテゴリを、カテゴリリストから削除します。
		/// </summary>
		private void removeUnusedCategoryToolStripMenuItem_Click(Object sender, EventArgs e)
		{
			if (this._diary.FilePath == "")
			{
				return;
			}

			// Does nothing for an unsaved diary; the reduced category data is saved before the
			// menu is rebuilt.
			this._diary.DistillCategoryData();
			this._diary.Save();
			this.UpdateDiaryCategoryInfo();
			this.SetStatusText("未使用のカテゴリを削除しました。");
		}

		/// <summary>
		/// 記事本文の表示/非表示を切り替えるイベントへの反応
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void toolStripButtonHideArticle_Click(Object sender, EventArgs e)
		{
			// Checked means hidden, so the script gets the inverse: true makes the text visible.
			this.toolStripButtonHideArticle.Checked = !this.toolStripButtonHideArticle.Checked;
			object[] argv = { !this.toolStripButtonHideArticle.Checked };
			this.webBrowser1.Document.InvokeScript("oscChangeContentVisible", argv);
		}

		/// <summary>
		/// ヘルプをブラウザーで開きます。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void menuOpenHelp_Click(Object sender, EventArgs e)
		{
			// Opens index.html through HelpFileLocator, whose folder and viewer were set by
			// Initialize and ApplySetting.
			HelpFileLocator.Open("index.html");
		}

		/// <summary>
		/// バックアップメニューをクリックした際の処理
		/// </summary>
		private void menuBackup_Click(object sender, EventArgs e)
		{
			// Same steps as BackupDiary, but it returns nothing and its status text goes through
			// Localizer.
			if (this._diary.FilePath == "")
			{
				return;
			}

			if (Diary.CollectDiaryFiles(this._diary.FilePath).Length > 0)
			{
				FolderBrowserDialog dialog = new FolderBrowserDialog();
				dialog.Description = "バックアップ先を選択してください。";

				while (dialog.ShowDialog() == DialogResult.OK)
				{
					if (Diary.CollectDiaryFiles(Path.Combine(dialog.SelectedPath, "osc")).Length > 0)
					{
						this.ShowMsgBox("指定された場所には既に日記が存在します。" + Environment.NewLine + "他の場所を指定してください。");
						continue;
					}
					else
					{
						DiaryRelocator.Relocate(new string[] { this._diary.FilePath }, Path.GetDirectoryName(this._diary.FilePath), dialog.SelectedPath);
						this.SetStatusText(Localizer.Localize("Backup completed."));
						return;
					}
				}
			}
		}

		/// <summary>
		/// カテゴリ欄に入ったときに、説明のツールチップを表示します。
		/// </summary>
		private void textBoxCtg_Enter(object sender, EventArgs e)
		{
			// Converts the box's bottom-left corner to screen coordinates, then subtracts the
			// form's Left and Top. The tip shows for 10000 ms.
			Point p = this.textBoxCtg.PointToScreen(new Point(0, this.textBoxCtg.Height));
			p.X -= this.Left;
			p.Y -= this.Top;
			this.tooltip.Show("セミコロン \";\" で区切ると、複数のカテゴリを指定することができます。", this, p, 10000);
		}

		/// <summary>
		/// カテゴリ欄から出たときに、ツールチップを隠します。
		/// </summary>
		private void textBoxCtg_Leave(object sender, EventArgs e)
		{
			// Hides the tip when focus leaves the category box.
			this.tooltip.Hide(this);
		}

		/// <summary>
		/// 日時の挿入メニューを開くときに、書式ごとの現在日時を表示します。
		/// </summary>
		private void menuInsertDateTime_DropDownOpening(object sender, EventArgs e)
		{
			// Items are created once, on the first opening, one per format, with the format string
			// in Tag. With no formats the arrow is removed and the current date and time in the
			// invariant general format is inserted directly.
			if (this.menuInsertDateTime.DropDownItems.Count == 0)
			{
				string[] formats = this._controller.GetDateFormats();

				if (formats.Length == 0)
				{
					this.menuInsertDateTime.ShowDropDownArrow = false;
					this.textBoxContent.SelectedText = DateTime.Now.ToString(DateTimeFormatInfo.InvariantInfo);
					return;
				}

				ToolStripMenuItem item;
				foreach (string format in formats)
				{
					item = new ToolStripMenuItem();
					item.Tag = format;
					this.menuInsertDateTime.DropDownItems.Add(item);
				}
			}

			// Each opening refreshes every item's text to the current time, and a format that
			// throws FormatException hides its item.
			foreach (ToolStripMenuItem item in this.menuInsertDateTime.DropDownItems)
			{
				try
				{
					item.Text = DateTime.Now.ToString((string)item.Tag, DateTimeFormatInfo.InvariantInfo);
					item.Visible = true;
				}
				catch (FormatException)
				{
					item.Visible = false;
				}
			}
		}

		/// <summary>
		/// 選択した日時を本文に挿入します。
		/// </summary>
		private void menuInsertDateTime_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			// Inserts the item's displayed text, as last refreshed when the menu opened.
			this.textBoxContent.SelectedText = e.ClickedItem.Text;
		}

		/// <summary>
		/// 定型文メニューを開くときに、テンプレートの一覧を追加します。
		/// </summary>
		private void menuInsertFixedPhrase_DropDownOpening(object sender, EventArgs e)
		{
			// Items are added only while the list is empty, so templates added afterwards are not
			// listed during this session.
			if (this.menuInsertFixedPhrase.DropDownItems.Count == 0)
			{
				try
				{
					foreach (string name in this.GetTemplateNames())
					{
						this.menuInsertFixedPhrase.DropDownItems.Add(new ToolStripMenuItem(name));
					}
				}
				catch (DirectoryNotFoundException) { }
			}
		}

		/// <summary>
		/// 選択した定型文を本文に挿入します。
		/// </summary>
		private void menuInsertFixedPhrase_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			// The item text is the template name that LoadTemplateTextIntoEdit turns back into a
			// file path.
			this.LoadTemplateTextIntoEdit(e.ClickedItem.Text);
		}

		/// <summary>
		/// 不具合を報告するページを開きます。
		/// </summary>
		private void menuReportBug_Click(object sender, EventArgs e)
		{
			ReportBugDialog dia = new ReportBugDialog();

			if (dia.ShowDialog() == DialogResult.OK)
			{
				// Opens the support URL from the config in the configured browser, and only after
				// the dialog returns OK.
				Process.Start(this._controller.Setting.BrowserPath, this._controller.Config.ResiSupportURL);
			}
		}

		/// <summary>
		/// 挿入する引用文を指定します
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void toolStripButtonQuote_Click(Object sender, EventArgs e)
		{
			InsertQuoteDialog dialog = new InsertQuoteDialog();

			if (dialog.ShowDialog() == DialogResult.OK)
			{
				// The quote is put on lines of its own at the caret.
				this.textBoxContent.SelectedText = Environment.NewLine + dialog.GetQuote() + Environment.NewLine;
			}
		}

		/// <summary>
		/// バージョンチェック用のサーバーに接続を試み、バージョンの最新を調べます
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void menuCheckForUpdate_Click(Object sender, EventArgs e)
		{
			// The flag is set before the check runs.
			this._controller.IsFromCheckVersionSelect = true;
			this._controller.CheckForUpdate(true);
		}

		/// <summary>
		/// ウィンドウの読み込み時に、設定を反映して日記を表示します。
		/// </summary>
		private void MainWindow_Load(object sender, EventArgs e)
		{
			// The window stays hidden while its state, size and first page are set up.
			this.Visible = false;

			try
			{
				// Sizes from the config replace the tags set in InitializeComponent; a failure
				// leaves those tags as they were.
				this.menuFontSizeSmall.Tag = this._controller.Config.GetFontSize(OsciroiConfig.FontSizeIndex.Small);
				this.menuFontSizeMedium.Tag = this._controller.Config.GetFontSize(OsciroiConfig.FontSizeIndex.Medium);
				this.menuFontSizeLarge.Tag = this._controller.Config.GetFontSize(OsciroiConfig.FontSizeIndex.Large);
				this.menuFontSizeXLarge.Tag = this._controller.Config.GetFontSize(OsciroiConfig.FontSizeIndex.XLarge);
			}
			catch (Exception) { }

			// SelectNearestFontSizeItem has to run after the tags above are set, because it casts
			// each Tag to int.
			this.InsertHistoryMenu();
			this.SelectNearestFontSizeItem();

			this.WindowState = this._controller.Setting.WindowState;

			// Point.Empty means no location is stored, so the window is centred on the primary
			// screen. A 1920-wide screen and a 600-wide window give x = 660.
			if (this._controller.Setting.WindowLocation == Point.Empty)
			{
				this._controller.Setting.WindowLocation = new Point((Screen.PrimaryScreen.Bounds.Width - this.Width) / 2, (Screen.PrimaryScreen.Bounds.Height - this.Height) / 2);
			}

			this.Location = this._controller.Setting.WindowLocation;

			// An empty stored size takes the form's current size; otherwise the stored size is
			// applied.
			if (this._controller.Setting.WindowSize == System.Drawing.Size.Empty)
			{
				this._controller.Setting.WindowSize = this.Size;
			}
			else
			{
				this.Size = this._controller.Setting.WindowSize;
			}

			// Opens the first history entry when the setting is on. Any exception is shown, and
			// today's empty view is used instead.
			if (this._controller.Setting.AutoOpenLastDiary)
			{
				try
				{
					string[] histories = this._controller.History.GetHistories(true);

					if (histories.Length > 0)
					{
						this.OpenHistoryFile(histories[0]);
					}
					else
					{
						this.ViewDiaries(DateTime.Now);
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
					this.ViewDiaries(DateTime.Now);
				}
			}
			else
			{
				this.ViewDiaries(DateTime.Now);
			}

			this.UpdateDiaryCategoryInfo();
			this.UpdateTitleBar();
			this.SetStatusText("Osciroi 0.463");

			// On first run the guide is shown first, then the start page replaces the browser
			// content.
			if (this._controller.IsFirstRun)
			{
				this._controller.ShowFirstRunGuide();
			}

			if (this._controller.IsFirstRun)
			{
				this.ShowStartPage();
			}

			// Shows the window once everything above has been applied.
			this.Visible = true;
		}

		/// <summary>
		/// 日記のフォルダをエクスプローラーで開きます。
		/// </summary>
		private void menuOpenDiaryDir_Click(object sender, EventArgs e)
		{
			try
			{
				// Opens Explorer with /e on the diary's folder in quotes; errors are ignored.
				Process.Start("EXPLORER.EXE", "/e, \"" + Path.GetDirectoryName(this._diary.FilePath) + "\"");
			}
			catch (Exception) { }
		}

		/// <summary>
		/// 日記の国際化、すなわち文字コードの統一化を行います。
		/// </summary>
		private void menuI18n_Click(object sender, EventArgs e)
		{
			// Conversion happens only after OK and a successful BackupDiary. The contents go from
			// OsciroiInfo.ENC to UTF-8, the encoding is saved, and the diary is reopened, which
			// also hides this menu item.
			DialogResult dr = MessageBox.Show(this, "文字コードを変換し、国際化を行います。" + Environment.NewLine +
				"これにより、外国語や一部の記号が扱えるようになります。" + Environment.NewLine + "万が一に備え、バックアップを保存してください。",
				this.Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk);

			if (dr == DialogResult.OK)
			{
				if (this.BackupDiary())
				{
					DiaryEncodeConverter.Convert(this._diary, OsciroiInfo.ENC, Encoding.UTF8);
					this._diary.Encoding = Encoding.UTF8;
					this._diary.Save();
					this.OpenHistoryFile(this._diary.FilePath);
					this.SetStatusText("日記の国際化が完了しました。");
					return;
				}
			}
			else
			{
				this.SetStatusText("日記の国際化は取り消されました。");
			}
		}

		protected override void Dispose(bool disposing)
		{
			// Releases the components created with the container, the three context menus among
			// them.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds and wires all controls. Of note for the code above: the browser's own shortcuts
		/// and context menu are off, the edit panel and edit toolbar start hidden, the fixed items
		/// of the three context menus are added here, and the Load, Move, Resize and FormClosing
		/// handlers are attached.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainWindow));
			this.webBrowser1 = new System.Windows.Forms.WebBrowser();
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.menuFile = new System.Windows.Forms.ToolStripMenuItem();
			this.menuNew = new System.Windows.Forms.ToolStripMenuItem();
			this.menuOpen = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparatorFile2 = new System.Windows.Forms.ToolStripSeparator();
			this.menuBackup = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparatorFile1 = new System.Windows.Forms.ToolStripSeparator();
			this.menuExport = new System.Windows.Forms.ToolStripMenuItem();
			this.menuExportAsText = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparatorFile5 = new System.Windows.Forms.ToolStripSeparator();
			this.menuPrint = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparatorFile3 = new System.Windows.Forms.ToolStripSeparator();
			this.menuHistory = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparatorHistory1 = new System.Windows.Forms.ToolStripSeparator();
			this.menuClearHistory = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparatorFile4 = new System.Windows.Forms.ToolStripSeparator();
			this.menuExit = new System.Windows.Forms.ToolStripMenuItem();
			this.menuDiary = new System.Windows.Forms.ToolStripMenuItem();
			this.menuToday = new System.Windows.Forms.ToolStripMenuItem();
			this.menuOtherDay = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparatorDiary1 = new System.Windows.Forms.ToolStripSeparator();
			this.menuFind = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparatorDiary2 = new System.Windows.Forms.ToolStripSeparator();
			this.menuRename = new System.Windows.Forms.ToolStripMenuItem();
			this.menuChangeDiaryStyle = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparatorDiary3 = new System.Windows.Forms.ToolStripSeparator();
			this.menuCategory = new System.Windows.Forms.ToolStripMenuItem();
			this.menuEditCategory = new System.Windows.Forms.ToolStripMenuItem();
			this.menuRemoveUnusedCategory = new System.Windows.Forms.ToolStripMenuItem();
			this.menuPassword = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparatorDiary4 = new System.Windows.Forms.ToolStripSeparator();
			this.menuTool = new System.Windows.Forms.ToolStripMenuItem();
			this.menuClean = new System.Windows.Forms.ToolStripMenuItem();
			this.menuRepair = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparatorTool1 = new System.Windows.Forms.ToolStripSeparator();
			this.menuOpenDiaryDir = new System.Windows.Forms.ToolStripMenuItem();
			this.menuI18n = new System.Windows.Forms.ToolStripMenuItem();
			this.menuSetting = new System.Windows.Forms.ToolStripMenuItem();
			this.menuSelectFontSize = new System.Windows.Forms.ToolStripMenuItem();
			this.menuFontSizeXLarge = new System.Windows.Forms.ToolStripMenuItem();
			this.menuFontSizeLarge = new System.Windows.Forms.ToolStripMenuItem();
			this.menuFontSizeMedium = new System.Windows.Forms.ToolStripMenuItem();
			this.menuFontSizeSmall = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparatorSetting1 = new System.Windows.Forms.ToolStripSeparator();
			this.menuAdvancedSetting = new System.Windows.Forms.ToolStripMenuItem();
			this.menuOther = new System.Windows.Forms.ToolStripMenuItem();
			this.menuHelp = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparatorOther1 = new System.Windows.Forms.ToolStripSeparator();
			this.menuCheckForUpdate = new System.Windows.Forms.ToolStripMenuItem();
			this.menuReportBug = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparatorOther2 = new System.Windows.Forms.ToolStripSeparator();
			this.menuAbout = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparatorToolEdit1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripSeparatorToolView1 = new System.Windows.Forms.ToolStripSeparator();
			this.label4 = new System.Windows.Forms.Label();
			this.textBoxTitle = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.buttonCancelEdit = new System.Windows.Forms.Button();
			this.buttonDecideEdit = new System.Windows.Forms.Button();
			this.textBoxContent = new System.Windows.Forms.TextBox();
			this.panelEdit = new System.Windows.Forms.Panel();
			this.linkLabelAddCtg = new System.Windows.Forms.LinkLabel();
			this.textBoxCtg = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.contextMenuStripTag = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.menuClearCategory = new System.Windows.Forms.ToolStripMenuItem();
			this.menuModifyFilter = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparatorCategory = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.splitContainerBrowser = new System.Windows.Forms.SplitContainer();
			this.htmlCalendar1 = new landera.windows.forms.HtmlCalendar();
			this.buttonSelectFilter = new System.Windows.Forms.Button();
			this.toolStripEdit = new System.Windows.Forms.ToolStrip();
			this.menuInsertFixedPhrase = new System.Windows.Forms.ToolStripDropDownButton();
			this.menuInsertImage = new System.Windows.Forms.ToolStripDropDownButton();
			this.menuImageFromFile = new System.Windows.Forms.ToolStripMenuItem();
			this.menuImageFromClipBoard = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripButtonLink = new System.Windows.Forms.ToolStripButton();
			this.menuInsertDateTime = new System.Windows.Forms.ToolStripDropDownButton();
			this.menuInsertQuote = new System.Windows.Forms.ToolStripButton();
			this.toolStripView = new System.Windows.Forms.ToolStrip();
			this.toolStripButtonOpen = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonShowOldest = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonShowPrevYear = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonShowToday = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonShowNextYear = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonShowNewest = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparatorToolView2 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonOtherDay = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparatorToolView3 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonHideArticle = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
			this.contextMenuStripBrowser = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.menuCopyBrowserText = new System.Windows.Forms.ToolStripMenuItem();
			this.menuCopyBrowserImage = new System.Windows.Forms.ToolStripMenuItem();
			this.menuOpenBrowserImage = new System.Windows.Forms.ToolStripMenuItem();
			this.contextMenuStripSelectItem = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.menuDiaryDayView = new System.Windows.Forms.ToolStripMenuItem();
			this.menuNewDiary = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
			this.menuStrip1.SuspendLayout();
			this.panelEdit.SuspendLayout();
			this.contextMenuStripTag.SuspendLayout();
			this.toolStripContainer1.BottomToolStripPanel.SuspendLayout();
			this.toolStripContainer1.ContentPanel.SuspendLayout();
			this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
			this.toolStripContainer1.SuspendLayout();
			this.statusStrip1.SuspendLayout();
			this.splitContainerBrowser.Panel1.SuspendLayout();
			this.splitContainerBrowser.Panel2.SuspendLayout();
			this.splitContainerBrowser.SuspendLayout();
			this.toolStripEdit.SuspendLayout();
			this.toolStripView.SuspendLayout();
			this.contextMenuStripBrowser.SuspendLayout();
			this.contextMenuStripSelectItem.SuspendLayout();
			this.SuspendLayout();
			// 
			// webBrowser1
			// 
			this.webBrowser1.AllowWebBrowserDrop = false;
			this.webBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.webBrowser1.IsWebBrowserContextMenuEnabled = false;
			this.webBrowser1.Location = new System.Drawing.Point(0, 0);
			this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
			this.webBrowser1.Name = "webBrowser1";
			this.webBrowser1.Size = new System.Drawing.Size(433, 302);
			this.webBrowser1.TabIndex = 2;
			this.webBrowser1.Url = new System.Uri("", System.UriKind.Relative);
			this.webBrowser1.WebBrowserShortcutsEnabled = false;
			this.webBrowser1.Navigating += new System.Windows.Forms.WebBrowserNavigatingEventHandler(this.webBrowser1_Navigating);
			this.webBrowser1.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.webBrowser1_PreviewKeyDown);
			// 
			// menuStrip1
			// 
			this.menuStrip1.Dock = System.Windows.Forms.DockStyle.None;
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.menuFile,
				this.menuDiary,
				this.menuSetting,
				this.menuOther});
			this.menuStrip1.Location = new System.Drawing.Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
			this.menuStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.menuStrip1.Size = new System.Drawing.Size(592, 24);
			this.menuStrip1.TabIndex = 0;
			this.menuStrip1.Text = "menuStrip1";
			// 
			// menuFile
			// 
			this.menuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.menuNew,
				this.menuOpen,
				this.toolStripSeparatorFile2,
				this.menuBackup,
				this.toolStripSeparatorFile1,
				this.menuExport,
				this.toolStripSeparatorFile5,
				this.menuPrint,
				this.toolStripSeparatorFile3,
				this.menuHistory,
				this.toolStripSeparatorFile4,
				this.menuExit});
			this.menuFile.Name = "menuFile";
			this.menuFile.Size = new System.Drawing.Size(66, 20);
			this.menuFile.Text = "ファイル(&F)";
			// 
			// menuNew
			// 
			this.menuNew.Image = Resource1.NewFile;
			this.menuNew.Name = "menuNew";
			this.menuNew.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N)));
			this.menuNew.Size = new System.Drawing.Size(173, 22);
			this.menuNew.Text = "新規作成(&N)";
			this.menuNew.Click += new System.EventHandler(this.menuNew_Click);
			// 
			// menuOpen
			// 
			this.menuOpen.Image = Resource1.OpenFile;
			this.menuOpen.Name = "menuOpen";
			this.menuOpen.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
			this.menuOpen.Size = new System.Drawing.Size(173, 22);
			this.menuOpen.Text = "開く(&O)...";
			this.menuOpen.Click += new System.EventHandler(this.menuOpen_Click);
			// 
			// toolStripSeparatorFile2
			// 
			this.toolStripSeparatorFile2.Name = "toolStripSeparatorFile2";
			this.toolStripSeparatorFile2.Size = new System.Drawing.Size(170, 6);
			// 
			// menuBackup
			// 
			this.menuBackup.Image = Resource1.Backup;
			this.menuBackup.Name = "menuBackup";
			this.menuBackup.Size = new System.Drawing.Size(173, 22);
			this.menuBackup.Text = "バックアップ(&B)...";
			this.menuBackup.Click += new System.EventHandler(this.menuBackup_Click);
			// 
			// toolStripSeparatorFile1
			// 
			this.toolStripSeparatorFile1.Name = "toolStripSeparatorFile1";
			this.toolStripSeparatorFile1.Size = new System.Drawing.Size(170, 6);
			// 
			// menuExport
			// 
			this.menuExport.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.menuExportAsText});
			this.menuExport.Name = "menuExport";
			this.menuExport.Size = new System.Drawing.Size(173, 22);
			this.menuExport.Text = "エクスポート(&E)";
			// 
			// menuExportAsText
			// 
			this.menuExportAsText.Name = "menuExportAsText";
			this.menuExportAsText.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) | System.Windows.Forms.Keys.E)));
			this.menuExportAsText.Size = new System.Drawing.Size(218, 22);
			this.menuExportAsText.Text = "テキスト形式(&T)...";
			this.menuExportAsText.Click += new System.EventHandler(this.menuExportAsText_Click);
			// 
			// toolStripSeparatorFile5
			// 
			this.toolStripSeparatorFile5.Name = "toolStripSeparatorFile5";
			this.toolStripSeparatorFile5.Size = new System.Drawing.Size(170, 6);
			// 
			// menuPrint
			// 
			this.menuPrint.Image = Resource1.Print;
			this.menuPrint.Name = "menuPrint";
			this.menuPrint.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.P)));
			this.menuPrint.Size = new System.Drawing.Size(173, 22);
			this.menuPrint.Text = "印刷(&P)...";
			this.menuPrint.Click += new System.EventHandler(this.menuPrint_Click);
			// 
			// toolStripSeparatorFile3
			// 
			this.toolStripSeparatorFile3.Name = "toolStripSeparatorFile3";
			this.toolStripSeparatorFile3.Size = new System.Drawing.Size(170, 6);
			// 
			// menuHistory
			// 
			this.menuHistory.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.toolStripSeparatorHistory1,
				this.menuClearHistory});
			this.menuHistory.Name = "menuHistory";
			this.menuHistory.Size = new System.Drawing.Size(173, 22);
			this.menuHistory.Text = "最近使ったファイル(&H)";
			// 
			// toolStripSeparatorHistory1
			// 
			this.toolStripSeparatorHistory1.Name = "toolStripSeparatorHistory1";
			this.toolStripSeparatorHistory1.Size = new System.Drawing.Size(140, 6);
			// 
			// menuClearHistory
			// 
			this.menuClearHistory.Name = "menuClearHistory";
			this.menuClearHistory.Size = new System.Drawing.Size(143, 22);
			this.menuClearHistory.Text = "履歴を消去(&C)";
			this.menuClearHistory.Click += new System.EventHandler(this.clearHistoryToolStripMenuItem_Click);
			// 
			// toolStripSeparatorFile4
			// 
			this.toolStripSeparatorFile4.Name = "toolStripSeparatorFile4";
			this.toolStripSeparatorFile4.Size = new System.Drawing.Size(170, 6);
			// 
			// menuExit
			// 
			this.menuExit.Name = "menuExit";
			this.menuExit.Size = new System.Drawing.Size(173, 22);
			this.menuExit.Text = "終了(&X)";
			this.menuExit.Click += new System.EventHandler(this.menuExit_Click);
			// 
			// menuDiary
			// 
			this.menuDiary.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.menuToday,
				this.menuOtherDay,
				this.toolStripSeparatorDiary1,
				this.menuFind,
				this.toolStripSeparatorDiary2,
				this.menuRename,
				this.menuChangeDiaryStyle,
				this.toolStripSeparatorDiary3,
				this.menuCategory,
				this.menuPassword,
				this.toolStripSeparatorDiary4,
				this.menuTool});
			this.menuDiary.Name = "menuDiary";
			this.menuDiary.Size = new System.Drawing.Size(57, 20);
			this.menuDiary.Text = "日記(&D)";
			this.menuDiary.DropDownOpening += new System.EventHandler(this.menuDiary_DropDownOpening);
			// 
			// menuToday
			// 
			this.menuToday.Name = "menuToday";
			this.menuToday.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) | System.Windows.Forms.Keys.N)));
			this.menuToday.Size = new System.Drawing.Size(257, 22);
			this.menuToday.Text = "今日の日記をつける(&T)";
			this.menuToday.Click += new System.EventHandler(this.menuToday_Click);
			// 
			// menuOtherDay
			// 
			this.menuOtherDay.Enabled = false;
			this.menuOtherDay.Image = Resource1.OtherDay;
			this.menuOtherDay.Name = "menuOtherDay";
			this.menuOtherDay.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) | System.Windows.Forms.Keys.M)));
			this.menuOtherDay.Size = new System.Drawing.Size(257, 22);
			this.menuOtherDay.Text = "ある日の日記をつける(&O)";
			this.menuOtherDay.Visible = false;
			this.menuOtherDay.Click += new System.EventHandler(this.menuOtherDay_Click);
			// 
			// toolStripSeparatorDiary1
			// 
			this.toolStripSeparatorDiary1.Name = "toolStripSeparatorDiary1";
			this.toolStripSeparatorDiary1.Size = new System.Drawing.Size(254, 6);
			// 
			// menuFind
			// 
			this.menuFind.Image = Resource1.Find;
			this.menuFind.Name = "menuFind";
			this.menuFind.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F)));
			this.menuFind.Size = new System.Drawing.Size(257, 22);
			this.menuFind.Text = "検索(&F)...";
			this.menuFind.Click += new System.EventHandler(this.menuFind_Click);
			// 
			// toolStripSeparatorDiary2
			// 
			this.toolStripSeparatorDiary2.Name = "toolStripSeparatorDiary2";
			this.toolStripSeparatorDiary2.Size = new System.Drawing.Size(254, 6);
			// 
			// menuRename
			// 
			this.menuRename.Name = "menuRename";
			this.menuRename.Size = new System.Drawing.Size(257, 22);
			this.menuRename.Text = "題名を変更(&R)...";
			this.menuRename.Click += new System.EventHandler(this.rename_Click);
			// 
			// menuChangeDiaryStyle
			// 
			this.menuChangeDiaryStyle.Name = "menuChangeDiaryStyle";
			this.menuChangeDiaryStyle.Size = new System.Drawing.Size(257, 22);
			this.menuChangeDiaryStyle.Text = "日記のスタイルを変更(&D)...";
			this.menuChangeDiaryStyle.Click += new System.EventHandler(this.menuChangeDiaryStyle_Click);
			// 
			// toolStripSeparatorDiary3
			// 
			this.toolStripSeparatorDiary3.Name = "toolStripSeparatorDiary3";
			this.toolStripSeparatorDiary3.Size = new System.Drawing.Size(254, 6);
			// 
			// menuCategory
			// 
			this.menuCategory.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.menuEditCategory,
				this.menuRemoveUnusedCategory});
			this.menuCategory.Name = "menuCategory";
			this.menuCategory.Size = new System.Drawing.Size(257, 22);
			this.menuCategory.Text = "カテゴリ(&C)";
			// 
			// menuEditCategory
			// 
			this.menuEditCategory.Name = "menuEditCategory";
			this.menuEditCategory.Size = new System.Drawing.Size(199, 22);
			this.menuEditCategory.Text = "カテゴリを編集(&E)...";
			this.menuEditCategory.Click += new System.EventHandler(this.editCategoryToolStripMenuItem_Click);
			// 
			// menuRemoveUnusedCategory
			// 
			this.menuRemoveUnusedCategory.Name = "menuRemoveUnusedCategory";
			this.menuRemoveUnusedCategory.Size = new System.Drawing.Size(199, 22);
			this.menuRemoveUnusedCategory.Text = "未使用のカテゴリを削除(&D)";
			this.menuRemoveUnusedCategory.Click += new System.EventHandler(this.removeUnusedCategoryToolStripMenuItem_Click);
			// 
			// menuPassword
			// 
			this.menuPassword.Image = Resource1.Password;
			this.menuPassword.Name = "menuPassword";
			this.menuPassword.Size = new System.Drawing.Size(257, 22);
			this.menuPassword.Text = "簡易パスワードを設定(&L)...";
			this.menuPassword.Click += new System.EventHandler(this.menuPassword_Click);
			// 
			// toolStripSeparatorDiary4
			// 
			this.toolStripSeparatorDiary4.Name = "toolStripSeparatorDiary4";
			this.toolStripSeparatorDiary4.Size = new System.Drawing.Size(254, 6);
			// 
			// menuTool
			// 
			this.menuTool.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.menuClean,
				this.menuRepair,
				this.toolStripSeparatorTool1,
				this.menuOpenDiaryDir,
				this.menuI18n});
			this.menuTool.Name = "menuTool";
			this.menuTool.Size = new System.Drawing.Size(257, 22);
			this.menuTool.Text = "その他の機能(&E)";
			// 
			// menuClean
			// 
			this.menuClean.Name = "menuClean";
			this.menuClean.Size = new System.Drawing.Size(185, 22);
			this.menuClean.Text = "未参照画像を削除(&C)...";
			this.menuClean.Click += new System.EventHandler(this.menuClean_Click);
			// 
			// menuRepair
			// 
			this.menuRepair.Name = "menuRepair";
			this.menuRepair.Size = new System.Drawing.Size(185, 22);
			this.menuRepair.Text = "日記情報を修復(&R)";
			this.menuRepair.Click += new System.EventHandler(this.menuRepair_Click);
			// 
			// toolStripSeparatorTool1
			// 
			this.toolStripSeparatorTool1.Name = "toolStripSeparatorTool1";
			this.toolStripSeparatorTool1.Size = new System.Drawing.Size(182, 6);
			// 
			// menuOpenDiaryDir
			// 
			this.menuOpenDiaryDir.Name = "menuOpenDiaryDir";
			this.menuOpenDiaryDir.Size = new System.Drawing.Size(185, 22);
			this.menuOpenDiaryDir.Text = "日記のフォルダを開く(&O)";
			this.menuOpenDiaryDir.Click += new System.EventHandler(this.menuOpenDiaryDir_Click);
			// 
			// menuI18n
			// 
			this.menuI18n.Name = "menuI18n";
			this.menuI18n.Size = new System.Drawing.Size(185, 22);
			this.menuI18n.Text = "日記を国際化(&I)...";
			this.menuI18n.Click += new System.EventHandler(this.menuI18n_Click);
			// 
			// menuSetting
			// 
			this.menuSetting.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.menuSelectFontSize,
				this.toolStripSeparatorSetting1,
				this.menuAdvancedSetting});
			this.menuSetting.Name = "menuSetting";
			this.menuSetting.Size = new System.Drawing.Size(80, 20);
			this.menuSetting.Text = "本体設定(&S)";
			// 
			// menuSelectFontSize
			// 
			this.menuSelectFontSize.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.menuFontSizeXLarge,
				this.menuFontSizeLarge,
				this.menuFontSizeMedium,
				this.menuFontSizeSmall});
			this.menuSelectFontSize.Name = "menuSelectFontSize";
			this.menuSelectFontSize.Size = new System.Drawing.Size(149, 22);
			this.menuSelectFontSize.Text = "文字の大きさ(&C)";
			// 
			// menuFontSizeXLarge
			// 
			this.menuFontSizeXLarge.Name = "menuFontSizeXLarge";
			this.menuFontSizeXLarge.Size = new System.Drawing.Size(109, 22);
			this.menuFontSizeXLarge.Tag = "20";
			this.menuFontSizeXLarge.Text = "特大(&X)";
			this.menuFontSizeXLarge.Click += new System.EventHandler(this.menuFontSize_Click);
			// 
			// menuFontSizeLarge
			// 
			this.menuFontSizeLarge.Name = "menuFontSizeLarge";
			this.menuFontSizeLarge.Size = new System.Drawing.Size(109, 22);
			this.menuFontSizeLarge.Tag = "16";
			this.menuFontSizeLarge.Text = "大(&L)";
			this.menuFontSizeLarge.Click += new System.EventHandler(this.menuFontSize_Click);
			// 
			// menuFontSizeMedium
			// 
			this.menuFontSizeMedium.Name = "menuFontSizeMedium";
			this.menuFontSizeMedium.Size = new System.Drawing.Size(109, 22);
			this.menuFontSizeMedium.Tag = "12";
			this.menuFontSizeMedium.Text = "中(&M)";
			this.menuFontSizeMedium.Click += new System.EventHandler(this.menuFontSize_Click);
			// 
			// menuFontSizeSmall
			// 
			this.menuFontSizeSmall.Name = "menuFontSizeSmall";
			this.menuFontSizeSmall.Size = new System.Drawing.Size(109, 22);
			this.menuFontSizeSmall.Tag = "10";
			this.menuFontSizeSmall.Text = "小(&S)";
			this.menuFontSizeSmall.Click += new System.EventHandler(this.menuFontSize_Click);
			// 
			// toolStripSeparatorSetting1
			// 
			this.toolStripSeparatorSetting1.Name = "toolStripSeparatorSetting1";
			this.toolStripSeparatorSetting1.Size = new System.Drawing.Size(146, 6);
			// 
			// menuAdvancedSetting
			// 
			this.menuAdvancedSetting.Image = Resource1.Setting;
			this.menuAdvancedSetting.Name = "menuAdvancedSetting";
			this.menuAdvancedSetting.Size = new System.Drawing.Size(149, 22);
			this.menuAdvancedSetting.Text = "詳細設定(&A)...";
			this.menuAdvancedSetting.Click += new System.EventHandler(this.menuAdvancedSetting_Click);
			// 
			// menuOther
			// 
			this.menuOther.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.menuHelp,
				this.toolStripSeparatorOther1,
				this.menuCheckForUpdate,
				this.menuReportBug,
				this.toolStripSeparatorOther2,
				this.menuAbout});
			this.menuOther.Name = "menuOther";
			this.menuOther.Size = new System.Drawing.Size(64, 20);
			this.menuOther.Text = "その他(&O)";
			// 
			// menuHelp
			// 
			this.menuHelp.Image = Resource1.Help;
			this.menuHelp.Name = "menuHelp";
			this.menuHelp.Size = new System.Drawing.Size(172, 22);
			this.menuHelp.Text = "ヘルプ(&H)...";
			this.menuHelp.Click += new System.EventHandler(this.menuOpenHelp_Click);
			// 
			// toolStripSeparatorOther1
			// 
			this.toolStripSeparatorOther1.Name = "toolStripSeparatorOther1";
			this.toolStripSeparatorOther1.Size = new System.Drawing.Size(169, 6);
			// 
			// menuCheckForUpdate
			// 
			this.menuCheckForUpdate.Name = "menuCheckForUpdate";
			this.menuCheckForUpdate.Size = new System.Drawing.Size(172, 22);
			this.menuCheckForUpdate.Text = "最新版を確認(&U)";
			this.menuCheckForUpdate.Click += new System.EventHandler(this.menuCheckForUpdate_Click);
			// 
			// menuReportBug
			// 
			this.menuReportBug.Name = "menuReportBug";
			this.menuReportBug.Size = new System.Drawing.Size(172, 22);
			this.menuReportBug.Text = "不具合を報告(&R)...";
			this.menuReportBug.Click += new System.EventHandler(this.menuReportBug_Click);
			// 
			// toolStripSeparatorOther2
			// 
			this.toolStripSeparatorOther2.Name = "toolStripSeparatorOther2";
			this.toolStripSeparatorOther2.Size = new System.Drawing.Size(169, 6);
			// 
			// menuAbout
			// 
			this.menuAbout.Image = Resource1.About;
			this.menuAbout.Name = "menuAbout";
			this.menuAbout.Size = new System.Drawing.Size(172, 22);
			this.menuAbout.Text = "このソフトについて(&A)...";
			this.menuAbout.Click += new System.EventHandler(this.menuAbout_Click);
			// 
			// toolStripSeparatorToolEdit1
			// 
			this.toolStripSeparatorToolEdit1.Name = "toolStripSeparatorToolEdit1";
			this.toolStripSeparatorToolEdit1.Size = new System.Drawing.Size(6, 25);
			// 
			// toolStripSeparatorToolView1
			// 
			this.toolStripSeparatorToolView1.Name = "toolStripSeparatorToolView1";
			this.toolStripSeparatorToolView1.Size = new System.Drawing.Size(6, 25);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(3, 8);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(59, 12);
			this.label4.TabIndex = 1;
			this.label4.Text = "表示条件 :";
			this.label4.DoubleClick += new System.EventHandler(this.label4_DoubleClick);
			// 
			// textBoxTitle
			// 
			this.textBoxTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxTitle.ImeMode = System.Windows.Forms.ImeMode.On;
			this.textBoxTitle.Location = new System.Drawing.Point(70, 3);
			this.textBoxTitle.Name = "textBoxTitle";
			this.textBoxTitle.Size = new System.Drawing.Size(519, 19);
			this.textBoxTitle.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(3, 6);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(61, 12);
			this.label2.TabIndex = 0;
			this.label2.Text = "タイトル(&T) :";
			// 
			// buttonCancelEdit
			// 
			this.buttonCancelEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonCancelEdit.AutoSize = true;
			this.buttonCancelEdit.Location = new System.Drawing.Point(517, 275);
			this.buttonCancelEdit.Name = "buttonCancelEdit";
			this.buttonCancelEdit.Size = new System.Drawing.Size(72, 24);
			this.buttonCancelEdit.TabIndex = 8;
			this.buttonCancelEdit.Text = "取消(&C)";
			this.buttonCancelEdit.UseVisualStyleBackColor = true;
			this.buttonCancelEdit.Click += new System.EventHandler(this.buttonCancelEdit_Click);
			// 
			// buttonDecideEdit
			// 
			this.buttonDecideEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonDecideEdit.AutoSize = true;
			this.buttonDecideEdit.Location = new System.Drawing.Point(422, 275);
			this.buttonDecideEdit.Name = "buttonDecideEdit";
			this.buttonDecideEdit.Size = new System.Drawing.Size(89, 24);
			this.buttonDecideEdit.TabIndex = 7;
			this.buttonDecideEdit.Text = "確定(&O)";
			this.buttonDecideEdit.UseVisualStyleBackColor = true;
			this.buttonDecideEdit.Click += new System.EventHandler(this.buttonDecideEdit_Click);
			// 
			// textBoxContent
			// 
			this.textBoxContent.AcceptsTab = true;
			this.textBoxContent.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxContent.ImeMode = System.Windows.Forms.ImeMode.On;
			this.textBoxContent.Location = new System.Drawing.Point(0, 28);
			this.textBoxContent.MaxLength = 0;
			this.textBoxContent.Multiline = true;
			this.textBoxContent.Name = "textBoxContent";
			this.textBoxContent.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBoxContent.Size = new System.Drawing.Size(589, 216);
			this.textBoxContent.TabIndex = 2;
			// 
			// panelEdit
			// 
			this.panelEdit.BackColor = System.Drawing.SystemColors.Control;
			this.panelEdit.Controls.Add(this.linkLabelAddCtg);
			this.panelEdit.Controls.Add(this.textBoxCtg);
			this.panelEdit.Controls.Add(this.buttonDecideEdit);
			this.panelEdit.Controls.Add(this.buttonCancelEdit);
			this.panelEdit.Controls.Add(this.label3);
			this.panelEdit.Controls.Add(this.label2);
			this.panelEdit.Controls.Add(this.textBoxContent);
			this.panelEdit.Controls.Add(this.textBoxTitle);
			this.panelEdit.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelEdit.Location = new System.Drawing.Point(0, 0);
			this.panelEdit.Name = "panelEdit";
			this.panelEdit.Size = new System.Drawing.Size(592, 302);
			this.panelEdit.TabIndex = 0;
			this.panelEdit.Visible = false;
			// 
			// linkLabelAddCtg
			// 
			this.linkLabelAddCtg.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.linkLabelAddCtg.AutoSize = true;
			this.linkLabelAddCtg.Location = new System.Drawing.Point(483, 253);
			this.linkLabelAddCtg.Name = "linkLabelAddCtg";
			this.linkLabelAddCtg.Size = new System.Drawing.Size(106, 12);
			this.linkLabelAddCtg.TabIndex = 6;
			((System.Windows.Forms.Label)this.linkLabelAddCtg).TabStop = true;
			this.linkLabelAddCtg.Text = "既存のカテゴリを追加";
			this.linkLabelAddCtg.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelAddCtg_LinkClicked);
			// 
			// textBoxCtg
			// 
			this.textBoxCtg.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxCtg.Location = new System.Drawing.Point(70, 250);
			this.textBoxCtg.Name = "textBoxCtg";
			this.textBoxCtg.Size = new System.Drawing.Size(407, 19);
			this.textBoxCtg.TabIndex = 5;
			this.textBoxCtg.Leave += new System.EventHandler(this.textBoxCtg_Leave);
			this.textBoxCtg.Enter += new System.EventHandler(this.textBoxCtg_Enter);
			// 
			// label3
			// 
			this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(3, 253);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(61, 12);
			this.label3.TabIndex = 4;
			this.label3.Text = "カテゴリ(&G) :";
			// 
			// contextMenuStripTag
			// 
			this.contextMenuStripTag.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.menuClearCategory,
				this.menuModifyFilter,
				this.toolStripSeparatorCategory});
			this.contextMenuStripTag.Name = "contextMenuStripTag";
			this.contextMenuStripTag.Size = new System.Drawing.Size(175, 54);
			this.contextMenuStripTag.Closed += new System.Windows.Forms.ToolStripDropDownClosedEventHandler(this.contextMenuStripTag_Closed);
			// 
			// menuClearCategory
			// 
			this.menuClearCategory.Name = "menuClearCategory";
			this.menuClearCategory.Size = new System.Drawing.Size(174, 22);
			this.menuClearCategory.Text = "(なし)";
			this.menuClearCategory.Click += new System.EventHandler(this.menuClearCategory_Click);
			// 
			// menuModifyFilter
			// 
			this.menuModifyFilter.Image = Resource1.Find;
			this.menuModifyFilter.Name = "menuModifyFilter";
			this.menuModifyFilter.Size = new System.Drawing.Size(174, 22);
			this.menuModifyFilter.Text = "検索条件を変更(&M)...";
			this.menuModifyFilter.Visible = false;
			this.menuModifyFilter.Click += new System.EventHandler(this.menuModifyFilter_Click);
			// 
			// toolStripSeparatorCategory
			// 
			this.toolStripSeparatorCategory.Name = "toolStripSeparatorCategory";
			this.toolStripSeparatorCategory.Size = new System.Drawing.Size(171, 6);
			// 
			// toolStripContainer1
			// 
			// 
			// toolStripContainer1.BottomToolStripPanel
			// 
			this.toolStripContainer1.BottomToolStripPanel.Controls.Add(this.statusStrip1);
			this.toolStripContainer1.BottomToolStripPanel.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			// 
			// toolStripContainer1.ContentPanel
			// 
			this.toolStripContainer1.ContentPanel.Controls.Add(this.splitContainerBrowser);
			this.toolStripContainer1.ContentPanel.Controls.Add(this.panelEdit);
			this.toolStripContainer1.ContentPanel.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
			this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(592, 302);
			this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.toolStripContainer1.LeftToolStripPanelVisible = false;
			this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
			this.toolStripContainer1.Name = "toolStripContainer1";
			this.toolStripContainer1.RightToolStripPanelVisible = false;
			this.toolStripContainer1.Size = new System.Drawing.Size(592, 373);
			this.toolStripContainer1.TabIndex = 14;
			this.toolStripContainer1.Text = "toolStripContainer1";
			// 
			// toolStripContainer1.TopToolStripPanel
			// 
			this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.menuStrip1);
			this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStripEdit);
			this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStripView);
			this.toolStripContainer1.TopToolStripPanel.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			// 
			// statusStrip1
			// 
			this.statusStrip1.Dock = System.Windows.Forms.DockStyle.None;
			this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.statusLabel});
			this.statusStrip1.Location = new System.Drawing.Point(0, 0);
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.Size = new System.Drawing.Size(592, 22);
			this.statusStrip1.TabIndex = 0;
			// 
			// statusLabel
			// 
			this.statusLabel.Name = "statusLabel";
			this.statusLabel.Size = new System.Drawing.Size(114, 17);
			this.statusLabel.Text = "toolStripStatusLabel1";
			// 
			// splitContainerBrowser
			// 
			this.splitContainerBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainerBrowser.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.splitContainerBrowser.Location = new System.Drawing.Point(0, 0);
			this.splitContainerBrowser.Name = "splitContainerBrowser";
			// 
			// splitContainerBrowser.Panel1
			// 
			this.splitContainerBrowser.Panel1.Controls.Add(this.htmlCalendar1);
			this.splitContainerBrowser.Panel1.Controls.Add(this.buttonSelectFilter);
			this.splitContainerBrowser.Panel1.Controls.Add(this.label4);
			// 
			// splitContainerBrowser.Panel2
			// 
			this.splitContainerBrowser.Panel2.Controls.Add(this.webBrowser1);
			this.splitContainerBrowser.Size = new System.Drawing.Size(592, 302);
			this.splitContainerBrowser.SplitterDistance = 155;
			this.splitContainerBrowser.TabIndex = 5;
			// 
			// htmlCalendar1
			// 
			((System.Windows.Forms.Control)this.htmlCalendar1).Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.htmlCalendar1.BoldedDates = null;
			this.htmlCalendar1.Encoding = ((System.Text.Encoding)(resources.GetObject("htmlCalendar1.Encoding")));
			this.htmlCalendar1.Holidays = null;
			((System.Windows.Forms.Control)this.htmlCalendar1).Location = new System.Drawing.Point(0, 32);
			((System.Windows.Forms.Control)this.htmlCalendar1).Name = "htmlCalendar1";
			this.htmlCalendar1.Selection = new System.DateTime(2009, 1, 24, 0, 0, 0, 0);
			((System.Windows.Forms.Control)this.htmlCalendar1).Size = new System.Drawing.Size(152, 270);
			this.htmlCalendar1.SourceFilePath = null;
			((System.Windows.Forms.Control)this.htmlCalendar1).TabIndex = 1;
			this.htmlCalendar1.UpdateWhenMonthChanged = false;
			((System.Windows.Forms.Control)this.htmlCalendar1).PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.webBrowser1_PreviewKeyDown);
			this.htmlCalendar1.Extending += new landera.windows.forms.HtmlCalendarExtendEventHandler(this.htmlCalendar1_Extending);
			this.htmlCalendar1.SelectionDateClicked += new System.EventHandler(this.htmlCalendar1_SelectionDateClicked);
			this.htmlCalendar1.Navigating += new System.Windows.Forms.WebBrowserNavigatingEventHandler(this.htmlCalendar1_Navigating);
			this.htmlCalendar1.DateChanged += new System.EventHandler(this.htmlCalendar1_DateChanged);
			this.htmlCalendar1.DisplayedMonthChanged += new System.EventHandler(this.htmlCalendar1_DisplayedMonthChanged);
			// 
			// buttonSelectFilter
			// 
			this.buttonSelectFilter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.buttonSelectFilter.AutoEllipsis = true;
			this.buttonSelectFilter.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.buttonSelectFilter.Image = Resource1.Filter;
			this.buttonSelectFilter.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.buttonSelectFilter.Location = new System.Drawing.Point(69, 3);
			this.buttonSelectFilter.Name = "buttonSelectFilter";
			this.buttonSelectFilter.Size = new System.Drawing.Size(83, 23);
			this.buttonSelectFilter.TabIndex = 4;
			this.buttonSelectFilter.Text = "(なし)";
			this.buttonSelectFilter.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonSelectFilter.UseMnemonic = false;
			this.buttonSelectFilter.UseVisualStyleBackColor = false;
			this.buttonSelectFilter.Click += new System.EventHandler(this.buttonSelectFilter_Click);
			// 
			// toolStripEdit
			// 
			this.toolStripEdit.Dock = System.Windows.Forms.DockStyle.None;
			this.toolStripEdit.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStripEdit.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.menuInsertFixedPhrase,
				this.toolStripSeparatorToolEdit1,
				this.menuInsertImage,
				this.toolStripButtonLink,
				this.menuInsertDateTime,
				this.menuInsertQuote});
			this.toolStripEdit.Location = new System.Drawing.Point(0, 24);
			this.toolStripEdit.Name = "toolStripEdit";
			this.toolStripEdit.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.toolStripEdit.Size = new System.Drawing.Size(362, 25);
			this.toolStripEdit.Stretch = true;
			this.toolStripEdit.TabIndex = 4;
			this.toolStripEdit.Visible = false;
			// 
			// menuInsertFixedPhrase
			// 
			this.menuInsertFixedPhrase.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.menuInsertFixedPhrase.Image = ((System.Drawing.Image)(resources.GetObject("menuInsertFixedPhrase.Image")));
			this.menuInsertFixedPhrase.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.menuInsertFixedPhrase.Name = "menuInsertFixedPhrase";
			this.menuInsertFixedPhrase.Size = new System.Drawing.Size(69, 22);
			this.menuInsertFixedPhrase.Text = "定型文(&P)";
			this.menuInsertFixedPhrase.ToolTipText = "定型文を挿入";
			this.menuInsertFixedPhrase.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.menuInsertFixedPhrase_DropDownItemClicked);
			this.menuInsertFixedPhrase.DropDownOpening += new System.EventHandler(this.menuInsertFixedPhrase_DropDownOpening);
			// 
			// menuInsertImage
			// 
			this.menuInsertImage.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.menuImageFromFile,
				this.menuImageFromClipBoard});
			this.menuInsertImage.Image = Resource1.Image;
			this.menuInsertImage.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.menuInsertImage.Name = "menuInsertImage";
			this.menuInsertImage.Size = new System.Drawing.Size(69, 22);
			this.menuInsertImage.Text = "画像(&I)";
			this.menuInsertImage.ToolTipText = "画像を挿入";
			// 
			// menuImageFromFile
			// 
			this.menuImageFromFile.Name = "menuImageFromFile";
			this.menuImageFromFile.Size = new System.Drawing.Size(143, 22);
			this.menuImageFromFile.Text = "ファイルから(&F)...";
			this.menuImageFromFile.Click += new System.EventHandler(this.menuImageFromFile_Click);
			// 
			// menuImageFromClipBoard
			// 
			this.menuImageFromClipBoard.Name = "menuImageFromClipBoard";
			this.menuImageFromClipBoard.Size = new System.Drawing.Size(143, 22);
			this.menuImageFromClipBoard.Text = "貼り付け(&P)...";
			this.menuImageFromClipBoard.Click += new System.EventHandler(this.menuImageFromClipBoard_Click);
			// 
			// toolStripButtonLink
			// 
			this.toolStripButtonLink.Image = Resource1.Link;
			this.toolStripButtonLink.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonLink.Name = "toolStripButtonLink";
			this.toolStripButtonLink.Size = new System.Drawing.Size(71, 22);
			this.toolStripButtonLink.Text = "リンク(&A)...";
			this.toolStripButtonLink.ToolTipText = "リンクを挿入";
			this.toolStripButtonLink.Click += new System.EventHandler(this.toolStripButtonLink_Click);
			// 
			// menuInsertDateTime
			// 
			this.menuInsertDateTime.Image = Resource1.DateTime;
			this.menuInsertDateTime.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.menuInsertDateTime.Name = "menuInsertDateTime";
			this.menuInsertDateTime.Size = new System.Drawing.Size(73, 22);
			this.menuInsertDateTime.Text = "日時(&T)";
			this.menuInsertDateTime.ToolTipText = "日時を挿入";
			this.menuInsertDateTime.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.menuInsertDateTime_DropDownItemClicked);
			this.menuInsertDateTime.DropDownOpening += new System.EventHandler(this.menuInsertDateTime_DropDownOpening);
			// 
			// menuInsertQuote
			// 
			this.menuInsertQuote.Image = Resource1.Quote;
			this.menuInsertQuote.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.menuInsertQuote.Name = "menuInsertQuote";
			this.menuInsertQuote.Size = new System.Drawing.Size(71, 22);
			this.menuInsertQuote.Text = "引用(&Q)...";
			this.menuInsertQuote.ToolTipText = "引用文を挿入";
			this.menuInsertQuote.Click += new System.EventHandler(this.toolStripButtonQuote_Click);
			// 
			// toolStripView
			// 
			this.toolStripView.Dock = System.Windows.Forms.DockStyle.None;
			this.toolStripView.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStripView.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.toolStripButtonOpen,
				this.toolStripSeparatorToolView1,
				this.toolStripButtonShowOldest,
				this.toolStripButtonShowPrevYear,
				this.toolStripButtonShowToday,
				this.toolStripButtonShowNextYear,
				this.toolStripButtonShowNewest,
				this.toolStripSeparatorToolView2,
				this.toolStripButtonOtherDay,
				this.toolStripSeparatorToolView3,
				this.toolStripButtonHideArticle});
			this.toolStripView.Location = new System.Drawing.Point(0, 24);
			this.toolStripView.Name = "toolStripView";
			this.toolStripView.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.toolStripView.Size = new System.Drawing.Size(592, 25);
			this.toolStripView.Stretch = true;
			this.toolStripView.TabIndex = 3;
			this.toolStripView.Text = "toolStrip1";
			// 
			// toolStripButtonOpen
			// 
			this.toolStripButtonOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonOpen.Image = Resource1.OpenFile;
			this.toolStripButtonOpen.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonOpen.Name = "toolStripButtonOpen";
			this.toolStripButtonOpen.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonOpen.Text = "toolStripButton1";
			this.toolStripButtonOpen.ToolTipText = "開く";
			this.toolStripButtonOpen.Click += new System.EventHandler(this.menuOpen_Click);
			// 
			// toolStripButtonShowOldest
			// 
			this.toolStripButtonShowOldest.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonShowOldest.Image = Resource1.ShowOldest;
			this.toolStripButtonShowOldest.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonShowOldest.Name = "toolStripButtonShowOldest";
			this.toolStripButtonShowOldest.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonShowOldest.Text = "toolStripButton1";
			this.toolStripButtonShowOldest.ToolTipText = "最も古い記事を表示";
			this.toolStripButtonShowOldest.Click += new System.EventHandler(this.toolStripButtonShowOldest_Click);
			// 
			// toolStripButtonShowPrevYear
			// 
			this.toolStripButtonShowPrevYear.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonShowPrevYear.Image = Resource1.PrevYear;
			this.toolStripButtonShowPrevYear.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonShowPrevYear.Name = "toolStripButtonShowPrevYear";
			this.toolStripButtonShowPrevYear.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonShowPrevYear.Text = "toolStripButton3";
			this.toolStripButtonShowPrevYear.ToolTipText = "1年前に移動";
			this.toolStripButtonShowPrevYear.Click += new System.EventHandler(this.toolStripButtonShowPrevYear_Click);
			// 
			// toolStripButtonShowToday
			// 
			this.toolStripButtonShowToday.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonShowToday.Image = Resource1.Today;
			this.toolStripButtonShowToday.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonShowToday.Name = "toolStripButtonShowToday";
			this.toolStripButtonShowToday.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonShowToday.Text = "toolStripButton4";
			this.toolStripButtonShowToday.ToolTipText = "今日に移動";
			this.toolStripButtonShowToday.Click += new System.EventHandler(this.toolStripButtonShowToday_Click);
			// 
			// toolStripButtonShowNextYear
			// 
			this.toolStripButtonShowNextYear.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonShowNextYear.Image = Resource1.NextYear;
			this.toolStripButtonShowNextYear.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonShowNextYear.Name = "toolStripButtonShowNextYear";
			this.toolStripButtonShowNextYear.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonShowNextYear.Text = "toolStripButton5";
			this.toolStripButtonShowNextYear.ToolTipText = "1年後に移動";
			this.toolStripButtonShowNextYear.Click += new System.EventHandler(this.toolStripButtonShowNextYear_Click);
			// 
			// toolStripButtonShowNewest
			// 
			this.toolStripButtonShowNewest.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonShowNewest.Image = Resource1.ShowNewest;
			this.toolStripButtonShowNewest.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonShowNewest.Name = "toolStripButtonShowNewest";
			this.toolStripButtonShowNewest.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonShowNewest.Text = "toolStripButton7";
			this.toolStripButtonShowNewest.ToolTipText = "最新の記事を表示";
			this.toolStripButtonShowNewest.Click += new System.EventHandler(this.toolStripButtonShowNewest_Click);
			// 
			// toolStripSeparatorToolView2
			// 
			this.toolStripSeparatorToolView2.Name = "toolStripSeparatorToolView2";
			this.toolStripSeparatorToolView2.Size = new System.Drawing.Size(6, 25);
			// 
			// toolStripButtonOtherDay
			// 
			this.toolStripButtonOtherDay.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonOtherDay.Image = Resource1.OtherDay;
			this.toolStripButtonOtherDay.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonOtherDay.Name = "toolStripButtonOtherDay";
			this.toolStripButtonOtherDay.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonOtherDay.Text = "選択日の日記をつける";
			this.toolStripButtonOtherDay.ToolTipText = "選択日の日記をつける";
			this.toolStripButtonOtherDay.Click += new System.EventHandler(this.menuOtherDay_Click);
			// 
			// toolStripSeparatorToolView3
			// 
			this.toolStripSeparatorToolView3.Name = "toolStripSeparatorToolView3";
			this.toolStripSeparatorToolView3.Size = new System.Drawing.Size(6, 25);
			// 
			// toolStripButtonHideArticle
			// 
			this.toolStripButtonHideArticle.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonHideArticle.Image = Resource1.HideArticle;
			this.toolStripButtonHideArticle.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonHideArticle.Name = "toolStripButtonHideArticle";
			this.toolStripButtonHideArticle.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonHideArticle.Text = "toolStripButton1";
			this.toolStripButtonHideArticle.ToolTipText = "記事本文を表示/非表示";
			this.toolStripButtonHideArticle.Click += new System.EventHandler(this.toolStripButtonHideArticle_Click);
			// 
			// toolStripSeparator11
			// 
			this.toolStripSeparator11.Name = "toolStripSeparator11";
			this.toolStripSeparator11.Size = new System.Drawing.Size(171, 6);
			// 
			// toolStripSeparator12
			// 
			this.toolStripSeparator12.Name = "toolStripSeparator12";
			this.toolStripSeparator12.Size = new System.Drawing.Size(171, 6);
			// 
			// contextMenuStripBrowser
			// 
			this.contextMenuStripBrowser.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.menuCopyBrowserText,
				this.menuCopyBrowserImage,
				this.menuOpenBrowserImage});
			this.contextMenuStripBrowser.Name = "contextMenuStripBrowser";
			this.contextMenuStripBrowser.Size = new System.Drawing.Size(158, 70);
			// 
			// menuCopyBrowserText
			// 
			this.menuCopyBrowserText.Name = "menuCopyBrowserText";
			this.menuCopyBrowserText.Size = new System.Drawing.Size(157, 22);
			this.menuCopyBrowserText.Text = "テキストをコピー(&T)";
			this.menuCopyBrowserText.Click += new System.EventHandler(this.menuCopyBrowserText_Click);
			// 
			// menuCopyBrowserImage
			// 
			this.menuCopyBrowserImage.Name = "menuCopyBrowserImage";
			this.menuCopyBrowserImage.Size = new System.Drawing.Size(157, 22);
			this.menuCopyBrowserImage.Text = "画像をコピー(&I)";
			this.menuCopyBrowserImage.Click += new System.EventHandler(this.menuCopyBrowserImage_Click);
			// 
			// menuOpenBrowserImage
			// 
			this.menuOpenBrowserImage.Name = "menuOpenBrowserImage";
			this.menuOpenBrowserImage.Size = new System.Drawing.Size(157, 22);
			this.menuOpenBrowserImage.Text = "画像を開く(&O)";
			this.menuOpenBrowserImage.Click += new System.EventHandler(this.menuOpenBrowserImage_Click);
			// 
			// contextMenuStripSelectItem
			// 
			this.contextMenuStripSelectItem.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.menuDiaryDayView,
				this.toolStripSeparator11,
				this.menuNewDiary,
				this.toolStripSeparator12});
			this.contextMenuStripSelectItem.Name = "contextMenuStripSelectItem";
			this.contextMenuStripSelectItem.Size = new System.Drawing.Size(175, 60);
			// 
			// menuDiaryDayView
			// 
			this.menuDiaryDayView.Enabled = false;
			this.menuDiaryDayView.Name = "menuDiaryDayView";
			this.menuDiaryDayView.Size = new System.Drawing.Size(174, 22);
			this.menuDiaryDayView.Text = "(月日)";
			// 
			// menuNewDiary
			// 
			this.menuNewDiary.Name = "menuNewDiary";
			this.menuNewDiary.Size = new System.Drawing.Size(174, 22);
			this.menuNewDiary.Tag = "";
			this.menuNewDiary.Text = "新しい記事を作成(&N)";
			this.menuNewDiary.Click += new System.EventHandler(this.menuNewDiary_Click);
			// 
			// toolStripSeparator10
			// 
			this.toolStripSeparator10.Name = "toolStripSeparator10";
			this.toolStripSeparator10.Size = new System.Drawing.Size(171, 6);
			// 
			// MainWindow
			// 
			this.AllowDrop = true;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(592, 373);
			this.Controls.Add(this.toolStripContainer1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MainMenuStrip = this.menuStrip1;
			this.Name = "MainWindow";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Form1";
			this.Load += new System.EventHandler(this.MainWindow_Load);
			this.Move += new System.EventHandler(this.MainWindow_Move);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.form_FormClosing);
			this.Resize += new System.EventHandler(this.MainWindow_Resize);
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.panelEdit.ResumeLayout(false);
			this.panelEdit.PerformLayout();
			this.contextMenuStripTag.ResumeLayout(false);
			this.toolStripContainer1.BottomToolStripPanel.ResumeLayout(false);
			this.toolStripContainer1.BottomToolStripPanel.PerformLayout();
			this.toolStripContainer1.ContentPanel.ResumeLayout(false);
			this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
			this.toolStripContainer1.TopToolStripPanel.PerformLayout();
			this.toolStripContainer1.ResumeLayout(false);
			this.toolStripContainer1.PerformLayout();
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.splitContainerBrowser.Panel1.ResumeLayout(false);
			this.splitContainerBrowser.Panel1.PerformLayout();
			this.splitContainerBrowser.Panel2.ResumeLayout(false);
			this.splitContainerBrowser.ResumeLayout(false);
			this.toolStripEdit.ResumeLayout(false);
			this.toolStripEdit.PerformLayout();
			this.toolStripView.ResumeLayout(false);
			this.toolStripView.PerformLayout();
			this.contextMenuStripBrowser.ResumeLayout(false);
			this.contextMenuStripSelectItem.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
