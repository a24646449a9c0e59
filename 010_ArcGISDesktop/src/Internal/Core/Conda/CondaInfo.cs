/*
 * Positional record holding details about a conda installation and its active environment.
 */
namespace ArcGIS.Desktop.Internal.Core.Conda;

/// <summary>
/// The generated equality compares the array members by reference, not by contents.
/// </summary>
public record CondaInfo(
    string active_prefix,
    string active_prefix_name,
    string[] channels,
    string platform,
    string conda_env_version,
    string conda_version,
    string[] config_files,
    string[] envs,
    bool is_windows_admin,
    string requests_version,
    string python_version,
    string[] site_dirs,
    string user_agent
);
