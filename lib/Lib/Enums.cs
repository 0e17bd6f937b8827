namespace Galbemex.Services.GalbemexUpdate.Lib
{
    /// <summary>What is done automatically when a component has an update.</summary>
    public enum DownloadMode
    {
        AutoInstall,
        AutoDownload,
        TurnOff
    }

    /// <summary>How often the automatic action runs; NotSet leaves it to the component's default.</summary>
    public enum IntervalResolution
    {
        NotSet,
        Minutes,
        Hours,
        Daily,
        Weekly,
        Monthly
    }

    /// <summary>Which components a list shows.</summary>
    public enum ComponentVisibilityMode
    {
        /// <summary>Installed components that have a newer release.</summary>
        UpdatesOnly,
        /// <summary>Every component.</summary>
        ShowAll,
        /// <summary>Installed components.</summary>
        InstalledAndInstalled
    }

    /// <summary>The kinds of error reported to the update log.</summary>
    public enum ErrorType
    {
        ChangeSettingsFailed,
        InstalationFailed
    }

    public enum Severity
    {
        Warning,
        Error
    }

    /// <summary>A job done on a component.</summary>
    public enum ActionType
    {
        Download,
        Installation
    }
}
