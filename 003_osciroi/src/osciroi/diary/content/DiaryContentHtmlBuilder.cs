using System;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;

namespace osciroi.diary.content
{
	/// <summary>
	/// 独自タグを使って記述された日記の内容から、
	/// <b>HTMLの &lt;li&gt; 要素から下</b>の断片を作る。
	/// </summary>
	public sealed class DiaryContentHtmlBuilder
		: DiaryContentParser
	{
		private StringBuilder	buffer = new StringBuilder();
		/// <summary>
		/// 画像を挿入するタグを生成するときに、
		/// 画像ファイルにプレフィクスとして付与するパス。
		/// </summary>
		private string			urlprefix;
		/// <summary>
		/// 検索ボックスに指定されたパターンマッチング文字列。
		/// </summary>
		private string			pattern;
		/// <summary>
		/// 検索文字列を正規表現として扱う。
		/// </summary>
		private bool			useregex;
		/// <summary>
		/// アルファベットの大文字小文字を区別しない。
		/// </summary>
		private bool			ignorecase;

		/// <summary>
		/// 画像を挿入する URL の前につく文字列を取得/設定する。
		/// </summary>
		public string UrlPrefix
		{
			get{ return urlprefix; }
			set{ urlprefix = value; }
		}
		/// <summary>
		/// ハイライトする文字列を取得/設定する。
		/// 検索機能を使うことを想定して実装されている。
		/// </summary>
		public string Pattern
		{
			set
			{
				if( value == "" )
				{
					pattern = null;
					return;
				}
				pattern = value;
			}
			get
			{
				return pattern;
			}
		}
		/// <summary>
		/// 検索文字列を正規表現として扱うかどうかを取得/設定する。
		/// </summary>
		public bool UseRegex
		{
			get{ return useregex; }
			set{ useregex = value; }
		}
		/// <summary>
		/// アルファベットの大文字と小文字を区別しないかどうかを取得/設定する。
		/// </summary>
		public bool IgnoreCase
		{
			get{ return ignorecase; }
			set{ ignorecase = value; }
		}

		/// <summary>
		/// 引数で指定された日記のテキストデータを解析し
		/// 独自タグを HTML に置き換えたものを返す。
		/// </summary>
		/// <param name="input">日記の内容</param>
		/// <returns>日記の HTML 形式</returns>
		public string BuildSegment( string input )
		{
			// The builder is cleared each time, so one instance can build many segments.
			buffer.Remove(0,buffer.Length);
			parse( input );

			// Closes a list item left open at the end of the input, then resets the mode so the
			// next call starts clean.
			if( cur_mode == ParseMode.LIST )
			{
				__handle_new_list_item();
			}
			change_mode( ParseMode.NORMAL );

			return buffer.ToString();
		}

		/// <summary>
		/// リストの開始
		/// </summary>
		protected override void __handle_list_item_start()
		{
			buffer.Append( "<li>" );
		}

		/// <summary>
		/// リストの終了
		/// </summary>
		protected override void __handle_new_list_item()
		{
			buffer.AppendLine( "</li>" );
		}

		/// <summary>
		/// リスト（ネスト用タグ）の開始
		/// </summary>
		protected override void __change_mode_to_list()
		{
			buffer.AppendLine( "<ul>" );
		}

		/// <summary>
		/// リスト（ネスト用タグ）の終了
		/// </summary>
		protected override void __change_mode_from_list()
		{
			buffer.AppendLine( "</ul>" );
		}

		/// <summary>
		/// 改行
		/// </summary>
		protected override void __handle_block_change()
		{
			buffer.AppendLine( "<br>" );
		}

		/// <summary>
		/// 本文の開始。
		/// 本文と本文の間に空行が置かれた時に呼ばれる。
		/// </summary>
		protected override void __change_mode_to_quote()
		{
			buffer.AppendLine( "<blockquote><p>" );
		}

		/// <summary>
		/// 本文の終了，次の本文の始まりを示すために呼ばれる。
		/// </summary>
		protected override void __change_mode_from_quote()
		{
			buffer.AppendLine( "</p></blockquote>" );
		}

		/// <summary>
		/// ネストの深さが 2 の要素が現れたときに、
		/// 内側のリストを閉じて解析モードを初期状態に戻す。
		/// </summary>
		/// <param name="nest">要素のネストの深さ</param>
		void LeaveInnerBlock( int nest )
		{
			// Only nesting depth 2 closes the inner list. Other depths leave the mode as it is.
			if( nest == 2 )
			{
				if( cur_mode == ParseMode.LIST )
				{
					__change_mode_from_list();
				}
				cur_mode = ParseMode.NORMAL;
			}
		}

		#region Parsing Callbacks

		protected override void __handle_img_or_link( int nest, string file, string position, bool isBlock )
		{
			LeaveInnerBlock( nest );
			string img;

			// The file name is joined to the URL prefix. A non-null position becomes the CSS class
			// "scale" + position.
			img = String.Format( "<img src=\"{0}\" name=\"{1}\"{2}>",
								 Path.Combine(urlprefix,file),
								 file,
								 position != null ? " class=\"scale"+position+"\"" : "" );
			if( isBlock )
			{
				buffer.AppendLine( "<div class=\"imgbox\">" + img + "</div>" );
			}
			else
			{
				buffer.Append( img );
			}
		}

		protected override void __handle_schemed_url( int nest, string name, string url )
		{
			LeaveInnerBlock( nest );

			// The "about:blank@open:" form is a link marker that a host can intercept. The name
			// gets highlighting but the url is inserted as given.
			buffer.Append( "<a href=\"about:blank@open:" + url + "\">" + HighlightText(name) + "</a>" );
		}

		protected override void __handle_text( DiaryToken type, int nest, string input )
		{
			// Highlighting happens before URL linking, so a URL that contains the search term
			// picks up <strong> tags inside it.
			string text = MakeSpace( HighlightText(input) );

			buffer.Append( DiaryHtmlBuilder.URLPATTERN.Replace(text,"<a href=\"about:blank@open:$0\">$0</a>") );
		}

		#endregion

		#region Private methods

		/// <summary>
		/// 指定された文字列から検索マッチング文字列を検索し、
		/// ハイライト用の HTML を生成して返す。
		/// 検索する文字列がなかった場合は、
		/// 入力した文字列が、変更を加えずにそのまま返される。
		/// </summary>
		/// <param name="input">入力文字列</param>
		/// <returns>変換後文字列</returns>
		private string HighlightText( string input )
		{
			if( pattern != null )
			{
				if( useregex )
				{
					// A regex pattern is used as written, so an invalid pattern throws here during
					// rendering.
					return Regex.Replace( input, pattern, "<strong>$&</strong>", ignorecase ? RegexOptions.IgnoreCase : RegexOptions.None );
				}
				if( ignorecase )
				{
					// The pattern is escaped so it matches literally, and $& keeps the original
					// casing of each match.
					return Regex.Replace( input, Regex.Escape(pattern), "<strong>$&</strong>", RegexOptions.IgnoreCase );
				}
				return input.Replace( pattern, "<strong>" + pattern + "</strong>" );
			}
			return input;
		}

		/// <summary>
		/// 指定された文字列の、行頭にある半角スペースをすべて
		/// HTML 改行用スペースに置き換える。
		/// </summary>
		/// <param name="input">入力文字列。</param>
		/// <returns>行頭の半角スペースを置き換えた文字列。</returns>
		private string MakeSpace( string input )
		{
			// Only leading spaces are converted. For example, "  a b" becomes "&nbsp;&nbsp;a b".
			int i=0, end=input.Length;
			for( ; i<end; ++i )
			{
				if( input[i] != ' ' )
				{
					break;
				}
			}
			if( i > 0 )
			{
				input = input.Substring(0,i).Replace(" ","&nbsp;") +
					input.Substring(i,end-i);
			}
			return input;
		}

		#endregion
	}
}
