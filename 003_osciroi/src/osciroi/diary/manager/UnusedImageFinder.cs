/*
 * Finds image files in the diary's data directory that no article refers to. It first walks every
 * file in the text directory whose name matches the month-file pattern, opens that month through
 * the diary, and gathers image names from each item's content into one list. It then keeps only
 * the data-directory files that match the image-name pattern and are absent from that list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using osciroi.diary.content;

namespace osciroi.diary.manager
{
	/// <summary>
	/// どの記事からも参照されていない画像ファイルを探す。
	/// </summary>
	public static class UnusedImageFinder
	{
		/// <summary>
		/// 画像ディレクトリにある日記画像のうち、記事の [[img:...]] に現れないもののフルパスを返す。
		/// 日記はすべての月を読み込む。
		/// </summary>
		/// <param name="diary">日記</param>
		/// <returns>未参照の画像ファイルのパス</returns>
		public static string[] Find( Diary diary )
		{
			List<string> used = new List<string>();
			ImageTagFinder finder = new ImageTagFinder();
			foreach( string file in Directory.GetFiles(Diary.GetTextDirPath(diary.FilePath)) )
			{
				Match ma = Diary.TxtFileRx.Match( Path.GetFileName(file) );
				if( ma.Success )
				{
					// The two numbers captured from the file name are passed straight to
					// OpenMonthData.
					diary.OpenMonthData( Int32.Parse(ma.Groups[1].Value), Int32.Parse(ma.Groups[2].Value), false );
					foreach( DiaryDay day in diary.GetVisibleDiaries(null) )
					{
						foreach( DiaryItem item in day.GetItems() )
						{
							// The finder adds the names it finds to used. Repeated names are
							// harmless, because used is only searched afterward.
							finder.Find( item.Content, used );
						}
					}
				}
			}

			List<string> unused = new List<string>();
			foreach( string file in Directory.GetFiles(Diary.GetDataDirectory(diary.FilePath)) )
			{
				string name = Path.GetFileName( file );
				// used holds bare file names, so only the name of each file is compared. The full
				// path is what gets returned.
				if( Diary.ImgFileRx.IsMatch(name) && !used.Contains(name) )
				{
					unused.Add( file );
				}
			}
			return unused.ToArray();
		}
	}
}
