using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>
  /// What a browse for items asks (its filter, title, save or open, one or many, where it starts) and,
  /// once the browse is over, what the user chose.
  /// </summary>
  public partial class BrowseEnvironment
  {
    /// <summary>A browse with the named filter of the configuration.</summary>
    public BrowseEnvironment(string filterName) : this(BrowseProjectFilter.GetFilter(filterName) ?? new BrowseProjectFilter(filterName)) { }

    public BrowseEnvironment(BrowseProjectFilter filter)
    {
      Filter = filter ?? new BrowseProjectFilter();
    }

    public BrowseProjectFilter Filter { get; set; }

    public string Title { get; set; }

    /// <summary>True for a browse for where to save (a name is typed), false to open existing items.</summary>
    public bool IsSaveMode { get; set; }

    /// <summary>True when the browse chooses a location (a folder or container) rather than an item.</summary>
    public bool SaveLocation { get; set; }

    public bool IsMultipleSelect { get; set; }

    /// <summary>The folder the browse starts in.</summary>
    public string InitialLocation { get; set; }

    /// <summary>True to start in the initial location even when the last browse was elsewhere.</summary>
    public bool AlwaysUseInitialLocation { get; set; }

    /// <summary>True when a typed name may name a folder that does not exist yet.</summary>
    public bool AllowImpliedNewFolderInResultPath { get; set; }

    /// <summary>The extension a typed name gets (with its dot).</summary>
    public string FileExtension { get; set; }

    /// <summary>The caption of the button that ends the browse, instead of OK.</summary>
    public string ActionButtonAltText { get; set; }

    /// <summary>The text in the name box when the browse ended.</summary>
    public string SelectedText { get; set; }

    /// <summary>The items chosen.</summary>
    public IEnumerable<Item> SelectedItems { get; set; } = Enumerable.Empty<Item>();

    /// <summary>The tree nodes of the items chosen (a browse in the catalog's tree).</summary>
    internal IEnumerable<ItemBaseVM> SelectedViewModels { get; set; } = Enumerable.Empty<ItemBaseVM>();

    /// <summary>The item (a folder or place) the browse was in when it ended.</summary>
    public Item SelectedParent { get; set; }

    /// <summary>The browse's current item when it ended (the location it shows).</summary>
    public Item CurrentItem { get; set; }

    /// <summary>In save mode, whether the user is asked before an existing item is overwritten.</summary>
    public bool OverwritePrompt { get; set; } = true;

    /// <summary>The path of the location the browse was in when it ended.</summary>
    public string CurrentRootPath { get; set; }

    /// <summary>Lets go of the browse's view models; the chosen items and text stay.</summary>
    public void Uninitialize() => SelectedViewModels = Enumerable.Empty<ItemBaseVM>();
  }
}
