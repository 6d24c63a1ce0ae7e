using System;
using System.Collections.Generic;

namespace osciroi.diary
{
  /// <summary>
  /// 一日の日記の格納クラス
  /// </summary>
  public sealed class DiaryDay
  {
    private DateTime createdday;
    private List<DiaryItem> items = new List<DiaryItem>();

    /// <summary>
    /// インスタンスを作成する
    /// </summary>
    /// <param name="day">日付</param>
    public DiaryDay(DateTime day)
    {
      this.createdday = day.Date;
    }

    /// <summary>
    /// 記事の配列
    /// </summary>
    public DiaryItem[] GetItems()
    {
      return this.items.ToArray();
    }

    /// <summary>
    /// 記事の数
    /// </summary>
    public int Count
    {
      get { return this.items.Count; }
    }

    /// <summary>
    /// 日付
    /// </summary>
    public DateTime Date
    {
      get { return this.createdday; }
      set { this.createdday = value.Date; }
    }

    /// <summary>
    /// 記事を追加する
    /// </summary>
    /// <param name="item">追加する記事</param>
    /// <param name="bulkadd">配列を一括処理するかどうか</param>
    public void PutDiaryItem(DiaryItem item, bool bulkadd)
    {
      if (bulkadd)
      {
        for (int i = 0; i < items.Count; i++)
        {
          items[i].ItemOrder += 1;
        }
        item.ItemOrder = 0;
      }
      items.Insert(0, item);
    }

    /// <summary>
    /// 記事が番号順に格納されている配列に、番号順関係なく記事を追加する
    /// </summary>
    /// <param name="item">記事</param>
    public void AddDiaryItem(DiaryItem item, bool bulkadd)
    {
      if (bulkadd)
      {
        item.ItemOrder = this.items.Count;
      }
      items.Add(item);
    }

    /// <summary>
    /// 番号で指定した記事を削除する
    /// </summary>
    /// <param name="itemnumber">記事の番号</param>
    public void RemoveDiaryItem(int itemnumber)
    {
      for (int i = itemnumber + 1, l = items.Count; i < l; i++)
      {
        items[i].ItemOrder -= 1;
      }
      items.RemoveAt(itemnumber);
    }

    /// <summary>
    /// 記事を取り出す
    /// </summary>
    /// <param name="num">何番目の記事を取り出すか</param>
    /// <returns>記事</returns>
    public DiaryItem GetDiaryItem(int num)
    {
      try
      {
        return this.items[num];
      }
      catch (ArgumentOutOfRangeException)
      {
        return null;
      }
    }

  }
}
