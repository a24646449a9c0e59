/*
 * Keeps a bound IList in step with a Selector's selection, because a ListBox's own SelectedItems
 * cannot be bound. Attaching subscribes to SelectionChanged and detaching unsubscribes. Each
 * change adds the newly selected items to the bound list and removes the deselected ones. Changes
 * flow one way only, and only after attachment: items selected earlier are not copied, and edits
 * to the list do not change the control.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Microsoft.Xaml.Behaviors;

namespace OBVOZO.ElraVo
{
    /// <summary>
    /// XAMLで追加できるボックスの仕様
    /// 　<ListBox Name="??" SelectionMode="Multiple"  SelectionChanged="??_SelectionChanged" />
    /// 　<i:Interaction.Behaviors>
    /// 　　<util:SelectedItemsBehavior SelectedItems="{Binding Path=SelectItems}" />
    /// 　</i:Interaction.Behaviors>
    /// </summary>
    [TypeConstraint(typeof(Selector))]
    public class SelectedItemsBehavior : Behavior<Selector>
    {
        /// <summary>
        /// Defaults to null. The list belongs to the binding source and must be set before the
        /// first selection change, since the handler writes to it directly.
        /// </summary>
        public static DependencyProperty SelectedItemsProperty = DependencyProperty.Register(
            "SelectedItems",
            typeof(System.Collections.IList),
            typeof(SelectedItemsBehavior),
            new PropertyMetadata(null)
        );

        protected override void OnAttached()
        {
            base.OnAttached();
            if (this.AssociatedObject != null)
            {
                this.AssociatedObject.SelectionChanged += selector_SelectionChanged;
            }
        }

        protected override void OnDetaching()
        {
            if (this.AssociatedObject != null)
            {
                this.AssociatedObject.SelectionChanged -= selector_SelectionChanged;
            }
            base.OnDetaching();
        }

        public System.Collections.IList SelectedItems
        {
            get { return (System.Collections.IList)GetValue(SelectedItemsProperty); }
            set { SetValue(SelectedItemsProperty, value); }
        }

        /// <summary>
        /// SelectedItemsを連動（ListBoxのSelectedItemsは読み取り専用）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void selector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            foreach (var item in e.AddedItems)
            {
                SelectedItems.Add(item);
            }

            foreach (var itemR in e.RemovedItems)
            {
                SelectedItems.Remove(itemR);
            }
        }
    }
}
