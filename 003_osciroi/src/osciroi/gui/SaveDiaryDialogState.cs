/*
 * Named states for the save-location dialog, valued 0 to 4 in declared order.
 */
namespace osciroi.gui
{
	/// <summary>
	/// 日記の保存先を選ぶダイアログの状態
	/// </summary>
	public enum SaveDiaryDialogState
	{
		SetupLocation,
		WarnDuplicatedDiary,
		WaitExploringDiaryFile,
		DoClose,
		DoOpenError
	}
}
