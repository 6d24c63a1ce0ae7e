/*
 * Turns diary items into plain text by filling a line-based format with each item's values.
 * Export(TextWriter, DiaryItem) reads the format one line at a time and replaces @ctime and @date
 * with dates written in DateFormat and @title with the title or DefaultTitle. It expands @content
 * into the item's content, optionally wrapped every WrapCount characters and HTML-encoded. The
 * file overload opens the oldest month of the diary and repeatedly writes the visible items, so
 * all output goes through the per-item method with the same settings.
 */
using System;
using System.IO;
using System.Globalization;
using System.Text;
using System.Web;

namespace osciroi.diary.exporter
{
  /// <summary>
  /// 日記をテキスト形式でエクスポートするクラス
  /// </summary>
  public sealed class DiaryTextExporter
  {
    private string dateformat = "yyyy/MM/dd";
    private bool wrap;
    private bool htmlEncode;
    private int wrapCount = 80;
    private string format = "";
    private string defaultTitle;

    /// <summary>
    /// データエクスポート時の日付フォーマット
    /// </summary>
    public string DateFormat
    {
      get { return this.dateformat; }
      set { this.dateformat = value; }
    }

    /// <summary>
    /// エクスポート時に折り返すかどうか
    /// </summary>
    public bool Wrap
    {
      get { return this.wrap; }
      set { this.wrap = value; }
    }

    /// <summary>
    /// エクスポート時に折り返す文字数
    /// </summary>
    public int WrapCount
    {
      get { return this.wrapCount; }
      set { this.wrapCount = value; }
    }

    /// <summary>
    /// エクスポート時にフォーマット
    /// </summary>
    public string Format
    {
      get { return this.format; }
      set { this.format = value; }
    }

    /// <summary>
    /// エクスポートする日記にタイトルがないとき、その日記のタイトルとして
    /// 使われる文字列
    /// </summary>
    public string DefaultTitle
    {
      get { return this.defaultTitle; }
      set { this.defaultTitle = value; }
    }

    /// <summary>
    /// エクスポート時にHTML要素に使われる文字をエンコードするかどうか
    /// </summary>
    public bool HTMLEncode
    {
      get { return this.htmlEncode; }
      set { this.htmlEncode = value; }
    }

    private string EncodeIfEnabled(string source)
    {
      if (this.htmlEncode)
      {
        // Wrapped calls this after cutting lines, so entities such as &amp; can make a wrapped
        // line longer than WrapCount.
        return HttpUtility.HtmlEncode(source);
      }
      return source;
    }

    /// <summary>
    /// Cuts each line into pieces of WrapCount characters; e.g. a 200-character line with WrapCount
    /// 80 becomes pieces of 80, 80 and 40 characters. Every piece, the last included, ends with a
    /// newline.
    /// </summary>
    private string Wrapped(string source)
    {
      StringBuilder builder = new StringBuilder();
      using (StringReader reader = new StringReader(source))
      {
        string line;
        int linelength;
        int pos;
        while ((line = reader.ReadLine()) != null)
        {
          linelength = line.Length;
          pos = 0;
          if (linelength == 0)
          {
            // Without this an empty line would produce nothing, since the inner loop does not run
            // for length 0.
            builder.AppendLine(); // 空行も残す
          }
          while (pos < linelength)
          {
            // The last piece takes only what remains, so Substring never reads past the end of the
            // line.
            if (pos + this.wrapCount < linelength)
            {
              builder.AppendLine(line.Substring(pos, this.wrapCount));
            }
            else
            {
              builder.AppendLine(line.Substring(pos, linelength - pos));
            }
            pos += this.wrapCount;
          }
        }
      }

      return EncodeIfEnabled(builder.ToString());
    }

    public string AddIndent(string source, string front, string tail)
    {
      if (front.Length == 0 && tail.Length == 0) { return source; }
      string line;
      StringBuilder builder = new StringBuilder();
      using (StringReader reader = new StringReader(source))
      {
        while ((line = reader.ReadLine()) != null)
        {
          builder.AppendLine(front + line + tail);
        }
      }
      // All trailing newline characters are removed because Export writes the result with
      // WriteLine, which adds the single line break itself.
      return builder.ToString().TrimEnd(Environment.NewLine.ToCharArray());
    }

    public void Export(TextWriter writer, DiaryItem item)
    {
      string line;
      using (StringReader reader = new StringReader(this.format))
      {
        while ((line = reader.ReadLine()) != null)
        {
          if (line.Contains("@ctime"))
          {
            // The invariant culture keeps month and day names from the format independent of the
            // machine's culture.
            line = line.Replace("@ctime", item.CreateDate.ToString(
              this.dateformat, DateTimeFormatInfo.InvariantInfo));
          }
          if (line.Contains("@date"))
          {
            line = line.Replace("@date", item.Date.ToString(
              this.dateformat, DateTimeFormatInfo.InvariantInfo));
          }
          if (line.Contains("@title"))
          {
            // タイトルが空だったらデフォルトのタイトルを使用する。
            // それでも空なら配置しない。
            if (item.Title.Length == 0)
            {
              line = line.Replace("@title", EncodeIfEnabled(this.defaultTitle));
            }
            else
            {
              line = line.Replace("@title", EncodeIfEnabled(item.Title));
            }
          }
          if (line.Contains("@content"))
          {
            // Only the first @content on the line is used; the text before it becomes the prefix
            // and the text after it the suffix of every content line.
            int linepos = line.IndexOf("@content");
            int endpos = linepos + "@content".Length;
            string content;
            if (this.wrap)
            {
              content = Wrapped(item.Content);
            }
            else
            {
              content = EncodeIfEnabled(item.Content);
            }
            line = AddIndent(content,
              line.Substring(0, linepos),
              line.Substring(endpos, line.Length - endpos));
          }

          writer.WriteLine(line);
        }
      }
    }

    public void Export(string file, Diary diary, Encoding encoding)
    {
      // Starts at the oldest month; the do-while writes the visible days of the current position
      // at least once and repeats for as long as Backward(false) returns true.
      diary.OpenMonthData(diary.OldestDate.Year, diary.OldestDate.Month, false);
      using (StreamWriter writer = new StreamWriter(file, false, encoding))
      {
        do
        {
          foreach (DiaryDay day in diary.GetVisibleDiaries(null))
          {
            foreach (DiaryItem item in day.GetItems())
            {
              this.Export(writer, item);
            }
          }
        }
        while (diary.Backward(false));
      }
    }
  }
}
