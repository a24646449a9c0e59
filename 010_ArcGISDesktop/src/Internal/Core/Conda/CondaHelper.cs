/*
 * Reads Python conda settings from the registry key Software\ESRI\<product id> in both HKLM and
 * HKCU, and merges them so the user's environment name overrides the machine one. It checks a
 * conda environment folder for required files and for a version match with a base environment, and
 * can switch the user's environment back to the default. It also offers several helpers: a timer
 * that calls a handler every two seconds and skips ticks while a call is still running, a check
 * for python3.dll among the process's loaded modules, a cached Python-style version parser and
 * comparer, and a matcher for dependency conditions. A WPF converter scrolls a TextBox to its end
 * as its bound text arrives.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Microsoft.Win32;

namespace ArcGIS.Desktop.Internal.Core.Conda
{
  internal static class CondaHelper
  {
    /// <summary>
    /// Subkey path opened under both HKLM and HKCU.
    /// </summary>
    internal static string Path = System.IO.Path.Combine(@"Software", "ESRI", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.ProductID);
    private const string Installcontext = "INSTALLCONTEXT";
    private const string Installdir = "InstallDir";
    /// <summary>
    /// Default environment name: ValidateEnvAndRollback writes it to HKCU and does nothing when the
    /// environment is already set to it.
    /// </summary>
    internal const string _default = "elravo-py3";
    internal const string PythonDll = "python3.dll";
    private const string Pythoncondaroot = "PythonCondaRoot";
    private const string Pythoncondaenv = "PythonCondaEnv";

    /// <summary>
    /// Path of the module, relative to an environment folder, whose file version is compared
    /// between environments.
    /// </summary>
    private const string pydPath = @"Lib\site-packages\arcgisscripting\_arcgisscripting.pyd";

    /// <summary>
    /// A missing value becomes an empty string, so no property of the result is ever null.
    /// InstallDir gets "bin" appended only when it is non-empty, e.g. "C:\Pro" becomes
    /// "C:\Pro\bin". Returns null when all four values are empty, so a key with no Python values is
    /// treated like a missing key.
    /// </summary>
    internal static PythonRegistrySettings GetRegistrySettings(RegistryKey regKey)
    {
      string installDir = string.Empty;
      string installcontext = string.Empty;
      string pythonCondaRoot = string.Empty;
      string pythonCondaEnv = string.Empty;

      object result = regKey.GetValue(Installdir);
      if (result != null)
        installDir = result.ToString();
      result = regKey.GetValue(Installcontext);
      if (result != null)
        installcontext = result.ToString();
      result = regKey.GetValue(Pythoncondaroot);
      if (result != null)
        pythonCondaRoot = result.ToString();

      result = regKey.GetValue(Pythoncondaenv);
      if (result != null)
        pythonCondaEnv = result.ToString();

      var installPath = (string.IsNullOrEmpty(installDir) ? installDir : System.IO.Path.Combine(installDir, "bin"));
      var settings = new PythonRegistrySettings() { InstallDir = installPath, InstallContext = installcontext, PythonCondaRoot = pythonCondaRoot, PythonCondaEnv = pythonCondaEnv };
      return EmptySettings(settings) ? null : settings;
    }

    /// <summary>
    /// Plain string.Empty comparisons are enough here because GetRegistrySettings never leaves a
    /// property null.
    /// </summary>
    private static bool EmptySettings(PythonRegistrySettings settings)
    {
      if (settings.PythonCondaEnv != string.Empty)
        return false;
      if (settings.PythonCondaRoot != string.Empty)
        return false;
      if (settings.InstallContext != string.Empty)
        return false;

      return settings.InstallDir == string.Empty;
    }

    /// <summary>
    /// Only the environment name comes from HKCU, and it is copied even when empty. Root, install
    /// dir and context stay from HKLM. The hklm object is modified and returned.
    /// </summary>
    private static PythonRegistrySettings CombineSettings(PythonRegistrySettings hkcu, PythonRegistrySettings hklm)
    {
      hklm.PythonCondaEnv = hkcu.PythonCondaEnv;
      return hklm;
    }

    /// <summary>
    /// Resolution: if only HKCU has values, HKCU is returned; if only HKLM has values, HKLM is
    /// returned; if both do, they are merged; if neither does, null is returned.
    /// </summary>
    internal static PythonRegistrySettings GetSettings()
    {
      PythonRegistrySettings hklmSettings, hkcuSettings;
      using (var hklmRegKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(Path))
      {
        hklmSettings = (hklmRegKey != null) ? GetRegistrySettings(hklmRegKey) : null;
      }
      using (var hkcuRegKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(Path))
      {
        hkcuSettings = (hkcuRegKey != null) ? GetRegistrySettings(hkcuRegKey) : null;
      }
      return hkcuSettings == null ? hklmSettings : hklmSettings != null ? CombineSettings(hkcuSettings, hklmSettings) : hkcuSettings;
    }

    /// <summary>
    /// The pulse state is static, so there is at most one timer per process and one current
    /// handler.
    /// </summary>
    private static Action<string> _pulseEventHandler;
    private static Timer _pulse = null;
    private static bool _pulse_busy = false;
    /// <summary>
    /// Each call replaces the handler, but the timer is created only once. It fires at once (due
    /// time 0) and then every 2000 ms on thread-pool threads.
    /// </summary>
    internal static void PulseStart(Action<string> handler)
    {
      _pulseEventHandler = handler;
      if (_pulse == null)
      {
        _pulse = new Timer(on_pulse, null, 0, 2000);
      }
    }
    /// <summary>
    /// The field is cleared before disposal so that a later PulseStart builds a new timer.
    /// </summary>
    internal static void PulseStop()
    {
      if (_pulse != null)
      {
        Timer p = _pulse;
        _pulse = null;
        p.Dispose();
      }
    }
    /// <summary>
    /// A tick that finds the busy flag set does nothing and leaves the flag alone. Only the tick
    /// that set the flag clears it, in finally, so an exception from the handler does not leave it
    /// set.
    /// </summary>
    private static void on_pulse(object a)
    {
      bool save_busy = _pulse_busy;
      try
      {
        if (!save_busy)
        {
          _pulse_busy = true;
          // The handler always receives null.
          _pulseEventHandler(null);
        }
      }
      finally
      {
        if (!save_busy)
          _pulse_busy = false;
      }
    }
    /// <summary>
    /// Returns true only when HKCU's env value was rewritten to the default. It returns false on
    /// null settings, when the env is already the default, when the default env scores too low,
    /// when the HKCU key is missing, or on any exception.
    /// </summary>
    internal static bool ValidateEnvAndRollback(in PythonRegistrySettings settings)
    {
      try
      {
        if (settings == null || settings.PythonCondaEnv == _default)
          return false;
        // The current env path serves as the base for the version check, and the env under
        // <root>\envs\<default> is the one being validated. The rollback happens only if that env
        // scores eReadWrite or higher in the enum's order.
        if (ValidateEnvironment(settings.PythonCondaEnv, System.IO.Path.Combine(settings.PythonCondaRoot, @"envs", _default)) >= Environment.eStatus.eReadWrite)
        {
          using (RegistryKey hkcu = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(Path, RegistryKeyPermissionCheck.ReadWriteSubTree))
          {
            if (hkcu == null)
              return false;
            hkcu.SetValue(Pythoncondaenv, _default, RegistryValueKind.String);
            hkcu.Close();
          }
          return true;
        }
      }
      catch { }
      return false;
    }
    /// <summary>
    /// Only the major and minor file version parts count: 3.2.1 and 3.2.5 match, while 3.2 and 3.3
    /// mismatch.
    /// </summary>
    private static bool IsVersionMismatch(in FileVersionInfo baseEnvVersion, in FileVersionInfo envVersion) => baseEnvVersion.FileMajorPart != envVersion.FileMajorPart ||
                                                                                                     !(baseEnvVersion.FileMinorPart == envVersion.FileMinorPart);
    /// <summary>
    /// The pristine environment known to CondaInstance serves as the version base.
    /// </summary>
    internal static Environment.eStatus ValidateEnvironment(in Environment env) => ValidateEnvironment(Conda.CondaInstance.CondaPristineEnvironment, env.EnvironmentLocation);
    /// <summary>
    /// Compares case-insensitively after one trailing separator is trimmed from path only; the
    /// stored location is not trimmed. Any exception yields false.
    /// </summary>
    internal static bool EqualLocation(this Environment a, string path)
    {
      try
      {
        return string.Compare(a.EnvironmentLocation, System.IO.Path.TrimEndingDirectorySeparator(path), StringComparison.InvariantCultureIgnoreCase) == 0;
      }
      catch { return false; }
    }

    /// <summary>
    /// Checks run in a fixed order and the first failure decides the result. A missing folder gives
    /// eInvalidPath; no conda-meta gives eInvalid. A missing .pyd, fewer than two top-level
    /// python3*.dll files, or no numpy gives eBroken. A major or minor difference from the base
    /// gives eVersionMismatch, and arcpy-base as the only arcpy metadata gives eIncompletePackages.
    /// Otherwise the result is eReadWrite. A missing base only writes trace output and skips the
    /// version comparison.
    /// </summary>
    private static Environment.eStatus ValidateEnvironment(string baseEnv, string env)
    {
      if (!System.IO.Directory.Exists(env))
        return Environment.eStatus.eInvalidPath;
      if (!System.IO.Directory.Exists(System.IO.Path.Combine(env, "conda-meta")))
        return Environment.eStatus.eInvalid;
      FileVersionInfo? versionInfoBase = null;
      if (System.IO.Directory.Exists(baseEnv))
      {
        string pydPathBase = System.IO.Path.Combine(baseEnv, pydPath);
        if (System.IO.File.Exists(pydPathBase))
          versionInfoBase = FileVersionInfo.GetVersionInfo(pydPathBase);
        else
          Trace.WriteLine($"Base conda environment is missing arcgisscripting: {baseEnv}");
        if (versionInfoBase == null)
          Trace.WriteLine($"Base conda environment has bad FileVersionInfo: {pydPathBase}");
      }
      else
        Trace.WriteLine($"Base conda environment is missing: {baseEnv}");
      var pydPathEnv = System.IO.Path.Combine(env, pydPath);
      if (!System.IO.File.Exists(pydPathEnv))
        return Environment.eStatus.eBroken;
      if (System.IO.Directory.GetFiles(env, "python3*.dll", SearchOption.TopDirectoryOnly).Length < 2)
        return Environment.eStatus.eBroken;
      if (!System.IO.Directory.Exists(System.IO.Path.Combine(env, @"Lib\site-packages\numpy")))
        return Environment.eStatus.eBroken;
      var versionInfoEnv = FileVersionInfo.GetVersionInfo(pydPathEnv);
      if (versionInfoEnv == null)
        return Environment.eStatus.eBroken;
      // The comparison is skipped when no base version was read.
      if (versionInfoBase != null && IsVersionMismatch(in versionInfoBase, in versionInfoEnv))
        return Environment.eStatus.eVersionMismatch;
      var metaPath = System.IO.Path.Combine(env, "conda-meta");
      if (!System.IO.Directory.Exists(metaPath))
        return Environment.eStatus.eBroken;
      try
      {
        // Take(5) bounds the enumeration. With no arcpy*.json at all, Count() is 0, so First()
        // throws and the catch returns eBroken.
        var packages = System.IO.Directory.EnumerateFiles(metaPath, "arcpy*.json").Take(5);
        if (packages != null && packages.Count() < 2 && System.IO.Path.GetFileName(packages.First()).StartsWith("arcpy-base"))
          return Environment.eStatus.eIncompletePackages;
      }
      catch { return Environment.eStatus.eBroken; }
      return Environment.eStatus.eReadWrite;
    }

    /// <summary>
    /// Both paths are made full first, so relative parts and ".." are resolved against the current
    /// directory. A path equal to the parent also counts as inside it.
    /// </summary>
    public static bool isSubDir(string parentPath, string childPath)
    {
      childPath = System.IO.Path.GetFullPath(childPath);
      parentPath = System.IO.Path.GetFullPath(parentPath);
      // Prefix test on a separator boundary, so a sibling such as "C:\env2" is not inside "C:\env".
      var parentDir = System.IO.Path.EndsInDirectorySeparator(parentPath) ? parentPath : parentPath + System.IO.Path.DirectorySeparatorChar;
      return childPath.Equals(parentPath, StringComparison.OrdinalIgnoreCase) || childPath.StartsWith(parentDir, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Looks for python3.dll by name, ignoring case, among the modules loaded in the current
    /// process. env_path receives its folder. Any exception while reading modules gives false and
    /// null.
    /// </summary>
    public static bool IsPythonLoaded(out string env_path)
    {
      try
      {
        ProcessModuleCollection moduleCollection = Process.GetCurrentProcess().Modules;
        if (moduleCollection != null)
          foreach (ProcessModule module in moduleCollection)
            if (module.ModuleName.Equals(PythonDll, StringComparison.OrdinalIgnoreCase))
            {
              env_path = System.IO.Path.GetDirectoryName(module.FileName);
              return true;
            }
      }
      catch { }
      env_path = null;
      return false;
    }

    #region version comparison class
    /// <summary>
    /// Keyed by the raw version text and shared by every PyVersion.
    /// </summary>
    private static Dictionary<string, PyVersion.py_ver> _pyver_parser_cache = new Dictionary<string, PyVersion.py_ver>();
    public static PyVersion ToPyVersion(string inVer) => new PyVersion(inVer);
    /// <summary>
    /// Stores the raw string and parses it lazily on first comparison. Equality and hashing use
    /// only the raw text, so "1.0" and "1.0.0" compare as 0 (missing micro counts as 0) but are not
    /// Equal.
    /// </summary>
    public sealed class PyVersion : IComparable, IComparable<PyVersion>, IEquatable<PyVersion>
    {
      #region init class record py_ver
      /// <summary>
      /// -1 marks a component that was not present.
      /// </summary>
      public sealed record py_ver(int major = -1, int minor = -1, int micro = -1, int revision = -1, int epoch = -1, string? pre_release = null, string? post_release = null, string? dev_build = null)
      {
      }
      #endregion init class record py_ver

      /// <summary>
      /// major is tested with &lt;= so the -2 "not parsed" value also counts as empty.
      /// </summary>
      private static bool empty(in py_ver ver) =>
          ver.major <= -1 && ver.minor == -1 && ver.micro == -1 && ver.revision == -1 && ver.epoch == -1 &&
          ver.pre_release == null && ver.post_release == null && ver.dev_build == null;
      /// <summary>
      /// Order of comparison: epoch, major, minor, micro, revision, then the pre, post and dev
      /// tags. Missing numbers count as 0. No pre-release sorts after any pre-release, so 1.0 &gt;
      /// 1.0a1. A post or dev tag sorts after none, so 1.0post1 &gt; 1.0. Tag strings use
      /// string.CompareTo.
      /// </summary>
      private static int compare(in py_ver self, in py_ver v)
      {
        int self_epoch = Math.Max(self.epoch, 0);
        int v_epoch = Math.Max(v.epoch, 0);
        if (self_epoch != v_epoch)
          return (self_epoch <= v_epoch) ? -1 : 1;
        int self_major = Math.Max(self.major, 0);
        int v_major = Math.Max(v.major, 0);
        if (self_major != v_major)
          return (self_major <= v_major) ? -1 : 1;
        int self_minor = Math.Max(self.minor, 0);
        int v_minor = Math.Max(v.minor, 0);
        if (self_minor != v_minor)
          return (self_minor <= v_minor) ? -1 : 1;
        int self_micro = Math.Max(self.micro, 0);
        int v_micro = Math.Max(v.micro, 0);
        if (self_micro != v_micro)
          return (self_micro <= v_micro) ? -1 : 1;
        int self_rev = Math.Max(self.revision, 0);
        int v_rev = Math.Max(v.revision, 0);
        if (self_rev != v_rev)
          return (self_rev <= v_rev) ? -1 : 1;
        if (self.pre_release != v.pre_release)
          return self.pre_release == null ? 1
                : v.pre_release == null ? -1
                : self.pre_release.CompareTo(v.pre_release);
        if (self.post_release != v.post_release)
          return self.post_release == null ? -1
                : v.post_release == null ? 1
                : self.post_release.CompareTo(v.post_release);
        if (self.dev_build != v.dev_build)
          return self.dev_build == null ? -1
                : v.dev_build == null ? 1
                : self.dev_build.CompareTo(v.dev_build);
        return 0;
      }
      /// <summary>
      /// Trace for "1!2.3rc1+loc". The '+' suffix is cut off. In "1!2", the '!' gives epoch 1 and
      /// leaves "2" as major. The segment "3rc1" yields tag "rc1" as the pre-release and 3 as
      /// minor, giving epoch 1, 2.3, pre "rc1". A first segment that does not parse as a number is
      /// stored whole as devBuild, with every number left at -1.
      /// </summary>
      private static py_ver ParseToPyVersion(in string py_ver_str)
      {
        py_ver self;
        if (_pyver_parser_cache.TryGetValue(py_ver_str, out self))
          return self;
        var _ver = py_ver_str.AsSpan();
        int[] comp = { -1, -1, -1, -1 };
        int cepoch = -1;
        string? preRelease = null, postRelease = null, devBuild = null;
        int i;
        // remove tag
        i = _ver.IndexOf('+');
        if (i > 0)
          _ver = _ver.Slice(0, i);
        // split by release segment
        int dot = _ver.IndexOf('.');
        if (dot < 0)
          dot = _ver.Length;
        var first = _ver.Slice(0, dot);
        bool majorParsed = false;
        i = first.IndexOfAny(new[] { '!', '_', 'a', 'b', 'c', 'd', 'e', 'f', 'g', });
        if (i >= 0)
        {
          if (first[i] == '!')
          {
            int.TryParse(first.Slice(0, i), out cepoch);
            i++;
          }
          else if (first[i] == '_')
          {
            int.TryParse(first.Slice(0, i), out comp[0]);
            i++;
          }
          else
            majorParsed = int.TryParse(first.Slice(0, i), out comp[0]);

          _ver = _ver.Slice(i, _ver.Length - i);
          dot -= i;
          first = first.Slice(i, first.Length - i);
        }
        if (majorParsed || int.TryParse(first, out comp[0]))
        {
          // go through the minor, micro, rev,.... could be N-levels
          int ci = 1;
          // Skips the dot when there is one; otherwise the remainder is empty.
          var sep_vers = _ver.Slice((dot == _ver.Length) ? dot : dot + 1, _ver.Length - ((dot == _ver.Length) ? dot : dot + 1));
          while (sep_vers.Length > 0)
          {
            // get next segment
            i = sep_vers.IndexOf('.');
            var sec = (i == -1) ? sep_vers : sep_vers.Slice(0, i);
            // A tag starts at a letter, a space, '-' or '_'. After '-' or '_' the next character
            // picks the kind. If that character is a digit, the separator is removed and the
            // segment is numeric, so "1_2" becomes 12.
            var tag = sec.IndexOfAny(new[]{ 'a', 'b', 'r', 'c', 'p', 'd', ' ', '-',   '_', });
            if (tag >= 0)
            {
              // handle pre-release and post-release versions
              char sym = sec[tag];
              if (sym == '-' || sym == '_')
                sym = sec[tag + 1];
              switch (sym)
              {
                case 'a': case 'b': case 'c': case 'r':
                  preRelease = sec.Slice(tag, sec.Length - tag).ToString(); break;
                case 'p':
                  postRelease = sec.Slice(tag, sec.Length - tag).ToString(); break;
                case 'd':
                  devBuild = sec.Slice(tag, sec.Length - tag).ToString(); break;
                default:
                  if (Char.IsAsciiDigit(sym))
                  {
                    sec = sec.ToString().Replace($"{sec[tag]}", "").AsSpan();
                    tag = sec.Length;
                  }
                  break;
              };
              sec = sec.Slice(0, tag);
            }
            // Parsing stops at a segment that is not a number: "*" counts as 0 (so "1.*" becomes
            // 1.0), and anything else counts as -1.
            if (!int.TryParse(sec, out comp[ci]))
            {
              if (sec.Length > 0 && sec[0] == '*')
              {
                comp[ci] = 0; break;
              }
              else
              {
                comp[ci] = -1; break;
              }
            }
            // At most four numeric components are kept: "1.2.3.4.5" yields 1.2.3.4.
            if (i == -1 || (ci + 1) == comp.Length)
              break;
            sep_vers = sep_vers.Slice(i + 1, sep_vers.Length - i - 1);
            ++ci;
          }
        }
        else
        {
          devBuild = first.ToString();
        }
        self = new py_ver(comp[0], comp[1], comp[2], comp[3], cepoch, preRelease, postRelease, devBuild);
        // Later parses of the same text reuse this record.
        _pyver_parser_cache[py_ver_str] = self;
        return self;
      }
      private string _version;
      /// <summary>
      /// A major of -2 marks "not parsed yet", which check_init tests.
      /// </summary>
      private py_ver _py_ver = new py_ver(-2, -1, -1, -1, -1, null, null, null);
      public PyVersion(string ver) => _version = ver;

      /// <summary>
      /// Copies only the raw string; the copy parses on its own.
      /// </summary>
      public object Clone() => new PyVersion(_version);

      /// <summary>
      /// Accepts a PyVersion, a py_ver or a string. Null makes this instance the greater one, and
      /// any other type throws ArgumentException.
      /// </summary>
      public int CompareTo(object version)
      {
        if (version == null)
          return 1;
        if (version is PyVersion v)
          return CompareTo(v);
        // A py_ver is compared against the parsed state, which is parsed first if needed.
        if (version is py_ver vc)
        {
          check_init();
          return compare(this._py_ver, vc);
        }
        if (version is string str)
          return CompareTo(ToPyVersion(str));
        else
          throw new ArgumentException("unknown object", "version");
      }

      private void check_init()
      {
        if (_py_ver.major == -2)
          _py_ver = ParseToPyVersion(in _version);
      }
      /// <summary>
      /// The same reference or the same raw text returns 0 without parsing.
      /// </summary>
      public int CompareTo(PyVersion? value)
      {
        if (value == this)
          return 0;
        if (value == null)
          return 1;
        if (this._version == value._version)
          return 0;
        check_init();
        value.check_init();
        return compare(_py_ver, value._py_ver);
      }
      public override bool Equals(object? obj) => obj is PyVersion other && ((IEquatable<PyVersion>)this).Equals(other);
      /// <summary>
      /// Compares raw text only, not parsed values.
      /// </summary>
      bool IEquatable<PyVersion>.Equals(PyVersion? other) => other._version == this._version;
      public override int GetHashCode() => this._version.GetHashCode();
      public override string ToString() => this._version;
      public bool IsEmpty()
      {
        check_init();
        return empty(_py_ver);
      }
    }
    #endregion version comparison class
    /// <summary>
    /// Conditions are split on '|' (any piece must match) when a '|' occurs past position 0, and
    /// otherwise on ',' (every piece must match). Each piece's prefix sets its operator. Example:
    /// 3.9 against "&gt;=3.6,&lt;4": "&gt;=3.6" has op 20 and cmp &gt; 0, so true; "&lt;4" has op 3
    /// and cmp &lt; 0, so true; the result is a match.
    /// </summary>
    internal static bool DependencyMatch(PyVersion ver, string conditions)
    {
      bool isOR = (conditions.IndexOfAny(new[] { '|' }) > 0);
      var conds = conditions.Split(isOR ? '|' : ',').Select((v) =>
      {
        var _vers = v.AsSpan();
        char next = _vers.Length > 1 ? _vers[1] : '\0';
        // Operator codes: 0 means none, 1 '=', 10 '==', 2 '>', 20 '>=', 3 '<', 30 '<=', 40 '!=', 5
        // '~'. A lone '!', a piece starting with '*', or an empty piece is negative and counts as
        // satisfied.
        int op = _vers.Length == 0 ? -1 : _vers[0] switch { '=' => next == '=' ? 10 : 1, '>' => next == '=' ? 20 : 2, '<' => next == '=' ? 30 : 3, '!' => next == '=' ? 40 : -1, '~' => 5, '*' => -2, _ => 0 };
        if (op < 0)
          return true; // unknown operator
        try
        {
          var ver_new = (op == 0) ? _vers : _vers.Slice(op < 10 ? 1 : 2, _vers.Length - (op < 10 ? 1 : 2));
          // A bare version with a wildcard, e.g. "3.*", is tested as >= 3.0.
          if (op == 0 && ver_new.IndexOf('*') != -1)
            op = 20;
          var otherVer = new PyVersion(ver_new.ToString());
          var cmp = ver.CompareTo(otherVer);
          // '~' is tested as >=; codes not listed, and any exception, count as satisfied.
          return op switch { 0 or 1 or 10 => cmp == 0, 2 => cmp > 0, 20 => cmp >= 0, 3 => cmp < 0, 5 => cmp >= 0, 30 => cmp <= 0, 40 => cmp != 0, _ => true };
        }
        catch { return true; }
      }).ToArray();
      return (isOR == false) ? conds.All(it => it) : conds.Any(it => it);
    }
  }
  /// <summary>
  /// Expects values[0] to be a TextBox and values[1] a string. It scrolls the box to its end and
  /// passes the string through, and returns an empty string otherwise. The binding can only be
  /// one-way, since ConvertBack throws.
  /// </summary>
  public class scroll_text_converter : IMultiValueConverter
  {
    public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      if (values[0] is TextBox tb && values[1] is string)
      {
        tb.ScrollToEnd();
        return values[1];
      }
      return string.Empty;
    }
    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture) => throw new NotImplementedException();
  }
}
