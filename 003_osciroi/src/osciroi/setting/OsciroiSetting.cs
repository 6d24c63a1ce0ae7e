/*
 * Holds the application's settings in private fields exposed through plain get/set properties. The
 * other half of this partial class fills them with defaults and saves them to and loads them from
 * an ini file. The constructor calls Default, so a new instance has built-in values before
 * LoadFromIni overlays saved ones.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using landera.io.ini;
using Microsoft.Win32;

namespace osciroi.setting
{
  /// <summary>
  /// 設定事項を保持するクラス
  /// </summary>
  public sealed partial class OsciroiSetting
  {
    public const int DEFAULTDISPLAYS = 10;

    private int fontsize;
    private int ndisplays;
    private string dateformat;
    private string untitledstring;
    private string browser;
    private string fixedphrase;

    private bool autoopen;
    private bool enableurl;

    private DateTime lastupdate;
    private UpdateInterval updateInterval;

    /// <summary>
    /// One Rectangle stores both the main window's position and its size; WindowLocation and
    /// WindowSize each read or replace one part of it.
    /// </summary>
    private Rectangle mainwindowsize;
    private FormWindowState wndstate;

    public OsciroiSetting()
    {
      Default();
    }

    /// <summary>
    /// 日付フォーマット
    /// </summary>
    public string DateFormat
    {
      get { return this.dateformat; }
      set { this.dateformat = value; }
    }
    /// <summary>
    /// The export dialog passes this to the exporter as DefaultTitle, the text used for items with
    /// an empty title.
    /// </summary>
    public string UntitledString
    {
      get { return this.untitledstring; }
      set { this.untitledstring = value; }
    }
    public bool AutoOpenLastDiary
    {
      get { return this.autoopen; }
      set { this.autoopen = value; }
    }
    public bool LinkURL
    {
      get { return this.enableurl; }
      set { this.enableurl = value; }
    }
    public string BrowserPath
    {
      get { return this.browser; }
      set { this.browser = value; }
    }

    /// <summary>
    /// メインウィンドウの場所
    /// </summary>
    public Point WindowLocation
    {
      get { return this.mainwindowsize.Location; }
      // Because mainwindowsize is a field, not a property, this assigns into the stored struct
      // itself rather than into a copy.
      set { this.mainwindowsize.Location = value; }
    }

    /// <summary>
    /// メインウィンドウの大きさ
    /// </summary>
    public Size WindowSize
    {
      get { return this.mainwindowsize.Size; }
      set { this.mainwindowsize.Size = value; }
    }

    /// <summary>
    /// メインウィンドウの最大化して表示するかどうか
    /// </summary>
    public FormWindowState WindowState
    {
      get { return this.wndstate; }
      set { this.wndstate = value; }
    }

    /// <summary>
    /// 一覧表示に使用するフォントのサイズ
    /// </summary>
    public int FontSize
    {
      get { return this.fontsize; }
      set { this.fontsize = value; }
    }

    /// <summary>
    /// 一覧表示に使用するリストビューの表示件数
    /// </summary>
    public int Days
    {
      // Backed by ndisplays, which is saved under the key "ndisplays"; Default sets it to 10.
      get { return this.ndisplays; }
      set { this.ndisplays = value; }
    }

    /// <summary>
    /// 定型句
    /// </summary>
    public string FixedPhrase
    {
      get { return this.fixedphrase; }
      set { this.fixedphrase = value; }
    }

    /// <summary>
    /// アップデート用にチェックした時刻
    /// </summary>
    public DateTime LastUpdateTime
    {
      // IsUpdateCheckRequired measures the interval from this time; ToIni saves it with the
      // invariant culture.
      get { return this.lastupdate; }
      set { this.lastupdate = value; }
    }

    /// <summary>
    /// アップデートをチェックする間隔
    /// </summary>
    public UpdateInterval UpdateInterval
    {
      get { return this.updateInterval; }
      set { this.updateInterval = value; }
    }

  }
}
