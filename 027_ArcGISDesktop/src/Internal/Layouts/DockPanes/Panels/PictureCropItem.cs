/*
 * Binds one crop edge of a picture for editing. It reads and commits a named crop property through
 * the owning PicturePanelVM and takes its numeric edit attributes from that view model's page
 * units. Items sort, compare and hash by caption alone, so two items with the same caption count
 * as equal.
 */
namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  internal class PictureCropItem : ArcGIS.Desktop.Framework.Contracts.ViewModelBase, System.IComparable
  {
    public PictureCropItem(string caption, string tip, object vm, string cropProp)
    {
      this.Caption = caption;
      this.Tip = tip;
      // A vm that is not a PicturePanelVM leaves VM null, and Attributes then returns null.
      this.VM = vm as PicturePanelVM;
      this.CropProp = cropProp;

      this.NotifyPropertyChanged("Attributes");
    }

    public string Caption { get; private set; }

    public string Tip { get; private set; }

    public ArcGIS.Desktop.Internal.Core.CommonControls.DoubleEditAttributes Attributes
    {
      get { return this.VM?.PageUnitAttributes; }
    }

    public double? Crop
    {
      // Read from the view model each time through InitialValue, with 0.0 as the default.
      get { return this.VM.InitialValue<double?>(this.CropProp, 0.0); }
      set
      {
        // Commits only when the value differs from the current read, so entering the same value
        // again creates no operation.
        if (value != this.Crop)
          this.VM.Commit(this.CropProp, value, ArcGIS.Desktop.Internal.Layouts.Properties.Resources.OperationUpdatePictures);
      }
    }

    #region internal methods
    /// <summary>
    /// Raises notifications for both properties so bindings read them again from the view model.
    /// </summary>
    internal void RefreshCrop()
    {
      this.NotifyPropertyChanged("Attributes");
      this.NotifyPropertyChanged("Crop");
    }
    #endregion internal methods

    private ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels.PicturePanelVM VM { get; set; }
    private string CropProp { get; set; }

    public int CompareTo(object o)
    {
      PictureCropItem pc = o as PictureCropItem;
      // A null or non-PictureCropItem argument returns 1, so this item sorts after it.
      if (pc == null) return 1;
      return this.Caption.CompareTo(pc.Caption);
    }
    public override bool Equals(object obj)
    {
      return (this.CompareTo(obj) == 0);
    }

    public override int GetHashCode()
    {
      return this.Caption.GetHashCode();
    }
  }
}
