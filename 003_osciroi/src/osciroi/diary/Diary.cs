using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Web;
using landera.str;
using landera.io.ini;
using Sgry;
using osciroi.exception;
using osciroi.diary.filter;
using osciroi.compatibility;

namespace osciroi.diary
{
	/// <summary>
	/// 日記を表す。
	/// 日記を読み込み/書き込みを行なう。
	/// </summary>
	public sealed class Diary
		: IComparer<DiaryDay>
	{
		#region Static members

		/// <summary>
		/// 日記画像ファイルを判別するための正規表現オブジェクト。
		/// </summary>
		public static readonly Regex	ImgFileRx	= new Regex( @"^([0-9]{8})_([0-9]+)\.(bmp|gif|jpe?g|png)$" );
		/// <summary>
		/// 日記書庫ファイルを判別するための正規表現オブジェクト。
		/// </summary>
		public static readonly Regex	TxtFileRx	= new Regex( @"^([0-9]{4})([0-9]{2}).txt$" );

		/// <summary>
		/// 日記ファイルに書き込む日時の書式。
		/// </summary>
		private const string DATETIME_FORMAT = "yyyy/MM/dd HH:mm:ss";
		/// <summary>
		/// 日記名を示すタグ。
		/// </summary>
		public const string TAG_NAME = ">nam";
		/// <summary>
		/// 日記の日付を示すタグ。
		/// </summary>
		public const string TAG_DATE = ">dat";
		/// <summary>
		/// 日記のタイトルを示すタグ。
		/// </summary>
		public const string TAG_TITLE = ">tit";
		/// <summary>
		/// 日記のカテゴリを示すタグ。
		/// </summary>
		public const string TAG_CATEGORY = ">ctg";
		/// <summary>
		/// 日記の本文を示すタグ。
		/// </summary>
		public const string TAG_CONTENT = ">con";
		/// <summary>
		/// 日記の作成日時を示すタグ。
		/// </summary>
		public const string TAG_CREATED = ">ctm";
		/// <summary>
		/// 日記項目の終わりを示すタグ。
		/// </summary>
		public const string TAG_END_OF_ITEM = "<";
		#endregion
		#region Private members

		/// <summary>
		/// 最後に表示した日記データの年。
		/// </summary>
		private int			currentYear		= -1;
		/// <summary>
		/// 最後に表示した日記データの月。
		/// </summary>
		private int			currentMonth	= -1;
		/// <summary>
		/// 現在ロード中の日記アーカイブファイルのパス。
		/// </summary>
		private string		diaryFile;
		/// <summary>
		/// 日記のタイトル文字列。
		/// </summary>
		private string		archiveTitle = DEFAULT_DIARY_NAME;
		/// <summary>
		/// 存在する日記の最古の日付。
		/// </summary>
		private DateTime	oldest		= DateTime.MaxValue;
		/// <summary>
		/// 存在する日記の最新の日付。
		/// </summary>
		private DateTime	newest		= DateTime.MinValue;
		/// <summary>
		/// 日記ファイル保存時に使用するパスワード文字列。
		/// nullを指定しておくと、"Diary password?" ダイアログで
		/// パスワードを聞かなくなる。（もちろんパスワードチェックもされない。）
		/// メソッド Save を実行すると、
		/// このプロパティの値が日記に書き込まれる。
		/// </summary>
		private string		password;
		/// <summary>
		/// DiaryDay を日付順に登録して格納するリスト。
		/// </summary>
		private List<DiaryDay>		dayList = new List<DiaryDay>();
		/// <summary>
		/// カテゴリ名の文字列リスト。
		/// </summary>
		private List<string>		ctgList = new List<string>();
		/// <summary>
		/// 日記ファイルの文字エンコーディング。
		/// </summary>
		private Encoding	encoding = Encoding.Default;
		/// <summary>
		/// 日記スタイルのファイル名
		/// </summary>
		private string		styleFile;
		/// <summary>
		/// 曜日を表示するときに使用するカルチャ情報。
		/// </summary>
		private DateTimeFormatInfo	dateTimeFormat;

		#endregion
		/// <summary>
		/// インスタンスを作成する。
		/// </summary>
		public Diary()
		{
			// Starts with the same cleared state that CleanUp produces, so the year and month are -1
			// and SaveDiaries does nothing until a month has been loaded.
			CleanUp();
		}

		#region Accessors/Mutators

		/// <summary>
		/// 日記カレンダー上部に表示する文字列を取得/設定する。
		/// </summary>
		public string Title
		{
			set{ archiveTitle = value; }
			get{ return archiveTitle; }
		}

		/// <summary>
		/// 現在設定されている年を返す。
		/// </summary>
		public int DisplayedYear
		{
			get{ return currentYear; }
		}

		/// <summary>
		/// 現在設定されている月を返す。
		/// </summary>
		public int DisplayedMonth
		{
			get{ return currentMonth; }
		}

		/// <summary>
		/// 存在する日記の中で最古の日付を取得する。
		/// </summary>
		public DateTime OldestDate
		{
			get{ return oldest; }
		}

		/// <summary>
		/// 存在する日記の中で最新の日付を取得する。
		/// </summary>
		public DateTime LastDate
		{
			get{ return newest; }
		}

		/// <summary>
		/// 現在読み込んでいる日記書庫ファイルのパスを取得する。
		/// </summary>
		public string FilePath
		{
			get{ return diaryFile; }
		}

		/// <summary>
		/// 日記の現在のパスワードを取得/設定する。
		/// これは保存時に新しいパスワードとして扱われる。
		/// </summary>
		public string Password
		{
			set{ password = value; }
			get{ return password; }
		}

		/// <summary>
		/// 日記に適用されるスタイルのファイル名を取得/設定する。
		/// </summary>
		public string Style
		{
			get{ return styleFile; }
			set{ styleFile = value; }
		}
		/// <summary>
		/// この日記に使われているエンコーディングを取得する。
		/// </summary>
		public Encoding Encoding
		{
			get{ return encoding; }
			set{ encoding = value; }
		}

		/// <summary>
		/// この日記の曜日名に使われているカルチャ情報を取得する。
		/// </summary>
		public DateTimeFormatInfo DateTimeFormat
		{
			get{ return dateTimeFormat; }
			set{ dateTimeFormat = value; }
		}
		#endregion

		#region Public methods

		/// <summary>
		/// この日記オブジェクトのすべてのデータをクリアし、
		/// 空の日記を提供する。
		/// </summary>
		public void CleanUp()
		{
			// Every field that Open reads is restored here. The encoding, style and date
			// format are left alone and are overwritten later in Open.
			archiveTitle = DEFAULT_DIARY_NAME;
			dayList.Clear();
			ctgList.Clear();
			diaryFile = "";
			password = "";
			// Setting -1 makes the next OpenMonthData call always read from disk, because no real
			// year or month matches it. It also stops SaveDiaries from overwriting a file.
			currentYear = currentMonth = -1;
			// These are inverted sentinels, so the first real date compared against them replaces
			// both. For an empty diary they remain MinValue and MaxValue.
			newest = DateTime.MinValue;
			oldest = DateTime.MaxValue;
		}

		/// <summary>
		/// まだ一度も保存されていない日記を、最初の保存に備えさせる。
		/// 日付は読み込み時と同じ InvariantInfo の書式で書き込まれる。
		/// </summary>
		public void Initialize()
		{
			dateTimeFormat = DateTimeFormatInfo.InvariantInfo;
		}

		/// <summary>
		/// 指定された日記ディレクトリに含まれるテキストディレクトリのパスを返す。
		/// パスが空文字列の場合は空文字列が返される。
		/// </summary>
		/// <param name="archivePath">日記書庫パス</param>
		/// <returns>テキストディレクトリのパス</returns>
		public static string GetTextDirPath( string archivePath )
		{
			// An empty path returns an empty path, because Path.GetDirectoryName would not give a
			// usable directory for it.
			if( archivePath == "" )
			{
				return "";
			}
			return Path.Combine( Path.GetDirectoryName( archivePath ), "osc_text" );
		}
		/// <summary>
		/// 指定された日記書庫に含まれるイメージディレクトリのパスを返す。
		/// パスが空文字列の場合は空文字列が返される。
		/// </summary>
		/// <param name="archivePath">日記書庫パス</param>
		/// <returns>イメージディレクトリのパス</returns>
		public static string GetDataDirectory( string archivePath )
		{
			if( archivePath == "" )
			{
				return "";
			}
			return Path.Combine( Path.GetDirectoryName( archivePath ), "osc_img" );
		}

		/// <summary>
		/// 指定された条件を満たすひと項目のみを取得して
		/// それをすべて返す。
		/// 結果は日付の新しい日から順に並べられた形で返される。
		/// （※ . 取得されたDiaryDayオブジェクトには、ひと項目のみしか登録されていない。）
		/// filterがnull参照の場合は、存在するすべての日記が返される。
		/// </summary>
		/// <seealso cref="DiaryItemFilter"/>
		/// <param name="filter">日記フィルタオブジェクト。</param>
		/// <returns>条件を満たす日記。</returns>
		public DiaryDay[] GetVisibleDiaries( DiaryItemFilter filter )
		{
			// A null filter returns the stored DiaryDay objects themselves, not copies holding one
			// item each as the filtered branch produces.
			if( filter == null )
			{
				return dayList.ToArray();
			}

			DiaryDay	day;
			List<DiaryDay> list = new List<DiaryDay>();

			foreach( DiaryDay d0 in dayList )
			{
				// Builds a new day with the same date, so the stored day never loses the items
				// that fail the filter.
				day = new DiaryDay(d0.Date);
				foreach( DiaryItem item in d0.GetItems() )
				{
					if( filter.Accept(item) )
					{
						day.PutDiaryItem(item,false);
					}
				}

				// Days with no matching item are left out, so the result never holds an empty day.
				if( day.Count > 0 )
				{
					list.Add(day);
				}
			}

			return list.ToArray();
		}

		/// <summary>
		/// 指定された日にちの日記を返す。
		/// </summary>
		/// <param name="date">日記の日付。</param>
		/// <returns>日記。無ければnullを返す。</returns>
		public DiaryDay GetDiaryDay( DateTime date )
		{
			// 日記がなければ初期化する
			OpenMonthData( date.Year, date.Month, false );

			// Only the month loaded above is searched, so the match is done on the date part alone
			// and the time of day is ignored.
			foreach( DiaryDay day in dayList )
			{
				if( day.Date == date.Date )
				{
					return day;
				}
			}
			return null;
		}

		/// <summary>
		/// 指定された日にちにある日記項目を返す。
		/// </summary>
		/// <param name="date">日記の日付。</param>
		/// <returns>日記項目リスト。無ければnullを返す。</returns>
		public DiaryItem[] GetDiaryItems( DateTime date )
		{
			DiaryDay day = GetDiaryDay(date);

			if( day == null )
			{
				return null;
			}
			return day.GetItems();
		}

		/// <summary>
		/// この日記に登録されているカテゴリ文字列を返す。
		/// </summary>
		/// <returns>カテゴリ名一覧</returns>
		public string[] GetCategoryList()
		{
			return ctgList.ToArray();
		}

		/// <summary>
		/// 日記書庫のパスを設定し、
		/// テキストディレクトリとイメージディレクトリが無ければ作成する。
		/// </summary>
		/// <param name="filePath">日記書庫ファイルのパス。</param>
		public void SetFilePath( string filePath )
		{
			diaryFile = filePath;
			// Both directories have to exist before SaveDiaries opens a month file inside the text
			// directory.
			if( !Directory.Exists(GetTextDirPath(diaryFile)) )
			{
				Directory.CreateDirectory( GetTextDirPath(diaryFile) );
			}
			if( !Directory.Exists(GetDataDirectory(diaryFile)) )
			{
				Directory.CreateDirectory( GetDataDirectory(diaryFile) );
			}
		}

		/// <summary>
		/// 日記書庫ファイルから日記情報を取得する。
		/// ディスク上の日記アーカイブが破壊されてしまったときや、
		/// 形式の異なる日記を日記アーカイブとみなしてしまったとき、
		/// またはそれらの日記の日付が不正な形式であるとき、
		/// DiaryException を送出する。
		/// </summary>
		/// <param name="filePath">日記書庫ファイルのパス。</param>
		/// <param name="password">この日記が保護されている場合に、その保護パスワードを渡す。</param>
		/// <exception cref="osciroi.exception.DiaryException"
		/// >日記ファイルが壊れてしまったときに送出される。</exception>
		public void Open( string filePath, string password )
		{
			// The header file can be in any encoding, so it is detected here. This is separate
			// from the encoding stored inside it, which applies to the month files.
			Encoding	fileEncoding = EncodingAnalyzer.Judge( filePath );
			Ini			iniReader = new Ini();
			iniReader.Load( filePath, fileEncoding );

			// CleanUp runs after Ini.Load, so a header that cannot be read throws before the state
			// is cleared and the current diary remains intact.
			CleanUp();
			this.diaryFile = filePath;

			iniReader.SetSection( "diary" );
			this.password = iniReader.GetValue( "password", null );
			// A null stored password means the diary has no password. Any non-null value has to
			// match exactly, and the empty string counts as a real password.
			if( this.password != null && this.password != password )
			{
				throw new InvalidPasswordException();
			}
			archiveTitle = iniReader.GetValue( "name", "" );
			this.LoadCategories( iniReader.GetValue("ctgs") );
			styleFile = iniReader.GetValue( "style", "" );
			try
			{
				// A missing key falls back to Encoding.Default. An encoding name that is not
				// recognised stops the load instead of reading the month files wrongly.
				encoding = Encoding.GetEncoding(
					iniReader.GetValue("encoding") );
			}
			catch( KeyNotFoundException )
			{
				encoding = Encoding.Default;
			}
			catch( ArgumentException )
			{
				throw new DiaryException( "無効なエンコーディングです。" );
			}

			// バージョンについて
			VersionString ver = new VersionString(
				iniReader.GetValue("version","") );
			// Older archives get repaired and have their date range scanned from the month files.
			// Newer archives trust the newest and oldest values stored in the header.
			if( Fixer046187.NeedFix(ver) )
			{
				// 修復が必要な書庫ならば修復して日付の範囲を求め直す
				Fixer046187.Fix( this );
				FindMinmax();
			}
			else
			{
				// The invariant format matches the format SaveDiaries and Save write with
				// DATETIME_FORMAT. On the fixer branch, Fixer046187.Fix sets the same format.
				this.dateTimeFormat = DateTimeFormatInfo.InvariantInfo;
				newest = DateTime.Parse(
					iniReader.GetValue("newest"), dateTimeFormat );
				oldest = DateTime.Parse(
					iniReader.GetValue("oldest"), dateTimeFormat );
			}

			// The current month is loaded last, after the encoding and date format have been set
			// for reading the month file.
			this.OpenMonthData( DateTime.Now.Year, DateTime.Now.Month, false );
		}

		/// <summary>
		/// セミコロン区切りの文字列からカテゴリ情報を読み込む。
		/// </summary>
		/// <param name="categories">カテゴリ名をセミコロンで区切った文字列。</param>
		private void LoadCategories( string categories )
		{
			// Empty segments are skipped, so "a;;b;" yields a and b. Names that are already
			// present are not added a second time.
			foreach( string tmpCtg in categories.Split(";".ToCharArray()) )
			{
				if( tmpCtg.Length > 0 && !ctgList.Contains(tmpCtg) )
				{
					ctgList.Add( tmpCtg );
				}
			}
			ctgList.Sort();
		}

		/// <summary>
		/// 指定された年と月に投稿された日記を読み込む。
		/// 既に同じ年と月の日記を読み込んでいる場合は何もしない。
		/// </summary>
		/// <param name="year">読み込む日記の年。</param>
		/// <param name="month">読み込む日記の月。</param>
		/// <param name="reload">trueを指定すると、読み込み前に現在の日記を保存する。</param>
		/// <exception cref="osciroi.exception.DiaryException">
		/// ファイルの読み込みに失敗したとき、またはデータの形式が不正なときに送出される。
		/// </exception>
		public void OpenMonthData( int year, int month, bool reload )
		{
			if( reload )
			{
				// Writes the month currently in memory before the check below, so saving happens
				// even when the requested month is the same one.
				this.SaveDiaries();
			}

			if( year == currentYear && month == currentMonth )
			{
				return;
			}
			// The current month is updated before the read. If the file is missing, the month
			// still becomes current with no days, so a later save creates the file.
			dayList.Clear();
			currentYear  = year;
			currentMonth = month;

			try
			{
				using( StreamReader reader =
					new StreamReader(this.CurrentDiaryFilePath,this.encoding) )
				{
					string	line = "";
					StringBuilder buffer = new StringBuilder();
					DiaryItem item = null;
					try
					{
						// Each item in the file is ">dat", then ">ctm", ">tit" and ">ctg" each
						// followed by one value line, then ">con" with body lines up to "<". The
						// item is added only when its body has been read.
						while( (line = reader.ReadLine()) != null )
						{
							if( line == TAG_DATE )
							{
								line = reader.ReadLine();
								item = new DiaryItem( DateTime.Parse(line,dateTimeFormat) );
							}
							else if( line == TAG_CREATED )
							{
								line = reader.ReadLine();
								// A ">ctm" that comes before ">dat" leaves item null. The
								// NullReferenceException below reports this as a bad data order.
								item.CreateDate = DateTime.Parse(line,dateTimeFormat);
							}
							else if( line == TAG_TITLE )
							{
								item.Title = HttpUtility.HtmlDecode( reader.ReadLine() );
							}
							else if( line == TAG_CATEGORY )
							{
								item.Category = HttpUtility.HtmlDecode( reader.ReadLine() );
							}
							else if( line == TAG_CONTENT )
							{
								buffer.Remove( 0, buffer.Length );
								while( (line = reader.ReadLine()) != null )
								{
									if(	line == TAG_END_OF_ITEM )
									{
										break;
									}
									// Body lines are joined with Environment.NewLine and no
									// trailing break, so the text matches what HtmlEncode wrote as
									// a single WriteLine.
									if( buffer.Length == 0 )
									{
										buffer.Append( line );
									}
									else
									{
										buffer.Append( Environment.NewLine + line );
									}
								}
								item.Content = HttpUtility.HtmlDecode( buffer.ToString() );
								// Passes false for both flags so nothing is saved while the file
								// is still being read. GetDiaryDay inside does not reload, because
								// year and month already match.
								AddDiaryItem( item, false, false );
								item = null;
								buffer.Remove( 0, buffer.Length );
							}
							else
							{
								throw new DiaryException(
									"日記の読み込みに失敗しました。",
									String.Format("不正なデータ行です : \"{0}\"",line));
							}
						}
					}
					catch( NullReferenceException )
					{
						throw new DiaryException( "日記の読み込みに失敗しました。", "データの並びが不正です。" );
					}
					catch( FormatException )
					{
						throw new DiaryException( "日記の読み込みに失敗しました。", "解析できない日付フォーマットです : "+line );
					}
					// Keeps the days sorted newest first, which FindMinmax depends on when it
					// reads index 0 and the last index.
					dayList.Sort( this );
				}
			}
			catch( FileNotFoundException )
			{
			}
			catch( DirectoryNotFoundException )
			{
			}
			catch( IOException e )
			{
				throw new DiaryException(
					"日記の読み込みに失敗しました。", e.Message );
			}
		}

		/// <summary>
		/// 現在の日記を保存する。保存先はSetFilePathもしくはOpenで
		/// 指定したもの。
		/// </summary>
		public void SaveDiaries()
		{
			// Nothing has been loaded yet, and writing at this point would create a file named
			// from -1.
			if( currentYear < 0 || currentMonth < 0 )
			{
				return;
			}

			// The whole month file is rewritten. If dayList is empty, the result is an empty file.
			using( StreamWriter writer = new StreamWriter(CurrentDiaryFilePath,false,encoding) )
			{
				foreach( DiaryDay day in dayList )
				{
					foreach( DiaryItem item in day.GetItems() )
					{
						writer.WriteLine( TAG_DATE );
						writer.WriteLine( item.Date.ToString(DATETIME_FORMAT,dateTimeFormat) );
						writer.WriteLine( TAG_CREATED );
						writer.WriteLine( item.CreateDate.ToString(DATETIME_FORMAT,dateTimeFormat) );
						writer.WriteLine( TAG_TITLE );
						writer.WriteLine( HttpUtility.HtmlEncode(item.Title) );
						writer.WriteLine( TAG_CATEGORY );
						writer.WriteLine( HttpUtility.HtmlEncode(item.Category) );
						writer.WriteLine( TAG_CONTENT );
						// HtmlEncode turns newlines in the body into no tags, so a body line can
						// never equal the "<" terminator. It escapes as "&lt;".
						writer.WriteLine( HttpUtility.HtmlEncode(item.Content) );
						writer.WriteLine( TAG_END_OF_ITEM );
					}
				}
			}
		}

		/// <summary>
		/// 指定された日記を現在表示している日記群に上書きする。
		/// </summary>
		/// <param name="newItem">登録する日記。</param>
		/// <param name="index">同じ日にちの日記が登録されている場合の、上書きするインデックス。</param>
		/// <param name="reload">trueを指定すると、読み込み前に現在の日記を保存する。</param>
		/// <param name="fileWriting">trueを指定すると、登録時にファイルに保存が実行される。</param>
		public void ModifyDiaryItem( DiaryItem newItem, int index, bool reload, bool fileWriting )
		{
			// Switching months here may save the previous month first, depending on reload.
			this.OpenMonthData( newItem.Date.Year, newItem.Date.Month, reload );
			DiaryDay		existingDay = GetDiaryDay(newItem.Date.Date);
			DiaryItem		existingItem;

			// This is a new day. It is inserted in sorted position and widens the oldest/newest
			// range only. Save writes that range later.
			if( existingDay == null )
			{
				existingDay = new DiaryDay( newItem.Date );
				dayList.Add( existingDay );
				dayList.Sort( this );
				if( newItem.Date < oldest )
				{
					oldest = newItem.Date;
				}
				if( newItem.Date > newest )
				{
					newest = newItem.Date;
				}
			}
			// If index is past the end of the day's items, the entry is added as new. Otherwise
			// the entry at that index keeps its date and has its text replaced.
			existingItem = existingDay.GetDiaryItem(index);
			if( existingItem == null )
			{
				existingDay.PutDiaryItem( newItem, true );
			}
			else
			{
				existingItem.Title    = newItem.Title;
				existingItem.Category = newItem.Category;
				existingItem.Content  = newItem.Content;
			}
			// Each category from the entry goes into the list and the list is re-sorted, splitting
			// on ';' the same way the header does.
			LoadCategories( newItem.Category );

			if( fileWriting )
			{
				SaveDiaries();
			}
		}

		/// <summary>
		/// 指定された日記を掲示する。
		/// 内部で使われている、可変長配列に保管されている日記アイテムを
		/// すべて消去した後、指定された日記を中に登録する。
		/// 登録後、ファイルの保存が実行される。
		/// </summary>
		/// <param name="dayArray">掲示する日記の日にち。</param>
		public void PostDiaryDay( DiaryDay[] dayArray )
		{
			// The given days replace the loaded month unchanged. Their order is kept as supplied
			// and they are not re-sorted.
			dayList.Clear();
			dayList.AddRange( dayArray );

			SaveDiaries();
		}

		/// <summary>
		/// 現在表示している日記群に指定された日記を加える。
		/// </summary>
		/// <param name="newItem">表示する日記</param>
		/// <param name="reload">trueを指定すると、読み込み前に現在の日記を保存する。</param>
		/// <param name="fileWriting">trueを指定すると、日記追加後すぐにファイルをディスク上に保存する。</param>
		public void InsertItem( DiaryItem newItem, bool reload, bool fileWriting )
		{
			DiaryDay	existingDay = GetDiaryDay(newItem.Date.Date);

			if( existingDay == null )
			{
				ModifyDiaryItem( newItem, 0, reload, fileWriting );
				return;
			}
			// A blank placeholder goes in first, and ModifyDiaryItem at index 0 then fills it with
			// the new text.
			existingDay.PutDiaryItem( new DiaryItem(newItem.Date), true );
			ModifyDiaryItem( newItem, 0, reload, fileWriting );
		}

		/// <summary>
		/// 現在表示している日記群に指定された日記を加える。
		/// </summary>
		/// <param name="newItem">表示する日記</param>
		/// <param name="reload">trueを指定すると、読み込み前に現在の日記を保存する。</param>
		/// <param name="fileWriting">trueを指定すると、日記追加後すぐにファイルをディスク上に保存する。</param>
		public void AddDiaryItem( DiaryItem newItem, bool reload, bool fileWriting )
		{
			DiaryDay	existingDay = GetDiaryDay(newItem.Date.Date);

			if( existingDay == null )
			{
				ModifyDiaryItem( newItem, 0, reload, fileWriting );
				return;
			}
			// Appends a blank placeholder, then overwrites the last slot (Count - 1) with the new
			// text.
			existingDay.AddDiaryItem( new DiaryItem(newItem.Date), true );
			ModifyDiaryItem( newItem, existingDay.Count - 1, reload, fileWriting );
		}
		
		/// <summary>
		/// 各種ヘッダ情報を日記書庫ファイルに上書き保存する。
		/// </summary>
		public void Save()
		{
			// An empty path means no archive has been chosen, so the header is not written.
			if( diaryFile != "" )
			{
				Ini  ini = new Ini();
				IniSection section = ini.AddSection( "diary" );
				section.AddString( "name",		this.archiveTitle );
				section.AddString( "newest",		this.newest.ToString(DATETIME_FORMAT,dateTimeFormat) );
				section.AddString( "oldest",		this.oldest.ToString(DATETIME_FORMAT,dateTimeFormat) );
				section.AddString( "ctgs",		String.Join(";",ctgList.ToArray()) );
				// This version string is what Fixer046187.NeedFix checks on the next load to
				// choose between the repair path and the stored dates.
				section.AddString( "version",	OsciroiInfo.VERSION );
				section.AddString( "password",	password );
				if( styleFile != null )
				{
					section.AddString( "style", styleFile );
				}
				section.AddString( "encoding",	encoding.WebName );
				// The header is always written as UTF-8. The encoding key records only how the
				// month files are encoded.
				ini.Save( diaryFile, Encoding.UTF8 );
			}
		}

		/// <summary>
		/// 指定された日にちの日記を削除する。
		/// </summary>
		/// <param name="date">日記の日にち</param>
		/// <param name="i">削除する日記のインデックス</param>
		public void RemoveDiaryItem( DateTime date, int i )
		{
			DiaryDay		day = GetDiaryDay(date);

			if( day != null )
			{
				day.RemoveDiaryItem( i );
				SaveDiaries();
				// The range only needs a rescan when the removed day was one of its two ends.
				if( day.Count == 0 )
				{
					if( day.Date == oldest.Date ||
						day.Date == newest.Date )
					{
						FindMinmax();
					}
				}
			}
		}

		/// <summary>
		/// 指定された日にちの日記を取得する。
		/// </summary>
		/// <param name="date">日記の日にち。</param>
		/// <param name="i">日記のインデックス。</param>
		/// <returns>指定された日記。日記が無ければnull。</returns>
		public DiaryItem GetDiaryItem( DateTime date, int i )
		{
			OpenMonthData( date.Year, date.Month, false );
			// This empty check skips the search below but returns the same result it would give.
			if( dayList.Count == 0 )
			{
				return null;
			}
			DiaryDay day = GetDiaryDay(date);
			if( day != null )
			{
				return day.GetDiaryItem(i);
			}
			return null;
		}

		/// <summary>
		/// カテゴリリストに、新しいカテゴリを加える。
		/// 既に存在する場合は何もしない。
		/// </summary>
		/// <param name="ctg">加えるカテゴリ文字列。</param>
		public void AddCategory( string ctg )
		{
			if( !ctgList.Contains(ctg) )
			{
				ctgList.Add( ctg );
			}
		}

		/// <summary>
		/// カテゴリリストから、指定された文字列のカテゴリを削除する。
		/// </summary>
		/// <param name="ctg">削除するカテゴリ文字列。</param>
		public void RemoveCategory( string ctg )
		{
			int	index;
			if( (index = ctgList.IndexOf(ctg)) >= 0 )
			{
				ctgList.RemoveAt( index );
			}
		}

		/// <summary>
		/// 現在ロードしている日記から最古と最新の日付を探す。
		/// </summary>
		public void FindMinmax()
		{
			oldest = DateTime.MaxValue;
			newest = DateTime.MinValue;
			// FindMinmax loads every month file in turn, so the month left in memory afterwards is
			// whichever file was listed last, not the month that was current before.
			string[] files = Directory.GetFiles( GetTextDirPath(diaryFile) );
			string fileString;
			Match ma;
			foreach( string fullPath in files )
			{
				fileString = Path.GetFileName(fullPath);
				ma = TxtFileRx.Match( fileString );
				if( ma.Success )
				{
					OpenMonthData( Int32.Parse(ma.Groups[1].Value),
								 Int32.Parse(ma.Groups[2].Value),
								 false );
					if( dayList.Count > 0 )
					{
						// dayList is sorted newest first, so the last element is the oldest day in
						// that month and the first is the newest.
						if( oldest > dayList[dayList.Count-1].Date )
						{
							oldest = dayList[dayList.Count-1].Date;
						}
						if( newest < dayList[0].Date )
						{
							newest = dayList[0].Date;
						}
					}
				}
			}
		}

		/// <summary>
		/// 現在登録されているすべての日記からカテゴリリストを作る。
		/// </summary>
		public void DistillCategoryData()
		{
			string fileString;
			char[] split = ";".ToCharArray();
			ctgList.Clear();
			string[]	ctgs;
			Match ma;
			// This rebuilds from every month file, so categories that no entry uses anymore are
			// dropped. Like FindMinmax, it leaves the last month it scanned loaded.
			foreach( string fullPath in Directory.GetFiles(GetTextDirPath(diaryFile)) )
			{
				fileString = Path.GetFileName(fullPath);
				ma = TxtFileRx.Match( fileString );
				if( ma.Success )
				{
					OpenMonthData( Int32.Parse(ma.Groups[1].Value),
								 Int32.Parse(ma.Groups[2].Value),
								 false );
					foreach( DiaryDay day in dayList )
					{
						foreach( DiaryItem item in day.GetItems() )
						{
							ctgs = item.Category.Split(split);
							foreach( string ctg in ctgs )
							{
								if( ctg != "" && !ctgList.Contains(ctg) )
								{
									ctgList.Add( ctg );
								}
							}
						}
					}
				}
			}
			ctgList.Sort();
		}

		#region Operations on file

		/// <summary>
		/// 指定されたディレクトリの日記書式に含まれるすべてのファイルを返す。
		/// これはバックアップを取るときに使用される検索メソッド。
		/// </summary>
		/// <param name="directory">日記ディレクトリのパス。</param>
		/// <returns>日記書式に含まれるすべてのファイルのリスト。</returns>
		public static string[] CollectDiaryFiles( string directory )
		{
			string		fileName;
			List<string>	list = new List<string>();
			try
			{
				// Only files matching the yyyyMM.txt and yyyyMMdd_n image patterns are gathered. A
				// missing directory just contributes nothing.
				foreach( string file in Directory.GetFiles(Diary.GetTextDirPath(directory)) )
				{
					fileName = Path.GetFileName( file );
					if( TxtFileRx.IsMatch(fileName) )
					{
						list.Add( file );
					}
				}
			}
			catch( DirectoryNotFoundException )
			{
			}
			try
			{
				foreach( string file in Directory.GetFiles(GetDataDirectory(directory)) )
				{
					fileName = Path.GetFileName( file );
					if( ImgFileRx.IsMatch(fileName) )
					{
						list.Add( file );
					}
				}
			}
			catch( DirectoryNotFoundException )
			{
			}
			return list.ToArray();
		}

		/// <summary>
		/// 現在の年/月より後にある、最も近い月の日記を現在の日記とする。
		/// 移れる場合は、このメソッドがtrueを返す。
		/// </summary>
		/// <param name="reload">trueを指定すると、読み込み前に現在の日記を保存する。</param>
		public bool Backward( bool reload )
		{
			bool			succeeded = false;
			String			fileName;
			DateTime		current;
			DateTime		date;
			DateTime		near    = DateTime.MaxValue;
			TimeSpan		difmin  = TimeSpan.MaxValue;

			try
			{
				// This throws ArgumentOutOfRangeException while year and month are still -1. The
				// catch below turns that into a false return.
				current = new DateTime( currentYear, currentMonth, 1 );
				foreach( string file in Directory.GetFiles(GetTextDirPath(diaryFile)) )
				{
					fileName = Path.GetFileName(file);
					Match ma = TxtFileRx.Match(fileName);
					if( ma.Success )
					{
						date = new DateTime( Int32.Parse(ma.Groups[1].Value),
											 Int32.Parse(ma.Groups[2].Value),
											 1 );
						if( date > current )
						{
							// Picks the nearest month after the current one. For example, current
							// 2020-03 with files 202005 and 202004 selects 2020-04.
							if( (date - current) < difmin )
							{
								difmin = date - current;
								near = date;
								succeeded = true;
							}
						}
					}
				}
				if( succeeded )
				{
					OpenMonthData( near.Year, near.Month, reload );
				}
			}
			catch( DirectoryNotFoundException )
			{
			}
			catch( ArgumentException )
			{
			}
			return succeeded;
		}

		/// <summary>
		/// 現在の年/月より前にある、最も近い月の日記を現在の日記とする。
		/// 移れる場合は、このメソッドがtrueを返す。
		/// </summary>
		/// <param name="reload">trueを指定すると、読み込み前に現在の日記を保存する。</param>
		public bool Forward( bool reload )
		{
			bool			succeeded = false;
			String			fileName;
			DateTime		current;
			DateTime		date;
			DateTime		near = DateTime.MinValue;
			TimeSpan		difmin = TimeSpan.MaxValue;

			try
			{
				// The same -1 guard applies as in Backward. An ArgumentException here also covers
				// month values above 12 in a file name.
				current = new DateTime( currentYear, currentMonth, 1 );
				foreach( string file in Directory.GetFiles(GetTextDirPath(diaryFile)) )
				{
					fileName = Path.GetFileName(file);
					Match ma = TxtFileRx.Match(fileName);
					if( ma.Success )
					{
						date = new DateTime( Int32.Parse(ma.Groups[1].Value),
											 Int32.Parse(ma.Groups[2].Value),
											 1 );
						if( date < current )
						{
							// Picks the nearest month before the current one. For example, current
							// 2020-03 with files 202001 and 202002 selects 2020-02.
							if( (current - date) < difmin )
							{
								difmin = current - date;
								near = date;
								succeeded = true;
							}
						}
					}
				}
				if( succeeded )
				{
					OpenMonthData( near.Year, near.Month, reload );
				}
			}
			catch( DirectoryNotFoundException )
			{
			}
			catch( ArgumentException )
			{
			}
			return succeeded;
		}

		#endregion
		#endregion

		#region Private methods

		/// <summary>
		/// 現在読み込んでいる日記ファイルのパスを取得する。
		/// </summary>
		private string CurrentDiaryFilePath
		{
			get
			{
				// The name is padded, so year 2020 and month 3 give "202003.txt", which matches
				// TxtFileRx.
				return Path.Combine( GetTextDirPath(diaryFile), String.Format("{0:D4}{1:D2}.txt",currentYear,currentMonth) );
			}
		}
		#endregion

		#region IComparer<DiaryDay> メンバ

		/// <summary>
		/// 新規日記を作成時に空の日記に設定される名称。
		/// </summary>
		public const string DEFAULT_DIARY_NAME = "新しい日記";
		/// <summary>
		/// 2つの日記の日付（年月日）を比べる。
		/// </summary>
		/// <param name="x">比較対象の日記1</param>
		/// <param name="y">比較対象の日記2</param>
		/// <returns>xとyのどちらが新しいかを返す。等しければ0、xが新しければ負、yが新しければ正。</returns>
		public int Compare( DiaryDay x, DiaryDay y )
		{
			// The arguments are reversed to sort in descending order, so the newest day comes
			// first.
			return y.Date.CompareTo( x.Date );
		}
		#endregion
	}
}
