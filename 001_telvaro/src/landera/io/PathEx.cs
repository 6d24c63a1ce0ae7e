/*
 * Path helpers that split only at Path.DirectorySeparatorChar and compare segments as exact,
 * case-sensitive strings. Combine appends a relative path to a base while resolving . and .. as
 * text. GetRelativePath rewrites a path relative to a base by matching leading segments.
 * GetLastDirectoryName returns the innermost directory name, asking the file system whether the
 * path is itself a directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;


namespace landera.io
{
	public partial class PathEx
	{
		/// <summary>パス区切り文字</summary>
		public static readonly char[] Separators = new char[] { Path.DirectorySeparatorChar };


		/// <summary>
		/// 「.」や「..」を解決しながらパスを結合。
		/// </summary>
		/// <param name="basePath">基準となるパス</param>
		/// <param name="relativePath">結合する相対パス</param>
		/// <returns>結合したパス</returns>
		public static string Combine(string basePath, string relativePath)
		{
			int i, count;
			string[] parts = relativePath.Split(Separators);
			List<string> result = new List<string>();
			// Trailing separators are trimmed so that a base such as dir\ does not add an empty
			// segment.
			result.AddRange(basePath.TrimEnd(Separators).Split(Separators));

			for (count = parts.Length, i = 0; i < count; i++)
			{
				if (parts[i] != ".")
				{
					if (parts[i] == "..")
					{
						// .. removes the last segment collected so far, which may come from the
						// base; for example, a\b combined with ..\c gives a\c.
						result.RemoveAt(result.Count - 1);
					}
					else
					{
						result.Add(parts[i]);
					}
				}
			}

			return string.Join(new string(Path.DirectorySeparatorChar, 1), result.ToArray());
		}


		/// <summary>
		/// 基準パスからの相対パスを取得。
		/// </summary>
		/// <param name="basePath">基準となるパス</param>
		/// <param name="path">対象のパス</param>
		/// <returns>相対パス。共通部分がない場合は対象のパス</returns>
		public static string GetRelativePath(string basePath, string path)
		{
			int i = 0;
			StringBuilder sb = new StringBuilder();
			string separator = new string(Path.DirectorySeparatorChar, 1);
			string[] baseParts = basePath.Split(Separators, StringSplitOptions.RemoveEmptyEntries);
			string[] pathParts = path.Split(Separators, StringSplitOptions.RemoveEmptyEntries);

			for (; i < baseParts.Length && i < pathParts.Length; i++)
			{
				if (baseParts[i] != pathParts[i])
				{
					break;
				}
			}

			if (i == 0)
			{
				return path;
			}

			// A base that is wholly a prefix yields a .\ start; otherwise one ..\ is added per
			// unmatched base segment. For example, base a\b\c and path a\x\y share one segment and
			// give ..\..\x\y.
			if (i == baseParts.Length)
			{
				sb.Append("." + separator);
			}
			else
			{
				sb.Insert(0, ".." + separator, baseParts.Length - i);
			}
			sb.Append(string.Join(separator, pathParts, i, pathParts.Length - i));

			return sb.ToString();
		}


		/// <summary>
		/// パスの最後のディレクトリ名を取得。
		/// </summary>
		/// <param name="path">対象のパス</param>
		/// <returns>ディレクトリ名</returns>
		public static string GetLastDirectoryName(string path)
		{
			int index;
			try
			{
				// A directory gives its own last segment and a file gives its parent's. If the
				// attribute lookup throws, as for a missing path, the last segment of the text as
				// given is used.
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
