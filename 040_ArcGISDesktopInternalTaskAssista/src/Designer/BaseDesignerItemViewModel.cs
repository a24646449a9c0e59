/*
 * Base view model for one designer item. Assigning Item detaches the PropertyChanged handler from
 * the old item, lets the subclass clean up through OnItemCleanup, stores the new item, attaches
 * the handler to it and then calls OnItemSet. Dispose runs the base dispose and then the same
 * cleanup. Parent and ParentTask are plain stored references that raise no change notification.
 */
using System.ComponentModel;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.TaskAssistant.Designer
{
    internal abstract class BaseDesignerItemViewModel : HostDialog
    {
        protected abstract void OnItemSet();
        protected abstract void OnItemCleanup();

        private TaskAssistantXMLObject _parent;
        private TaskAssistantXMLObject _item;
        private TaskAssistantTask _parentTask = null;

        /// <summary>Sets a list that the view reads through another property (a collection made from the list), and raises that property.</summary>
        protected bool SetProperty<T, TView>(ref T backingField, T value, System.Linq.Expressions.Expression<System.Func<TView>> viewProperty)
        {
            // The notification names viewProperty, not the property behind backingField, and it is
            // raised even when the value is unchanged; the method returns true in every case.
            backingField = value;
            NotifyPropertyChanged(viewProperty);
            return true;
        }

        public TaskAssistantXMLObject Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }
        public TaskAssistantXMLObject Item
        {
            get { return _item; }
            // Every assignment goes through SetItem, so assigning the same object again still runs
            // cleanup and OnItemSet.
            set { SetItem(value); }
        }

        public TaskAssistantTask ParentTask
        {
            get { return _parentTask; }
            set { _parentTask = value; }
        }
        public override void Dispose()
        {
            base.Dispose();

            CleanupItem();
        }
        public bool LanguageSupportsSpellCheck
        {
            get
            {
                return TaskUtil.LanguageSupportsSpellCheck();
            }
        }

        /// <summary>
        /// Unlike SetItem, this leaves _item in place, so Item still returns the old object after
        /// cleanup.
        /// </summary>
        internal virtual void CleanupItem()
        {
            if (Item != null)
            {
                Item.PropertyChanged -= Item_PropertyChanged;
            }
            OnItemCleanup();
        }

        protected virtual void SetItem(TaskAssistantXMLObject item)
        {
            if (Item != null)
            {
                Item.PropertyChanged -= Item_PropertyChanged;
            }

            // This runs before _item is replaced, so a subclass still sees the outgoing item; it
            // also runs when no item was set.
            OnItemCleanup();

            _item = item;

            if (Item != null)
            {
                Item.PropertyChanged += Item_PropertyChanged;
            }

            OnItemSet();
        }

        protected virtual void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
    }
}
