/*
 * Plain data types that mirror conda configuration: Metadata holds one set of settings, ProxyTypes
 * holds one proxy entry, and ChannelConfig holds string-keyed Metadata sets along with a path, a
 * success flag and warnings.
 */
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Core.Conda;

/// <summary>
/// Record equality compares the list and dictionary properties by reference, so two instances whose
/// collections are separate but hold equal contents are unequal.
/// </summary>
public sealed record Metadata
{
    public bool add_anaconda_token { get; set; }
    public bool add_pip_as_python_dependency { get; set; }
    public bool always_yes { get; set; }
    public bool always_copy { get; set; }
    public bool allow_softlink { get; set; }
    public bool auto_update_conda { get; set; }
    public bool changeps1 { get; set; }
    public bool use_pip { get; set; }
    public bool offline { get; set; }
    public bool anaconda_upload { get; set; }
    public bool show_channel_urls { get; set; }
    public bool allow_other_channels { get; set; }
    public bool update_dependencies { get; set; }

    /// <summary>
    /// Typed as a string rather than a bool, so it can hold values other than true or false.
    /// </summary>
    public string ssl_verify { get; set; }
    public string channel_alias { get; set; }
    public string root_dir { get; set; }

    public List<string> channels { get; set; }
    public List<string> disallow { get; set; }
    public List<string> create_default_packages { get; set; }
    public List<string> track_features { get; set; }
    public List<string> envs_dirs { get; set; }
    public List<string> default_channels { get; set; }

    public Dictionary<string, ProxyTypes> proxy_servers { get; set; }
}

public class ProxyTypes
{
    public string Http { get; set; }
    public string Https { get; set; }
}

public sealed record ChannelConfig
{
    /// <summary>
    /// The @ prefix does not change the property's name, which stays get.
    /// </summary>
    public Dictionary<string, Metadata> @get { get; set; }
    public string rc_path { get; set; }
    public bool success { get; set; }
    public List<string> warnings { get; set; }
}
