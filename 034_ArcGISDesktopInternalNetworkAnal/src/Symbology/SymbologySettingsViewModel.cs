using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Models.Utilities;

using Settings = ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Properties.Settings;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Symbology
{
  /// <summary>
  /// The backstage options' location symbology: the point symbol of each location status and the connector line symbol
  /// that the location explore tool draws. Edits stay in the view model until CommitAsync writes them to the user settings.
  /// </summary>
  internal sealed class SymbologySettingsViewModel : PropertyChangedBase, IDisposable
  {
    /// <summary>One symbol a graphic type; a type without a stored symbol has its default one.</summary>
    internal sealed class GraphicSymbolSet<TGraphicType> where TGraphicType : struct, Enum
    {
      private readonly Func<TGraphicType, CIMSymbolReference> _createDefault;
      private readonly Dictionary<TGraphicType, string> _storedXml = new Dictionary<TGraphicType, string>();
      private readonly Dictionary<TGraphicType, string> _editedXml = new Dictionary<TGraphicType, string>();

      internal GraphicSymbolSet(Func<TGraphicType, CIMSymbolReference> createDefault) => _createDefault = createDefault;

      internal event EventHandler Changed;

      /// <summary>The symbol of every graphic type, as edited.</summary>
      public IReadOnlyDictionary<TGraphicType, CIMSymbolReference> QuerySymbolRefs() =>
        Enum.GetValues<TGraphicType>().ToDictionary(graphicType => graphicType,
          graphicType => _editedXml.TryGetValue(graphicType, out var xml)
            ? Util.DeserializeCIMObject<CIMSymbolReference>(xml)
            : _createDefault(graphicType));

      /// <summary>A null symbol gives the type its default symbol back.</summary>
      public void SetSymbolRef(TGraphicType graphicType, CIMSymbolReference symbolReference)
      {
        if (symbolReference == null)
          _editedXml.Remove(graphicType);
        else
          _editedXml[graphicType] = symbolReference.ToXml();
        Changed?.Invoke(this, EventArgs.Empty);
      }

      internal bool IsDefault => _editedXml.Count == 0;

      internal bool IsModified =>
        _editedXml.Count != _storedXml.Count || _editedXml.Any(kvp => !_storedXml.TryGetValue(kvp.Key, out var xml) || xml != kvp.Value);

      internal void Reset()
      {
        _editedXml.Clear();
        Changed?.Invoke(this, EventArgs.Empty);
      }

      /// <summary>Reads the lines "GraphicType=XML" of this set's types; other lines are left for the other set.</summary>
      internal void Load(StringCollection lines)
      {
        _storedXml.Clear();
        foreach (string line in lines?.Cast<string>() ?? Enumerable.Empty<string>())
        {
          int split = line.IndexOf('=');
          if (split > 0 && Enum.TryParse(line.Substring(0, split), out TGraphicType graphicType) && Enum.IsDefined(graphicType))
            _storedXml[graphicType] = line.Substring(split + 1);
        }
        _editedXml.Clear();
        foreach (var kvp in _storedXml)
          _editedXml[kvp.Key] = kvp.Value;
      }

      internal IEnumerable<string> Save()
      {
        _storedXml.Clear();
        foreach (var kvp in _editedXml)
          _storedXml[kvp.Key] = kvp.Value;
        return _storedXml.Select(kvp => kvp.Key + "=" + kvp.Value);
      }
    }

    private bool _isModified;

    private SymbologySettingsViewModel()
    {
      LocationPointSymbolSet = new GraphicSymbolSet<PointGraphicType>(DefaultGraphicPointSymbolQuery.CreateDefaultSymbolReference);
      LocationLineSymbolSet = new GraphicSymbolSet<LineGraphicType>(DefaultGraphicLineSymbolQuery.CreateDefaultSymbolReference);
      LocationPointSymbolSet.Changed += SymbolSet_Changed;
      LocationLineSymbolSet.Changed += SymbolSet_Changed;
    }

    /// <summary>The view model with the symbols the user settings hold.</summary>
    internal static Task<SymbologySettingsViewModel> CreateSymbologySettingsVM() =>
      Task.Run(() =>
      {
        var vm = new SymbologySettingsViewModel();
        var lines = Settings.Default.LocationSymbols;
        vm.LocationPointSymbolSet.Load(lines);
        vm.LocationLineSymbolSet.Load(lines);
        return vm;
      });

    public GraphicSymbolSet<PointGraphicType> LocationPointSymbolSet { get; }

    public GraphicSymbolSet<LineGraphicType> LocationLineSymbolSet { get; }

    /// <summary>Every symbol is its default one.</summary>
    public bool IsDefault => LocationPointSymbolSet.IsDefault && LocationLineSymbolSet.IsDefault;

    /// <summary>The symbols differ from those the user settings hold.</summary>
    public bool IsModified
    {
      get => _isModified;
      private set => SetProperty(ref _isModified, value, () => IsModified);
    }

    private void SymbolSet_Changed(object sender, EventArgs e)
    {
      IsModified = LocationPointSymbolSet.IsModified || LocationLineSymbolSet.IsModified;
      NotifyPropertyChanged(nameof(IsDefault));
    }

    /// <summary>Gives every type its default symbol back (committed with the page).</summary>
    internal Task ResetAsync()
    {
      LocationPointSymbolSet.Reset();
      LocationLineSymbolSet.Reset();
      return Task.CompletedTask;
    }

    /// <summary>Writes the edited symbols to the user settings; the flag tells the location explore tool to redraw when they changed.</summary>
    internal Task<BackStageEventArgFlags> CommitAsync()
    {
      if (!IsModified)
        return Task.FromResult(BackStageEventArgFlags.None);

      var lines = new StringCollection();
      lines.AddRange(LocationPointSymbolSet.Save().Concat(LocationLineSymbolSet.Save()).ToArray());
      Settings.Default.LocationSymbols = lines;
      IsModified = false;
      return Task.FromResult(BackStageEventArgFlags.LoxploreSymbologyChanged);
    }

    public void Dispose()
    {
      LocationPointSymbolSet.Changed -= SymbolSet_Changed;
      LocationLineSymbolSet.Changed -= SymbolSet_Changed;
    }
  }
}
