/*
 * Pane commands for grouping, ungrouping, export and print; each async group command has a
 * matching Can property.
 */
namespace ArcGIS.Desktop.Internal.Core
{
    using System.Threading.Tasks;

    public interface IInternalAcceleratorPane // #ArcGIS #ProjectItems
    {
        bool CanGroupAsync { get; }
        Task GroupAsync();
        bool CanUngroupAsync { get; }
        Task UngroupAsync();

        void Export();
        void Print();
  }
}
