/*
 * Drives the main window, its controller and several dialogs without showing them, by calling
 * their private handlers and reading their private controls through reflection with Call and
 * Field. A handler may open a modal dialog, and that call does not return until the dialog closes.
 * Answer therefore arms a timer before the call, and the timer answers the dialog. Diaries are
 * made in fresh temporary folders by TestDiary. The osciroi.ini settings file is shared between
 * controllers and is deleted after the one test that writes it.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using landera.io.ini;
using landera.windows.forms;
using osciroi.diary;
using osciroi.diary.filter;
using osciroi.gui;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace osciroi.tests
{
	/// <summary>
	/// 本体の窓と制御を、表示せずに組み立てて仕事を試す
	/// </summary>
	public class JobsTest
	{
		/// <summary>
		/// Invokes an instance method of any visibility by name and returns its result, or null for
		/// a void method. The name must match a single method, because GetMethod throws on
		/// overloads, and an unknown name ends in a NullReferenceException. Event handlers are
		/// given the sender and event args the form would pass.
		/// </summary>
		static object Call(object target, string name, params object[] args)
		{
			return target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);
		}

		/// <summary>
		/// Reads a non-public instance field, such as a designer-created control, from the target's
		/// runtime type and casts it to T. A wrong name gives a null FieldInfo and throws.
		/// </summary>
		static T Field<T>(object target, string name)
		{
			return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
		}

		/// <summary>
		/// 次に開くメッセージボックスに answer で答える
		/// </summary>
		static void Answer(DialogResult answer)
		{
			// Uses an empty fill, so the first modal dialog is only answered.
			Answer(answer, delegate { });
		}

		/// <summary>
		/// 次に開くダイアログに fill で書き込んでから answer で答える
		/// </summary>
		static void Answer(DialogResult answer, Action<Form> fill)
		{
			// A Windows Forms timer ticks on the UI thread whenever messages are pumped, and the
			// modal loop of the dialog opened after it also pumps them. That is why it must be
			// started before the call that opens the dialog.
			Timer timer = new Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				// Takes the first modal form other than the main window and stops the timer so
				// later dialogs are left alone. It then lets fill set the form's controls and sets
				// DialogResult, which closes a modal form and becomes the return value of its
				// ShowDialog.
				foreach (Form form in Application.OpenForms)
				{
					if (form.Modal && !(form is MainWindow))
					{
						timer.Stop();
						fill(form);
						form.DialogResult = answer;
						return;
					}
				}
			};
			timer.Start();
		}

		/// <summary>
		/// Gives the ini path as the controller resolves it, so the file a closing window wrote can
		/// be deleted.
		/// </summary>
		static string IniPath(MainWindowController controller)
		{
			return controller.GetPath("osciroi.ini");
		}

		[Fact]
		public void StartIsAFirstRunWithHolidaysAndDateFormats()
		{
			// A controller with no ini file starts as a first run. It already holds the holiday
			// calendar, the date formats offered for insertion and the notice page shown when
			// nothing is open.
			MainWindowController controller = new MainWindowController();
			Assert.True(controller.IsFirstRun);
			Assert.Contains(new DateTime(2026, 11, 3), Field<HtmlCalendar>(controller.MainWindow, "htmlCalendar1").Holidays);
			Assert.Contains("yyyy/MM/dd(ddd)", controller.GetDateFormats());
			Assert.Equal("<お知らせ>", controller.GetEmptyPageData().Title);

			// 移行ガイドで旧版の場所にルートだけを入れても、見つからないと知らせて続く
			VersionUpDialog guide = new VersionUpDialog();
			// Puts the guide on the panel for the Next state without showing it.
			Call(guide, "InitializePanel", VersionUpDialogState.Next);
			guide.Controls.Find("textBoxFilePath", true)[0].Text = "/";
			// The root folder holds no old settings, so buttonNext_Click opens a message box.
			// Answering it lets the guide go on with an empty SettingPath and the choose-yourself
			// option selected.
			Answer(DialogResult.OK);
			Call(guide, "buttonNext_Click", null, EventArgs.Empty);
			Assert.Equal("", guide.SettingPath);
			Assert.True(Field<RadioButton>(guide, "radioButtonChooseDiaryYourself").Checked);
		}

		[Fact]
		public void WriteEditCancelAndDeleteArticles()
		{
			MainWindowController controller = new MainWindowController();
			MainWindow window = controller.MainWindow;
			// Creates an empty diary in its own temporary folder and opens it as if it had been
			// picked from the history.
			Diary empty = TestDiary.Create();
			window.OpenHistoryFile(empty.FilePath);
			DateTime day = new DateTime(2026, 7, 7);

			// 新しい記事を確定すると月のファイルに書かれる
			Call(window, "BeginEdit", day, -1);
			Field<TextBox>(window, "textBoxTitle").Text = "七夕";
			Field<TextBox>(window, "textBoxCtg").Text = "行事;夜";
			Field<TextBox>(window, "textBoxContent").Text = "晴れた";
			// Index -1 in BeginEdit started a new article. DecideEdit(true) commits it and writes
			// the text file beside the diary, named after the article's year and month.
			Call(window, "DecideEdit", true);
			Assert.True(File.Exists(Path.Combine(Diary.GetTextDirPath(empty.FilePath), "202607.txt")));

			// 編集して確定
			Call(window, "BeginEdit", day, 0);
			// Index 0 reopens the first article of the day and loads its saved content into the
			// editor.
			Assert.Equal("晴れた", Field<TextBox>(window, "textBoxContent").Text);
			Field<TextBox>(window, "textBoxTitle").Text = "星";
			Call(window, "DecideEdit", true);

			// 変更を取り消す: 確かめに「キャンセル」なら編集に残り、「OK」なら戻る
			Call(window, "BeginEdit", day, 0);
			Field<TextBox>(window, "textBoxTitle").Text = "取り消す";
			// DecideEdit(false) asks before discarding. Cancel keeps the editor open, as the
			// status label shows. A second call answered with OK discards the change and keeps the
			// committed title.
			Answer(DialogResult.Cancel);
			Call(window, "DecideEdit", false);
			ToolStripStatusLabel status = Field<ToolStripStatusLabel>(window, "statusLabel");
			Assert.Contains("編集しています", status.Text);
			Answer(DialogResult.OK);
			Call(window, "DecideEdit", false);
			Assert.StartsWith("記事の編集を取り消しました。", status.Text);

			// A separate Diary read from disk checks what was saved rather than the window's
			// in-memory copy. The category string is stored whole, and the list splits it at the
			// semicolon into two names.
			Diary reread = new Diary();
			reread.Open(empty.FilePath, "");
			DiaryItem item = reread.GetDiaryItem(day, 0);
			Assert.Equal("星", item.Title);
			Assert.Equal("行事;夜", item.Category);
			Assert.Equal(new string[] { "夜", "行事" }, reread.GetCategoryList());

			// @del のリンクは確かめてから記事を消す
			Answer(DialogResult.OK);
			// The Navigating handler gets the address that the page's delete link would produce:
			// about:blank, then @del:, then the day and the article index joined by an underscore.
			Call(window, "webBrowser1_Navigating", null, new WebBrowserNavigatingEventArgs(new Uri("about:blank@del:20260707_0"), ""));
			reread.Open(empty.FilePath, "");
			Assert.Null(reread.GetDiaryItem(day, 0));
		}

		[Fact]
		public void OpenedDiaryFillsHistoryAndCalendarMarginAndSettingsAreKept()
		{
			MainWindowController controller = new MainWindowController();
			MainWindow window = controller.MainWindow;
			Diary diary = TestDiary.Create(
				TestDiary.Item(2026, 1, 10, "一月", "", ""),
				TestDiary.Item(2026, 3, 10, "三月", "", ""));
			// パスワードの行がない日記には「設定」を出す
			File.WriteAllLines(diary.FilePath, Array.FindAll(File.ReadAllLines(diary.FilePath), l => !l.StartsWith("password=")));
			window.OpenHistoryFile(diary.FilePath);
			// Opening a file puts it first in the history.
			Assert.Equal(diary.FilePath, controller.History.GetHistories(true)[0]);
			Assert.StartsWith("簡易パスワードを設定", Field<ToolStripMenuItem>(window, "menuPassword").Text);

			// カレンダーの余白には月ごとのリンクが並び、押すとその月の末日までの記事を表示する
			string margin = (string)Call(window, "htmlCalendar1_Extending", null, EventArgs.Empty);
			Assert.Contains("@show:202601", margin);
			Assert.Contains("@show:202603", margin);
			Call(window, "htmlCalendar1_Navigating", null, new WebBrowserNavigatingEventArgs(new Uri("about:blank@show:202603"), ""));
			Assert.Equal(new DateTime(2026, 3, 10), Field<HtmlCalendar>(window, "htmlCalendar1").Selection);

			// 閉じるときに設定と履歴が osciroi.ini に残り、次の起動で読まれる
			controller.Setting.Days = 5;
			try
			{
				Call(window, "form_FormClosing", null, new FormClosingEventArgs(CloseReason.UserClosing, false));
				MainWindowController next = new MainWindowController();
				// The Days value set above must come back from the file in the second controller.
				Assert.False(next.IsFirstRun);
				Assert.Equal(5, next.Setting.Days);
				Assert.Equal(diary.FilePath, next.History.GetHistories(true)[0]);
			}
			finally
			{
				// Removing the ini file lets other tests start as a first run, which the first
				// test expects.
				File.Delete(IniPath(controller));
			}
		}
	
		[Fact]
		public void RenamingInTheCategoryEditorReportsAChange()
		{
			Diary diary = TestDiary.Create(TestDiary.Item(2026, 6, 1, "梅雨", "雨;外", ""));
			// The dialog works on the given diary, so a rename shows up in the diary's own
			// category list.
			EditCategoryDialog edit = new EditCategoryDialog(diary);
			edit.SetCategoryList(diary.GetCategoryList());
			Field<ListBox>(edit, "listBoxCategory").SelectedItem = "外";
			// The rename opens an input dialog, and its textBoxValue receives the new name before
			// it is answered OK.
			Answer(DialogResult.OK, delegate(Form f) { f.Controls.Find("textBoxValue", true)[0].Text = "屋外"; });
			Call(edit, "buttonRename_Click", null, EventArgs.Empty);
			Assert.True(edit.Modified);
			Assert.Contains("屋外", diary.GetCategoryList());
		}

		[Fact]
		public void PrintTargetStartsFromTheShownFilter()
		{
			Diary diary = TestDiary.Create(TestDiary.Item(2026, 6, 1, "梅雨", "雨;外", ""));
			// The dialog is built with the filter of the shown page. Choosing the custom target is
			// expected to start from that filter, as a composite whose only element is the
			// category filter.
			SetPrintTargetDialog print = new SetPrintTargetDialog(new CategoryFilter("雨"), diary);
			Answer(DialogResult.OK);
			Field<RadioButton>(print, "radioButtonCustom").Checked = true;
			Assert.Equal("雨", ((CategoryFilter)Assert.Single(((CompositeFilter)print.PrintFilter).GetElementList())).Category);
		}

		[Fact]
		public void InsertPhraseDateLinkAndQuoteWhileEditing()
		{
			MainWindowController controller = new MainWindowController();
			MainWindow window = controller.MainWindow;
			// Editing needs an open diary, so an empty one is opened and a new article is begun
			// for today.
			window.OpenHistoryFile(TestDiary.Create().FilePath);
			Call(window, "BeginEdit", DateTime.Today, -1);
			TextBox content = Field<TextBox>(window, "textBoxContent");

			ToolStripDropDownButton phrases = Field<ToolStripDropDownButton>(window, "menuInsertFixedPhrase");
			// The drop-down items are built when it opens, so Opening is called before an item is
			// clicked. The first fixed phrase is inserted into the content box.
			Call(window, "menuInsertFixedPhrase_DropDownOpening", phrases, EventArgs.Empty);
			Call(window, "menuInsertFixedPhrase_DropDownItemClicked", phrases, new ToolStripItemClickedEventArgs(phrases.DropDownItems[0]));
			Assert.Contains("今日の出来事:", content.Text);

			ToolStripDropDownButton dates = Field<ToolStripDropDownButton>(window, "menuInsertDateTime");
			Call(window, "menuInsertDateTime_DropDownOpening", dates, EventArgs.Empty);
			// The third date item inserts the current date in the Japanese year, month and day
			// form. The expected text uses the invariant culture so that it does not depend on the
			// thread culture.
			Call(window, "menuInsertDateTime_DropDownItemClicked", dates, new ToolStripItemClickedEventArgs(dates.DropDownItems[2]));
			Assert.Contains(DateTime.Now.ToString("yyyy年M月d日", System.Globalization.DateTimeFormatInfo.InvariantInfo), content.Text);

			// The link dialog takes an address and alt text, and the inserted markup puts the alt
			// text before the address.
			Answer(DialogResult.OK, delegate(Form f)
			{
				f.Controls.Find("textBoxAddress", true)[0].Text = "http://example.com/";
				f.Controls.Find("textBoxAltText", true)[0].Text = "例";
			});
			Call(window, "toolStripButtonLink_Click", null, EventArgs.Empty);
			Assert.Contains("[[link:例|http://example.com/]]", content.Text);

			// The quote dialog's text is inserted with a leading > mark.
			Answer(DialogResult.OK, delegate(Form f) { f.Controls.Find("textBoxQuote", true)[0].Text = "引用文"; });
			Call(window, "toolStripButtonQuote_Click", null, EventArgs.Empty);
			Assert.Contains(">引用文", content.Text);
		}
	
		[Fact]
		public void CalendarToolbarAndPageLinksBrowseTheDiary()
		{
			MainWindowController controller = new MainWindowController();
			MainWindow window = controller.MainWindow;
			// Sets one day per page, so each prev or next step moves to the neighbouring day that
			// has articles. ApplySetting makes the window use the new value.
			controller.Setting.Days = 1;
			window.ApplySetting();
			Diary diary = TestDiary.Create(
				TestDiary.Item(2025, 11, 3, "十一月", "", ""),
				TestDiary.Item(2026, 1, 10, "一月", "", ""),
				TestDiary.Item(2026, 1, 20, "一月二", "", ""));
			window.OpenHistoryFile(diary.FilePath);
			HtmlCalendar calendar = Field<HtmlCalendar>(window, "htmlCalendar1");

			// Oldest and newest select the first and last days with articles and bold those days.
			// Next year changes only the visible year.
			Call(window, "toolStripButtonShowOldest_Click", null, EventArgs.Empty);
			Assert.Equal(new DateTime(2025, 11, 3), calendar.Selection);
			Assert.Contains(new DateTime(2025, 11, 3), calendar.BoldedDates);
			Call(window, "toolStripButtonShowNextYear_Click", null, EventArgs.Empty);
			Assert.Equal(2026, calendar.VisibleYear);
			Call(window, "toolStripButtonShowNewest_Click", null, EventArgs.Empty);
			Assert.Equal(new DateTime(2026, 1, 20), calendar.Selection);
			Assert.Contains(new DateTime(2026, 1, 10), calendar.BoldedDates);

			// 前のページへ、次のページへ（一度に一日）
			Call(window, "webBrowser1_Navigating", null, new WebBrowserNavigatingEventArgs(new Uri("about:blank@prev"), ""));
			// From the newest page, prev starts at the earlier article day in the same month, and
			// next comes back to the newest.
			Assert.Equal(new DateTime(2026, 1, 10), controller.Selector.StartDate);
			Call(window, "webBrowser1_Navigating", null, new WebBrowserNavigatingEventArgs(new Uri("about:blank@next"), ""));
			Assert.Equal(new DateTime(2026, 1, 20), controller.Selector.EndDate);
			// Today selects the current date, whatever articles are shown.
			Call(window, "toolStripButtonShowToday_Click", null, EventArgs.Empty);
			Assert.Equal(DateTime.Today, calendar.Selection);
		}
	}
}
