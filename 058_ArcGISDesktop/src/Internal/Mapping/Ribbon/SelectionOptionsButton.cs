/*
 * Opens the application options sheet at the selection property page when clicked.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Ribbon
{
  internal class SelectionOptionsButton : Button
  {
    public SelectionOptionsButton()
    {
    }

    protected override void OnClick()
    {
      MappingModule.InternalCoreModule.ShowOptionsSheet("esri_mapping_selectionPropertyPage");
    }
  }
}
