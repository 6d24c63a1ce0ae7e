/*
 * Builds the main window and holds the state it reads: install directory, recent-file history,
 * program settings, online config and the diary selector. The constructor finds the directory,
 * loads config.ini and the localizer, creates the window, then calls Start. Start reads
 * osciroi.ini into history and settings, records whether that worked, rebuilds the selector and
 * initializes the window. The update path runs from CheckForUpdate to the async download handler,
 * which compares versions and can launch the updater through ShowUpdater, closing the window.
 * Other methods read holiday files, date templates, the empty page text and run the first-run
 * migration dialog.
 */
using System;
using System.IO;
using System.Text;

using landera.io;
using landera.io.ini;
using landera.str;
using telvaro.update;
using osciroi.diary;
using osciroi.diary.selector;
using osciroi.diary.manager;
using osciroi.holiday;
using osciroi.holiday.loader;
using osciroi.setting;

using System.Diagnostics;
using System.ComponentModel;
using System.Collections.Generic;
using System.Reflection;
using System.Globalization;

using landera.localization;

namespace osciroi.gui
{
	/// <summary>
	/// メインウィンドウを制御するためのクラスです。
	/// </summary>
	public class MainWindowController
	{
		#region 定数
		/// <summary>
		/// アップデータのファイル名を示します。
		/// </summary>
		private const string UPDATER_FILE = "dtpnupd.exe";
		
		/// <summary>
		/// 新バージョンのアップデータのファイル名を示します。
		/// </summary>
		private const string NEW_UPDATER_FILE = "_dtpnupd.exe";
		#endregion

		#region 変数
		/// <summary>
		/// Iniファイルが正常に読み込まれたかどうかを示します。
		/// </summary>
		private bool isLoadedSuccessIni;
		
		/// <summary>
		/// バージョン確認が選択された場合の情報更新かどうかを示します。
		/// </summary>
		private bool isFromCheckVersionSelect;
		
		/// <summary>
		/// カレントディレクトリのパスを示します。
		/// </summary>
		private string currentPath;
		
		/// <summary>
		/// メインウィンドウを参照します。
		/// </summary>
		private MainWindow mainWindow;
		
		/// <summary>
		/// 履歴処理を行うオブジェクトを参照します。
		/// </summary>
		private FileHistory history;
		
		/// <summary>
		/// 日記ファイル選択クラスを参照します。
		/// </summary>
		private ChainSelector cSelector;
		
		/// <summary>
		/// オンラインバージョン情報処理クラスを参照します。
		/// </summary>
		private VersionInfoDownloader vid;
		
		/// <summary>
		/// オンライン情報設定クラスを参照します。
		/// </summary>
		private OsciroiConfig conf;
		
		/// <summary>
		/// メインプログラムの設定を参照します。
		/// </summary>
		private OsciroiSetting setting = new OsciroiSetting();
		#endregion

		#region プロパティ
		/// <summary>
		/// 本ソフトウェアが保存されているディレクトリを取得します。
		/// </summary>
		public string CurrentPath {
			get { return currentPath; }
		}
		
		/// <summary>
		/// メインウィンドウを取得します。
		/// </summary>
		public MainWindow MainWindow {
			get { return mainWindow; }
		}
		
		/// <summary>
		/// メインプログラムの設定を取得します。
		/// </summary>
		public OsciroiSetting Setting {
			get { return setting; }
		}
		
		/// <summary>
		/// オンラインバージョンの情報を取得します。
		/// </summary>
		public OsciroiConfig Config {
			get { return conf; }
		}
		
		/// <summary>
		/// 日付順の日記ファイル選択クラスを取得・設定します。
		/// </summary>
		public ChainSelector Selector {
			get { return cSelector; }
			// Start assigns a new ChainSelector on every call, so a value set here is replaced the
			// next time Start runs.
			set { cSelector = value; }
		}
		
		/// <summary>
		/// 日記の最近開いたファイルを取得します。
		/// </summary>
		public FileHistory History {
			get { return history; }
		}
		
		/// <summary>
		/// バージョン確認が選択された場合の情報更新かどうかを示します。
		/// </summary>
		public bool IsFromCheckVersionSelect {
			get { return isFromCheckVersionSelect; }
			set { isFromCheckVersionSelect = value; }
		}
		
		/// <summary>
		/// Iniファイルを読み込めなかった（初めての起動）ときに true を示します。
		/// </summary>
		public bool IsFirstRun {
			// True whenever the last Start threw anywhere in its ini block, not only when the file
			// is missing.
			get { return !isLoadedSuccessIni; }
		}
		#endregion

