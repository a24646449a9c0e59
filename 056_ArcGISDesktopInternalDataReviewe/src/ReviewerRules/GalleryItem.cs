/*
 * Describes one entry in the new-rules gallery: an identifier, a path, the rule type it creates
 * and the command run when it is clicked. GalleryItemsViewModel uses RevRuleType to keep one item
 * per rule type, and runs RuleCommand from its click handler.
 */
using System;
using ArcGIS.Desktop.Framework.Contracts;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Core.Data;
using System.Security.Cryptography;
using ArcGIS.Desktop.DataReviewer.LocalResources;
using ArcGIS.Desktop.DataReviewer;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DataReviewer.Controls;
using ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules;
using ArcGIS.Desktop.Internal.DataReviewer.Utilities;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Framework.Controls;
using System.Diagnostics.CodeAnalysis;
using ArcGIS.Desktop.Core.Events;
using FeatureClass = ArcGIS.Core.Data.FeatureClass;
using ESRI.ArcGIS.ItemIndex;
using Version = System.Version;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
  internal class GalleryItem : ViewModelBase
  {
    public GalleryItem(string typeId, string path, RevRuleType ruleType, ICommand ruleCommand)
    {
      TypeId = typeId;
      Path = path;
      _eRuleType = ruleType;
      RuleCommand = ruleCommand;
    }

    public string TypeId { get; set; }

    public string Path { get; set; }

    /// <summary>
    /// Always null, so gallery items offer no context menu.
    /// </summary>
    public ContextMenu GalleryItemMenu
    {
      get { return null; }
    }

    private RevRuleType _eRuleType;

    public RevRuleType RevRuleType
    {
      get { return _eRuleType; }
      set
      {
        // SetProperty stores the value and raises the change notification for RevRuleType when the
        // value differs.
        SetProperty(ref _eRuleType, value, () => RevRuleType);
      }
    }

    public ICommand RuleCommand { get; set; }
  }
}
