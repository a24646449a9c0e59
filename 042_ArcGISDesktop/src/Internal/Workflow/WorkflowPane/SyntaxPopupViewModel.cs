/*
 * Holds a query syntax string, given at construction and changeable later, and raises change
 * notification so a view can bind to it.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System;

namespace ArcGIS.Desktop.Internal.Workflow.WorkflowPane
{
  internal class SyntaxPopupViewModel : ViewModelBase, IDisposable
  {
    private string querySyntax;

    internal SyntaxPopupViewModel(string querySyntax)
    {
      QuerySyntax = querySyntax;
    }

    public string QuerySyntax
    {
      get { return querySyntax; }
      set { SetProperty(ref querySyntax, value, () => QuerySyntax); }
    }

    #region Disposal

    /// <summary>
    /// Nothing is held to release.
    /// </summary>
    public void Dispose()
    {
    }

    #endregion // Disposal
  }
}
