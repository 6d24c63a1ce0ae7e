namespace telvaro.update
{
    /// <summary>
    /// Final outcome of one update run.
    /// </summary>
    public enum UpdateResult
    {
        completed,
        upToDate,
        userCanceled,
        error,
        notAllowed,
        blacklisted
    }

    /// <summary>
    /// Stages reported while an update is in progress.
    /// </summary>
    public enum UpdateStatus
    {
        compareAcceptedFiles,
        compareDeprecatedFiles,
        compareStandardFiles,
        downloadAndApplyFiles,
        complete,
        awaitUpdate,
        ok
    }
}
