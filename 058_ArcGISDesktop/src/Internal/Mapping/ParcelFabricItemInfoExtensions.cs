using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Mapping
{
  internal static class ParcelFabricItemInfoExtensions
  {
    /// <summary>
    /// The parcel fabric item to add, once the user has confirmed the add of its layers; error is set when the
    /// user cancels, which ends the add.
    /// </summary>
    internal static Task<(ItemInfoValue itemInfoValue, bool error)> ModifyParcelFabricItemInfo(this ItemInfoValue itemInfoValue)
    {
      var answer = DialogManager.ShowMessageBox(AddDataRes.AddParcelLayerQuestion, AddDataRes.AddParcelLayerCaption, MessageBoxButton.OKCancel, MessageBoxImage.Question);
      return Task.FromResult((itemInfoValue, answer != MessageBoxResult.OK));
    }
  }
}
