namespace landera.windows.forms
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using System.Text;
    using System.Windows.Forms;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.ComponentModel.Design;

    /// <summary>
    ///   HTML で自己描画する簡易カレンダーコントロール
    /// </summary>
    /// <remarks>
    ///   <p>
    ///    Windows Forms のカレンダーコントロール（MonthCalendar）は、
    ///    太字の色が不自由であったり、サイズの制限（縦に 2 個が限界）が
    ///    あったりと不満点が多いため、標準コントロールの WebBrowser に
    ///    HTML ドキュメントを表示させることで、自由な表現が可能な
    ///    カレンダーコントロールを実現しました。
    ///   </p>
    ///   <p>
    ///    HTML ドキュメントにあらかじめ以下の定型文を埋め込んでおくことで、
    ///    プロパティ等の値をドキュメント内に表示させることができます。
    ///   </p>
    ///   <table border="1">
    ///    <thead>
    ///     <tr>
    ///      <th>定型文</th>
    ///      <th>出力内容</th>
    ///     </tr>
    ///    </thead>
    ///    <tbody>
    ///     <tr>
    ///      <td>@year</td>
    ///      <td>表示している年（数値）</td>
    ///     </tr>
    ///     <tr>
    ///      <td>@month</td>
    ///      <td>表示している月（数値）</td>
    ///     </tr>
    ///     <tr>
    ///      <td>@today</td>
    ///      <td>本日の日付</td>
    ///     </tr>
    ///     <tr>
    ///      <td>@day</td>
    ///      <td>日付の表（単独の行として記述）</td>
    ///     </tr>
    ///    </tbody>
    ///   </table>
    /// </remarks>
    public class HtmlCalendar : UserControl
    {
        private System.ComponentModel.IContainer components;
        private WebBrowser webBrowser1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region フィールド

        /// <summary>
        ///   表示している今月の年
        /// </summary>
        protected int		year_;

        /// <summary>
        ///   表示している今月の月
        /// </summary>
        protected int		month_;

        /// <summary>
        ///   ユーザーが選択した日付
        /// </summary>
        protected DateTime	seldate_;
        
        /// <summary>
        ///   HTML ファイルのパス
        /// </summary>
        protected string	srcpath_;

        protected bool		updatewhenmonthchanged_ = true;

        /// <summary>
        ///   表示するのに使う文字コード
        /// </summary>
        protected Encoding	encoding_ =
            Encoding.GetEncoding("shift-jis");

        /// <summary>
        ///   HTML キャッシュ
        /// </summary>
        protected string	htmlcache_;

        /// <summary>
        ///   太字の日付
        /// </summary>
        protected List<DateTime>	bdates_;
        
        /// <summary>
        ///   祝日
        /// </summary>
        protected List<DateTime> holidays_;

        public HtmlCalendar() {
            InitializeComponent();

            // The selection starts at today, and the displayed month is taken from it.
            this.seldate_ = DateTime.Today;

            this.year_  = seldate_.Year;
            this.month_ = seldate_.Month;

            // Unless a file path is set, the embedded template is used.
            if (this.srcpath_ == null) {
                // ファイルにより指定しないかぎり，埋め込みリソースを使う
                this.loadHTMLFromResource();
            } else {
                this.loadHTMLFromFile(this.srcpath_);
            }
        }

        #endregion
        #region イベント

        /// <summary>
        ///   日付が変化するときに呼ばれます
        /// </summary>
        /// <param name="e">（非使用）</param>
        protected virtual void onDateChanged(EventArgs e) {
            if (DateChanged != null) {
                DateChanged(this, e);
            }
        }

        /// <summary>
        ///   表示月が変化するときに呼ばれます
        /// </summary>
        /// <param name="e">イベント引数</param>
        protected virtual void onDisplayedMonthChanged(EventArgs e) {
            if (DisplayedMonthChanged != null) {
                DisplayedMonthChanged(this, e);
            }
        }

        /// <summary>
        ///   日付を選択したときに呼ばれます
        /// </summary>
        /// <param name="e">イベント引数</param>
        protected virtual void onNavigating(WebBrowserNavigatingEventArgs e) {
            if (Navigating != null) {
                Navigating(this, e);
            }
        }

        /// <summary>
        ///   @extend 行に挿入する文字列を要求するときに呼ばれます
        /// </summary>
        /// <param name="e">イベント引数</param>
        /// <returns>挿入する文字列</returns>
        protected virtual string onExtending(EventArgs e) {
            if (Extending != null) {
                return this.Extending(this, e);
            }
            return "";
        }
        protected virtual void onSelectionDateClicked(EventArgs e) {
            if (SelectionDateClicked != null) {
                SelectionDateClicked(this, e);
            }
        }

        #endregion
        #region イベント登録

        /// <summary>
        ///   日付が変わったときのイベント
        /// </summary>
        /// <remarks>
        ///   日にちに関するプロパティが変わったときに発生します。
        ///   値は Selection プロパティから参照して下さい。
        /// </remarks>
        public event EventHandler DateChanged;

        /// <summary>
        ///   表示月が変化したときのイベント
        /// </summary>
        /// <remarks>
        ///   表示月が変化したときに発生します。
        ///   表示している月は VisibleMonth プロパティで、年は VisibleYear プロパティで確認できます。
        /// </remarks>
        public event EventHandler DisplayedMonthChanged;

        /// <summary>
        ///   ナビゲート時のイベント
        /// </summary>
        public event WebBrowserNavigatingEventHandler Navigating;

        /// <summary>
        ///   @extend 行の内容を要求するイベント
        /// </summary>
        public event HtmlCalendarExtendEventHandler Extending;

        /// <summary>
        ///   選択している日付がクリックされたときのイベント
        /// </summary>
        /// <remarks>
        ///   <p>
        ///    選択している日付が領域内で再クリックステータスのまま
        ///    クリックとして認識されたときに呼ばれます。
        ///   </p>
        /// </remarks>
        public event EventHandler SelectionDateClicked;

        #endregion

        #region プロパティ

        /// <summary>
        ///   表示対象の HTML ファイルのパスを取得・設定する
        /// </summary>
        public string SourceFilePath {
            get { return this.srcpath_; }
            set {
                this.srcpath_ = value;
                this.loadHTMLFromFile(this.srcpath_);
            }
        }

        /// <summary>
        ///   表示対象のファイルの文字コードを取得・設定する
        /// </summary>
        public Encoding Encoding {
            get { return this.encoding_; }
            set { this.encoding_ = value; }
        }

        /// <summary>
        ///   現在選択している年月日と客体の年月日を同期する
        /// </summary>
        public DateTime Selection {
            get { return this.seldate_; }
            set {
                // value.Date drops the time part, so setting the same day with a different time
                // neither raises events nor redraws.
                if (this.seldate_ != value.Date) {
                    this.seldate_ = value.Date;
                    // DisplayedMonthChanged is raised before DateChanged, and both fire before the
                    // redraw.
                    if (this.year_ != this.seldate_.Year ||
                        this.month_ != this.seldate_.Month) {
                        this.year_  = this.seldate_.Year;
                        this.month_ = this.seldate_.Month;
                        this.onDisplayedMonthChanged(new EventArgs());
                    }
                    this.onDateChanged(new EventArgs());

                    this.updateHTML();
                }
            }
        }

        /// <summary>
        ///   太字で表示する日付のリスト
        /// </summary>
        /// <remarks>
        ///   0:00:00 と比較するので注意のこと。 
        /// </remarks>
        [Browsable(false)]
        public DateTime[] BoldedDates {
            get {
                if (this.bdates_ == null) {
                    return null;
                } else {
                    return this.bdates_.ToArray();
                }
            }
            set {
                // A null value is ignored: the existing list is kept and nothing is redrawn. An
                // empty array clears the list.
                if (value != null) {
                    if (this.bdates_ == null) {
                        this.bdates_ = new List<DateTime>();
                    } else {
                        this.bdates_.Clear();
                    }
                    foreach(DateTime datetime in value) {
                        // Only the date part is stored so that Contains in writeDayTable matches
                        // the midnight dates of the grid.
                        this.bdates_.Add(datetime.Date);
                    }
                    this.updateHTML();
                }
            }
        }

        /// <summary>
        ///   表示している年を取得する
        /// </summary>
        public int VisibleYear {
            get { return this.year_; }
        }
        
        /// <summary>
        ///   表示している月を取得する
        /// </summary>
        public int VisibleMonth {
            get { return this.month_; }
        }
        
        /// <summary>
        ///   祝日を指定する
        /// </summary>
        [Browsable(false)]
        public DateTime[] Holidays {
            get {
                if (this.holidays_ != null) {
                    return this.holidays_.ToArray();
                } else {
                    return null;
                }
            }
            set {
                // Same rules as BoldedDates: null is ignored, and only the date part is stored.
                if (value != null) {
                    if (this.holidays_ == null) {
                        this.holidays_ = new List<DateTime>();
                    } else {
                        this.holidays_.Clear();
                    }
                    foreach(DateTime datetime in value) {
                        this.holidays_.Add(datetime.Date);
                    }
                    this.updateHTML();
                }
            }
        }
        
        /// <summary>
        ///   表示月日が変化したときに HTML キャッシュを更新するかどうか指定する
        /// </summary>
        public bool UpdateWhenMonthChanged {
            get { return this.updatewhenmonthchanged_; }
            set { this.updatewhenmonthchanged_ = value; }
        }

        #endregion

        /// <summary>
        ///   指定した値が太字対象かどうか判定する
        /// </summary>
        /// <returns>true なら，指定した日付は太字対象になっている</returns>
        public bool isBold(DateTime datetime) {
            if (this.bdates_ == null) {
                return false;
            } else {
                foreach(DateTime bdatetime in this.bdates_) {
                    // Year, month and day are compared separately, so a time of day in the
                    // argument does not matter here.
                    if (bdatetime.Year  == datetime.Year  &&
                        bdatetime.Month == datetime.Month &&
                        bdatetime.Day   == datetime.Day) {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        ///   WebBrowser コントロールにコンテンツを描画させる
        /// </summary>
        /// <remarks>
        ///   <p>
        ///    HtmlDocument がある場合には処理を簡略化して速度を向上させます。
        ///   </p>
        /// </remarks>
        /// <param name="content">コンテンツ</param>
        protected void updateDocumentText(string content) {
            // When a document already exists, it is reopened and rewritten in place instead of
            // assigning DocumentText, which would start a new navigation.
            if (this.webBrowser1.Document != null) {
                this.webBrowser1.Document.OpenNew(true);
                this.webBrowser1.Document.Write(content);
            } else {
                this.webBrowser1.DocumentText = content;
            }

            // Javascript 側に処理を振る
            if (this.webBrowser1.Document != null) {
                this.webBrowser1.Document.InvokeScript("calInit");
            }
        }

        
        /// <summary>
        ///   日付部分の表を書く
        /// </summary>
        /// <param name="builder"></param>
        protected void writeDayTable(StringBuilder builder) {
            int  i, j;
            bool btd;
            // The grid always starts on the Sunday on or before the 1st. For a month whose 1st is
            // a Wednesday (DayOfWeek 3), headshift is -3, so the first cell shows the date three
            // days before the 1st.
            DateTime firstdate  = new DateTime(this.year_, this.month_, 1);
            // 日曜日(0)の場合 0 + 0 = 0，月曜日(1)なら -(1) + 0 = -1 だから日付は 1 つ戻す
            int  headshift      = -(int)firstdate.DayOfWeek + 0;
            int  rows;
            try {
                // A sixth row is added only when the cell at offset headshift + 35 (first cell of
                // a sixth row) still falls in this month. For a 31-day month starting on a Friday,
                // headshift is -5, so the offset is 30, which is the 31st, giving 6 rows.
                rows = 5 + (firstdate.AddDays(headshift + 35).Month == this.month_ ? 1 : 0);
            } catch (ArgumentOutOfRangeException) {
                // AddDays throws past the ends of the DateTime range, so in the first or last
                // representable month the grid falls back to 5 rows.
                rows = 5;
            }
            
            for (i = 0; i < rows; i++) {
                builder.Append("<tr>");
                for (j = 0; j < 7; j++) {
                    btd = true;
                    try {
                        // Every cell gets its own try, so one date outside the DateTime range
                        // produces a blank cell instead of aborting the whole table.
                        DateTime shifted = firstdate.AddDays(headshift + i * 7 + j);
                        builder.Append("<td");
                        // Days from the neighbouring months still show their number but get no
                        // link and no class, so they cannot be selected.
                        if (shifted.Month != firstdate.Month) {
                            builder.Append(">");
                            btd = false;
                        } else if (shifted == this.seldate_) {
                            // seldate_ is always stored as a date with no time part, so this
                            // equality matches exactly one cell.
                            builder.Append(" class=\"sel\" onclick=\"location.href='@sel'\">");
                            btd = false;
                        } else if (this.holidays_ != null && this.holidays_.Contains(shifted)) {
                            // The day is written with two digits (@day05) because the navigation
                            // handler parses the last two characters of the URL as the day number.
                            builder.Append(string.Format(" class=\"holi\"><a href=\"@day{0:D2}\">", shifted.Day));
                        } else if (j == 0) {
                            builder.Append(string.Format(" class=\"sun\"><a href=\"@day{0:D2}\">", shifted.Day));
                        } else if (j == 6) {
                            builder.Append(string.Format(" class=\"sat\"><a href=\"@day{0:D2}\">", shifted.Day));
                        } else {
                            builder.Append(string.Format("><a href=\"@day{0:D2}\">", shifted.Day));
                        }
                        // Contains works here because the setters store dates truncated to
                        // midnight, the same form as shifted.
                        if (this.bdates_ != null && this.bdates_.Contains(shifted)) {
                            builder.Append(string.Format("<b>{0}</b>", shifted.Day));
                        } else {
                            builder.Append(shifted.Day.ToString());
                        }
                        if (btd) {
                            builder.Append("</a></td>");
                        } else {
                            builder.Append("</td>");
                        }
                    } catch (ArgumentOutOfRangeException) {
                        // A cell outside the DateTime range is written as a non-breaking space so
                        // the row keeps seven columns.
                        builder.Append("<td>&nbsp;</td>");
                    }
                }
                builder.AppendLine("</tr>");
            }
        }

        /// <summary>
        ///   行に含まれているインラインタグを置き換える
        /// </summary>
        /// <param name="line">HTML 行</param>
        /// <returns>置き換えた HTML 行</returns>
        protected string replaceInlineTag(string line)
        {
            string result = line;
            if (result.Contains("@year")) {
                result = result.Replace("@year",  this.year_.ToString());
            }
            if (result.Contains("@month")) {
                result = result.Replace("@month", this.month_.ToString());
            }
            if (result.Contains("@today")) {
                // The invariant format keeps the slashes in yyyy/MM/dd regardless of the current
                // culture's date separator.
                result = result.Replace("@today", DateTime.Today.ToString("yyyy/MM/dd", DateTimeFormatInfo.InvariantInfo));
            }
            return result;
        }
        
        /// <summary>
        ///   キャッシュを描画する
        /// </summary>
        protected void updateHTML() {
            // Before any template is loaded, a placeholder text is shown instead of the calendar.
            if (this.htmlcache_ == null) {
                updateDocumentText("cache is null.");
                return;
            }
            
            // HTML ドキュメントを組み上げる
            StringBuilder builder = new StringBuilder();
            using (StringReader reader = new StringReader(this.htmlcache_)) {
                string line;
                while((line = reader.ReadLine()) != null) {
                    // The @day and @extend markers are recognised only when the line consists of
                    // exactly the marker, with no surrounding spaces. Inline tags may appear
                    // anywhere else.
                    if (line == "@day") {
                        // 置き換えマーカを見つけたら日にちを埋め込む
                        this.writeDayTable(builder);
                    } else if (line == "@extend") {
                        // 拡張
                        builder.Append(this.onExtending(new EventArgs()));
                    } else {
                        // 違うケースはインラインタグを処理してやる
                        builder.AppendLine(this.replaceInlineTag(line));
                    }
                }
            }
            this.updateDocumentText(builder.ToString());
        }
        
        /// <summary>
        ///   入力ストリームから描画する
        /// </summary>
        /// <param name="stream">入力ストリーム</param>
        protected void loadHTML(Stream stream) {
            // キャッシュを呼んでおく
            StringBuilder builder = new StringBuilder();
            using (StreamReader streamreader =
                   new StreamReader(stream, this.encoding_)) {
                string line;
                // Lines are rejoined with AppendLine so the cache uses one line-ending style, and
                // updateHTML can split it again with ReadLine.
                while((line = streamreader.ReadLine()) != null) {
                    builder.AppendLine(line);
                }
            }
            // The raw template is cached. Every redraw rebuilds the page from it, so tags like
            // @day are replaced fresh each time.
            this.htmlcache_ = builder.ToString();
            
            // HTML ドキュメントを描画する
            this.updateHTML();
        }
        
        /// <summary>
        ///   ファイルを読んで描画する
        /// </summary>
        /// <param name="fpath">ファイルパス</param>
        public void loadHTMLFromFile(string fpath) {
            if (fpath == null) {
                return;
            }
            try {
                Stream fstream = new FileStream(fpath, FileMode.Open, FileAccess.Read);
                // The path is recorded only after the file has opened. Any failure to open or read
                // replaces the page with a short message.
                this.srcpath_  = fpath;
                this.loadHTML(fstream);
            } catch (Exception) {
                this.updateDocumentText("file not found.");
            }
        }
        
        /// <summary>
        ///   リソースから描画する
        /// </summary>
        protected void loadHTMLFromResource() {
            Assembly assembly = Assembly.GetExecutingAssembly();
            string resource   = assembly.GetName().Name;
            Stream resstream =
                assembly.GetManifestResourceStream(resource + ".default.html");
            this.srcpath_ = null;
            this.loadHTML(resstream);
        }
        
        /// <summary>
        ///   次の月を表示する
        /// </summary>
        public void showNextMonth() {
            if (this.month_ >= 12) {
                // In December of the last representable year, the month stays unchanged, but the
                // page is still redrawn and the event still raised.
                if (this.year_ < DateTime.MaxValue.Year) {
                    this.month_ = 1;
                    this.year_++;
                }
            } else {
                this.month_++;
            }
            // When UpdateWhenMonthChanged is false, only the fields and the event change and the
            // page keeps showing the old month.
            if (this.updatewhenmonthchanged_) {
                this.updateHTML();
            }
            this.onDisplayedMonthChanged(new EventArgs());
        }
        
        /// <summary>
        ///   前の月を表示する
        /// </summary>
        public void showPreviousMonth() {
            if (this.month_ <= 1) {
                // In January of the first representable year, the month stays unchanged, but the
                // page is still redrawn and the event still raised.
                if (this.year_ > DateTime.MinValue.Year) {
                    this.month_ = 12;
                    this.year_--;
                }
            } else {
                this.month_--;
            }
            if (this.updatewhenmonthchanged_) {
                this.updateHTML();
            }
            this.onDisplayedMonthChanged(new EventArgs());
        }
        
        /// <summary>
        ///   指定した年月を表示する
        /// </summary>
        /// <remarks>
        ///   <p>
        ///    いま表示している月と「同じ」年月を指定された場合には何もしない。
        ///   </p>
        /// </remarks>
        /// <param name="year">年</param>
        /// <param name="month">月</param>
        public void showMonth(int year, int month) {
            // Year and month are stored as given. The page is redrawn like showNextMonth.
            bool changed = false;
            if (this.year_ != year) {
                changed    = true;
                this.year_ = year;
            }
            if (this.month_ != month) {
                changed     = true;
                this.month_ = month;
            }
            if (changed) {
                if (this.updatewhenmonthchanged_) {
                    this.updateHTML();
                }
                this.onDisplayedMonthChanged(new EventArgs());
            }
        }
        
        /// <summary>
        ///   ナビゲートされたとき
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント引数</param>
        private void webBrowser1_Navigating(object sender, WebBrowserNavigatingEventArgs e) {

            // 相対リンク化はいいのか，しかし XmlDocument でも扱えん…
            string targeturi = e.Url.ToString();

            // ナビゲートをキャンセルして先に処理してしまう
            e.Cancel = true;
            // Navigation was cancelled just above, so the browser never leaves the generated
            // document. Each special marker is matched by Contains anywhere in the URL.
            if (targeturi.Contains("@prev")) {
                this.showPreviousMonth();
            } else if (targeturi.Contains("@next")) {
                this.showNextMonth();
            } else if (targeturi.Contains("@jtoday")) {
                // DisplayedMonthChanged is raised only when the month actually changes. The
                // selection is then set to today without raising DateChanged.
                if (this.year_ != DateTime.Today.Year || this.month_ != DateTime.Today.Month) {
                    this.year_  = DateTime.Today.Year;
                    this.month_ = DateTime.Today.Month;
                    this.onDisplayedMonthChanged(new EventArgs());
                }
                this.seldate_ = new DateTime(this.year_, this.month_, DateTime.Today.Day);
                this.updateHTML();
            } else if (targeturi.Contains("@day")) {
                // The URL ends in the two-digit day written by writeDayTable, so "...@day05"
                // selects the 5th of the displayed month.
                this.seldate_ = new DateTime(this.year_, this.month_,
                                             int.Parse(targeturi.Substring(targeturi.Length - 2)));

                // DateChanged is raised before the redraw, so handlers see the new Selection while
                // the old grid is still shown.
                this.onDateChanged(new EventArgs());  // DateChanged
                
                this.updateHTML();
            } else if (targeturi.Contains("@sel")) {
                this.onSelectionDateClicked(new EventArgs());
                // リロードは必要なさげ
            } else if (targeturi == "javascript:void(0)") {

                // IE にいれられたとき
                
            } else if (targeturi == "about:blank") {

            } else {
                // ナビゲート要求を通過させる
                this.onNavigating(e);
            }
        }

        private void InitializeComponent()
        {
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // webBrowser1
            // 
            this.webBrowser1.AllowWebBrowserDrop = false;
            this.webBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser1.IsWebBrowserContextMenuEnabled = false;
            this.webBrowser1.Location = new System.Drawing.Point(0, 0);
            this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.ScrollBarsEnabled = false;
            this.webBrowser1.Size = new System.Drawing.Size(150, 150);
            this.webBrowser1.TabIndex = 0;
            this.webBrowser1.Url = new System.Uri("", System.UriKind.Relative);
            this.webBrowser1.WebBrowserShortcutsEnabled = false;
            this.webBrowser1.Navigating += new System.Windows.Forms.WebBrowserNavigatingEventHandler(this.webBrowser1_Navigating);
            this.webBrowser1.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.webBrowser1_PreviewKeyDown);
            // 
            // HtmlCalendar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.webBrowser1);
            this.Name = "HtmlCalendar";
            this.ResumeLayout(false);

        }

        private void webBrowser1_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e) {
            // The browser takes the key events, so they are passed on to the control's own
            // PreviewKeyDown handlers.
            this.OnPreviewKeyDown(e);  // これ入れとかないとフォワードできないよ・・・。
        }
    }

    /// <summary>
    ///   HtmlCalendar の拡張イベント
    /// </summary>
    /// <param name="sender">送信元</param>
    /// <param name="e">イベント引数</param>
    /// <returns>拡張印字用文字列</returns>
    public delegate string HtmlCalendarExtendEventHandler(object sender, EventArgs e);
}
