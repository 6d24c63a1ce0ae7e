using System.Collections.Generic;

namespace osciroi.diary.filter
{
	/// <summary>
	/// すべての要素が受け入れる日記項目を選ぶ。
	/// </summary>
	public sealed class CompositeFilter
		: DiaryItemFilter
	{
		private List<DiaryItemFilter> elements = new List<DiaryItemFilter>();

		/// <summary>
		/// 条件を追加する。
		/// </summary>
		/// <param name="filter">追加するフィルタ</param>
		public void Add( DiaryItemFilter filter )
		{
			elements.Add( filter );
		}

		/// <summary>
		/// 条件の一覧を返す。
		/// </summary>
		public DiaryItemFilter[] GetElementList()
		{
			return elements.ToArray();
		}

		/// <summary>
		/// すべての条件を満たせば true を返す。
		/// </summary>
		public override bool Accept( DiaryItem item )
		{
			foreach( DiaryItemFilter filter in elements )
			{
				if( !filter.Accept(item) )
				{
					return false;
				}
			}
			return true;
		}
	}
}
