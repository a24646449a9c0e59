using QuaneniaSoftware.Windows.Controls.Ribbon.UI;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Input
{
    /// <summary>
    /// Defines a contract for a UI provider that's attached to a <see cref="RibbonCommand"/> instance.  A UI
    /// provider is used to manage the UI state of a data object if the specified data object doesn't provide
    /// the state itself.  For example, it is the mechanism that allows ribbon controls to be notified of UI changes
    /// such as the associated image changed, the associated label changed, and others.
    /// </summary>
    public interface IRibbonCommandUIProvider : INotifyPropertyChanged
    {
        /// <summary>
        /// Every member except ScreenTipHelpUri is read-only here. Controls learn of changed
        /// images, labels or screen tips only through PropertyChanged.
        /// </summary>
        ImageSource ImageSourceLarge { get; }

        ImageSource ImageSourceSmall { get; }

        string KeyTipAccessText { get; }

        string Label { get; }

        object ScreenTipDescription { get; }

        object ScreenTipFooter { get; }

        object ScreenTipHeader { get; }

        /// <summary>
        /// This is the only settable member of the provider.
        /// </summary>
        Uri ScreenTipHelpUri { get; set; }

        ImageSource ScreenTipImageSource { get; }
    }
}
