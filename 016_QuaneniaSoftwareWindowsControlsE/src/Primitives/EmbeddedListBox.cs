/*
 * Serves as a drop-down list inside an AutoCompleteBox template. It creates EmbeddedListBoxItem
 * containers, copies the box's filter captures onto each one as it is prepared, and may
 * auto-select an item. Once loaded, it scrolls the current selection into view. Containers call
 * RaiseSelectedItemTappedEvent on mouse-up, after setting SelectedItem, to notify
 * SelectedItemTapped listeners.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using QuaneniaSoftware.Windows.Data.Filtering;
namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives
{
    /// <summary>
    /// Represents an embedded list box.
    /// </summary>
    /// <threadsafety static="true" instance="false" />
    [System.ComponentModel.ToolboxItem(false)]
    public class EmbeddedListBox : ListBox
    {
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly")]
        internal event EventHandler SelectedItemTapped;

        /// <summary>
        /// Initializes a new instance of the <see cref="EmbeddedListBox" /> class.
        /// </summary>
        public EmbeddedListBox() {
            DefaultStyleKey = typeof(EmbeddedListBox);

            this.Loaded += OnLoaded;
        }

        /// <summary>
        /// Scrolling waits for Loaded so that a selection made before layout becomes visible; with
        /// no selection nothing scrolls.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e) {
            object selectedItem = SelectedItem;
            if (selectedItem != null)
                this.ScrollIntoView(selectedItem);
        }

        internal void RaiseSelectedItemTappedEvent() {
            this.SelectedItemTapped?.Invoke(this, EventArgs.Empty);
        }

        /// <inheritdoc />
        protected override DependencyObject GetContainerForItemOverride() {
            // Using EmbeddedListBoxItem is what lets captures be attached below and lets clicks
            // raise SelectedItemTapped.
            return new EmbeddedListBoxItem();
        }

        /// <inheritdoc />
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item) {
            base.PrepareContainerForItemOverride(element, item);

            // This is the behind-the-scenes mechanism that highlights the matched substring
            // in the drop down items when a match is made
            EmbeddedListBoxItem listBoxItem = element as EmbeddedListBoxItem;
            if (listBoxItem != null) {
                bool hasText = false;
                // Outside an AutoCompleteBox template this cast yields null, so no captures are
                // set and hasText stays false.
                AutoCompleteBox autoCompleteBox = this.TemplatedParent as AutoCompleteBox;
                if (autoCompleteBox != null) {
                    StringFilterCapture.SetCaptures(listBoxItem, autoCompleteBox.GetCapturesForItem(item));
                    hasText = (autoCompleteBox.InputMode == AutoCompleteInputMode.Suggest) || (!string.IsNullOrEmpty(autoCompleteBox.Text));
                }

                // Once one item is selected, SelectedItem is no longer null, so only the first
                // enabled item prepared while nothing is selected gets chosen.
                if (hasText && (this.SelectedItem == null) && listBoxItem.IsEnabled)
                    this.SelectedItem = item;
            }
        }
    }
}