		#region メソッド
		/// <summary>
		/// Order matters here. currentPath is needed by every GetPath call. Localizer is set up
		/// before the window is built. Start calls mainWindow.Initialize, so the window must
		/// exist first.
		/// </summary>
		public MainWindowController()
		{
			// コンフィグのロード
			currentPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			
			history = new FileHistory();
			// History gets the install directory before Start loads it from the ini.
			history.CurrentPath = currentPath;
			
			conf = new OsciroiConfig();
			// GetPath("data", "config.ini") resolves to the install directory, then data, then
			// config.ini, read with the system default code page.
			conf.Load(GetPath("data", "config.ini"), Encoding.Default);
			// ローカライザの初期化
			Localizer.Initialize(GetPath("data", "language"));
			
			// Only a NullReferenceException from building the window is handled; it shows the
			// stack trace and exits with code 0.
			try
			{
				mainWindow = new MainWindow();
				mainWindow.Controller = this;
			}
			catch (NullReferenceException e)
			{
				System.Windows.Forms.MessageBox.Show("Osciroiの起動に失敗しました。" + 
					Environment.NewLine + e.StackTrace);
				Environment.Exit(0);
			}
			
			// ApplySetting runs after Start so the window sees the settings loaded from
			// osciroi.ini.
			Start();
			mainWindow.ApplySetting();
		}
		
		/// <summary>
		/// カレントディレクトリにファイル名を付加したパスを返します。
		/// </summary>
		public string GetPath(string name)
		{
			// A single string argument binds to this overload rather than the params one.
			return Path.Combine(currentPath, name);
		}
		
		/// <summary>
		/// カレントディレクトリにファイル名を付加したパスを返します。
		/// </summary>
		public string GetPath(params string[] pathItems)
		{
			// Items are joined with the platform separator before combining, so ("data",
			// "language") becomes data\language under the install directory on Windows.
			return Path.Combine(currentPath, string.Join(
				new string(Path.DirectorySeparatorChar, 1), pathItems));
		}
		
		/// <summary>
		/// 基本動作を開始します。
		/// </summary>
		public void Start()
		{
			try
			{
				// Iniファイルに関する処理
				Ini ini = new Ini();
				// If Load or either LoadFromIni throws, the flag below is not set; history may
				// already hold loaded entries when the setting load fails.
				ini.Load(GetPath("osciroi.ini"), Encoding.Default);
				
				history.LoadFromIni(ini);
				setting.LoadFromIni(ini);
				
				// Reached only when loading the ini file, history and settings all succeeded.
				isLoadedSuccessIni = true;
			}
			catch (Exception)
			{
				// Iniの読み込みに失敗した場合
				isLoadedSuccessIni = false;
			}
			
			// 日記ファイル選択は常時使用
			cSelector = new ChainSelector(setting.Days);
			
			// メインウィンドウここまで
			mainWindow.Initialize();
		}
		
		/// <summary>
		/// 祝日情報を取得します。
		/// </summary>
		public DateTime[] GetHolidays()
		{
			List<DateTime> info = new List<DateTime>();
			
			// Every file in the holiday folder is loaded, whatever its extension, and dates are
			// appended in file order with duplicates kept; a missing folder throws out of this
			// method.
			foreach (string item in Directory.GetFiles(Path.Combine(currentPath, "holiday")))
			{
				Holiday[] holidays = HolidayVCSLoader.LoadFromFile(item, OsciroiInfo.ENC);
				foreach (Holiday h in holidays)
				{
					info.Add(h.Date);
				}
			}
			
			return info.ToArray();
		}
		
		/// <summary>
		/// 日時表示テンプレートを取得します。
		/// </summary>
		public string[] GetDateFormats()
		{
			List<string> temps = new List<string>();
			
			try
			{
				// Any read failure is swallowed, so the result is empty when the file is missing,
				// and holds the lines read so far if reading stops partway.
				using (StreamReader sr = new StreamReader(
					PathConnector.Connect(currentPath, "template", "datetime.txt"),
					OsciroiInfo.ENC))
				{
					string line;
					while ((line = sr.ReadLine()) != null)
					{
						temps.Add(line);
					}
				}
			}
			catch (Exception)
			{
			}
			
			return temps.ToArray();
		}
		
