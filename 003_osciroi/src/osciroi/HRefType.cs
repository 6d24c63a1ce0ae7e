/*
 * Lists the kinds of in-page links the program distinguishes.
 */
namespace osciroi {
	/// <summary>
	/// HRefAnalyzer が判別する、ページ内リンクの種類。
	/// </summary>
	public enum HRefType {
		Unknown,
		SearchCategory,
		Open,
		Today,
		Prev,
		Next,
		Back,
		Edit,
		Delete,
		Show,
		JavaScript
	}
}
