/*
 * Edits one gap setting of a glossary table, identified by a property name on
 * GlossaryTableArrangementPanelVM. Gap is not stored; each read goes through VM.InitialValue with
 * NaN as the default, and each write goes through VM.Commit. RefreshGap makes bindings read the
 * value again after the elements change. Items sort, compare and hash by caption.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using System;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  internal class GlossaryTableGapItem : ViewModelBase, IComparable
  {
    #region Constructors

    public GlossaryTableGapItem(string caption, string tip, object vm, string gapProp)
    {
      Caption = caption;
      Tip = tip;
      VM = vm as GlossaryTableArrangementPanelVM;
      GapProp = gapProp;
    }


    #endregion

    #region Properties

    public string Caption { get; private set; }
    public string Tip { get; private set; }

    public double? Gap
    {
      get { return VM.InitialValue<double?>(GapProp, Double.NaN); }
      set
      {
        // The comparison is against the value currently read from the elements, so setting the
        // same value causes no operation.
        if (value != Gap)
          VM.Commit(GapProp, value, Resources.OperationUpdateGlossaryTable);
      }
    }

    internal void RefreshGap()
    {
      NotifyPropertyChanged(() => Gap);
    }

    private GlossaryTableArrangementPanelVM VM { get; set; }

    private string GapProp { get; set; }    

    #endregion

    #region IComparable members

    public int CompareTo(object o)
    {
      var vm = o as GlossaryTableGapItem;
      // Any object that is not a gap item compares as smaller, so this item sorts after it.
      if (vm == null)
        return 1;

      return Caption.CompareTo(vm.Caption);
    }

    public override bool Equals(object obj)
    {
      return this.CompareTo(obj) == 0;
    }

    public override int GetHashCode()
    {
      return Caption.GetHashCode();
    }

    #endregion
  }
}
