/*
 * Turns diary days into an HTML page for the viewer by filling a text template marked with
 * @-placeholders. SetBaseTemplate must run first. It splits the template into a page part, where
 * the block between @bgnitem and @enditem is reduced to a single @item line, and a per-item part.
 * GenerateContents then walks the page part into a shared buffer and expands @item through
 * AppendRow once per diary item. AppendRow hands each @content line to AppendContent, which runs
 * the body through DiaryContentHtmlBuilder with the current search settings. Links are built as
 * about:blank followed by an @command and its argument.
 */
using System;
using System.IO;
using System.Text;
using System.Web;
using System.Text.RegularExpressions;
using System.Globalization;
using osciroi.diary.content;
using osciroi.diary.style;
using osciroi.setting;

namespace osciroi.diary
{
	/// <summary>
	/// 日記データを受け取って、 HTML ビューワ用のファイルを作成するクラス。
	/// </summary>
	public sealed class DiaryHtmlBuilder
	{
		/// <summary>
		/// 日記項目 ID の日付部分の書式。
		/// </summary>
		public const string ID_FORMAT = "yyyyMMdd";
		/// <summary>
		/// 画像挿入タグの正規表現パターン。
		/// </summary>
		public const string IMAGE_TAG_PATTERN = @"\[\[img:([0-9]{8}_[0-9]+\.[a-zA-Z]+)\]\]";
		/// <summary>
		/// HTML 上のリンク先として使うダミーの URL。
		/// </summary>
		public const string DUMMY_URL = "about:blank";
		/// <summary>
		/// リンクタグの正規表現パターン。
		/// </summary>
		private const string LINK_TAG_PATTERN = @"\[\[link:([^\]]+)\]\]";

		private string htmlBase;
		/// <summary>
		/// 日記HTMLのベースとなるファイル。
		/// </summary>
		public string BaseTemplatePath
		{
			get{ return htmlBase; }
		}

		/// <summary>
		/// 日記HTMLのベースとなるファイルのうち、
		/// 日記項目ひとつ分のテンプレート。
		/// </summary>
		private string htmlRows;
		/// <summary>
		/// 日記HTMLのベースとなるファイルのうち、
		/// 日記項目の位置を @item で示したページ全体のテンプレート。
		/// </summary>
		private string htmlHead;

		private string title;
		private string comment;
		private string nextTxt;
		private string prevTxt;
		/// <summary>
		/// Search text passed on to the content builder for each body; null, not an empty string,
		/// means no highlighting.
		/// </summary>
		private string pattern;
		private bool highlightWord;
		private bool useRegex;
		private bool ignoreCase;
		/// <summary>
		/// Shown as a preview row, without edit or delete links, only when GenerateContents
		/// receives an empty day array.
		/// </summary>
		private DiaryItem currentItem;
		/// <summary>
		/// 画像の URL の前につくフォルダ名。
		/// </summary>
		private string basePath = "";

		/// <summary>
		/// 日記 HTML テンプレートのファイル名を設定する。
		/// </summary>
		/// <param name="path">HTMLテンプレートのパス</param>
		public void SetBaseTemplate( string path )
		{
			this.htmlBase = path;

			string line;
			StringBuilder head = new StringBuilder();
			StringBuilder tail = new StringBuilder();
			// True while reading lines between @bgnitem and @enditem; those lines form the item
			// template, and the two marker lines themselves are dropped.
			bool phaseMain = false;

			using( StreamReader reader = new StreamReader(htmlBase,OsciroiInfo.ENC) )
			{
				while( (line = reader.ReadLine()) != null )
				{
					if( phaseMain )
					{
						if( line == "@enditem" )
						{
							phaseMain = false;
						}
						else
						{
							tail.AppendLine( line );
						}
					}
					else
					{
						if( line == "@bgnitem" )
						{
							phaseMain = true;
							// The whole item block collapses to this one placeholder, so page
							// lines after @enditem follow it in the head template. A second
							// @bgnitem block would add another @item line and append to the same
							// item template.
							head.AppendLine( "@item" );
						}
						else
						{
							head.AppendLine( line );
						}
					}
				}
			}

			htmlHead = head.ToString();
			htmlRows = tail.ToString();
		}
		/// <summary>
		/// 文字列を取得/設定する。
		/// </summary>
		public string Title
		{
			get{ return title; }
			set{ title = value; }
		}
		/// <summary>
		/// HTML 上で文字列を検索した場合に、指定された文字列を含む箇所を
		/// &lt;strong>文字列&lt;/strong> のタグで囲むかどうかを設定する。
		/// </summary>
		public bool HighlightWord
		{
			get{ return highlightWord; }
			set{ highlightWord = value; }
		}
		/// <summary>
		/// URL として使用されているフォルダ名を取得/設定する。
		/// </summary>
		public string BasePath
		{
			get{ return basePath; }
			set{ basePath = value; }
		}
		/// <summary>
		/// HTML上で「次へ」リンクとして使用する文字列。
		/// </summary>
		public string NextTxt
		{
			set{ nextTxt = value; }
		}
		/// <summary>
		/// HTML上で「前へ」リンクとして使用する文字列。
		/// </summary>
		public string PrevTxt
		{
			set{ prevTxt = value; }
		}
		/// <summary>
		/// 検索パターンとする文字列を取得/設定する。
		/// 空文字列を設定すると null になる。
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
			get{ return pattern; }
		}
		/// <summary>
		/// 検索パターンを正規表現として扱うかどうかを取得/設定する。
		/// </summary>
		public bool UseRegex
		{
			get{ return useRegex; }
			set{ useRegex = value; }
		}
		/// <summary>
		/// 日記の検索において、大文字・小文字の区別を無視するかどうかを取得/設定する。
		/// </summary>
		public bool IgnoreCase
		{
			get{ return ignoreCase; }
			set{ ignoreCase = value; }
		}
		/// <summary>
		/// 文字列を取得/設定する。
		/// </summary>
		public string Comment
		{
			get{ return comment; }
			set{ comment = value; }
		}
		/// <summary>
		/// 表示する日記が無いときにプレビューとして表示する日記項目を取得/設定する。
		/// </summary>
		public DiaryItem CurrentItem
		{
			get{ return currentItem; }
			set{ currentItem = value; }
		}
		/// <summary>
		/// 日記 HTML を生成する際に作られる HTML の断片。
		/// </summary>
		private StringBuilder htmlRowsConverted;

