/*
 * Contract for panel content that has a name and a read-only visibility flag, raises
 * property-change notifications, and has two asynchronous steps: InitializeAsync, which takes an
 * untyped parent, and ActivateAsync.
 */
using System.ComponentModel;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Intelligence.Configuration.Interfaces
{
    internal interface IPanelIndicatorContent : INotifyPropertyChanged
    {
        #region Properties
        string Name { get; set; }
        bool IsVisible { get; }
        #endregion

        #region Methods
        Task InitializeAsync(object parent);

        Task ActivateAsync();
        #endregion
    }
}
