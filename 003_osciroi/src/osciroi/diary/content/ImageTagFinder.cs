/*
 * Collects the file names of image tags in diary text by running the shared content parser with
 * callbacks that do nothing except record each image file. Find points the finder at a caller's
 * list and parses into it. GetFiles copies whatever that list holds, so it needs a prior Find, and
 * several Find calls with one list accumulate.
 */
using System.Collections.Generic;

namespace osciroi.diary.content
{
	/// <summary>
	/// 日記から画像ファイルを指定する([[img:....]])タグを検索する。
	/// </summary>
	public sealed class ImageTagFinder
		: DiaryContentParser
	{
		List<string>	filelist;

		#region implementation of DiaryContentParser

		protected override void __handle_list_item_start()
		{
		}

		protected override void __handle_new_list_item()
		{
		}

		protected override void __change_mode_to_list()
		{
		}

		protected override void __change_mode_from_list()
		{
		}

		protected override void __handle_block_change()
		{
		}

		protected override void __change_mode_to_quote()
		{
		}

		protected override void __change_mode_from_quote()
		{
		}

		protected override void __handle_img_or_link( int nest, string file, string position, bool isBlock )
		{
			// Names are added as found, duplicates included; nesting, position and block layout
			// are ignored.
			filelist.Add( file );
		}
		protected override void __handle_schemed_url( int nest, string name, string url )
		{
		}

		protected override void __handle_text( DiaryToken type, int nest, string input )
		{
		}

		#endregion

		/// <summary>
		/// この日記に使用されているファイル名の配列を返す。
		/// </summary>
		/// <returns>ファイル名の配列。</returns>
		public string[] GetFiles()
		{
			return filelist.ToArray();
		}

		/// <summary>
		/// 指定された文字列から使用されているファイル名を検索する。
		/// </summary>
		/// <param name="input">日記の内容。</param>
		/// <param name="outputfilelist">見つかったファイル名を格納するリスト。</param>
		public void Find( string input, List<string> outputfilelist )
		{
			// parse reports images through __handle_img_or_link, so the list has to be assigned before parsing
			// starts.
			this.filelist = outputfilelist;
			parse( input );
		}
	}
}
