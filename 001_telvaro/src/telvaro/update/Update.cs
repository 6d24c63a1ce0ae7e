/*
 * Declares two enums: UpdateResult with fixed codes 0 and 1, and UpdateStatus stages.
 */
namespace telvaro.update
{
    public enum UpdateResult
    {
        RESTART = 0,
        INTERNAL_ERROR = 1
    }

    public enum UpdateStatus
    {
        BeginCheck,
        VersionChecked,
        Downloading,
        Updating,
        Scheduled,
        Aborted
    }
}
