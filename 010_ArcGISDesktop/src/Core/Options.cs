/*
 * Exposes table-view and versioning preferences as properties backed by a shared settings store
 * reached through SettingsHelper. TableOptions forwards each property to the editing or mapping
 * settings, writes only when the value changes, and silently drops font names or sizes that fail
 * its checks. VersioningOptions first consults an administrator setting: when that setting exists
 * and is locked, its value is converted, cached in a nullable field and returned from then on.
 * Setters skip writing only once a getter has filled that cache, so the lock reaches setters only
 * after the matching property has been read.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using System;
using System.Linq;
using System.Windows.Media;
using SettingsHelper = ArcGIS.Desktop.Internal.Core.SettingsHelper;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// Holds no state of its own beyond the font-size list, so separate instances read and write the
  /// same stored settings.
  /// </summary>
  public class TableOptions
  {
    /// <summary>
    /// The only sizes IsValidFontSize accepts, matched by exact double equality, so 14 passes while
    /// 13 or 10.5 are rejected.
    /// </summary>
    private double[] fontSizes = { 8, 9, 10, 11, 12, 14, 16, 18, 20, 22, 24, 26, 28, 36, 48, 72 };

    /// <summary>
    /// Internal, so instances can only be created inside this assembly.
    /// </summary>
    internal TableOptions() { }

    /// <summary>
    /// Comparing before assigning means a setter call with the current value never reaches the
    /// store's setter; the other forwarding properties below use the same pattern.
    /// </summary>
    public bool HideAddNewRow
    {
      get => ArcGIS.Desktop.Internal.Core.SettingsHelper.EditingSettings.HideAddNewRow;
      set
      {
        if (value != ArcGIS.Desktop.Internal.Core.SettingsHelper.EditingSettings.HideAddNewRow)
        {
          ArcGIS.Desktop.Internal.Core.SettingsHelper.EditingSettings.HideAddNewRow = value;
        }
      }
    }

    public bool ActivateMapViewAfterOperations
    {
      get => ArcGIS.Desktop.Internal.Core.SettingsHelper.EditingSettings.ActivateMapViewAfterOperations;
      set
      {
        if (value != ArcGIS.Desktop.Internal.Core.SettingsHelper.EditingSettings.ActivateMapViewAfterOperations)
        {
          ArcGIS.Desktop.Internal.Core.SettingsHelper.EditingSettings.ActivateMapViewAfterOperations = value;
        }
      }
    }

    public bool AutoRefreshAfterChanges
    {
      get => ArcGIS.Desktop.Internal.Core.SettingsHelper.EditingSettings.AutoRefreshTableAfterChanges;
      set
      {
        if (value != ArcGIS.Desktop.Internal.Core.SettingsHelper.EditingSettings.AutoRefreshTableAfterChanges)
        {
          ArcGIS.Desktop.Internal.Core.SettingsHelper.EditingSettings.AutoRefreshTableAfterChanges = value;
        }
      }
    }

    public bool HonorSelectionColorOverrides
    {
      get => ArcGIS.Desktop.Internal.Core.SettingsHelper.EditingSettings.HonorSelectionColorOverrides;
      set
      {
        if (value != ArcGIS.Desktop.Internal.Core.SettingsHelper.EditingSettings.HonorSelectionColorOverrides)
        {
          ArcGIS.Desktop.Internal.Core.SettingsHelper.EditingSettings.HonorSelectionColorOverrides = value;
        }
      }
    }

    /// <summary>
    /// Read-only pair: HighlightColor has no setter and changes only through SetHighlightColor.
    /// </summary>
    public CIMColor DefaultHighlightColor => SettingsHelper.MappingSettings.DefaultHighlightColor;

    public CIMColor HighlightColor => SettingsHelper.MappingSettings.HighlightColor;

    public void SetHighlightColor(CIMColor highlightColor)
    {
      SettingsHelper.MappingSettings.SetHighlightColor(highlightColor);
    }

    public string DefaultFontName => ArcGIS.Desktop.Internal.Core.SettingsHelper.EditingSettings.DefaultFontName;

    public double DefaultFontSize => ArcGIS.Desktop.Internal.Core.SettingsHelper.EditingSettings.DefaultFontSize;

    /// <summary>
    /// An unknown font name is ignored without an exception, so reading the property afterwards
    /// still returns the previous name.
    /// </summary>
    public string FontName
    {
      get => ArcGIS.Desktop.Internal.Core.SettingsHelper.EditingSettings.FontName;
      set
      {
        if (value != ArcGIS.Desktop.Internal.Core.SettingsHelper.EditingSettings.FontName && IsValidFontName(value))
        {
          ArcGIS.Desktop.Internal.Core.SettingsHelper.EditingSettings.FontName = value;
        }
      }
    }

    /// <summary>
    /// Lowercases both sides before comparing with each installed family's Source, so "arial"
    /// matches "Arial"; if SystemFontFamilies is null the null-conditional yields null and the name
    /// counts as invalid.
    /// </summary>
    public bool IsValidFontName(string fontName)
    {
      return Fonts.SystemFontFamilies?.FirstOrDefault(f => f.Source.ToLower() == fontName.ToLower()) != null;
    }

    /// <summary>
    /// As with FontName, a rejected size such as 13 leaves the stored size unchanged without any
    /// error.
    /// </summary>
    public double FontSize
    {
      get => ArcGIS.Desktop.Internal.Core.SettingsHelper.EditingSettings.FontSize;
      set
      {
        if (value != ArcGIS.Desktop.Internal.Core.SettingsHelper.EditingSettings.FontSize && IsValidFontSize(value))
        {
          ArcGIS.Desktop.Internal.Core.SettingsHelper.EditingSettings.FontSize = value;
        }
      }
    }

    /// <summary>
    /// Linear search over the fixed fontSizes list.
    /// </summary>
    public bool IsValidFontSize(double fontSize)
    {
      return fontSizes.Contains(fontSize);
    }

    public TableRowHeightType ColumnHeaderHeightType
    {
      get => ArcGIS.Desktop.Internal.Core.SettingsHelper.EditingSettings.ColumnHeaderHeightType;
      set
      {
        if (value != ArcGIS.Desktop.Internal.Core.SettingsHelper.EditingSettings.ColumnHeaderHeightType)
        {
          ArcGIS.Desktop.Internal.Core.SettingsHelper.EditingSettings.ColumnHeaderHeightType = value;
        }
      }
    }

    public TableRowHeightType RowHeightType
    {
      get => ArcGIS.Desktop.Internal.Core.SettingsHelper.EditingSettings.RowHeightType;
      set
      {
        if (value != ArcGIS.Desktop.Internal.Core.SettingsHelper.EditingSettings.RowHeightType)
        {
          ArcGIS.Desktop.Internal.Core.SettingsHelper.EditingSettings.RowHeightType = value;
        }
      }
    }

    /// <summary>
    /// The three filter flags below are independent switches, each forwarded to its own stored
    /// setting.
    /// </summary>
    public bool FilterByTime
    {
      get => ArcGIS.Desktop.Internal.Core.SettingsHelper.EditingSettings.FilterByTime;
      set
      {
        if (value != ArcGIS.Desktop.Internal.Core.SettingsHelper.EditingSettings.FilterByTime)
        {
          ArcGIS.Desktop.Internal.Core.SettingsHelper.EditingSettings.FilterByTime = value;
        }
      }
    }

    public bool FilterByRange
    {
      get => ArcGIS.Desktop.Internal.Core.SettingsHelper.EditingSettings.FilterByRange;
      set
      {
        if (value != ArcGIS.Desktop.Internal.Core.SettingsHelper.EditingSettings.FilterByRange)
        {
          ArcGIS.Desktop.Internal.Core.SettingsHelper.EditingSettings.FilterByRange = value;
        }
      }
    }

    public bool FilterByExtent
    {
      get => ArcGIS.Desktop.Internal.Core.SettingsHelper.EditingSettings.FilterByExtent;
      set
      {
        if (value != ArcGIS.Desktop.Internal.Core.SettingsHelper.EditingSettings.FilterByExtent)
        {
          ArcGIS.Desktop.Internal.Core.SettingsHelper.EditingSettings.FilterByExtent = value;
        }
      }
    }

  }

  /// <summary>
  /// Each property resolves in order: cached locked value, then a locked administrator setting,
  /// then the user's editing setting.
  /// </summary>
  public class VersioningOptions
  {
    /// <summary>
    /// Strings passed to AdministratorSetting.Matches to turn a locked string value into the
    /// matching enum or bool.
    /// </summary>
    private const string _adminInputBranch = "branch";
    private const string _adminInputByRow = "ByRow";
    private const string _adminInputFavorTargetVersion = "FavorTargetVersion";

    /// <summary>
    /// Null means no locked value has been cached yet; once a getter fills a field it is never
    /// cleared for the lifetime of this instance.
    /// </summary>
    private ConflictDetectionType? _defineConflicts;
    private ConflictResolutionType? _conflictResolution;
    private bool? _showReconcileDialog;
    private bool? _showConflictsDialog;
    private bool? _isTraditional;

    internal VersioningOptions() { }

    public ConflictDetectionType DefineConflicts
    {
      get
      {
        if (_defineConflicts.HasValue)
          return _defineConflicts.Value;

        AdministratorSetting<string> setting = VersioningSettings.ReconcileDefineConflicts;
        if (setting != null && setting.IsLocked)
        {
          // A locked value matching "ByRow" gives ByRow; any other locked value falls back to
          // ByColumn.
          _defineConflicts = setting.Matches(_adminInputByRow) ? ConflictDetectionType.ByRow : ConflictDetectionType.ByColumn;
          return _defineConflicts.Value;
        }
        return ArcGIS.Desktop.Internal.Core.SettingsHelper.EditingSettings.DefineConflicts;
      }
      // Returns without writing when a locked value is cached, so a user choice cannot replace the
      // administrator's.
      set
      {
        if (_defineConflicts.HasValue)
          return;
        if (value != ArcGIS.Desktop.Internal.Core.SettingsHelper.EditingSettings.DefineConflicts)
          ArcGIS.Desktop.Internal.Core.SettingsHelper.EditingSettings.DefineConflicts = value;
      }
    }

    public ConflictResolutionType ConflictResolution
    {
      get
      {
        if (_conflictResolution.HasValue)
          return _conflictResolution.Value;

        AdministratorSetting<string> setting = VersioningSettings.ReconcileResolveConflicts;
        if (setting != null && setting.IsLocked)
        {
          // A locked value matching "FavorTargetVersion" gives FavorTargetVersion; anything else
          // gives FavorEditVersion.
          _conflictResolution = setting.Matches(_adminInputFavorTargetVersion) ? ConflictResolutionType.FavorTargetVersion : ConflictResolutionType.FavorEditVersion;
          return _conflictResolution.Value;
        }
        return ArcGIS.Desktop.Internal.Core.SettingsHelper.EditingSettings.ResolveConflicts;
      }
      set
      {
        if (_conflictResolution.HasValue)
          return;
        // Only reached when no locked value is cached; writes only a changed value.
        if (value != ArcGIS.Desktop.Internal.Core.SettingsHelper.EditingSettings.ResolveConflicts)
          ArcGIS.Desktop.Internal.Core.SettingsHelper.EditingSettings.ResolveConflicts = value;
      }
    }

    public bool ShowReconcileDialog
    {
      get
      {
        if (_showReconcileDialog.HasValue)
          return _showReconcileDialog.Value;

        AdministratorSetting<bool> setting = VersioningSettings.ShowReconcileDialog;
        if (setting != null && setting.IsLocked)
        {
          // Boolean administrator settings need no string matching, so the locked value is cached
          // as returned by GetValue.
          _showReconcileDialog = setting.GetValue();
          return _showReconcileDialog.Value;
        }

        return ArcGIS.Desktop.Internal.Core.SettingsHelper.EditingSettings.ShowReconcileDialog;
      }
      set
      {

        // Same guard as the other setters: a cached locked value blocks the write.
        if (_showReconcileDialog.HasValue)
          return;
        if (value != ArcGIS.Desktop.Internal.Core.SettingsHelper.EditingSettings.ShowReconcileDialog)
          ArcGIS.Desktop.Internal.Core.SettingsHelper.EditingSettings.ShowReconcileDialog = value;
      }
    }

    public bool ShowConflictsDialog
    {
      get
      {
        if (_showConflictsDialog.HasValue)
          return _showConflictsDialog.Value;

        AdministratorSetting<bool> setting = VersioningSettings.ShowConflictDialog;
        if (setting != null && setting.IsLocked)
        {
          // Cached so later reads and writes skip the administrator lookup and honour the lock.
          _showConflictsDialog = setting.GetValue();
          return _showConflictsDialog.Value;
        }
        return ArcGIS.Desktop.Internal.Core.SettingsHelper.EditingSettings.ShowConflictsDialog;
      }
      set
      {
        if (_showConflictsDialog.HasValue)
          return;
        if (value != ArcGIS.Desktop.Internal.Core.SettingsHelper.EditingSettings.ShowConflictsDialog)
          ArcGIS.Desktop.Internal.Core.SettingsHelper.EditingSettings.ShowConflictsDialog = value;
      }
    }

    public bool IsTraditional
    {
      get
      {
        if (_isTraditional.HasValue)
          return _isTraditional.Value;

        AdministratorSetting<string> setting = VersioningSettings.ConnectionDefaultVersioningType;
        if (setting != null && setting.IsLocked)
        {
          if (setting.IsLocked)
          {
            // Inverted match: a locked value of "branch" means not traditional (false), and any
            // other locked value means true.
            _isTraditional = !setting.Matches(_adminInputBranch);
            return _isTraditional.Value;
          }
        }
        // The null-conditional plus == true turns a missing EditingSettings object into false
        // instead of an exception.
        return ArcGIS.Desktop.Internal.Core.SettingsHelper.EditingSettings?.IsTraditional == true;
      }
      set
      {
        if (_isTraditional.HasValue)
          return;
        // Unlike the getter, this line has no null-conditional, so it relies on EditingSettings
        // being present.
        if (value != ArcGIS.Desktop.Internal.Core.SettingsHelper.EditingSettings.IsTraditional)
          ArcGIS.Desktop.Internal.Core.SettingsHelper.EditingSettings.IsTraditional = value;
      }
    }


  }
}
