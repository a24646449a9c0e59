using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Maritime
{
  /// <summary>
  /// Contract for an attribute editor hosted by the add-in. Implementers raise PropertyChanged when
  /// IsDirty or IsValid change so bound views refresh. Inspector can be replaced at any time, so
  /// listeners should read the current instance rather than keep an earlier one.
  /// </summary>
  internal interface IMaritimeEditor : INotifyPropertyChanged
  {
    /// <summary>
    /// True if the user has made changes to the editor
    /// </summary>
    bool IsDirty { get; }

    /// <summary>
    /// True if the the editor is in a valid state
    /// </summary>
    bool IsValid { get; }

    /// <summary>
    /// The inspector with the current attributes in the editor.
    /// </summary>
    Inspector Inspector { get; set; }

    /// <summary>
    /// Return true if the editor is appropriate for the specified MapMember
    /// </summary>
    /// <param name="mapMember"></param>
    /// <returns></returns>
    bool Applies(MapMember mapMember);

    /// <summary>
    /// Called when the editor is ready to apply the changes.
    /// </summary>
    /// <returns></returns>
    Task ApplyAsync();

    /// <summary>
    /// Load the attributes based on the specified MapMember and OIDs. <br/>
    /// If the oids are null or empty, new template attributes will be created with isTemplate true
    /// </summary>
    /// <param name="mapMember"></param>
    /// <param name="oids">The object ids of the selection</param>
    /// <param name="isTemplate">Is a new template?</param>
    /// <returns></returns>
    Task LoadAttributesOrTemplateAsync(MapMember mapMember, IEnumerable<long> oids, bool isTemplate);

    //Cancel the editor
    Task CancelAsync();
  }
}
