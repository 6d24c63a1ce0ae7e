/*
 * Resolves paths as text and reads the disk only in LastDirectoryName. Concatenate applies a
 * relative path to a base path, RelativePath works out the relative path between two paths, and
 * LastDirectoryName picks out a folder name. Only Path.DirectorySeparatorChar counts as a
 * separator, so on Windows a '/' stays inside a part.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace landera.io
{
	/// <summary>
	/// パス文字列を操作する補助機能を提供します。
	/// </summary>
	public partial class PathEx
	{
		/// <summary>
		/// パスの区切り文字です。
		/// </summary>
		public static readonly char[] DirectorySeparators = new char[] { Path.DirectorySeparatorChar };

		/// <summary>
		/// 基準パスに相対パスを連結します。
		/// 「.」は読み飛ばし、「..」は一つ上の階層に戻ります。
		/// </summary>
		/// <param name="basePath">基準となるパス</param>
		/// <param name="relative">連結する相対パス</param>
		/// <returns>連結後のパス</returns>
		public static string Concatenate(string basePath, string relative)
		{
			// Example: base C:\a\b\ and relative ..\c\.\d give the parts C:, a and b. The '..'
			// drops b, the '.' is skipped, and the result is C:\a\c\d. More '..' parts than base
			// parts make RemoveAt throw ArgumentOutOfRangeException.
			int i, count;
			string[] parts = relative.Split(DirectorySeparators);
			List<string> results = new List<string>();

			// A trailing separator is dropped first, so ".." removes the last folder and not an
			// empty part.
			results.AddRange(basePath.TrimEnd(DirectorySeparators).Split(DirectorySeparators));
			for (count = parts.Length, i = 0; i < count; i++)
			{
				if (parts[i] == ".")
				{
					continue;
				}
				if (parts[i] == "..")
				{
					results.RemoveAt(results.Count - 1);
				}
				else
				{
					results.Add(parts[i]);
				}
			}
			return string.Join(new string(Path.DirectorySeparatorChar, 1), results.ToArray());
		}

		/// <summary>
		/// 基準パスから対象パスへの相対パスを求めます。
		/// 共通する部分がない場合は対象パスをそのまま返します。
		/// </summary>
		/// <param name="from">基準となるパス</param>
		/// <param name="to">対象のパス</param>
		/// <returns>相対パス</returns>
		public static string RelativePath(string from, string to)
		{
			// Parts are compared ordinally and case-sensitively, and empty parts from doubled or
			// trailing separators are ignored. Example: from C:\a\b and to C:\a\c\d.osc share 2
			// parts, so one ..\ is emitted and the result is ..\c\d.osc. From C:\a, the same
			// target gives .\c\d.osc.
			int common = 0;
			StringBuilder sb = new StringBuilder();
			string separator = new string(Path.DirectorySeparatorChar, 1);
			string[] fromParts = from.Split(DirectorySeparators, StringSplitOptions.RemoveEmptyEntries);
			string[] toParts = to.Split(DirectorySeparators, StringSplitOptions.RemoveEmptyEntries);

			while (common < fromParts.Length && common < toParts.Length)
			{
				if (fromParts[common] != toParts[common])
				{
					break;
				}
				common++;
			}

			// When not even the first part is shared, for example on another drive, to is returned
			// unchanged, so the result can be an absolute path.
			if (common == 0)
			{
				return to;
			}

			if (common == fromParts.Length)
			{
				sb.Append("." + separator);
			}
			else
			{
				sb.Insert(0, ".." + separator, fromParts.Length - common);
			}
			sb.Append(string.Join(separator, toParts, common, toParts.Length - common));
			return sb.ToString();
		}

		/// <summary>
		/// パスの末尾にあるディレクトリの名前を返します。
		/// ファイルを指している場合は、そのファイルを含むディレクトリの名前を返します。
		/// </summary>
		/// <param name="path">対象のパス</param>
		/// <returns>ディレクトリの名前</returns>
		public static string LastDirectoryName(string path)
		{
			int index;

			// GetAttributes fails for a path that does not exist, and the catch then treats the
			// path as a folder and takes the text after its last separator.
			try
			{
				if ((File.GetAttributes(path) & FileAttributes.Directory) != 0)
				{
					index = path.LastIndexOf(Path.DirectorySeparatorChar);
				}
				else
				{
					path = Path.GetDirectoryName(path);
					index = path.LastIndexOf(Path.DirectorySeparatorChar);
				}
			}
			catch (Exception)
			{
				index = path.LastIndexOf(Path.DirectorySeparatorChar);
			}

			if (index >= 0)
			{
				return path.Substring(index + 1);
			}
			return path;
		}
	}
}
