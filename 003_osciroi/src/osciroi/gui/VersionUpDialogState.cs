/*
 * Page identifiers for the migration guide, valued 0 to 4 in declared order.
 */
namespace osciroi.gui {
    /// <summary>
    /// 移行ガイドのページ
    /// </summary>
    public enum VersionUpDialogState {
        First,
        Next,
        Finder,
        Ready,
        End
    }
}
