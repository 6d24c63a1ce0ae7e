/*
 * Lists the diaries in the osciroi folder under the user's documents folder. Find takes the
 * top-level .osc files from FilesByMask and reads each as Shift-JIS through GetDiaryName. It keeps
 * only the files that declare a name and pairs each name with its file path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace osciroi.diary
{
	/// <summary>
	//  かんたん日記検索用のクラスです。
	/// </summary>
	public sealed class EasyDiaryFinder
	{
		private static readonly char[] defaultSplitChar = new char[] { '=' };

		private const string DiaryFindMask = "*.osc";

		/// <summary>
		/// かんたん日記情報の配列を返します。
		/// </summary>
		/// <returns>検索結果のかんたん日記情報</returns>
		public static EasyDiaryInfo[] Find()
		{
			string info, path;

			List<string> array = new List<string>();
			List<EasyDiaryInfo> results = new List<EasyDiaryInfo>();

			path = System.IO.Path.Combine(
				Environment.GetFolderPath(Environment.SpecialFolder.Personal), "osciroi");
			// Subfolders are not searched, and a missing folder gives an empty result rather than
			// an exception.
			array.AddRange(FilesByMask(path, System.IO.SearchOption.TopDirectoryOnly));

			foreach (string file in array)
			{
				info = GetDiaryName(file, Encoding.GetEncoding("shift-jis"));
				if (info != null)
				{
					results.Add(new EasyDiaryInfo(info, file));
				}
			}

			return results.ToArray();
		}

		/// <summary>
		/// かんたん日記ファイルから日記名を得ます。
		/// </summary>
		/// <param name="file">かんたん日記ファイルへのパス</param>
		/// <returns>日記のタイトル</returns>
		private static string GetDiaryName(string file, Encoding enc)
		{
			string result = null;

			using (StreamReader sr = new StreamReader(file, enc))
			{
				string line;
				while ((line = sr.ReadLine()) != null)
				{
					// A line without '=' gives a one-element array and is skipped.
					string[] array= line.Split(defaultSplitChar, 2);
					// The key must be exactly name, case-sensitive and without spaces. The value
					// keeps any further '=', so name=a=b yields a=b. The first match wins, and a
					// file without one yields null.
					if (array.Length == 2 && array[0] == "name")
					{
						result = array[1];
						break;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// 拡張子osc(かんたん日記ファイル)があるか調べ、存在するファイルのパスを返します。
		/// </summary>
		/// <param name="path">探索するディレクトリのパス</param>
		/// <param name="op"></param>
		/// <returns>かんたん日記ファイルへのパスの配列</returns>
		public static string[] FilesByMask(string path, System.IO.SearchOption op)
		{
			try
			{
				// Only DirectoryNotFoundException is caught; other errors, such as denied access,
				// reach the caller.
				return System.IO.Directory.GetFiles(path, DiaryFindMask, op);
			}
			catch (System.IO.DirectoryNotFoundException )
			{
				return new string[0];
			}
		}
	}
}
