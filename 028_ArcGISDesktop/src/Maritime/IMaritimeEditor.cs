/*
 * Defines an attribute editor for map members: Applies tests whether a member is supported,
 * LoadAsync loads a member's objects by ID, and ApplyAsync or CancelAsync ends the edit, while
 * IsDirty and IsValid report its state.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Maritime
{
    interface IMaritimeEditor : INotifyPropertyChanged
    {
        bool IsDirty { get; }
        bool IsValid { get; }
        Inspector Inspector { get; set; }
        bool Applies(MapMember mapMember);
        Task ApplyAsync();
        Task LoadAsync(MapMember mapMember, IEnumerable<long> oids);
        Task CancelAsync();
    }
}
