/*
 * Holds a heading and a field name for a view to bind to, raising change notifications so the view
 * updates and hides the heading when it is empty.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System.Windows;

namespace ArcGIS.Desktop.Defense.ClearingGrids.ViewModels
{
  internal class AddFieldViewModel : ViewModelBase
  {
    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="AddFieldViewModel"/> class.
    /// </summary>
    /// <param name="headingText"></param>
    /// <param name="defaultFieldName"></param>
    internal AddFieldViewModel(string headingText = "", string defaultFieldName = "")
    {
      // Setting the properties rather than the fields raises notifications, and the empty default
      // heading starts collapsed.
      Heading = headingText;
      FieldName = defaultFieldName;
    }
    #endregion

    #region Properties

    private string _fieldName = string.Empty;
    public string FieldName
    {
      get => _fieldName;
      set
      {
        _fieldName = value;
        NotifyPropertyChanged(nameof(FieldName));
      }
    }
    private string _heading = string.Empty;
    public string Heading
    {
      get => _heading;
      set
      {
        _heading = value;
        NotifyPropertyChanged(nameof(Heading));
        // HeadingVisibility is computed from Heading and has no setter, so it must be announced
        // here or a bound view keeps its old visibility.
        NotifyPropertyChanged(nameof(HeadingVisibility));
      }
    }
    /// <summary>
    /// Controls the visibility of the heading
    /// </summary>
    public Visibility HeadingVisibility => string.IsNullOrEmpty(Heading) ? Visibility.Collapsed : Visibility.Visible;
    #endregion
  }
}
