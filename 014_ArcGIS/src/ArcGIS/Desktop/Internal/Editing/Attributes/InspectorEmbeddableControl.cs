using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Framework.Controls;

namespace ArcGIS.Desktop.Internal.Editing.Attributes
{
  /// <summary>
  /// The view model of an inspector's attributes view: the attributes the inspector shows, read
  /// again whenever the inspector loads or clears, and its changes applied on commit.
  /// </summary>
  internal sealed class InspectorEmbeddableControl : EmbeddableControl
  {
    internal InspectorEmbeddableControl(Inspector inspector)
      : base(null, false)
    {
      Inspector = inspector;
      Inspector.PropertyChanged += Inspector_PropertyChanged;
    }

    public Inspector Inspector { get; }

    /// <summary>The attributes that show (those the inspector's filter passes).</summary>
    public IReadOnlyList<Attribute> Attributes => Inspector.ToList();

    /// <summary>Whether values can't be changed in the view.</summary>
    public bool IsReadOnly => !Inspector.AllowEditing;

    public override bool CanCommit => Inspector.HasValidEdits;

    /// <summary>Writes the changed values to the loaded rows.</summary>
    public override Task CommitAsync() => Inspector.ApplyAsync();

    public override void Dispose() => Inspector.PropertyChanged -= Inspector_PropertyChanged;

    private void Inspector_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      NotifyPropertyChanged(nameof(Attributes));
      NotifyPropertyChanged(nameof(IsReadOnly));
    }
  }
}
