/*
 * Fills, saves and restores the settings held by the other half of OsciroiSetting, and decides
 * whether an update check is due. Default sets built-in values and reads the system's http open
 * command from the registry to find a browser path. ToIni writes every setting as a string into a
 * "settings" section. LoadFromIni reads that section back over the current values, keeping a value
 * whenever its key is missing or cannot be parsed. IsUpdateCheckRequired compares today with
 * LastUpdateTime according to the chosen UpdateInterval.
 */
using System;
using landera.io.ini;
using System.Globalization;
using Microsoft.Win32;
using System.Windows.Forms;

namespace osciroi.setting
{
  partial class OsciroiSetting
  {
    public void Default()
    {
      this.fontsize = 12;
      this.ndisplays = 10;

      this.dateformat = "yyyy/MM/dd(ddd)";
      this.untitledstring = "無題";
      this.fixedphrase = "";

      this.autoopen = true;

      this.lastupdate = DateTime.Today;
      this.updateInterval = UpdateInterval.Week;

      this.wndstate = FormWindowState.Normal;

      //システムのブラウザを調べる(レジストリ)
      RegistryKey key = Registry.ClassesRoot.OpenSubKey(
        @"http\shell\open\command");
      // If the registry key is missing, the browser path is left as it was.
      if (key != null)
      {
        string command = (string)key.GetValue("");
        key.Close();
        // A quoted command such as "prog.exe" "%1" yields the text between the first two quotes,
        // prog.exe, so a path containing spaces is kept whole.
        if (command[0] == '"')
        {
          this.browser = command.Substring(1, command.IndexOf('"', 1) - 1);
        }
        else
        {
          // 引数のないコマンドはそのままブラウザのパス
          int space = command.IndexOf(' ');
          // An unquoted command such as prog.exe %1 is cut at the first space, giving prog.exe.
          this.browser = space < 0 ? command : command.Substring(0, space);
        }
      }

    }

    /// <summary>
    /// <see cref="landera.io.ini.Ini"/>インスタンスを作ります。
    /// </summary>
    public landera.io.ini.Ini ToIni()
    {
      landera.io.ini.Ini ini = new landera.io.ini.Ini();
      // Every value goes into one section named "settings", the section LoadFromIni selects before
      // reading.
      landera.io.ini.IniSection settings = ini.AddSection("settings");
      settings.AddString("dateformat", this.dateformat);
      settings.AddString("untitledstring", this.untitledstring);
      settings.AddString("autoopen", this.autoopen.ToString());
      settings.AddString("enableurl", this.enableurl.ToString());
      settings.AddString("browser", this.browser);
      settings.AddString("wndleft", this.mainwindowsize.Left.ToString());
      settings.AddString("wndtop", this.mainwindowsize.Top.ToString());
      settings.AddString("wndwidth", this.mainwindowsize.Width.ToString());
      settings.AddString("wndheight", this.mainwindowsize.Height.ToString());
      // Enum values are saved as their numbers, which LoadFromIni casts back to the enum.
      settings.AddString("wndstt", ((int)this.wndstate).ToString());
      settings.AddString("fontsize", this.fontsize.ToString());
      settings.AddString("ndisplays", this.ndisplays.ToString());
      settings.AddString("fixedphrase", this.fixedphrase);
      settings.AddString("updinterval", ((int)updateInterval).ToString());
      // The invariant culture makes the saved date readable by the invariant parse in LoadFromIni
      // whatever the machine's culture.
      settings.AddString("lastupdate", this.lastupdate.ToString(
        DateTimeFormatInfo.InvariantInfo));
      return ini;
    }

    public void LoadFromIni(landera.io.ini.Ini ini)
    {

      // 現在のセクションを戻しておかないと、キーが存在しないというエラーが出てしまう
      ini.SetSection("settings");
      // A null default marks a missing key, so the field keeps its current value.
      string value = ini.GetValue("dateformat", null);
      if (value != null)
      {
        this.dateformat = value;
      }
      value = ini.GetValue("untitledstring", null);
      if (value != null)
      {
        this.untitledstring = value;
      }
      value = ini.GetValue("browser", null);
      if (value != null)
      {
        this.browser = value;
      }
      value = ini.GetValue("fixedphrase", null);
      if (value != null)
      {
        this.fixedphrase = value;
      }
      // キーがないか数でないときは既定値のまま
      this.fontsize = ini.GetValue("fontsize", this.fontsize);
      this.ndisplays = ini.GetValue("ndisplays", this.ndisplays);
      // Each window value has its own try block, so a missing or malformed entry leaves only that
      // one value unchanged.
      try
      {
        this.mainwindowsize.X = int.Parse(ini.GetValue("wndleft"));
      }
      catch (Exception) { }
      try
      {
        this.mainwindowsize.Y = int.Parse(ini.GetValue("wndtop"));
      }
      catch (Exception) { }
      try
      {
        this.mainwindowsize.Width = int.Parse(ini.GetValue("wndwidth"));
      }
      catch (Exception) { }
      try
      {
        this.mainwindowsize.Height = int.Parse(ini.GetValue("wndheight"));
      }
      catch (Exception) { }
      try
      {
        this.wndstate = (FormWindowState)int.Parse(ini.GetValue("wndstt"));
      }
      catch (Exception) { }
      //デフォルトはWeekのまま
      try
      {
        this.updateInterval = (UpdateInterval)int.Parse(
          ini.GetValue("updinterval"));
      }
      catch (Exception) { }
      try
      {
        this.lastupdate = DateTime.Parse(ini.GetValue("lastupdate"),
          DateTimeFormatInfo.InvariantInfo);
      }
      catch (Exception) { }
      bool flag;
      // bool.ToString writes "True" or "False", which TryParse accepts; for a missing key the null
      // value makes TryParse return false and the field stays as it was.
      if (Boolean.TryParse(ini.GetValue("autoopen", null), out flag))
      {
        this.autoopen = flag;
      }
      if (Boolean.TryParse(ini.GetValue("enableurl", null), out flag))
      {
        this.enableurl = flag;
      }
    }

    /// <summary>
    /// 更新チェックが必要かどうかを調べます。
    /// </summary>
    /// <returns>必要なときtrue</returns>
    public bool IsUpdateCheckRequired()
    {
      DateTime today = DateTime.Today;
      switch (this.updateInterval)
      {
        case UpdateInterval.Never:
          return false;
        case UpdateInterval.EverytimeOpen:
          return true;
        case UpdateInterval.Day:
          return today.Subtract(this.lastupdate) >= new TimeSpan(1, 0, 0, 0);
        case UpdateInterval.Week:
          // Example: last checked on the 1st and today is the 8th, giving exactly 7 days, so a
          // check is due.
          return today.Subtract(this.lastupdate) >= new TimeSpan(7, 0, 0, 0);
        case UpdateInterval.Month:
          // Month uses the length of the month of the last check, e.g. 28 days after a check in
          // February of a non-leap year, 31 after one in January.
          return today.Subtract(this.lastupdate)
          >= new TimeSpan(DateTime.DaysInMonth(
            this.lastupdate.Year, this.lastupdate.Month), 0, 0, 0);
        // Any other value, including numbers loaded from the ini that match no member, means no
        // check.
        default:
          return false;
      }
    }
  }
}
