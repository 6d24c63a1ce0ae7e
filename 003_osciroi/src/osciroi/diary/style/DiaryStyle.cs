using System;
using System.Text;
using System.IO;
using landera.io;
using landera.io.ini;
using landera.str;

namespace osciroi.diary.style
{
	/// <summary>
	/// かんたん日記のテンプレート情報です。
	/// </summary>
	public sealed class DiaryStyle : IComparable
	{
		/// <summary>
		/// テンプレートの情報を持っている定義ファイルのファイル名です。
		/// </summary>
		private const string StyleConfigFileName = "style.ini";

		/// <summary>
		/// テンプレートの実体を持っているテンプレートファイル名です。
		/// </summary>
		private const string StyleTemplateFileName = "style.html";

		private const string StylePreviewFileName = "preview.png";

		/// <summary>
		/// Only the existence of this file marks the default style; its content is never read.
		/// </summary>
		private const string DefaultMarkerFileName = "default";



		/// <summary>
		/// デフォルトのテンプレートを設定するファイルを置いておくディレクトリへのパスです。
		/// static変数。
		/// </summary>
		private static string AppliedStyleContainerDir;

		/// <summary>
		/// かんたん日記のテンプレートが格納されているディレクトリへのパスを持ちます。
		/// </summary>
		private string dir;

		/// <summary>
		/// かんたん日記のテンプレートが格納されているディレクトリの名前です。
		/// </summary>
		private string directoryName;

		/// <summary>
		/// 日記スタイルの名前です。
		/// </summary>
		private string name;

		/// <summary>
		/// 日記スタイルの生成者です。
		/// </summary>
		private string author;

		/// <summary>
		/// 日記スタイルの概要です。
		/// </summary>
		private string overview;

		/// <summary>
		/// 日記スタイルの操作時にファイル既定ディレクトリとして使用されます。
		/// static。
		/// </summary>
		public static string CurrentDirectory
		{
			get
			{
				return AppliedStyleContainerDir;
			}
			set
			{
				AppliedStyleContainerDir = value;
			}
		}

		/// <summary>
		/// 日記スタイルの保存先ディレクトリ名です。
		/// </summary>
		public string DirectoryName
		{
			get
			{
				return directoryName;
			}
		}

		/// <summary>
		/// テンプレートの名前を取得します。
		/// </summary>
		public string Name
		{
			get
			{
				return name;
			}
		}

		/// <summary>
		/// テンプレートの作者名を取得します。
		/// </summary>
		public string Author
		{
			get
			{
				return author;
			}
		}

		/// <summary>
		/// テンプレートの概要を取得します。
		/// </summary>
		public string Overview
		{
			get
			{
				return overview;
			}
		}

		/// <summary>
		/// かんたん日記テンプレートファイルを読み込みます。
		/// </summary>
		/// <param name="path">テンプレートが存在するディレクトリのパス</param>
		public void Load(string path, Encoding enc)
		{
			Ini ini = new Ini();
			// dir is stored before the ini is read, so the path getters already point into this
			// folder even if reading then fails.
			dir = path;
			// For an existing folder this is its last path segment; for example, C:\styles\blue
			// gives blue.
			directoryName = PathEx.LastDirectoryName(dir);

			ini.Load(Path.Combine(dir,StyleConfigFileName), enc);

			ini.SetSection("style");
			name = ini.GetValue("name");
			author = ini.GetValue("author");
			overview = ini.GetValue("overview");
		}

		/// <summary>
		/// プレビューへのパスを返します。
		/// </summary>
		/// <returns>プレビューのパス</returns>
		public string GetPreview()
		{
			return Path.Combine(dir, StylePreviewFileName);
		}

		/// <summary>
		/// テンプレートファイルへのパスを返します。
		/// </summary>
		/// <returns>テンプレートファイルのパス</returns>
		public string GetTemplate()
		{
			return Path.Combine(dir, StyleTemplateFileName);
		}

		/// <summary>
		/// 指定したパスがテンプレートの条件を満たしているか返します。
		/// </summary>
		/// <param name="path">テンプレートが存在するディレクトリのパス</param>
		/// <returns>条件を満たしていればtrue、そうでなければfalse</returns>
		public static bool CheckStyle(string path)
		{
			if (!File.Exists(Path.Combine(path,StyleConfigFileName)))
				return false;

			if(!File.Exists(Path.Combine(path, StyleTemplateFileName)))
				return false;

			return true;
		}

		/// <summary>
		/// デフォルトのテンプレートを取得します。
		/// </summary>
		/// <returns>デフォルトのテンプレート。見つからない場合はnull</returns>
		public static DiaryStyle GetDefaultStyle(Encoding enc)
		{
			// GetDirectories throws ArgumentNullException while the container directory is unset.
			// When several folders carry the marker, the first in GetDirectories order wins. A
			// marked folder that lacks style.ini or style.html is skipped.
			foreach (string path in Directory.GetDirectories(AppliedStyleContainerDir))
			{
				if (!CheckStyle(path))
					continue;
				if (!File.Exists(Path.Combine(path, DefaultMarkerFileName)))
					continue;
				DiaryStyle style = new DiaryStyle();
				style.Load(path, enc);
				return style;
			}
			return null;
		}

		/// <summary>
		/// スタイル配下の共通JavaScriptファイルへのパスを返します。
		/// </summary>
		/// <returns>共通JavaScriptファイルへのパス</returns>
		public static string GetCommonJavaScriptFile()
		{
			// The path is built from the container directory rather than this style's folder, so
			// every style shares one script file.
			return PathConnector.Connect(AppliedStyleContainerDir, "common", "osciroi.js");
		}

		public int CompareTo(object o)
		{
			// Uses the culture-sensitive string comparison on names. o must be a DiaryStyle, or
			// the cast throws InvalidCastException.
			return name.CompareTo(((DiaryStyle)o).name);
		}
	}
}