		/// <summary>
		/// 日記が見つからない場合の空ページを取得します。
		/// </summary>
		public DiaryItem GetEmptyPageData()
		{
			// The item is dated now; both paths below set the same title and differ only in
			// content.
			DiaryItem item = new DiaryItem(DateTime.Now);
			try
			{
				using (StreamReader sr = new StreamReader(
					GetPath("data", "emptypage.txt"), OsciroiInfo.ENC))
				{
					item.Title = "<お知らせ>";
					item.Content = sr.ReadToEnd();
				}
			}
			catch (Exception)
			{
				item.Title = "<お知らせ>";
				item.Content = "開始ページが見つかりません。";
			}
			
			return item;
		}
		
		/// <summary>
		/// 新バージョンがあるかどうかをチェックします。
		/// </summary>
		public void CheckForUpdate(bool fromCheckVersionSelect)
		{
			// ファイルの更新処理
			string oldUpdaterPath = GetPath(UPDATER_FILE);
			string newUpdaterPath = GetPath(NEW_UPDATER_FILE);
			// The old updater is deleted before the move; if either step fails the new file stays
			// and the swap is retried on the next call.
			if (File.Exists(newUpdaterPath))
			{
				try
				{
					File.Delete(oldUpdaterPath);
					
					File.Move(newUpdaterPath, oldUpdaterPath);
				}
				catch (Exception)
				{
				}
			}
			
			// バージョンチェック
			if (fromCheckVersionSelect || setting.IsUpdateCheckRequired())
			{
				// The completion handler reads VersionInfoString from this field, so the field
				// must hold the downloader whose event fires.
				vid = new VersionInfoDownloader();
				
				// イベント追加
				vid.DownloadCompleted += new AsyncCompletedEventHandler(OnCompletedDownloading);
				// 通信開始
				try
				{
					// The address is the site URL with "version" appended as text, so the URL
					// needs a trailing slash for it to become the last path segment; only a
					// malformed address is caught here.
					vid.DownloadAsync(new Uri(conf.UpdateSiteUrl + "version"));
				}
				catch (UriFormatException)
				{
					if (mainWindow != null)
					{
						mainWindow.SetStatusText(
							Localizer.Localize("Checking for updates failed."));
					}
				}
			}
		}
		
		/// <summary>
		/// バージョンの比較で新バージョンが見つかった場合に、アップデータを起動します。
		/// </summary>
		public void ShowUpdater()
		{
			try
			{
				Process proc = new Process();
				proc.StartInfo.FileName = GetPath(UPDATER_FILE);
				// Arguments are space-separated: process id, quoted executable path, current
				// version, quoted site URL.
				proc.StartInfo.Arguments = string.Join(" ", new string[] {
					Process.GetCurrentProcess().Id.ToString(),
					"\"" + Assembly.GetExecutingAssembly().Location + "\"",
					OsciroiInfo.VERSION,
					"\"" + conf.UpdateSiteUrl + "\""
				});
				// If the updater cannot be started, Win32Exception skips the Close call and the
				// window stays open.
				proc.Start();
				
				// 本体を無条件に終了させる
				mainWindow.Close();
			}
			catch (Win32Exception)
			{
				System.Windows.Forms.MessageBox.Show(mainWindow, "更新プログラムの起動に失敗しました。" +
					Environment.NewLine + "Osciroiを再インストールしてください。",
					"Osciroiの更新",	System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Warning);
			}
		}
		
