/*
 * Holds one attribute's base and comparison values for a change report and keeps Equivalent in
 * step with them. The three-argument constructor writes the backing fields directly, subscribes to
 * its own PropertyChanged, then computes Equivalent. After that, setting either value raises
 * PropertyChanged and the handler recomputes Equivalent. The parameterless constructor does not
 * subscribe, so Equivalent is not updated there.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.ComponentModel;

namespace ArcGIS.Desktop.Aviation.ViewModels.ChangeReporter
{
  internal sealed class ChangeReportFieldsViewModel : ViewModelBase, IChangeReportFields
  {
    private string _FildName;
    public string FieldName
    {
      get => _FildName; set => SetProperty(ref _FildName, value, () => FieldName);
    }

    private string _ComparisonValue;
    public string ComparisonValue
    {
      get => _ComparisonValue; set => SetProperty(ref _ComparisonValue, value, () => ComparisonValue);
    }

    private string _BaseValue;
    public string BaseValue
    {
      get => _BaseValue; set => SetProperty(ref _BaseValue, value, () => BaseValue);
    }

    private bool _equivalent;
    public bool Equivalent
    {
      get => _equivalent; set => SetProperty(ref _equivalent, value, () => Equivalent);
    }

    public ChangeReportFieldsViewModel()
    {
    }

    public ChangeReportFieldsViewModel(string attributeName, string parentAttributeValue, string childAttributeValue)
    {
      _FildName = attributeName;
      _BaseValue = parentAttributeValue;
      _ComparisonValue = childAttributeValue;

      PropertyChanged += ChangeReporterFieldViewModel_PropertyChanged;
      Equivalent = CheckIfEquivalent();
    }

    //Compare the 2 values and report whether they are equivalent.
    private bool CheckIfEquivalent()
    {
      // Blank or null values are set to an empty string, so null and "  " compare equal, and
      // setting them can re-enter the handler. The comparison ignores case, so "ILS" and "ils" are
      // equivalent.
      if (String.IsNullOrWhiteSpace(ComparisonValue))
      {
        ComparisonValue = String.Empty;
      }
      if (String.IsNullOrWhiteSpace(BaseValue))
      {
        BaseValue = String.Empty;
      }
      return String.Equals(ComparisonValue, BaseValue, StringComparison.InvariantCultureIgnoreCase); //Are you the same?
    }

    #region Wire up Updating Equivalent property
    private void ChangeReporterFieldViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      switch (e.PropertyName)
      {
        case nameof(ComparisonValue):
          break;
        case nameof(BaseValue):
          break;
        // Changes to Equivalent itself return here, which stops the recompute from looping.
        default:  //Other Properties on this class we don't care about. 
          return;
      }
      Equivalent = CheckIfEquivalent();
    }
    #endregion
  }
}
