using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Input;
namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives
{
    /// <summary>
    /// Represents an item in an <see cref="EmbeddedListBox" />.
    /// </summary>
    /// <threadsafety static="true" instance="false" />
    [ToolboxItem(false)]
    public class EmbeddedListBoxItem : ListBoxItem
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EmbeddedListBoxItem" /> class.
        /// </summary>
        public EmbeddedListBoxItem() {
            DefaultStyleKey = typeof(EmbeddedListBoxItem);
        }

        #endregion


        #region Private Properties
        /// <summary>
        /// Gets the <see cref="EmbeddedListBox" /> owner.
        /// </summary>
        private EmbeddedListBox ParentListBox {
            // Null when the item is not hosted in an EmbeddedListBox.
            get { return ItemsControl.ItemsControlFromItemContainer(this) as EmbeddedListBox; }
        }

        #endregion


        #region Event Handlers

        /// <inheritdoc />
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e) {
            // Marks the press handled so it does not bubble to ancestors of the list.
            e.Handled = true;
            base.OnMouseLeftButtonDown(e);
        }

        /// <inheritdoc />
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e) {
            e.Handled = true;
            base.OnMouseLeftButtonUp(e);

            // Select the item
            EmbeddedListBox listBox = ParentListBox;
              if (listBox != null) {
                // Selection is set before the event is raised, so handlers see the new item. The
                // event fires even when the item was already selected.
                listBox.SelectedItem = this.Content;
                listBox.RaiseSelectedItemTappedEvent();
            }
        }

        #endregion

    }
}
