using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Core.Conda
{
  /// <summary>
  /// The conda environments of the installed Python, as the package manager's tabs show them: the
  /// installed (pristine) environment, the others under the conda root, and the active one with its
  /// packages. One instance serves the application.
  /// </summary>
  public class Conda : PropertyChangedBase
  {
    private static Conda _instance;
    private readonly PythonRegistrySettings _settings;
    private readonly ObservableCollection<Environment> _environments = new ObservableCollection<Environment>();
    private Environment _activeEnvironment;

    internal Conda(PythonRegistrySettings settings)
    {
      _settings = settings;
      Environments = new ReadOnlyObservableCollection<Environment>(_environments);
    }

    /// <summary>The application's instance, made from the Python settings on first use.</summary>
    public static Conda CondaInstance => _instance ??= new Conda(CondaHelper.GetSettings());

    /// <summary>The same instance, as the package manager's tabs name it.</summary>
    public static Conda CondaSingletonInstance => CondaInstance;

    /// <summary>
    /// The environment installed with the application (envs\ under the conda root); empty when no
    /// Python settings are found.
    /// </summary>
    public string CondaPristineEnvironment =>
      string.IsNullOrEmpty(_settings?.PythonCondaRoot) ? string.Empty : Path.Combine(_settings.PythonCondaRoot, "envs", CondaHelper._default);

    public ReadOnlyObservableCollection<Environment> Environments { get; }

    public Environment ActiveEnvironment
    {
      get { return _activeEnvironment; }
      private set { SetProperty(ref _activeEnvironment, value, () => ActiveEnvironment); }
    }

    /// <summary>
    /// Finds the environments (each folder under the conda root's envs, and the chosen one where it
    /// lies elsewhere), checks each and reads the active one's packages. The active environment is
    /// the one the settings name (by folder or by name), else the pristine one.
    /// </summary>
    internal async Task InitializeAsync()
    {
      var (found, active) = await Task.Run(() => FindEnvironments());
      _environments.Clear();
      foreach (Environment environment in found)
        _environments.Add(environment);
      ActiveEnvironment = active;
    }

    private (List<Environment> Found, Environment Active) FindEnvironments()
    {
      var found = new List<Environment>();
      string envs = string.IsNullOrEmpty(_settings?.PythonCondaRoot) ? null : Path.Combine(_settings.PythonCondaRoot, "envs");
      if (envs != null && Directory.Exists(envs))
        foreach (string folder in Directory.EnumerateDirectories(envs))
          found.Add(new Environment(folder));
      string chosen = _settings?.PythonCondaEnv;
      if (!string.IsNullOrEmpty(chosen) && Path.IsPathRooted(chosen) && !found.Any(e => e.EqualLocation(chosen)))
        found.Add(new Environment(chosen));

      foreach (Environment environment in found)
        environment.Status = CondaHelper.ValidateEnvironment(environment);
      Environment active = found.FirstOrDefault(e => !string.IsNullOrEmpty(chosen) && (e.EqualLocation(chosen) || string.Equals(e.Name, chosen, System.StringComparison.OrdinalIgnoreCase)))
        ?? found.FirstOrDefault(e => e.EqualLocation(CondaPristineEnvironment));
      active?.ReadPackages();
      return (found, active);
    }
  }
}
