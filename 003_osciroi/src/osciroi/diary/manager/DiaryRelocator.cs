/*
 * Copies each diary file, with its text and data folders, from under one root to the same relative
 * place under another. It creates folders as needed, overwrites existing files and leaves the
 * source in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using landera.io;

namespace osciroi.diary.manager
{
	/// <summary>
	/// 日記を別の場所に移動するときに使用します。
	/// </summary>
	class DiaryRelocator
	{
		public static void Relocate(string[] files, string from, string to)
		{
			// The roots are compared as plain strings, so only identical strings skip the copy.
			if (from == to) return;

			string contentname, destname;
			
			foreach (string file in files)
			{
				// RelativePath followed by Concatenate keeps the layout. For example, from C:\d,
				// to E:\n and file C:\d\x\a.osc give .\x\a.osc and then E:\n\x\a.osc.
				destname = PathEx.Concatenate(to, PathEx.RelativePath(from, file));
				System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(destname));
				
				System.IO.File.Copy(file, destname, true);

				contentname = Diary.GetTextDirPath(file);
				destname = PathEx.Concatenate(to, PathEx.RelativePath(from, contentname));
				// The content and image folders are created even when empty, so the copied diary
				// always finds them.
				if (!Directory.Exists(destname))
				{
					Directory.CreateDirectory(destname);
				}
				DirectoryEx.Copy(contentname, destname, true);

				contentname = Diary.GetDataDirectory(file);
				destname = PathEx.Concatenate(to, PathEx.RelativePath(from, contentname));
				if (!Directory.Exists(destname))
				{
					Directory.CreateDirectory(destname);
				}
				DirectoryEx.Copy(contentname, destname, true);
			}
		}
	}
}