		/// <summary>
		/// 指定された日記項目をHTML断片に変換する。
		/// </summary>
		/// <param name="item">変換する日記。</param>
		/// <param name="isPreview">文章のプレビューかどうか。</param>
		/// <param name="setting">生成設定。</param>
		public void AppendRow( DiaryItem item, bool isPreview, OsciroiSetting setting )
		{
			using( StringReader reader = new StringReader(htmlRows) )
			{
				string line;
				string resultOfIdformat;
				string resultOfTitle;
				string[] ctgs;
				StringBuilder categoryTags;
				DateTime datetime = item.Date;
				// The item id is the date as yyyyMMdd, an underscore and the item's order, so an
				// item with order 2 gives eight date digits followed by _2. It feeds @itemid and
				// the edit and delete links.
				resultOfIdformat = 
					datetime.ToString(ID_FORMAT,
									  DateTimeFormatInfo.InvariantInfo)
					+ "_" + item.ItemOrder;


				while( (line = reader.ReadLine()) != null )
				{
					// Only a line that is exactly @content is replaced, by the converted body with
					// no trailing newline; the marker line itself is not written.
					if( line == "@content" )
					{
						AppendContent( item.Content );
						continue;
					}

					if( line.Contains("@date") )
					{
						line = line.Replace( "@date", item.Date.ToString( setting.DateFormat, DateTimeFormatInfo.InvariantInfo ) );
					}
					if( line.Contains("@title") )
					{
						if( item.Title.Trim().Length == 0 )
						{
							resultOfTitle = HttpUtility.HtmlEncode(setting.UntitledString);
						}
						else
						{
							resultOfTitle = HttpUtility.HtmlEncode(item.Title);
						}
						// "@" is written as a character reference, so a title holding a later marker
						// such as @day is not expanded.
						line = line.Replace( "@title", resultOfTitle.Replace( "@", "&#64;" ) );
					}
					if( line.Contains("@itemid") )
					{
						line = line.Replace( "@itemid", resultOfIdformat );
					}
					if( line.Contains("@edit") )
					{
						if( isPreview )
						{
							// In preview the whole template line holding @edit is blanked, so
							// anything else on that line disappears as well.
							line = "";
						}
						else
						{
							line = line.Replace( "@edit", "about:blank@edit:" + resultOfIdformat );
						}
					}
					if( line.Contains("@del") )
					{
						if( isPreview )
						{
							line = "";
						}
						else
						{
							line = line.Replace( "@del", "about:blank@del:" + resultOfIdformat );
						}
					}
					if( line.Contains("@month") )
					{
						line = line.Replace( "@month", item.Date.Month.ToString() );
					}
					if( line.Contains("@day") )
					{
						line = line.Replace( "@day", item.Date.Day.ToString() );
					}
					if( line.Contains("@category") )
					{
						// Empty parts are removed, so a category of ";;" counts as none and blanks
						// the line. Each name becomes its own link on a separate line, encoded
						// both in the href and in the text.
						ctgs = item.Category.Split(";".ToCharArray(),StringSplitOptions.RemoveEmptyEntries);
						if( ctgs.Length == 0 )
						{
							line = "";
						}
						else
						{
							categoryTags = new StringBuilder();
							foreach( string ctg in ctgs )
							{
								categoryTags.AppendLine( String.Format( "<a href=\"{0}@ctg:{1}\">{1}</a>", DUMMY_URL, HttpUtility.HtmlEncode(ctg) ) );
							}
							line = line.Replace( "@category", categoryTags.ToString() );
						}
					}

					htmlRowsConverted.AppendLine( line );
				}
			}
		}

