/*
 * Entry point of the updater. It expects exactly four arguments: the parent process id, the
 * executable to restart, the current version as an invariant-culture number, and the update script
 * URI. It configures a VersionUpdateDialog with them and runs it as the main form. The exit code
 * is the dialog's result, 4 for bad arguments, and 2 when a WebException escapes the message loop.
 */
using System;
using System.Globalization;
using System.Net;
using System.Windows.Forms;
using telvaro.update.gui;

namespace telvaro.update
{
	static class Program
	{
		#region 任意数
		const int IllegalParameter = 4;
		#endregion


		/// <summary>
		/// 0 正常終了
		/// 1 内部処理エラー
		/// 2 ネットワークエラー
		/// 3 最新バージョン
		/// 4 不正な引数
		/// </summary>
		/// <param name="args">親プロセスのPID、実行ファイル、現在のバージョン、更新スクリプトのURI</param>
		/// <returns>終了コード</returns>
		[STAThread]
		static int Main(string[] args)
		{
			if (args.Length != 4)
			{
				return IllegalParameter;
			}

			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
		
			VersionUpdateDialog verup = new VersionUpdateDialog();
			try
			{
				verup.ParentPID = Int32.Parse(args[0]);
				verup.ExecuteFile = args[1];
				verup.CurrentVersion = Double.Parse(args[2], CultureInfo.InvariantCulture);
				verup.UpdateScriptURI = new Uri(args[3]);
			}
			catch (Exception)
			{
				return IllegalParameter;	// 引数の解析エラー
			}

			try
			{
				Application.Run(verup);
				return (int)verup.ExitCode;
			}
			catch (WebException)
			{
				return 2;	// ネットワーク障害。通信中に切断された時
			}
		}
	}
}
