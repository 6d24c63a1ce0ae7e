/*
 * Starts the application only when the named mutex is free, so a second instance exits without a
 * window. GC.KeepAlive keeps the mutex held until Application.Run returns.
 */
using System;
using System.Windows.Forms;
using osciroi.gui;
using System.Threading;

namespace osciroi
{
	static class Program
	{
		/// <summary>
		///同時起動を防ぐためのチェッカーの名前です。
		/// </summary>
		private const string UNIQUENAME = "osciroi_telvaro_software";

		/// <summary>
		/// アプリケーションのメイン エントリ ポイントです。
		/// </summary>
		[STAThread]
		static void Main()
		{
			Mutex mutex = new Mutex(false, UNIQUENAME);
			MainWindowController controller = null;

			// A zero timeout makes the check non-blocking. When another instance holds the mutex,
			// Main falls straight through to the end.
			if (mutex.WaitOne(0, false))
			{
				Application.EnableVisualStyles();
				Application.SetCompatibleTextRenderingDefault(false);

				controller = new MainWindowController();
				controller.CheckForUpdate(false);

				// MainWindow is read after CheckForUpdate, and a null window shows an error
				// message instead of running.
				if (controller.MainWindow == null)
				{
					MessageBox.Show("Osciroiの起動に失敗しました。");
				}
				else
				{
					Application.Run(controller.MainWindow);
				}
			}
			// 終了するまでミューテックスを回収させない
			GC.KeepAlive(mutex);
		}
	}
}
