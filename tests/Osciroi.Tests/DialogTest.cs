/*
 * Drives several dialogs without showing them by setting their child controls directly, then
 * checks what reaches the diary model: a filter built from keyword and category, a password that
 * opens a saved diary, default settings, menu shortcut lookup and quote rendering.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Web;
using System.Windows.Forms;
using landera.security;
using landera.windows.forms;
using osciroi.diary;
using osciroi.diary.content;
using osciroi.diary.filter;
using osciroi.exception;
using osciroi.gui;
using osciroi.setting;
using Xunit;

namespace osciroi.tests
{
	public class DialogTest
	{
		/// <summary>
		/// Searches nested controls too; a missing name throws on [0] and a wrong type throws on
		/// the cast, so renaming a control fails these tests at once.
		/// </summary>
		static T Find<T>(Form form, string name) where T : Control
		{
			return (T)form.Controls.Find(name, true)[0];
		}

		[Fact]
		public void CreateFilterDialogSelectsArticlesByKeywordAndCategory()
		{
			Diary diary = TestDiary.Create(
				TestDiary.Item(2026, 1, 3, "Rain", "外出;雨", "walked"),
				TestDiary.Item(2026, 1, 3, "Home", "雨", "read a book"),
				TestDiary.Item(2026, 2, 7, "Park", "外出", "walked again"));

			CreateFilterDialog dialog = new CreateFilterDialog();
			dialog.SetupCategory(diary.GetCategoryList());
			dialog.MinDate = diary.OldestDate;
			dialog.MaxDate = diary.LastDate;
			// Upper-case WALK is expected to match "walked", so the keyword condition ignores case
			// here.
			Find<TextBox>(dialog, "textBoxKeyword").Text = "WALK";
			CheckedListBox categories = Find<CheckedListBox>(dialog, "checkedListBoxCategory");
			categories.SetItemChecked(categories.Items.IndexOf("雨"), true);

			CompositeFilter filter = dialog.GetFilter();
			// Visible articles come only from the opened month, so each month is opened before
			// querying; in the first month only the article with both the 雨 category and the
			// keyword passes.
			diary.OpenMonthData(2026, 1, false);
			DiaryDay[] days = diary.GetVisibleDiaries(filter);
			Assert.Single(days);
			Assert.Equal("Rain", Assert.Single(days[0].GetItems()).Title);
			diary.OpenMonthData(2026, 2, false);
			Assert.Empty(diary.GetVisibleDiaries(filter));

			// 変更のときは前の条件が画面に戻る
			CreateFilterDialog again = new CreateFilterDialog();
			again.SetupCategory(diary.GetCategoryList());
			again.SetupTag(filter);
			Assert.Equal("WALK", again.Keyword);
			Assert.Equal(2, again.GetFilter().GetElementList().Length);
		}

		[Fact]
		public void PasswordFromDialogOpensTheDiaryAndRefusesAnother()
		{
			Diary diary = TestDiary.Create(TestDiary.Item(2026, 4, 1, "秘密", "", "本文"));
			PasswordDialog dialog = new PasswordDialog();
			Find<TextBox>(dialog, "textBoxPassword").Text = "ひみつ";
			Find<TextBox>(dialog, "textBoxConfirm").Text = "ひみつ";
			diary.Password = dialog.Password;
			diary.Save();

			Diary opened = new Diary();
			Assert.Throws<InvalidPasswordException>(() => opened.Open(diary.FilePath, ""));
			// Open is handed the MD5 digest of the typed text, not the text itself; an empty
			// string and the digest of other text must both be refused.
			Assert.Throws<InvalidPasswordException>(() => opened.Open(diary.FilePath, MD5Generator.GenerateMD5("ちがう", Encoding.Default)));
			opened.Open(diary.FilePath, MD5Generator.GenerateMD5("ひみつ", Encoding.Default));
			Assert.Equal("秘密", opened.GetDiaryItem(new DateTime(2026, 4, 1), 0).Title);
		}

		[Fact]
		public void SettingDialogOpensWithoutPhrases()
		{
			SettingDialog dialog = new SettingDialog(new OsciroiSetting());
			// The form is never shown, so its private Shown handler is invoked by reflection; if
			// the handler is renamed, GetMethod returns null and the call throws.
			typeof(SettingDialog).GetMethod("SettingDialog_Shown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dialog, new object[] { null, EventArgs.Empty });
			Assert.Equal("(なし)", Find<ComboBox>(dialog, "comboBoxFixedPhrase").Text);
		}

		[Fact]
		public void MenuShortcutsSkipTopLevelSeparators()
		{
			MenuStrip strip = new MenuStrip();
			// A separator placed first checks that lookup still reaches the menu item behind it.
			strip.Items.Add(new ToolStripSeparator());
			ToolStripMenuItem item = new ToolStripMenuItem("x");
			item.ShortcutKeys = Keys.Control | Keys.N;
			strip.Items.Add(item);
			MenuShortcutList shortcuts = new MenuShortcutList();
			shortcuts.BaseMenu = strip;
			Assert.Same(item, shortcuts.SearchMenuItem(Keys.Control | Keys.N));
		}

		[Fact]
		public void InsertedQuoteIsShownAsAQuote()
		{
			InsertQuoteDialog dialog = new InsertQuoteDialog();
			Find<TextBox>(dialog, "textBoxQuote").Text = "first" + Environment.NewLine + "second";

			// The quote follows a plain line and the whole text is HTML-encoded before parsing;
			// the first line must stay outside the blockquote.
			string html = new DiaryContentHtmlBuilder().BuildSegment(HttpUtility.HtmlEncode("before" + Environment.NewLine + dialog.GetQuote()));
			Assert.Contains("<blockquote><p>" + Environment.NewLine + "first<br>" + Environment.NewLine + "second", html);
			Assert.StartsWith("before<br>", html);
		}
	}
}
