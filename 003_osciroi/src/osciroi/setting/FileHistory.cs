/*
 * Keeps an ordered list of recently opened paths, newest first and capped at MaxHistories, and
 * round-trips it through the history section of an ini object whose keys are numbers counting from
 * 0. Entries may be relative; they are resolved against CurrentPath only when full paths are asked
 * for.
 */
using System;
using System.Collections.Generic;
using System.IO;
using landera.io.ini;

namespace osciroi.setting
{
  /// <summary>
  /// 最近開いた日記ファイルの履歴（新しいものが先頭）
  /// </summary>
  public class FileHistory
  {
    /// <summary>
    /// 覚えておく履歴の数
    /// </summary>
    public const int MaxHistories = 10;

    /// <summary>
    /// Index 0 is the newest entry; neither loading nor adding leaves more than MaxHistories
    /// entries.
    /// </summary>
    private List<string> histories = new List<string>();
    private string currentPath = "";

    /// <summary>
    /// 相対パスの履歴を解決するときの基準ディレクトリ
    /// </summary>
    public string CurrentPath
    {
      get { return this.currentPath; }
      set { this.currentPath = value; }
    }

    /// <summary>
    /// Ini の [history] セクションから履歴を読み込みます。
    /// </summary>
    public void LoadFromIni(Ini ini)
    {
      this.histories.Clear();
      if (ini.SetSection("history") == null)
      {
        return;
      }
      for (int i = 0; i < MaxHistories; i++)
      {
        // Missing numbers are skipped, so keys 0 and 2 load as a two-entry list with no gap.
        string path = ini.GetValue(i.ToString(), null);
        if (path != null)
        {
          this.histories.Add(path);
        }
      }
    }

    /// <summary>
    /// 履歴を [history] セクションに書いた Ini を作ります。
    /// </summary>
    public Ini ToIni()
    {
      Ini ini = new Ini();
      IniSection section = ini.AddSection("history");
      for (int i = 0; i < this.histories.Count; i++)
      {
        section.AddString(i.ToString(), this.histories[i]);
      }
      return ini;
    }

    /// <summary>
    /// 履歴の一覧を返します。
    /// </summary>
    /// <param name="fullPath">true なら CurrentPath を基準にしたフルパスにする</param>
    public string[] GetHistories(bool fullPath)
    {
      string[] result = this.histories.ToArray();
      if (fullPath)
      {
        for (int i = 0; i < result.Length; i++)
        {
          // Path.Combine returns a rooted entry unchanged, so only relative entries gain the base;
          // with base /tmp/, "a.osc" becomes /tmp/a.osc while /d/b.osc stays as it is.
          result[i] = Path.Combine(this.currentPath, result[i]);
        }
      }
      return result;
    }

    /// <summary>
    /// 指定した番号の履歴を返します。
    /// </summary>
    public string GetHistoryPath(int index, bool fullPath)
    {
      // Builds the whole array on every call; an index past the end throws
      // IndexOutOfRangeException.
      return GetHistories(fullPath)[index];
    }

    /// <summary>
    /// ファイルを履歴の先頭に置きます。同じファイルの古い履歴は消えます。
    /// </summary>
    public void AddHistoryList(string path)
    {
      // Remove drops only the first exact, case-sensitive match, so adding a, b, a leaves a, b.
      this.histories.Remove(path);
      this.histories.Insert(0, path);
      if (this.histories.Count > MaxHistories)
      {
        this.histories.RemoveAt(MaxHistories);
      }
    }

    /// <summary>
    /// 履歴をすべて消去します。
    /// </summary>
    public void ClearHistories()
    {
      this.histories.Clear();
    }
  }
}
