/*
 * Copies a whole directory tree without recursion. A stack holds the directories still to visit;
 * for each one popped, its subdirectories are created under the destination and pushed, and then
 * its files are copied. Each destination path is the item's path relative to the source root,
 * taken from PathEx.GetRelativePath and joined to the destination with PathEx.Combine. For
 * example, src C:\s and file C:\s\a\x.txt give .\a\x.txt and then dest\a\x.txt.
 */
using System;
using System.Collections.Generic;
using System.IO;


namespace landera.io
{
	public class DirectoryEx
	{
		/// <summary>
		/// ディレクトリの内容をサブディレクトリごとコピー。
		/// </summary>
		/// <param name="src">コピー元ディレクトリ</param>
		/// <param name="dest">コピー先ディレクトリ</param>
		/// <param name="overwrite">上書き</param>
		/// <param name="ignoreError">ファイルのコピーに失敗しても続行する</param>
		public static void Copy(string src, string dest, bool overwrite, bool ignoreError)
		{
			string current;
			Stack<string> dirs = new Stack<string>();
			dirs.Push(src);

			while (dirs.Count > 0)
			{
				current = dirs.Pop();

				// サブディレクトリを作成
				foreach (string dir in Directory.GetDirectories(current))
				{
					// Only subdirectories are created, so the destination root must already exist
					// before the first file is copied.
					Directory.CreateDirectory(
						PathEx.Combine(dest, PathEx.GetRelativePath(src, dir)));
					dirs.Push(dir);
				}

				// ファイルをコピー
				foreach (string file in Directory.GetFiles(current))
				{
					try
					{
						File.Copy(file,
							PathEx.Combine(dest, PathEx.GetRelativePath(src, file)),
							overwrite);
					}
					catch (Exception)
					{
						if (!ignoreError)
						{
							throw;
						}
					}
				}
			}
		}


		/// <summary>
		/// ディレクトリの内容をサブディレクトリごとコピー。
		/// </summary>
		/// <param name="src">コピー元ディレクトリ</param>
		/// <param name="dest">コピー先ディレクトリ</param>
		/// <param name="overwrite">上書き</param>
		public static void Copy(string src, string dest, bool overwrite)
		{
			Copy(src, dest, overwrite, false);
		}
	}
}
