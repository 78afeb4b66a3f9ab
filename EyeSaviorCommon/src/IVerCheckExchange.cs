using System;

/// <summary>
/// The interface between client (UI) and the service. UI schedules version updates.
/// </summary>
public interface IVerCheckExchange {
    /// <summary>
    /// Reports a newer release found by the UI-scheduled check, with its text, notes and link.
    /// </summary>
    void PostNewVersion(AppVersion appVersion, string version, string note, string url);

    /// <summary>
    /// Signals that a check finished, whether or not a newer version was found.
    /// </summary>
    void VersionChecked();

    void CheckError(Exception e);
}
