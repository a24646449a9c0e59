/*
 * Backs a dialog that shows an object class ID. The WPF control only loads its XAML, and the view
 * model copies the ID from a parent PropertiesViewModel when it is constructed. ObjectClassID and
 * DialogResult both raise change notifications through SetProperty, and OnOK sets DialogResult to
 * true.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages
{
	/// <summary>
	/// Interaction logic for ObjectClassIDView.xaml
	/// </summary>
	public partial class ObjectClassIDView : System.Windows.Controls.UserControl
  {
    public ObjectClassIDView()
    {
      InitializeComponent();
    }
  }

  internal class ObjectClassIDViewModel : ViewModelBase
  {
    #region Private Fields
    private long _objectClassID;
    PropertiesViewModel _parentField;

    /// <summary>
    /// Null until OnOK sets it to true.
    /// </summary>
    private bool? _dialogResult;
    #endregion

    #region Constructors
    public ObjectClassIDViewModel(PropertiesViewModel parentField)
    {
      this.ParentField = parentField;
      // The value is copied once; this class never writes later changes to ObjectClassID back to
      // the parent.
      this.ObjectClassID = parentField.ObjectClassID;
    }
    #endregion
    
    #region Public Properties
    public PropertiesViewModel ParentField
    {
      get
      {
        return _parentField;
      }

      private set
      {
        _parentField = value;
      }
    }
 
    public bool? DialogResult
    {
      get { return _dialogResult; }
      set
      {
        SetProperty(ref _dialogResult, value, () => DialogResult);
      }
    }
    #endregion

    #region Public/Internal Methods
    /// <summary>
    /// Sets the dialog result to true to allow the dialog to close.
    /// </summary>
    public System.Threading.Tasks.Task OnOK()
    {
      // Close the dialog.
      this.DialogResult = true;

      // Nothing asynchronous happens here, so an already completed task is returned.
      return System.Threading.Tasks.Task.FromResult(0);
    }
    #endregion

    public long ObjectClassID
    {
      get { return _objectClassID; }
      set { SetProperty(ref _objectClassID, value, () => ObjectClassID); }
    }
  }    
}
