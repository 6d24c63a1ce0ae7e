/*
 * Lets the user set up a DiaryTextExporter and see its output live before exporting. Each settings
 * control has a change handler that copies its value into the shared exporter and then calls
 * Preview. Preview renders every item of the diary's visible days into the read-only preview box.
 * Format templates are .txt files read from a directory into a dictionary keyed by file name and
 * offered through a context menu. Picking one replaces the format text, which in turn updates the
 * exporter, and the caller reads the configured exporter through Export.
 */
using System;
using System.Windows.Forms;
using System.IO;
using osciroi.setting;
using osciroi.diary.exporter;
using System.Collections.Generic;

namespace osciroi.diary
{
  /// <summary>
  /// テキスト形式でエクスポートするためのオプションを設定するダイアログ
  /// </summary>
  public partial class ExportAsTextDialog : Form
  {
    private DiaryTextExporter exporter = new DiaryTextExporter();
    private string[] dateformats;
    private Diary diary;
    private OsciroiSetting setting;
    private Dictionary<string, string> templates
      = new Dictionary<string, string>();

    public ExportAsTextDialog(Diary diary, OsciroiSetting setting, string path)
    {
      this.InitializeComponent();
      // The diary is stored before the controls are set below, because setting them can raise
      // change handlers that call Preview, which reads this.diary.
      this.diary = diary;
      this.setting = setting;
      this.exporter.DefaultTitle = this.setting.UntitledString;
      this.comboBoxDateFormat.Text = this.exporter.DateFormat;
      this.checkBoxHTMLEncode.Checked = this.exporter.HTMLEncode;
      this.checkBoxWrap.Checked = this.exporter.Wrap;
      ResetPath(path);
      this.SetDateFormats();
    }

    /// <summary>
    /// Returns the same exporter instance the controls have been editing, so it carries the
    /// settings in force when the dialog closed.
    /// </summary>
    public DiaryTextExporter Export
    {
      get { return this.exporter; }
    }

    /// <summary>
    /// ドロップダウンリストで指定できる日付フォーマット
    /// </summary>
    public string[] DateFormats
    {
      get { return this.dateformats; }
      set
      {
        this.dateformats = value;
        // Refills the drop-down at once, so a new list shows without reopening the dialog.
        this.SetDateFormats();
      }
    }

    /// <summary>
    /// テンプレートファイルが入っているディレクトリを読み込む
    /// </summary>
    private void ResetPath(string path)
    {
      // The menu and the dictionary are cleared together so the menu texts and the dictionary keys
      // stay the same set; contextMenuStrip1_ItemClicked looks templates up by that text.
      this.contextMenuStrip1.Items.Clear();
      this.templates.Clear();
      // A missing directory leaves the template list empty; other I/O errors are not caught here.
      try
      {
        foreach (string fullpath in Directory.GetFiles(path))
        {
          // Only files whose extension is exactly ".txt" are read.
          if (Path.GetExtension(fullpath) != ".txt")
          {
            continue;
          }
          using (StreamReader reader = new StreamReader(fullpath,
            OsciroiInfo.ENC))
          {
            string key = Path.GetFileNameWithoutExtension(fullpath);
            this.templates.Add(key, reader.ReadToEnd());
            this.contextMenuStrip1.Items.Add(key);
          }
        }
      }
      catch (DirectoryNotFoundException) { }
    }

    /// <summary>
    /// 日付フォーマットをダイアログのドロップダウンリストにセットする
    /// </summary>
    private void SetDateFormats()
    {
      this.comboBoxDateFormat.Items.Clear();
      if (this.dateformats != null)
      {
        foreach (string s in this.dateformats)
        {
          this.comboBoxDateFormat.Items.Add(s);
        }
      }
    }

    /// <summary>
    /// プレビュー
    /// </summary>
    private void Preview()
    {
      System.Text.StringBuilder b = new System.Text.StringBuilder();
      using (StringWriter writer = new StringWriter(b))
      {
        foreach (DiaryDay day in this.diary.GetVisibleDiaries(null))
        {
          foreach (DiaryItem item in day.GetItems())
          {
            this.exporter.Export(writer, item);
          }
        }
      }
      this.textBoxPreview.Text = b.ToString();
    }

    private void checkBoxWrap_CheckedChanged(object sender, EventArgs e)
    {
      this.panelWrap.Enabled = this.checkBoxWrap.Checked;
      this.exporter.Wrap = this.checkBoxWrap.Checked;
      this.Preview();
    }

    private void comboBoxDateFormat_Change(object sender, EventArgs e)
    {
      this.exporter.DateFormat = this.comboBoxDateFormat.Text;
      this.Preview();
    }

    private void numericUpDownWrap_ValueChanged(object sender, EventArgs e)
    {
      this.exporter.WrapCount = (int)this.numericUpDownWrap.Value;
      this.Preview();
    }

    private void textBox1_TextChanged(object sender, EventArgs e)
    {
      this.exporter.Format = this.textBox1.Text;
      this.Preview();
    }

    private void contextMenuStrip1_ItemClicked(object sender,
      ToolStripItemClickedEventArgs e)
    {
      // Setting the text raises textBox1_TextChanged, which hands the template to the exporter and
      // refreshes the preview.
      this.textBox1.Text = this.templates[e.ClickedItem.Text];
    }

    private void linkLabelTemplate_LinkClicked(object sender,
      LinkLabelLinkClickedEventArgs e)
    {
      this.contextMenuStrip1.Show(this.linkLabelTemplate, 0,
        this.linkLabelTemplate.Height);
    }

    private void checkBoxHTMLEncode_CheckedChanged(object sender, EventArgs e)
    {
      this.exporter.HTMLEncode = this.checkBoxHTMLEncode.Checked;
      this.Preview();
    }

    private void ExportAsTextDialog_Shown(object sender, EventArgs e)
    {
      // The default format text is assigned in InitializeComponent before TextChanged is hooked
      // up, so no handler ran for it; this copies it into the exporter and draws the first
      // preview.
      this.exporter.Format = this.textBox1.Text;
      this.Preview();
    }
  }
}
