/*
 * Tree view model for a subtype group layer that keeps the base layer-container behavior, except
 * when the nearest category ancestor holds a DataSourceCategory. There it loads no children and
 * hides its expander while keeping the expander's space, so the layer shows as a single row.
 */
using System.ComponentModel;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Core;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Mapping.DataSources;
using ArcGIS.Desktop.Internal.Mapping.DesignView;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.Mapping.TOC.Categories;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Internal.Mapping.TOC
{
  internal class TOCSubtypeGroupLayerViewModel : TOCLayerContainerViewModel
  {
    public TOCSubtypeGroupLayerViewModel(SubtypeGroupLayer subtypeLayer, TOCControlViewModel control, ITreeViewRootNode root=null, TreeViewItemViewModel parent=null)
      : base(subtypeLayer, control, root, parent)
    {
    }

    /// <summary>
    /// Skipped only in the data source view; elsewhere the base class loads the children.
    /// </summary>
    internal override void LoadChildren()
    {
      if (InDataSourceView)
        return;

      base.LoadChildren();
    }

    internal override void RefreshExpander()
    {
      // Hidden rather than Collapsed, which keeps the expander's space, the same as standalone
      // tables in the data source view.
      if (InDataSourceView)
        ExpanderVisibility = Visibility.Hidden;
      else
        base.RefreshExpander();
    }

    /// <summary>
    /// Looks up the nearest TOCCategoryViewModel each time it is read; it is false when there is
    /// none.
    /// </summary>
    private bool InDataSourceView
    {
      get
      {
        // Check if we are contained in a data source view
        TOCCategoryViewModel catVM = FindParent<TOCCategoryViewModel>();
        return (catVM != null && catVM.Category is DataSourceCategory);
      }
    }
  }
}
