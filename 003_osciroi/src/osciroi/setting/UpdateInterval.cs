/*
 * Explicit values 0 to 4 let a choice index be cast straight to this type.
 */
namespace osciroi.setting
{
	/// <summary>
	/// 更新を確認する間隔。設定ダイアログの選択肢と同じ順に並ぶ。
	/// </summary>
	public enum UpdateInterval
	{
		Never = 0,
		EverytimeOpen = 1,
		Day = 2,
		Week = 3,
		Month = 4
	}
}
