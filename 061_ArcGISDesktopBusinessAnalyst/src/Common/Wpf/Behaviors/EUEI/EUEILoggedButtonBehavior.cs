using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;

namespace ArcGIS.Desktop.BusinessAnalyst.Common.Wpf.Behaviors.EUEI
{
  /// <summary>
  /// Behavior to provide logging to a button
  /// </summary>
  /// <remarks>In the XAML use the following syntax to attach this behavior to a button:
  /// <i:Interaction.Behaviors>
  /// <commoncontrolbehaviors:EUEILoggedButtonBehavior />
  /// </i:Interaction.Behaviors>
  /// 
  /// </remarks>
  public class EUEILoggedButtonBehavior : Behavior<Button>
  {
    #region Overrides

    /// <summary>
    /// Overrides the OnAttached logic to attach the Button Click event to the associated button control
    /// </summary>
    protected override void OnAttached()
    {
      base.OnAttached();
      // Click is wired on Loaded and removed on Unloaded, so a button that is unloaded and loaded
      // again holds only one handler.
      AssociatedObject.Loaded += new RoutedEventHandler(AssociatedObject_Loaded);
      AssociatedObject.Unloaded += new RoutedEventHandler(AssociatedObject_Unloaded);

    }


    /// <summary>
    /// Overrides the OnDetaching logic for the Button Behavior to remove the Button Click event
    /// from the assocated button control
    /// </summary>
    protected override void OnDetaching()
    {
      base.OnDetaching();
      // The detach handlers are new delegates, yet they match the attached ones because both point
      // to the same instance method.
      AssociatedObject.Loaded -= new RoutedEventHandler(AssociatedObject_Loaded);
      AssociatedObject.Unloaded -= new RoutedEventHandler(AssociatedObject_Unloaded);
    }
    #endregion

    #region"Private Methods"
    private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
    {
      Button tempButton = this.AssociatedObject as Button;
      if (tempButton != null)
        tempButton.Click += Button_Click;
    }

    private void AssociatedObject_Unloaded(object sender, RoutedEventArgs e)
    {
      Button tempButton = this.AssociatedObject as Button;
      if (tempButton != null)
        tempButton.Click -= Button_Click;
    }

    /// <summary>
    /// Failures are swallowed so that a logging problem never stops the button's own click
    /// handling.
    /// </summary>
    private void Button_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        Button tempButton = sender as Button;
        if (tempButton != null)
        {
          // The automation id is the control id that gets logged; a button without one logs with a
          // null id.
          EUEILoggedControlUtilities.LogControlClick(tempButton.GetValue(AutomationProperties.AutomationIdProperty) as string);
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
