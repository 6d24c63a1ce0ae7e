/*
 * Copies by inspecting the source. A name containing * or ? copies the matching top-level files of
 * its directory, an existing directory is copied whole through DirectoryEx.Copy, and an existing
 * file is placed according to what the destination looks like. A source that matches none of these
 * throws FileNotFoundException.
 */
using System.IO;


namespace landera.io
{
	class FileEx
	{
		/// <summary>
		/// ファイルやディレクトリをコピー。
		/// </summary>
		/// <param name="src">コピー元。ワイルドカードか直接指定</param>
		/// <param name="dest">コピー先</param>
		/// <param name="overwrite">上書き</param>
		/// <exception cref="System.IO.FileNotFoundException">
		/// コピー元にファイルが見つからない場合。</exception>
		public static void Copy(string src, string dest, bool overwrite)
		{
			string srcDir = Path.GetDirectoryName(src);
			string srcName = Path.GetFileName(src);

			if (srcName.Contains("*") || srcName.Contains("?"))
			{
				// ディレクトリを作成（コピー先もワイルドカードを含むので、その親ディレクトリ）
				dest = Path.GetDirectoryName(dest);
				Directory.CreateDirectory(dest);

				// コピーに含む文字を抜き出す
				foreach (string s in Directory.GetFiles(srcDir.Length == 0 ? "." : srcDir, srcName, SearchOption.TopDirectoryOnly))
				{
					// Matches keep their own file names. A source pattern with no directory part,
					// such as *.dll, is searched in the current directory, and no match copies
					// nothing.
					File.Copy(s, Path.Combine(dest, Path.GetFileName(s)), overwrite);
				}

			}
			else if(Directory.Exists(src))
			{
				Directory.CreateDirectory(dest);
				DirectoryEx.Copy(src, dest, overwrite);
			}
			else if (File.Exists(src))
			{
				// When the destination is missing, a dot in its last segment marks a file name,
				// such as app.exe. Otherwise, as with bin, the destination becomes a directory
				// that receives the file under its own name.
				if (File.Exists(dest))
				{
					// 出力先にはファイル名を含んでいる
					File.Copy(src, dest, overwrite);
				}
				else if (Directory.Exists(dest))
				{
					//出力先にはパスのみを含んでいる
					File.Copy(src, Path.Combine(dest, srcName), overwrite);
				}
				else if (Path.GetFileName(dest).Contains("."))
				{
					// ファイル名のみ
					Directory.CreateDirectory(Path.GetDirectoryName(dest));
					File.Copy(src, dest, overwrite);
				}
				else
				{
					// 拡張子のないディレクトリを含んでいるので
					// 拡張子がないものは、ディレクトリと解釈がして処理する
					Directory.CreateDirectory(dest);
					File.Copy(src, Path.Combine(dest, srcName), overwrite);
				}
			}
			else
			{
				throw new FileNotFoundException("コピー元のファイルが見つかりません。", src);
			}
		}
	}
}
