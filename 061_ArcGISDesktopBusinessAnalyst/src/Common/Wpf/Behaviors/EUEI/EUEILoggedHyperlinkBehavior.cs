using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Documents;
using Microsoft.Xaml.Behaviors;

namespace ArcGIS.Desktop.BusinessAnalyst.Common.Wpf.Behaviors.EUEI
{
  /// <summary>
  /// Behavior to provide logging to a hyperlink
  /// </summary>
  /// <remarks>In the XAML use the following syntax to attach this behavior to a hyperlink:
  /// <i:Interaction.Behaviors>
  /// <commoncontrolbehaviors:EUEILoggedHyperlinkBehavior />
  /// </i:Interaction.Behaviors>
  /// 
  /// </remarks>
  public class EUEILoggedHyperlinkBehavior : Behavior<Hyperlink>
  {
    #region Overrides

    /// <summary>
    /// Overrides the OnAttached logic to attach the Click event to the associated hyperlink control
    /// </summary>
    protected override void OnAttached()
    {
      base.OnAttached();
      // Click is wired on Loaded and removed on Unloaded, so reloading the hyperlink never leaves
      // a second handler attached.
      AssociatedObject.Loaded += new RoutedEventHandler(AssociatedObject_Loaded);
      AssociatedObject.Unloaded += new RoutedEventHandler(AssociatedObject_Unloaded);

    }


    /// <summary>
    /// Overrides the OnDetaching logic for the Hyperlink Behavior to remove the Click event from the associated control.
    /// </summary>
    protected override void OnDetaching()
    {
      base.OnDetaching();
      // Removing new delegates still works because they point to the same instance method as the
      // added ones.
      AssociatedObject.Loaded -= new RoutedEventHandler(AssociatedObject_Loaded);
      AssociatedObject.Unloaded -= new RoutedEventHandler(AssociatedObject_Unloaded);
    }
    #endregion

    #region"Private Methods"

    private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
    {
      Hyperlink tempHyperlink = this.AssociatedObject as Hyperlink;
      if (tempHyperlink != null)
        tempHyperlink.Click += Hyperlink_Click;
    }

    private void AssociatedObject_Unloaded(object sender, RoutedEventArgs e)
    {
      Hyperlink tempHyperlink = this.AssociatedObject as Hyperlink;
      if (tempHyperlink != null)
        tempHyperlink.Click -= Hyperlink_Click;
    }

    /// <summary>
    /// Method to handle the Hyperlink click by logging it
    /// </summary>
    /// <param name="sender">The hyperlink that was clicked</param>
    /// <param name="e">System routed event args</param>
    private void Hyperlink_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        // The hyperlink is taken from AssociatedObject, not from sender, so the id comes from the
        // hyperlink this behavior is attached to.
        Hyperlink tempHyperlink = this.AssociatedObject;
        if (tempHyperlink != null)
        {
          // A hyperlink without an automation id is logged with a null id.
          EUEILoggedControlUtilities.LogControlClick(tempHyperlink.GetValue(AutomationProperties.AutomationIdProperty) as string);
        }
      }
      catch (Exception)
      {
        // Consume any exceptions that happen here
      }
    }
    #endregion
  }
}
