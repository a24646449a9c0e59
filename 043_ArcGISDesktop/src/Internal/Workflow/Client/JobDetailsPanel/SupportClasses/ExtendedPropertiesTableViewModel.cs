using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Windows;
using ArcGIS.Desktop.Workflow.Client.Models;

namespace ArcGIS.Desktop.Internal.Workflow.Client.JobDetailsPanel.SupportClasses
{
  /// <summary>
  /// A wrapper class for the ExtendedPropertyTable that has a list of view models for the properties instead of plain properties
  /// </summary>  
  internal class ExtendedPropertiesTableViewModel : PropertiesTableViewModel
  {
    public ExtendedPropertiesTableViewModel(ExtendedPropertyTable table)
    {
      // This is a snapshot, so later changes to the table's property list are not reflected here.
      this.Properties = table.Properties.Select(p => JobPropertyViewModel.ToViewModel(p)).ToList();
      this.TableName = table.TableName;
      this.TableAlias = table.TableAlias;
      this.IsFeatureServiceTable = table.IsFeatureServiceTable;
      this.FeatureServiceUniqueIdValue = table.FeatureServiceUniqueIdValue;
      this.FeatureServiceProperty = table.FeatureServiceProperties;
    }

    /// <summary>
    /// Hides the base member. Access through a PropertiesTableViewModel reference does not see this
    /// list.
    /// </summary>
    public new List<JobPropertyViewModel> Properties { get; set; }
  }
}