		/// <summary>
		/// バージョン情報のダウンロードが完了したときに発生します。
		/// </summary>
		private void OnCompletedDownloading(object sender, AsyncCompletedEventArgs e)
		{
			// A null Error means the download finished without failure.
			if (e.Error == null)
			{
				if (mainWindow != null)
				{
					mainWindow.SetStatusText(Localizer.Localize(
						"Checking for updates finished."));
				}
				
				// The date is stored before parsing, so a version string that fails to parse still
				// counts as a completed check. Versions are compared as decimals with the
				// invariant culture, so "1.2" is newer than "1.15" because 1.2 > 1.15.
				setting.LastUpdateTime = DateTime.Today;
				
				// 新バージョンが見つかったかどうかをチェック
				try
				{
					// doubleにparseして比較
					if (double.Parse(vid.VersionInfoString, CultureInfo.InvariantCulture) > double.Parse(OsciroiInfo.VERSION, CultureInfo.InvariantCulture))
					{
						// 新バージョンがみつかった
						if (System.Windows.Forms.MessageBox.Show(mainWindow, "新しいバージョン(" +
							vid.VersionInfoString + ")が見つかりました。" + Environment.NewLine +
							"今すぐ更新しますか?", "Osciroiの更新",
							System.Windows.Forms.MessageBoxButtons.YesNo,
							System.Windows.Forms.MessageBoxIcon.Question) ==
								System.Windows.Forms.DialogResult.Yes)
						{
							// ShowUpdater closes the main window once the updater process has
							// started.
							ShowUpdater();
						}
					}
					else
					{
						// 最新バージョンです
						if (isFromCheckVersionSelect)
						{
							// ユーザー操作のみ
							isFromCheckVersionSelect = false;
							// The flag is cleared only on this branch; the failure branch below
							// leaves it set.
							System.Windows.Forms.MessageBox.Show(mainWindow,
								Localizer.Localize("You are using the latest version of Osciroi."),
								"Osciroiの更新", System.Windows.Forms.MessageBoxButtons.OK,
								System.Windows.Forms.MessageBoxIcon.Information);
						}
					}
				}
				catch (Exception)
				{
				}
			}
			else
			{
				if (mainWindow != null)
				{
					mainWindow.SetStatusText(
						Localizer.Localize("Checking for updates failed."));
				}
				if (isFromCheckVersionSelect)
				{
					System.Windows.Forms.MessageBox.Show(mainWindow,
						"最新バージョン情報の取得に失敗しました。" +	Environment.NewLine +
						"インターネットに接続されているか確認してください。", "Osciroiの更新",
						System.Windows.Forms.MessageBoxButtons.OK,
						System.Windows.Forms.MessageBoxIcon.Warning);
				}
			}
		}
		
		public void ShowDeltaInformation()
		{
		}
		
		/// <summary>
		/// 1.0→1.1の移行を行います。
		/// </summary>
		public void ShowFirstRunGuide()
		{
			// The image is kept in a local so it can be disposed after the dialog closes, even if
			// assigning it failed.
			VersionUpDialog dlg = new VersionUpDialog();
			System.Drawing.Image image = null;
			try
			{
				dlg.Image = image = System.Drawing.Image.FromFile(GetPath("data", "verup.png"));
			}
			catch (Exception)
			{
			}
			
			// ダイアログ表示
			// 移行する.
			if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				// A diary path takes precedence; the settings path is used only when no diary path
				// was chosen.
				if (dlg.DiaryPath != "")
				{
					mainWindow.OpenHistoryFile(dlg.DiaryPath);
				}
				else if (dlg.SettingPath != "")
				{
					try
					{
						// 移行時に自動でcurrentpathを移動するやつ
						string dir = System.IO.Path.GetDirectoryName(dlg.SettingPath);
						// Diary files found anywhere under the old settings directory are
						// relocated into the install directory before settings are copied.
						string[] diaryFiles = EasyDiaryFinder.FilesByMask(dir, SearchOption.AllDirectories);
						DiaryRelocator.Relocate(diaryFiles, dir, currentPath);
						
						// 設定をコピー
						File.Copy(dlg.SettingPath, GetPath("osciroi.ini"));
						// File.Copy without overwrite throws if osciroi.ini already exists, which
						// lands in the migration-failure message; otherwise Start re-reads the
						// copied file, rebuilds the selector and reinitializes the window.
						Start();
						
						// 最終閲覧開く設定がオンなら
						if (setting.AutoOpenLastDiary)
						{
							// 最終閲覧ファイルを開く
							try
							{
								// The first entry returned is the file that gets opened; an empty
								// result opens nothing.
								string[] filePath = history.GetHistories(true);
								if (filePath.Length > 0)
								{
									mainWindow.OpenHistoryFile(filePath[0]);
								}
							}
							catch (Exception e)
							{
								System.Windows.Forms.MessageBox.Show(e.Message, mainWindow.Text,
									System.Windows.Forms.MessageBoxButtons.OK,
									System.Windows.Forms.MessageBoxIcon.Error);
							}
						}
					}
					catch (Exception ex)
					{
						System.Windows.Forms.MessageBox.Show(mainWindow, "日記の移行に失敗しました。" +
							Environment.NewLine + "詳細: " + ex.Message, "Osciroi",
							System.Windows.Forms.MessageBoxButtons.OK,
							System.Windows.Forms.MessageBoxIcon.Warning);
					}
				}
			}
			// Both are disposed after the dialog closes, whether or not OK was chosen.
			dlg.Dispose();
			if (image != null)
			{
				image.Dispose();
			}
		}
		#endregion
	}
}
