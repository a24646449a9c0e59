using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using QuaneniaSoftware.Products.Ribbon;
using QuaneniaSoftware.Windows.Controls.Ribbon.Input;
using QuaneniaSoftware.Windows.Controls.Ribbon.UI;
using QuaneniaSoftware.Windows.DocumentManagement;
using QuaneniaSoftware.Windows.Media;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls;

/// <summary>
/// Represents a control that displays recently-opened documents stored by the <see cref="QuaneniaSoftware.Windows.DocumentManagement.RecentDocumentManager"/>.
/// </summary>
[ContentProperty("Manager")]
public class RecentDocumentMenu : Menu, QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives.IVariantControl
{
    /// <summary>Identifies the <see cref="Context"/> dependency property.</summary>
    public static readonly DependencyProperty ContextProperty = RibbonControlService.ContextProperty.AddOwner(typeof(RecentDocumentMenu), new FrameworkPropertyMetadata(ControlContext.None));
    /// <summary>Identifies the <see cref="Label"/> dependency property.</summary>
    public static readonly DependencyProperty LabelProperty = DependencyProperty.Register(nameof(Label), typeof(string), typeof(RecentDocumentMenu), new FrameworkPropertyMetadata(SR.GetString(SRName.UIRecentDocumentListHeaderText)));
    /// <summary>Identifies the <see cref="Manager"/> dependency property.</summary>
    public static readonly DependencyProperty ManagerProperty = DependencyProperty.Register(nameof(Manager), typeof(QuaneniaSoftware.Windows.DocumentManagement.RecentDocumentManager), typeof(RecentDocumentMenu), new FrameworkPropertyMetadata(null, OnManagerPropertyValueChanged, CoerceManagerPropertyValue));
    /// <summary>Identifies the <see cref="VariantSize"/> dependency property.</summary>
    public static readonly DependencyProperty VariantSizeProperty = RibbonControlService.VariantSizeProperty.AddOwner(typeof(RecentDocumentMenu), new FrameworkPropertyMetadata(VariantSize.Medium));

    /// <summary>
    /// Initializes static members of the RecentDocumentMenu class.
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
    static RecentDocumentMenu()
    {
        // Override default style key property
        FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(RecentDocumentMenu), new FrameworkPropertyMetadata(typeof(RecentDocumentMenu)));
        // The menu must be focusable so focus can be put back on it after the documents are
        // rebound when pinning.
        FocusableProperty.OverrideMetadata(typeof(RecentDocumentMenu), new FrameworkPropertyMetadata(true));

        CommandManager.RegisterClassCommandBinding(typeof(RecentDocumentMenu), new CommandBinding(QuaneniaSoftware.Windows.Controls.Ribbon.Input.RibbonCommands.TogglePin, OnTogglePinExecute));
    }

    /// <summary>
    /// Initializes a new instance of the RecentDocumentMenu class.
    /// </summary>
    public RecentDocumentMenu() : base()
    {
        // Runs the coercion at construction so a default manager exists even when Manager is never
        // set.
        this.CoerceValue(RecentDocumentMenu.ManagerProperty);
    }

    /// <summary>Coerces the <see cref="QuaneniaSoftware.Windows.Controls.Ribbon.Controls.RecentDocumentMenu.Manager"/> property value.</summary>
    private static object CoerceManagerPropertyValue(DependencyObject obj, object value)
    {
        // If null, create a default manager
        if (value == null) return new QuaneniaSoftware.Windows.DocumentManagement.RecentDocumentManager();
        return value;
    }

    internal bool NotifyTextInput(string text)
    {
        // Only a single typed character 1 to 9 opens a document, so at most nine documents are
        // reachable this way.
        if (this.IsEnabled && !string.IsNullOrEmpty(text) && (text.Length == 1))
        {
            char firstChar = text[0];
            if ((firstChar >= '1') && (firstChar <= '9'))
            {
                if (int.TryParse(text, out int index))
                {

                    // Converts the 1-based key to a 0-based index; for example pressing 3 opens
                    // FilteredDocuments[2].
                    index--;
                    var manager = this.Manager;
                    // Keys beyond the number of documents are not handled and pass on to other
                    // handlers.
                    if ((manager != null) && (index < manager.FilteredDocuments.Count))
                    {
                        var refObj = manager.FilteredDocuments[index];
                        if (refObj != null)
                        {
                            var appMenu = VisualTreeHelperExtended.GetAncestor(this, typeof(ApplicationMenu)) as ApplicationMenu;
                            // Focus is removed from the ribbon before opening so the application
                            // menu does not keep keyboard focus.
                            if ((appMenu != null) && appMenu.IsKeyboardFocusWithin)
                            {
                                Ribbon.BlurFocus(this, false);
                            }
                            ApplicationCommands.Open.Execute(refObj, null);
                        }
                        // The key counts as handled even when the entry at that index is null.
                        return true;
                    }
                }
            }
        }
        return false;
    }

    #region Event Raisers and Handlers
