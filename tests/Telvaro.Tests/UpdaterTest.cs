/*
 * Runs the updater's UpdateScript against a local TestSite that serves an update script and zip
 * archives, then checks the folder it changes. Most tests build a temporary folder with keep.txt
 * and obsolete.txt and run the check and the update through RunUpdate. They then read the files
 * and the final UpdateStatus. Other tests cover aborting with restore, a comma-decimal culture,
 * cancelling mid-download and the result of the updater's Main for bad arguments.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using Ionic.Zip;
using telvaro.update;
using testsupport;
using Xunit;

namespace telvaro.tests
{
	public class UpdaterTest
	{
		/// <summary>
		/// Takes arguments in name and content pairs, with content stored as UTF-8. An odd count
		/// fails on the missing content.
		/// </summary>
		static byte[] Zip(params string[] entries)
		{
			using (ZipFile zip = new ZipFile())
			using (MemoryStream stream = new MemoryStream())
			{
				for (int i = 0; i < entries.Length; i += 2)
				{
					zip.AddEntry(entries[i], Encoding.UTF8.GetBytes(entries[i + 1]));
				}
				zip.Save(stream);
				return stream.ToArray();
			}
		}

		/// <summary>
		/// VersionUpdateDialog と同じつなぎ方で、更新スクリプトを最後まで走らせる
		/// </summary>
		static UpdateStatus RunUpdate(TestSite site, string folder)
		{
			string cwd = Directory.GetCurrentDirectory();
			// The script starts at 0.463, so only ver blocks above that version apply.
			UpdateScript script = new UpdateScript();
			ManualResetEvent done = new ManualResetEvent(false);
			script.CurrentVersion = 0.463;
			script.UpdateScriptURI = new Uri(site.Url);
			script.UpdatedDirectory = folder;
			script.ProgressChanged += delegate { };
			script.CancelFinished += delegate { done.Set(); };
			// When the check schedules an install, the update is started and its Completed event
			// ends the wait. A cancel ends the wait too.
			script.InstallScheduled += delegate
			{
				script.Completed += delegate { done.Set(); };
				script.BeginUpdate();
			};
			script.BeginCheck();
			// Waits 30 seconds at most. On a timeout the script is cancelled so no work keeps
			// running after the failed assertion.
			bool ended = done.WaitOne(30000);
			if (!ended)
			{
				script.Cancel(false);	// 待ち続けるなら中止して、テストを終わらせる
			}
			Assert.True(ended);
			// Puts the working directory back so later tests resolve relative paths from the same
			// place.
			Directory.SetCurrentDirectory(cwd);
			return script.UpdateStatus;
		}

		static string NewFolder()
		{
			string folder = Path.Combine(Path.GetTempPath(), "telvaro-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			// Updates are expected to overwrite keep.txt and to delete obsolete.txt. Both files
			// read old until then.
			File.WriteAllText(Path.Combine(folder, "keep.txt"), "old");
			File.WriteAllText(Path.Combine(folder, "obsolete.txt"), "old");
			return folder;
		}

		[Fact]
		public void NewerVersionUpdatesTheFolderAsTheScriptSays()
		{
			using (TestSite site = new TestSite())
			{
				// The 0.460 block is below 0.463 and is skipped, and 0.464 and 0.465 are applied
				// in order. Each version's files come from a zip named by its digits, with entries
				// under a folder of the same name.
				site.Files["update"] = Encoding.UTF8.GetBytes(
					"ver 0.460\nupd never.txt\nver 0.464\nupd keep.txt\nupd sub/*.txt\ndel obsolete.txt\nmov from.txt to.txt\n*upd star.txt\nver 0.465\nupd *.log\n*upd late.txt\n");
				site.Files["0464.zip"] = Zip("0464/keep.txt", "new", "0464/sub/a.txt", "a", "0464/sub/b.txt", "b",
					"0464/from.txt", "moved", "0464/star.txt", "star");
				site.Files["0465.zip"] = Zip("0465/x.log", "x", "0465/late.txt", "late");
				string folder = NewFolder();

				Assert.Equal(UpdateStatus.Scheduled, RunUpdate(site, folder));
				Assert.Equal("new", File.ReadAllText(Path.Combine(folder, "keep.txt")));
				Assert.Equal("a", File.ReadAllText(Path.Combine(folder, "sub", "a.txt")));
				Assert.Equal("b", File.ReadAllText(Path.Combine(folder, "sub", "b.txt")));
				Assert.False(File.Exists(Path.Combine(folder, "obsolete.txt")));
				Assert.Equal("moved", File.ReadAllText(Path.Combine(folder, "to.txt")));
				Assert.Equal("x", File.ReadAllText(Path.Combine(folder, "x.log")));
				// * の行は、最後の（新しい）版の中でだけ実行される
				Assert.False(File.Exists(Path.Combine(folder, "star.txt")));
				Assert.Equal("late", File.ReadAllText(Path.Combine(folder, "late.txt")));
				Assert.False(File.Exists(Path.Combine(folder, "never.txt")));
				Assert.False(Directory.Exists(Path.Combine(Path.GetTempPath(), "telvaro")));
			}
		}

		[Fact]
		public void FailingLineRestoresTheFolder()
		{
			using (TestSite site = new TestSite())
			{
				// Deleting a file that does not exist fails that line. The whole update is then
				// aborted and keep.txt keeps its old content.
				site.Files["update"] = Encoding.UTF8.GetBytes("ver 0.464\nupd keep.txt\ndel missing.txt\n");
				site.Files["0464.zip"] = Zip("0464/keep.txt", "new");
				string folder = NewFolder();

				Assert.Equal(UpdateStatus.Aborted, RunUpdate(site, folder));
				Assert.Equal("old", File.ReadAllText(Path.Combine(folder, "keep.txt")));
				Assert.Equal("old", File.ReadAllText(Path.Combine(folder, "obsolete.txt")));
			}
		}

		[Fact]
		public void ThreePartVersionLineUpdatesUnderCommaDecimalCulture()
		{
			CultureInfo culture = CultureInfo.DefaultThreadCurrentCulture;
			// DefaultThreadCurrentCulture applies to threads that have no culture set explicitly,
			// so work done off this thread sees the comma separator too.
			CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("fr-FR");
			try
			{
				using (TestSite site = new TestSite())
				{
					// A version written as four numbers is expected to map to 0464.zip.
					site.Files["update"] = Encoding.UTF8.GetBytes("ver 0.4.6.4\nupd keep.txt\n");
					site.Files["0464.zip"] = Zip("0464/keep.txt", "new");
					string folder = NewFolder();

					Assert.Equal(UpdateStatus.Scheduled, RunUpdate(site, folder));
					Assert.Equal("new", File.ReadAllText(Path.Combine(folder, "keep.txt")));
				}
			}
			finally
			{
				CultureInfo.DefaultThreadCurrentCulture = culture;
			}
		}

		[Fact]
		public void MissingZipAbortsAndRestores()
		{
			using (TestSite site = new TestSite())
			{
				// The site has no 0464.zip, so that download gets a 404, the update aborts and the
				// folder is left as it was.
				site.Files["update"] = Encoding.UTF8.GetBytes("ver 0.464\nupd keep.txt\n");
				string folder = NewFolder();

				Assert.Equal(UpdateStatus.Aborted, RunUpdate(site, folder));
				Assert.Equal("old", File.ReadAllText(Path.Combine(folder, "keep.txt")));
				Assert.False(Directory.Exists(Path.Combine(Path.GetTempPath(), "telvaro")));
			}
		}

		[Fact]
		public void CancelWhileTheScriptDownloads()
		{
			// 応答しないサーバーから更新スクリプトを取る途中で中止する
			TcpListener server = new TcpListener(IPAddress.Loopback, 0);
			// The listener accepts the connection but never answers, so the script download hangs
			// until Cancel.
			server.Start();
			string cwd = Directory.GetCurrentDirectory();
			try
			{
				UpdateScript script = new UpdateScript();
				script.UpdateScriptURI = new Uri("http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port + "/");
				script.UpdatedDirectory = NewFolder();
				ManualResetEvent called = new ManualResetEvent(false);
				script.ProgressChanged += delegate(object sender, string state, int percentage)
				{
					// The failed-download progress text is the signal that the cancelled download
					// has reported back.
					if (state.Contains("ダウンロードに失敗")) called.Set();
				};
				script.BeginCheck();
				// Waiting for the accept makes sure the request is in progress before the cancel.
				TcpClient client = server.AcceptTcpClient();
				script.Cancel(false);
				// 中止のあとに来る完了通知も、例外を出さずに最後まで走る
				Assert.True(called.WaitOne(10000));
				Assert.Equal(UpdateStatus.Aborted, script.UpdateStatus);
				client.Close();
			}
			finally
			{
				server.Stop();
				Directory.SetCurrentDirectory(cwd);
			}
		}

		[Fact]
		public void WrongArgumentsExitWithFour()
		{
			MethodInfo main = typeof(UpdateScript).Assembly.GetType("telvaro.update.Program")
				.GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
			// Main is expected to return 4 both with no arguments and with this four-argument
			// list.
			Assert.Equal(4, main.Invoke(null, new object[] { new string[0] }));
			Assert.Equal(4, main.Invoke(null, new object[] { new string[] { "pid", "x.exe", "0.463", "http://127.0.0.1/" } }));
		}
	}
}
