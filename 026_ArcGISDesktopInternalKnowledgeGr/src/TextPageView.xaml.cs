/*
 * Text page control that pastes in text pushed by its TextDetailsPage data context, subscribing
 * when it loads and unsubscribing when it unloads.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public partial class TextPageView : UserControl
  {
    public TextPageView()
    {
      this.InitializeComponent();
    }

    private void UserControl_Loaded(object sender, RoutedEventArgs e)
    {
      if (DataContext is not null)
      {
        // Subscribes only if DataContext is a TextDetailsPage when the control loads; a data
        // context set later is not picked up.
        if (DataContext is TextDetailsPage tdp)
        {
          tdp.DocumentTextChanged += Tdp_DocumentTextChanged;
        }
      }
    }

    private void Tdp_DocumentTextChanged(object sender, string e)
    {
      try
      {
        // The text is pasted into the Result control with Utilities.PasteLongText, and any failure
        // is ignored.
        Utilities.PasteLongText(e, Result);
      }
      catch
      {
      }
    }

    private void UserControl_Unloaded(object sender, RoutedEventArgs e)
    {
      if (DataContext is not null)
      {
        if (DataContext is TextDetailsPage tdp)
        {
          // Unsubscribing on unload stops the page's event from keeping a reference to this
          // control.
          tdp.DocumentTextChanged -= Tdp_DocumentTextChanged;
        }
      }
    }
  }
}