#pragma warning disable CA1034
    /// <summary>Occurs when the <see cref="QuaneniaSoftware.Windows.Controls.Ribbon.Controls.RecentDocumentMenu.Manager"/> property value changes.</summary>
    private static void OnManagerPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
    {
        var recentDocumentMenu = (RecentDocumentMenu)obj;
        // The coercion never leaves Manager null, so the null branch is not taken in practice.
        if (recentDocumentMenu.Manager != null) recentDocumentMenu.ItemsSource = recentDocumentMenu.Manager.FilteredDocuments;
        else recentDocumentMenu.ItemsSource = null;
    }

    /// <summary>Occurs when the <see cref="QuaneniaSoftware.Windows.Controls.Ribbon.Input.RibbonCommands.TogglePin"/> command is executed.</summary>
    private static void OnTogglePinExecute(object sender, ExecutedRoutedEventArgs e)
    {
        var recentDocumentMenu = (RecentDocumentMenu)sender;
        var refObj = e.Parameter as QuaneniaSoftware.Windows.DocumentManagement.IDocumentReference;
        if (refObj != null)
        {
            e.Handled = true;
            // The pin flag is flipped on the reference itself; the manager is then asked to
            // rebuild its filtered list so pinned entries reorder.
            refObj.IsPinnedRecentDocument = !refObj.IsPinnedRecentDocument;
            if (recentDocumentMenu.Manager != null)
            {
                // After rebinding FilteredDocuments, the Focus will be lost and the ApplicationMenu will close, unless we restore
                // focus back to the menu.
                recentDocumentMenu.Focus();
                recentDocumentMenu.Manager.RebindFilteredDocuments();
            }
        }
    }
#pragma warning restore CA1034
    #endregion

    /// <summary>
    /// Gets or sets when this element is available.
    /// </summary>
    /// <value>One of the <see cref="ControlContext"/> values indicating when this element is available.
    /// The default value is <see cref="ControlContext.None"/>.</value>
    public ControlContext Context
    {
        get
        {
            return (ControlContext)this.GetValue(RecentDocumentMenu.ContextProperty);
        }
        set
        {
            this.SetValue(RecentDocumentMenu.ContextProperty, value);
        }
    }

    /// <summary>
    /// Gets or sets the header label of the list.
    /// </summary>
    /// <value>A <see cref="String"/> that contains the label of the list.</value>
    /// <remarks>The default value is localized by strings defined externally to each locale.  To modify this value to your own default, you can change <see cref="RecentDocumentMenu"/> property after the component is initialized.</remarks>
    [Localizability(System.Windows.LocalizationCategory.Title)]
    public string Label
    {
        get
        {
            return (string)this.GetValue(RecentDocumentMenu.LabelProperty);
        }
        set
        {
            this.SetValue(RecentDocumentMenu.LabelProperty, value);
        }
    }

    /// <summary>
    /// Gets or sets the <see cref="QuaneniaSoftware.Windows.DocumentManagement.RecentDocumentManager"/> used to get recently opened documents.
    /// </summary>
    /// <value>A <see cref="QuaneniaSoftware.Windows.DocumentManagement.RecentDocumentManager"/> used to get recently opened documents.</value>
    public QuaneniaSoftware.Windows.DocumentManagement.RecentDocumentManager Manager
    {
        get
        {
            return (QuaneniaSoftware.Windows.DocumentManagement.RecentDocumentManager)this.GetValue(RecentDocumentMenu.ManagerProperty);
        }
        set
        {
            this.SetValue(RecentDocumentMenu.ManagerProperty, value);
        }
    }

    /// <summary>
    /// Occurs before the <see cref="OnKeyDown"/> event occurs.
    /// </summary>
    /// <param name="e">A <see cref="KeyEventArgs"/> that contains the event data.</param>
    /// <exception cref="ArgumentNullException"><paramref name="e"/> is <c>null</c>.</exception>
    protected override void OnKeyDown(KeyEventArgs e)
    {
        if (e == null) throw new ArgumentNullException("e");

        if (!e.Handled)
        {
            var key = e.Key;
            var menuItem = this.CurrentSelection;
            if (menuItem != null)
            {
                // A selection whose container is not recognised by the generator, index -1, is
                // left to the base handling.
                var index = this.ItemContainerGenerator.IndexFromContainer(menuItem);
                if (index != -1)
                {
                    switch (key)
                    {
                        case Key.Down:
                            if (index < this.Items.Count - 1)
                            {
                                // The next container may not be generated yet, in which case the
                                // key is left unhandled for the base class.
                                var itemContainer = this.ItemContainerGenerator.ContainerFromIndex(index + 1) as UIElement;
                                if (itemContainer != null)
                                {
                                    e.Handled = true;
                                    // Moving focus into the container's first focusable element
                                    // lets arrow keys step item by item within this menu.
                                    itemContainer.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
                                }
                            }
                            break;
                        case Key.Up:
                            if (index > 0)
                            {
                                var itemContainer = this.ItemContainerGenerator.ContainerFromIndex(index - 1) as UIElement;
                                if (itemContainer != null)
                                {
                                    e.Handled = true;
                                    itemContainer.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
                                }
                            }
                            break;
                    }
                }
            }
        }

        // The base handler always runs; a handled move here stops it from acting on the same key
        // again.
        base.OnKeyDown(e);
    }

    /// <summary>
    /// Gets or sets the size used in lower resolutions.
    /// </summary>
    /// <value>One of the <see cref="VariantSize"/> values that represents the size used in lower resolutions. The default value is <see cref="VariantSize.Medium"/>.</value>
    public VariantSize VariantSize
    {
        get
        {
            return (VariantSize)this.GetValue(RecentDocumentMenu.VariantSizeProperty);
        }
        set
        {
            this.SetValue(RecentDocumentMenu.VariantSizeProperty, value);
        }
    }
}
