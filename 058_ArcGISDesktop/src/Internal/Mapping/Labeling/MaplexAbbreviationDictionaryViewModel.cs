using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;

namespace ArcGIS.Desktop.Internal.Mapping.Labeling
{
  /// <summary>
  /// The Maplex abbreviation dictionaries dialog: it edits copies of the dictionaries of the general placement
  /// properties it is given, and on OK hands a copy of those properties with the edited dictionaries to the save
  /// action (which writes them to the map or the wizard that opened it). Its window is MaplexAbbreviationDictionaryView.
  /// </summary>
  internal class MaplexAbbreviationDictionaryViewModel : ViewModelBase
  {
    private readonly CIMMaplexGeneralPlacementProperties _generalPlacementProperties;
    private readonly Func<CIMMaplexGeneralPlacementProperties, Task> _save;
    private MaplexDictionaryItem _selectedDictionary;

    public MaplexAbbreviationDictionaryViewModel(CIMMaplexGeneralPlacementProperties generalPlacementProperties,
      Func<CIMMaplexGeneralPlacementProperties, Task> save)
    {
      _generalPlacementProperties = generalPlacementProperties;
      _save = save;
      AddDictionaryCmd = new RelayCommand(AddDictionary, () => true);
    }

    /// <summary>Takes copies of the dictionaries to edit; the first one is shown.</summary>
    public void Initialize()
    {
      Dictionaries.Clear();
      foreach (var dictionary in _generalPlacementProperties?.Dictionaries ?? new CIMMaplexDictionary[0])
        Dictionaries.Add(new MaplexDictionaryItem(dictionary.Name, dictionary.MaplexDictionary?.Select(entry => entry.Clone())));
      SelectedDictionary = Dictionaries.FirstOrDefault();
    }

    public string Title => MaplexAbbreviationDictionaryViewRes.AbbreviationDictionaryTitle;

    public ObservableCollection<MaplexDictionaryItem> Dictionaries { get; } = new ObservableCollection<MaplexDictionaryItem>();

    public MaplexDictionaryItem SelectedDictionary
    {
      get { return _selectedDictionary; }
      set { SetProperty(ref _selectedDictionary, value, () => SelectedDictionary); }
    }

    public ICommand AddDictionaryCmd { get; }

    private void AddDictionary()
    {
      var dictionary = new MaplexDictionaryItem(MaplexAbbreviationDictionaryViewRes.DefaultDictionaryName, null);
      Dictionaries.Add(dictionary);
      SelectedDictionary = dictionary;
    }

    /// <summary>Hands the general placement properties with the edited dictionaries to the save action.</summary>
    internal Task ApplyAsync()
    {
      var result = _generalPlacementProperties.Clone();
      result.Dictionaries = Dictionaries.Select(d => new CIMMaplexDictionary { Name = d.Name, MaplexDictionary = d.Entries.ToArray() }).ToArray();
      return _save?.Invoke(result) ?? Task.CompletedTask;
    }
  }

  /// <summary>A dictionary of the dialog: its name and its entries (abbreviation, text and type of each).</summary>
  internal class MaplexDictionaryItem : PropertyChangedBase
  {
    private string _name;

    public MaplexDictionaryItem(string name, System.Collections.Generic.IEnumerable<CIMMaplexDictionaryEntry> entries)
    {
      _name = name;
      Entries = new ObservableCollection<CIMMaplexDictionaryEntry>(entries ?? Enumerable.Empty<CIMMaplexDictionaryEntry>());
    }

    public string Name
    {
      get { return _name; }
      set { SetProperty(ref _name, value, () => Name); }
    }

    public ObservableCollection<CIMMaplexDictionaryEntry> Entries { get; }
  }
}
