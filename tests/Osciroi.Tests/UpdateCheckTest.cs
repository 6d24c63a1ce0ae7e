/*
 * Runs the controller's automatic update check against a local TestSite and checks the version
 * comparison, the status text and the unreachable-server path. It also checks how language files
 * handle escapes. Check points the config at the site and waits, pumping messages, until the
 * status label changes. Meanwhile a timer closes any update box it finds and records its title.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using osciroi.gui;
using osciroi.setting;
using testsupport;
using Xunit;

namespace osciroi.tests
{
	public class UpdateCheckTest
	{
		/// <summary>
		/// 自動の確認を走らせ、開いたメッセージボックスの題名を返す（開かなければ null）。
		/// メッセージボックスは閉じる（更新はしない）。
		/// </summary>
		static string Check(MainWindowController controller, string url, out string status)
		{
			// Replaces the private server address in the config so the check asks the local site.
			typeof(OsciroiConfig).GetField("updateServerResource", BindingFlags.Instance | BindingFlags.NonPublic)
				.SetValue(controller.Config, url);
			// Puts the last check in the past. A finished check sets it to today, as the test
			// verifies.
			controller.Setting.LastUpdateTime = DateTime.Today.AddDays(-30);
			ToolStripStatusLabel label = (ToolStripStatusLabel)typeof(MainWindow)
				.GetField("statusLabel", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(controller.MainWindow);
			// The label is cleared so that any text the check writes ends the wait below.
			label.Text = "";
			string box = null;
			// メッセージボックスはこのスレッドのモーダルループで開くので、同じループで動くタイマーが閉じる
			System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer();
			closer.Interval = 200;
			closer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
				{
					if (form.Text == "Osciroiの更新")
					{
						box = form.Text;
						form.Close();
						return;
					}
				}
			};
			closer.Start();
			controller.CheckForUpdate(false);
			// Waits at most about 10 seconds (100 passes of 100 ms). Pumping messages lets the
			// check's callbacks and the closer timer run on this thread.
			for (int i = 0; i < 100 && label.Text == ""; i++)
			{
				Application.DoEvents();
				Thread.Sleep(100);
			}
			closer.Stop();
			status = label.Text;
			return box;
		}

		[Fact]
		public void CheckFindsOnlyANewerVersionAndSurvivesAnUnreachableSite()
		{
			MainWindowController controller = new MainWindowController();
			string status;
			using (TestSite site = new TestSite())
			{
				// Version 0.463 is expected to open no update box, while 0.465 opens one.
				site.Files["version"] = Encoding.ASCII.GetBytes("0.463\n");
				Assert.Null(Check(controller, site.Url, out status));
				Assert.StartsWith(Localizer("Checking for updates finished."), status);
				Assert.Equal(DateTime.Today, controller.Setting.LastUpdateTime);

				// 小数点がコンマの地域でも新しい版を見つける
				site.Files["version"] = Encoding.ASCII.GetBytes("0.465\n");
				CultureInfo culture = Thread.CurrentThread.CurrentCulture;
				// In fr-FR the decimal separator is a comma, so reading "0.465" must not depend on
				// the thread culture. The finally block puts the old culture back.
				Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");
				try
				{
					Assert.Equal("Osciroiの更新", Check(controller, site.Url, out status));
				}
				finally
				{
					Thread.CurrentThread.CurrentCulture = culture;
				}
			}
			using (TestSite gone = new TestSite())
			{
				// Keeps the URL and closes the site, so the check meets a port where nothing
				// listens and must report failure without a box.
				string url = gone.Url;
				gone.Dispose();
				Assert.Null(Check(controller, url, out status));
				Assert.StartsWith(Localizer("Checking for updates failed."), status);
			}
		}

		[Fact]
		public void LanguageFileTurnsEveryEscapedNewlineIntoANewline()
		{
			string dir = TestDiary.NewFolder();
			// The file holds the key, a tab, and text with two escaped newlines and a doubled
			// backslash before n. Each escaped newline becomes a real newline, while the
			// doubled-backslash sequence is kept as it is.
			File.WriteAllText(Path.Combine(dir, CultureInfo.CurrentUICulture.Name + ".txt"), "key\t一\\n\\n二\\\\n\n", Encoding.UTF8);
			try
			{
				landera.localization.Localizer.Initialize(dir);
				string nl = Environment.NewLine;
				Assert.Equal("一" + nl + nl + "二\\\\n", Localizer("key"));
			}
			finally
			{
				// Reloads the language files beside the program assembly so later tests see the
				// normal messages.
				landera.localization.Localizer.Initialize(Path.Combine(Path.GetDirectoryName(typeof(MainWindowController).Assembly.Location), "data", "language"));
			}
		}

		static string Localizer(string key)
		{
			return landera.localization.Localizer.Localize(key);
		}
	}
}
