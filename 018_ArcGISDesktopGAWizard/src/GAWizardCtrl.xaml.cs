/*
 * Hosts the wizard in a user control with its own wizard_vm as data context and routes keys:
 * Escape calls doCancel, and F1 calls doF1, marking the key handled only when doF1 returns true.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework.Contracts;
using System.Windows.Automation;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.GAWizard
{
  partial class GAWizardCtrl : UserControl
  {
    public GAWizardCtrl(string uri)
    {
      InitializeComponent();
      this.DataContext = new wizard_vm(uri,false);
      this.PreviewKeyDown += HandleEsc;
    }
    private void HandleEsc(object sender, KeyEventArgs e)
    {
      if (e.Key == Key.Escape)
      {
        ((wizard_vm)DataContext).doCancel();
      }
      if (e.Key == Key.F1)
      {
        if (((wizard_vm)DataContext).doF1())
          e.Handled = true;
      }
    }
  }
}
