namespace osciroi.diary.filter
{
	/// <summary>
	/// 日記項目を表示するかどうかを決める。
	/// </summary>
	public abstract class DiaryItemFilter
	{
		/// <summary>
		/// 日記項目が条件を満たすかどうかを返す。
		/// </summary>
		/// <param name="item">日記項目</param>
		/// <returns>条件を満たせば true</returns>
		public abstract bool Accept( DiaryItem item );
	}
}