		/// <summary>
		/// 指定された日記を HTML 断片に変換する。
		/// </summary>
		/// <param name="days">変換する日記</param>
		/// <param name="diaryName">日記の名前</param>
		/// <param name="setting">生成設定</param>
		/// <returns>生成された HTML 断片</returns>
		public string GenerateContents( DiaryDay[] days, string diaryName, OsciroiSetting setting )
		{
			// The buffer is created lazily and reused across calls. AppendRow, AppendContent and
			// AppendJavascript write into it, so they only work after the first GenerateContents
			// call has created it.
			if( htmlRowsConverted == null )
			{
				htmlRowsConverted = new StringBuilder();
			}
			htmlRowsConverted.Remove( 0, htmlRowsConverted.Length );

			string line;
			using( StringReader reader = new StringReader(htmlHead) )
			{
				while( (line = reader.ReadLine()) != null )
				{
					if( line == "@item" )
					{
						// With no days, the item area holds only the preview item, or nothing when
						// CurrentItem is null.
						if( days.Length == 0 )
						{
							if( currentItem != null )
							{
								AppendRow( currentItem, true, setting );
							}
						}
						else
						{
							foreach( DiaryDay day in days )
							{
								foreach( DiaryItem item in day.GetItems() )
								{
									AppendRow(item,false,setting);
								}
							}
						}
					}
					else if( line == "@js" )
					{
						// The @js line is replaced by the whole common script file, copied line by
						// line.
						AppendJavascript( DiaryStyle.GetCommonJavaScriptFile() );
					}
					else
					{
						if( line.Contains("@base") )
						{
							line = line.Replace( "@base", htmlBase );
						}
						if( line.Contains("@name") )
						{
							line = line.Replace( "@name", HttpUtility.HtmlEncode(diaryName) );
						}
						if( line.Contains("@today") )
						{
							// Insert keeps the marker and only prefixes the dummy URL, so @today
							// becomes about:blank@today; only the first occurrence on a line is
							// prefixed.
							line = line.Insert( line.IndexOf("@today"), DUMMY_URL );
						}
						if( line.Contains("@back") )
						{
							line = line.Insert( line.IndexOf("@back"), DUMMY_URL );
						}
						// @nextstr and @prevstr are replaced before the @next and @prev checks,
						// because those markers are prefixes of them and would otherwise get the
						// dummy URL inserted in front.
						if( line.Contains("@nextstr") )
						{
							line = line.Replace( "@nextstr", nextTxt );
						}
						if( line.Contains("@prevstr") )
						{
							line = line.Replace( "@prevstr", prevTxt );
						}
						if( line.Contains("@next") )
						{
							line = line.Insert( line.IndexOf("@next"), DUMMY_URL );
						}
						if( line.Contains("@prev") )
						{
							line = line.Insert( line.IndexOf("@prev"), DUMMY_URL );
						}
						htmlRowsConverted.AppendLine( line );
					}
				}
			}
			return htmlRowsConverted.ToString();
		}

		/// <summary>
		/// 引数で指定された日記の本文を HTML 断片に変換して出力に加える。
		/// </summary>
		/// <param name="input">日記の本文</param>
		public void AppendContent( string input )
		{
			// A fresh content builder per body means its list and quote mode start from the
			// initial state each time.
			DiaryContentHtmlBuilder htmlParser = new DiaryContentHtmlBuilder();
			htmlParser.UrlPrefix = this.basePath;
			htmlParser.Pattern = pattern;
			htmlParser.IgnoreCase = ignoreCase;
			htmlParser.UseRegex = useRegex;

			// The body is HTML encoded before parsing, so search highlighting runs on the encoded
			// text, where < appears as &lt;.
			string htmlEncoded = HttpUtility.HtmlEncode( input );
			htmlRowsConverted.Append( htmlParser.BuildSegment( htmlEncoded ) );
		}

		/// <summary>
		/// Shared with DiaryContentHtmlBuilder, which wraps each match found in plain text in an
		/// about:blank@open: link.
		/// </summary>
		public static readonly Regex URLPATTERN = new Regex( @"https?://[a-zA-Z0-9._&?~+-/%=:;()#]+" );

		/// <summary>
		/// 日記のJavascriptのファイルの内容を書き出す。
		/// </summary>
		/// <param name="path">Javascript のファイルのフルパス。</param>
		private void AppendJavascript( string path )
		{
			string line;
			// The script is read with the application encoding and copied into the page unchanged.
			using( StreamReader reader = new StreamReader(path,OsciroiInfo.ENC) )
			{
				while( (line = reader.ReadLine()) != null )
				{
					htmlRowsConverted.AppendLine( line );
				}
			}
		}
	}
}
