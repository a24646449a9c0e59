using QuaneniaSoftware.Windows.Controls.Ribbon.UI;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives
{
    /// <summary>
    /// Represents common functionality implemented by ribbon controls.  This interface should not be construed as a public API to the ribbon's functionality.
    /// </summary>
    internal interface IRibbonControl: ICommandSource, IKeyTipTarget
    {

        /// <summary>Gets whether the actual command should be updated even when the control is hidden.</summary>
        bool CanUpdateCanExecuteWhenHidden
        {
            get;
        }

        /// <summary>
        /// Has the shape of WPF's CoerceValueCallback: it takes the object and the proposed value
        /// and returns the coerced value.
        /// </summary>
        object CoerceCommandParameter(DependencyObject obj, object value);

        /// <summary>
        /// Same signature as DependencyObject.CoerceValue, so a DependencyObject implementer
        /// satisfies it without extra code.
        /// </summary>
        void CoerceValue(DependencyProperty property);

        /// <summary>
        /// Typed EventHandler to match ICommand.CanExecuteChanged.
        /// </summary>
        System.EventHandler CommandCanExecuteHandler { get; set; }

        RibbonControlService.RibbonControlFlagManager Flags { get; }

        bool HasImage { get; set; }

        bool HasLabel { get; set; }

        ImageSource ImageSourceLarge { get; set; }

        ImageSource ImageSourceSmall { get; set; }

        /// <summary>
        /// Same name and type as UIElement.IsVisible. CanUpdateCanExecuteWhenHidden decides whether
        /// a false value here still allows command updates.
        /// </summary>
        bool IsVisible { get; }

        string Label { get; set; }

        /// <summary>Called by the command when the command execute state has changed.</summary>
        void OnCanExecuteChanged(object sender, EventArgs e);

        /// <summary>Called when the programmatic command has changed.</summary>
        void OnCommandChanged(ICommand oldCommand, ICommand newCommand);

        /// <summary>Called when a command UI provider property has changed.</summary>
        void OnCommandUIProviderPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e);

        /// <summary>
        /// Typed object, so headers, descriptions and footers can hold text or other content.
        /// </summary>
        object ScreenTipDescription { get; set; }
        
        object ScreenTipFooter { get; set; }
        
        object ScreenTipHeader { get; set; }

        /// <summary>Opens help content when the F1 key is hit when ths control has focus.</summary>
        Uri ScreenTipHelpUri { get; set; }

        ImageSource ScreenTipImageSource { get; set; }

        /// <summary>Updates the state of the control based on the current command.</summary>
        void UpdateCanExecute();
    }
}
