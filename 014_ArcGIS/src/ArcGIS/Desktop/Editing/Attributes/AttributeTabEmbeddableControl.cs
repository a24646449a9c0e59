using System.Threading.Tasks;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Editing.Attributes
{
  /// <summary>
  /// A tab of the attributes view that an extension adds: it says which map members it applies to,
  /// loads the features of the <see cref="Inspector"/> that the view hands it, and applies or cancels
  /// the changes made on it.
  /// </summary>
  public abstract class AttributeTabEmbeddableControl : EmbeddableControl
  {
    protected AttributeTabEmbeddableControl(XElement options, bool canChangeOptions)
      : base(options, canChangeOptions)
    {
    }

    /// <summary>The inspector holding the features the attributes view shows.</summary>
    public Inspector Inspector { get; set; }

    /// <summary>Whether the attributes view has the map member itself highlighted (all its features loaded) rather than a feature.</summary>
    public bool IsMapMemberHighlighted { get; set; }

    /// <summary>Whether the tab shows for the map member's features.</summary>
    public abstract bool Applies(MapMember mapMember);

    /// <summary>Whether the tab is the one shown first for the map members it applies to.</summary>
    public abstract bool IsDefault { get; }

    /// <summary>Whether the tab shows when several features are loaded.</summary>
    public abstract bool SupportsMultiples { get; }

    /// <summary>Whether the tab holds changes not yet applied.</summary>
    public virtual bool IsDirty => false;

    /// <summary>Whether the tab's changes can be applied.</summary>
    public virtual bool IsValid => true;

    /// <summary>Loads the features of <see cref="Inspector"/>.</summary>
    public abstract Task LoadFromFeaturesAsync();

    /// <summary>Applies the tab's changes.</summary>
    public virtual Task ApplyAsync() => Task.CompletedTask;

    /// <summary>Drops the tab's changes.</summary>
    public virtual Task CancelAsync() => Task.CompletedTask;
  }
}
