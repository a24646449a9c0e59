/*
 * Contract for one compared attribute, whose property changes can be observed through
 * INotifyPropertyChanged.
 */
using System.ComponentModel;

namespace ArcGIS.Desktop.Aviation.ViewModels.ChangeReporter
{
  internal interface IChangeReportFields : INotifyPropertyChanged
  {
    string ComparisonValue { get; set; }

    string BaseValue { get; set; }

    string FieldName { get; set; }

    bool Equivalent { get; set; }
  }
}
