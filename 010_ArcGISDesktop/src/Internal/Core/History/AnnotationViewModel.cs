/*
 * Exposes a history item's description as an editable string, copied once at construction so later
 * edits do not reach the item, alongside a caller-supplied command exposed unchanged.
 */
using System.Windows.Input;
using ArcGIS.Desktop.Framework.Contracts;


namespace ArcGIS.Desktop.Internal.Core.History
{
  class AnnotationViewModel
  {
    public string Description
    {
      get; set;
    }

    public ICommand OnOKAnnotation { get; }
      
    public AnnotationViewModel(HistoryItem item, ICommand command)
    {
      this.Description = item.Description;
      this.OnOKAnnotation = command;
    }

  }
}
