/*
 * Keeps a tree of report elements whose values are keyed by registered ReportProperty objects. A
 * value is resolved through the property's value callback, then the local store, then the parent
 * chain for inheritable properties, and finally the default. SetValue validates, coerces and
 * stores a value; for child properties it also inserts the element into the child collection,
 * whose overrides maintain parent links. Change notifications go to weakly held listeners and
 * spread to descendants for inherited properties. BeginInit and EndInit suspend coercion and
 * notifications, which Clone relies on while copying values.
 */
using System;

using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using Microsoft.Win32;

namespace dalraRa.ReportingCoreBase
{
    /// <summary>
    /// A node in a report tree
    /// </summary>
    public abstract class ReportElement : ICloneable, ISupportInitialize
    {
        /// <summary>
        /// Identifies the <see cref="Children"/> read-only dependency property.
        /// </summary>
        public static readonly ReportProperty ChildrenProperty;

        /// <summary>
        /// Identifies the <see cref="ReportTemplate"/> read-only dependency property.
        /// </summary>
        public static readonly ReportProperty ReportTemplateProperty;

        /// <summary>
        /// Identifies the <see cref="Trigger"/> read-write dependency property.
        /// </summary>
        public static readonly ReportProperty TriggerProperty;

        /// <summary>
        /// Local values, keyed by property and ordered by each property's registration index. This
        /// also holds the cached Children wrapper and any values copied in by CopyContextFrom.
        /// </summary>
        private SortedList<ReportProperty, Object> values;

        /// <summary>
        /// Created lazily. Its overrides set and clear each child's parent field.
        /// </summary>
        private ChildCollection children;

        /// <summary>
        /// Listeners per property, held weakly so that registering does not keep a listener alive.
        /// Dead entries are pruned when events are raised or listeners are removed.
        /// </summary>
        private SortedList<ReportProperty, List<WeakReference>> propertyChangedHandlers;

        private ReportElement parent;

        private List<ReportPropertyBinding> bindings;

        /// <summary>
        /// Nesting depth of BeginInit calls; zero means initialized.
        /// </summary>
        private int initializing;

        static ReportElement()
        {
            var reportElement_Type = typeof(ReportElement);
            // Children is served by GetChildren on each read. NeverCopy keeps clones from taking
            // over the original's wrapper.
            ChildrenProperty = ReportProperty.Register("Children", typeof(ReadOnlyObservableCollection<ReportElement>), reportElement_Type, null, null,
                null, GetChildren, PropertyOptions.IsPermanent | PropertyOptions.NeverCopy);

            ReportTemplateProperty = ReportProperty.Register("ReportTemplate", typeof(ReportTemplate), reportElement_Type, null,
                PropertyOptions.Inherits | PropertyOptions.NeverCopy);

            // The Child option makes SetValue attach the assigned Trigger as a child element.
            TriggerProperty = ReportProperty.Register("Trigger", typeof(Trigger), reportElement_Type, null, PropertyOptions.Child);
        }

        /// <summary>
        /// Goes through ChildCollection.InsertItem, so the child gets this element as its parent. A
        /// null element, or one that is already attached, throws.
        /// </summary>
        internal void AddChild(ReportElement child)
        {
            if (children == null)
            {
                children = new ChildCollection(this);
            }
            children.Add(child);
        }

        internal void ClearChildren()
        {
            if (children != null)
            {
                children.Clear();
            }
        }

        internal void RemoveChild(ReportElement child)
        {
            if (children != null)
            {
                children.Remove(child);
            }
        }

        public ReadOnlyObservableCollection<ReportElement> Children => (ReadOnlyObservableCollection<ReportElement>)GetValue(ChildrenProperty);

        /// <summary>
        /// Forces the child list to exist, then returns the read-only wrapper cached in values. On
        /// first use the wrapper is created and cached without raising a change event. The wrapper
        /// views the live list, so later changes show through it.
        /// </summary>
        private static object GetChildren(ReportElement element, ReportProperty property)
        {
            var coll = (ChildCollection)element.GetChildrenInternal(true);

            object value;
            if (element.values != null && element.values.TryGetValue(ReportElement.ChildrenProperty, out value))
            {
                return value;
            }

            value = new ReadOnlyObservableCollection<ReportElement>(coll);
            element.SetEffectiveValue(ReportElement.ChildrenProperty, value);
            return value;
        }

        /// <summary>
        /// With forceCreate false, the result is null until the collection has been created.
        /// </summary>
        internal RangeCollection<ReportElement> GetChildrenInternal(bool forceCreate)
        {
            if (forceCreate && children == null)
            {
                children = new ChildCollection(this);
            }

            return children;
        }

        public ReportElement Parent => parent;

        public List<ReportPropertyBinding> Bindings
        {
            get
            {
                if (bindings == null)
                {
                    bindings = new List<ReportPropertyBinding>(0);
                }
                return bindings;
            }
        }

        /// <summary>
        /// True only when every BeginInit has been matched by an EndInit.
        /// </summary>
        protected bool IsInitialized => initializing == 0;

        public ReportTemplate ReportTemplate => (ReportTemplate)GetValue(ReportTemplateProperty);
        public Trigger Trigger
        {
            get { return (Trigger)GetValue(TriggerProperty); }
            set { SetValue(TriggerProperty, value); }
        }

        /// <summary>
        /// There is no duplicate check, so adding the same listener twice makes it receive each
        /// change twice.
        /// </summary>
        public void AddListener(ReportProperty property, IPropertyChangeListener handler)
        {
            if (propertyChangedHandlers == null)
            {
                propertyChangedHandlers = new SortedList<ReportProperty, List<WeakReference>>();
            }
            List<WeakReference> handlers;

            if (!propertyChangedHandlers.TryGetValue(property, out handlers))
            {
                handlers = new List<WeakReference>();
                handlers.Add(new WeakReference(handler));
                propertyChangedHandlers.Add(property, handlers);
            }
            else
            {
                handlers.Add(new WeakReference(handler));
            }
        }

        /// <summary>
        /// Bound values go through SetValue, so type checks, coercion and notifications apply. The
        /// trigger runs after the bindings and sees their values. rows must not be null, and an
        /// empty array does nothing.
        /// </summary>
        public void ApplyDynamicSetters(ReportDataSource data, DataRecord[] rows)
        {
            if (bindings != null && rows.Length > 0)
            {
                foreach (ReportPropertyBinding binding in bindings)
                {
                    // Each binding reads rows[0], so bindings are applied only when rows is not
                    // empty. The trigger below is guarded by the same length check.
                    SetValue(binding.Property, binding.GetValue(data, rows[0]));
                }
            }
            if (rows.Length > 0)
            {
                Trigger trig = Trigger;
                if (trig != null)
                    trig.Execute(this, rows[0]);
            }
        }

        /// <summary>
        /// Signals the object that initialization is starting.
        /// </summary>
        public void BeginInit()
        {
            // Calls nest; coercion and change notifications stay off until the matching EndInit.
            initializing++;
        }

        /// <summary>
        /// Removes every entry for this listener and prunes entries whose target has been
        /// collected.
        /// </summary>
        public void RemoveListener(ReportProperty property, IPropertyChangeListener handler)
        {
            if (propertyChangedHandlers == null)
            {
                return;
            }

            List<WeakReference> handlers;

            if (!propertyChangedHandlers.TryGetValue(property, out handlers))
            {
                return;
            }

            List<WeakReference> deadHandlers = new List<WeakReference>();
            foreach (WeakReference h in handlers)
            {
                if (!h.IsAlive)
                {
                    deadHandlers.Add(h);
                    continue;
                }
                if (handler == h.Target)
                {
                    deadHandlers.Add(h);
                }
            }
            foreach (WeakReference deadHandler in deadHandlers)
            {
                handlers.Remove(deadHandler);
            }
        }

        /// <summary>
        /// The clone has no parent, so values inherited from the original's ancestors are copied
        /// into it as local values.
        /// </summary>
        public ReportElement ContextClone()
        {
            ReportElement other = Clone();
            other.CopyContextFrom(Parent);
            return other;
        }

        /// <summary>
        /// Walks from the given element up to the root. The nearest ancestor's value is set first
        /// and then counts as local, so farther ancestors cannot overwrite it. For example, if both
        /// the parent and the root hold an inherited value, the parent's wins. Values are set
        /// without notification.
        /// </summary>
        public void CopyContextFrom(ReportElement parent)
        {
            for (; parent != null; parent = parent.Parent)
            {
                if (parent.values == null)
                {
                    continue;
                }
                foreach (var kv in parent.values)
                {
                    ReportProperty property = kv.Key;
                    if (property.Inherits && !HasLocalValue(property))
                    {
                        SetEffectiveValue(property, kv.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Starts from a shallow copy, which also copies the initializing counter, and replaces the
        /// shared collections with fresh ones. It then copies values with CopyFrom inside BeginInit
        /// and EndInit, so no coercion or events run. Cloneable values are cloned, including child
        /// elements, which gives the copy its own children.
        /// </summary>
        public virtual ReportElement Clone()
        {
            ReportElement other = (ReportElement)this.MemberwiseClone();
            other.BeginInit();
            // Resetting these fields keeps the clone from sharing the original's child list,
            // parent and listeners, which the shallow copy would otherwise carry over.
            other.children = null;
            if (values != null)
            {
                // The new list starts empty; CopyFrom below fills in the values.
                other.values = new SortedList<ReportProperty, Object>(values.Capacity);
            }
            other.parent = null;
            other.propertyChangedHandlers = null;
            if (bindings != null)
            {
                other.bindings = new List<ReportPropertyBinding>(bindings.Capacity);
                other.bindings.CopyFrom(bindings);
            }
            other.CopyFrom(this);
            other.EndInit();
            return other;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Returns without an event when there are no local values, and likewise when the property
        /// has no local entry.
        /// </summary>
        public void ClearValue(ReportProperty property)
        {
            if (values == null)
            {
                return;
            }

            if (property.IsChild)
            {
                if (children != null)
                {
                    Object value;
                    if (!values.TryGetValue(property, out value))
                    {
                        return;
                    }

                    // Detaches the stored child so its parent field is cleared before the entry is
                    // removed.
                    children.Remove((ReportElement)value);
                }
            }

            if (!values.Remove(property))
            {
                return;
            }

            // Notification is skipped during initialization, and EndInit does not raise it later.
            if (IsInitialized)
            {
                OnPropertyChanged(property);
            }
        }

        /// <summary>
        /// Re-runs the coerce callback on the current value. The result is stored and announced
        /// only when it differs by Object.Equals. Nothing happens during initialization.
        /// </summary>
        public void CoerceValue(ReportProperty property)
        {
            if (!IsInitialized || property.CoerceCallback == null)
            {
                return;
            }

            Object oldValue = GetValue(property);
            Object newValue = property.CoerceCallback(this, oldValue);

            if (Object.Equals(oldValue, newValue))
            {
                return;
            }

            SetEffectiveValue(property, newValue);

            if (IsInitialized)
            {
                OnPropertyChanged(property);
            }
        }

        /// <summary>
        /// Works in two phases. First it clears this element's copyable local values that pass the
        /// predicate. Then it copies the other element's matching values, cloning any ICloneable
        /// value. NeverCopy properties are skipped in both phases, and a null predicate selects all
        /// properties.
        /// </summary>
        public void CopyFrom(ReportElement other, Predicate<ReportProperty> predicate = null)
        {
            if (values != null)
            {
                // Keys are collected first because ClearValue removes entries from values, which
                // cannot change during enumeration.
                List<ReportProperty> clearedProperties = new List<ReportProperty>();
                foreach (ReportProperty property in values.Keys)
                {
                    if (property.NeverCopy)
                    {
                        continue;
                    }
                    if (predicate == null || predicate(property))
                    {
                        clearedProperties.Add(property);
                    }
                }
                foreach (ReportProperty property in clearedProperties)
                {
                    ClearValue(property);
                }
            }

            if (other.values == null)
            {
                return;
            }

            foreach (var kv in other.values)
            {
                if (!kv.Key.NeverCopy)
                {
                    if (predicate == null || predicate(kv.Key))
                    {
                        Object newValue = kv.Value;
                        ICloneable cloneable = newValue as ICloneable;
                        if (cloneable != null)
                        {
                            newValue = cloneable.Clone();
                        }
                        SetValue(kv.Key, newValue);
                    }
                }
            }
        }

        /// <summary>
        /// Signals the object that initialization is complete.
        /// </summary>
        public void EndInit()
        {
            if (initializing > 0)
            {
                initializing--;
            }
        }

        public Object GetValue(ReportProperty property)
        {
            var value = GetValueOrUnset(property);
            if (value == ReportProperty.UnsetValue)
            {
                return property.DefaultValue;
            }
            return value;
        }

        /// <summary>
        /// Lookup order is the property's value callback, then the local value, then the parent for
        /// inheritable properties. The parent is asked through GetValue, so an inherited property
        /// on an element with a parent never yields UnsetValue; it falls back to the root's
        /// default.
        /// </summary>
        internal Object GetValueOrUnset(ReportProperty property)
        {
            Object result;
            if (property.GetValueCallback != null)
            {
                // A callback that returns UnsetValue lets the lookup continue to the local store.
                result = property.GetValueCallback(this, property);
                if (result != ReportProperty.UnsetValue)
                {
                    return result;
                }
            }

            if (values != null && values.TryGetValue(property, out result))
            {
                return result;
            }

            if (property.Inherits && Parent != null)
            {
                return Parent.GetValue(property);
            }

            return ReportProperty.UnsetValue;
        }

        /// <summary>
        /// Ignores callbacks and ancestors, and returns UnsetValue when nothing is stored here.
        /// </summary>
        public Object GetLocalValue(ReportProperty property)
        {
            Object value;
            if (values != null && values.TryGetValue(property, out value))
            {
                return value;
            }

            return ReportProperty.UnsetValue;
        }

        private bool HasLocalValue(ReportProperty property)
        {
            if (values == null)
            {
                return false;
            }
            return values.ContainsKey(property);
        }

        /// <summary>
        /// Raises events for each overridable property that has listeners, then repeats this for
        /// the whole subtree regardless of local values.
        /// </summary>
        private void NotifyOverridableChanged()
        {
            if (propertyChangedHandlers != null)
            {
                foreach (var pair in propertyChangedHandlers)
                {
                    ReportProperty property = pair.Key;
                    if (property.IsOverridable)
                    {
                        RaisePropertyChangedEvent(property);
                    }
                }
            }

            if (children != null)
            {
                foreach (ReportElement child in children)
                {
                    child.NotifyOverridableChanged();
                }
            }
        }

        /// <summary>
        /// A child with its own local value hides the change, so that child and its subtree are
        /// skipped. For example, if a child sets the property locally, its descendants are not
        /// notified.
        /// </summary>
        private void NotifyInheritedPropertyChanged(ReportProperty property)
        {
            if (children != null)
            {
                foreach (ReportElement child in children)
                {
                    if (!child.HasLocalValue(property))
                    {
                        child.RaisePropertyChangedEvent(property);
                        child.NotifyInheritedPropertyChanged(property);
                    }
                }
            }
        }

        /// <summary>
        /// Runs the property's own callback, then the listeners, then propagation to descendants.
        /// An override that skips the base call stops all three.
        /// </summary>
        protected virtual void OnPropertyChanged(ReportProperty property)
        {
            if (property.LocalValueChangedCallback != null)
            {
                property.LocalValueChangedCallback(this);
            }
            RaisePropertyChangedEvent(property);

            if (property.Inherits)
            {
                NotifyInheritedPropertyChanged(property);
            }
            else if (property == ReportTemplate.ViewStyleProperty || property == StyledElement.OverrideStyleProperty)
            {
                NotifyOverridableChanged();
            }
        }

        /// <summary>
        /// Runs when this element gets a new parent. It announces the inherited properties this
        /// element listens for and does not set locally, then recurses into all children.
        /// </summary>
        private void NotifyParentChanged()
        {
            if (propertyChangedHandlers != null)
            {
                foreach (var pair in propertyChangedHandlers)
                {
                    ReportProperty property = pair.Key;
                    if (property.Inherits && !HasLocalValue(property))
                    {
                        RaisePropertyChangedEvent(property);
                    }
                }
            }

            if (children != null)
            {
                foreach (ReportElement child in children)
                {
                    child.NotifyParentChanged();
                }
            }
        }

        private void RaisePropertyChangedEvent(ReportProperty property)
        {
            if (propertyChangedHandlers == null)
            {
                return;
            }
            List<WeakReference> handlers;

            if (!propertyChangedHandlers.TryGetValue(property, out handlers))
            {
                return;
            }

            // Handlers whose targets have been collected are gathered and removed after the loop,
            // because the list cannot change while it is enumerated.
            List<WeakReference> deadHandlers = new List<WeakReference>();
            foreach (WeakReference h in handlers)
            {
                var target = (IPropertyChangeListener)h.Target;
                if (target == null)
                {
                    deadHandlers.Add(h);
                }
                else
                {
                    target.OnPropertyChanged(this, property);
                }
            }
            foreach (WeakReference deadHandler in deadHandlers)
            {
                handlers.Remove(deadHandler);
            }
        }

        /// <summary>
        /// Removes local values that equal what the element would get without them: the parent's
        /// value for inheritable properties, or the default otherwise. Effective values therefore
        /// stay the same. Children are purged first, and no events are raised. For example, an
        /// inherited value set to the parent's own value is dropped.
        /// </summary>
        internal void Purge()
        {
            if (children != null)
            {
                foreach (ReportElement child in children)
                {
                    child.Purge();
                }
            }
            if (values != null)
            {
                List<ReportProperty> deadProperties = null;
                foreach (var pair in values)
                {
                    ReportProperty property = pair.Key;
                    Object value;
                    if (property.Inherits && parent != null)
                    {
                        value = parent.GetValue(property);
                    }
                    else
                    {
                        value = property.DefaultValue;
                    }
                    if (Object.Equals(pair.Value, value))
                    {
                        if (deadProperties == null)
                        {
                            deadProperties = new List<ReportProperty>();
                        }
                        deadProperties.Add(property);
                    }
                }
                if (deadProperties != null)
                {
                    foreach (ReportProperty property in deadProperties)
                    {
                        values.Remove(property);
                    }
                }
            }
        }

        /// <summary>
        /// Stores the value without validation, coercion or notification. It is used for cached
        /// values and copied context values.
        /// </summary>
        private void SetEffectiveValue(ReportProperty property, Object value)
        {
            if (values == null)
            {
                values = new SortedList<ReportProperty, Object>();
            }
            values[property] = value;
        }

        /// <summary>
        /// Sets the value of a report property.
        /// </summary>
        public void SetValue(ReportProperty property, Object value)
        {
            // Assigning UnsetValue clears the local value instead of storing it.
            if (value == ReportProperty.UnsetValue)
            {
                ClearValue(property);
                return;
            }


            // Throws ArgumentException when the value is not an instance of the property type, or
            // is null for a non-nullable type.
            property.CheckValue(value);

            Object oldValue;
            int index = -1;

            if (values != null && values.TryGetValue(property, out oldValue))
            {
                // An unchanged value returns before coercion and raises no event.
                if (Object.Equals(value, oldValue))
                {
                    return;
                }
                if (property.IsChild && children != null)
                {
                    // The old child's position is kept so a replacement takes the same slot. A
                    // null value removes the old child instead.
                    index = children.IndexOf((ReportElement)oldValue);
                    if (value == null)
                    {
                        children.RemoveAt(index);
                    }
                }
            }

            // During initialization the raw value is stored uncoerced, and EndInit does not coerce
            // it later.
            if (IsInitialized && property.CoerceCallback != null)
            {
                value = property.CoerceCallback(this, value);
            }

            SetEffectiveValue(property, value);

            // Replaces the old child in place or adds a new one. The new element must not already
            // have a parent, otherwise ChildCollection throws InvalidOperationException.
            if (property.IsChild && value != null)
            {
                if (index >= 0)
                {
                    children[index] = (ReportElement)value;
                }
                else
                {
                    AddChild((ReportElement)value);
                }
            }

            // Events fire only after both the value and the child list have been updated.
            if (IsInitialized)
            {
                OnPropertyChanged(property);
            }
        }

        /// <summary>
        /// Keeps each item's parent field in step with membership. Null items, and items already
        /// attached to any parent, are rejected.
        /// </summary>
        private class ChildCollection : RangeCollection<ReportElement>
        {
            private ReportElement reportElement;

            public ChildCollection(ReportElement reportElement)
            {
                this.reportElement = reportElement;
            }

            /// <summary>
            /// Parents are cleared without any notification.
            /// </summary>
            protected override void ClearItems()
            {
                foreach (ReportElement element in this)
                {
                    element.parent = null;
                }
                base.ClearItems();
            }

            protected override void InsertItem(int index, ReportElement item)
            {
                CheckItem(item);
                base.InsertItem(index, item);
                item.parent = reportElement;
                // Raised after the parent is set, so listeners that read inherited values see the
                // new ancestor chain.
                item.NotifyParentChanged();
            }

            protected override void RemoveItem(int index)
            {
                this[index].parent = null;
                base.RemoveItem(index);
            }

            protected override void SetItem(int index, ReportElement item)
            {
                CheckItem(item);
                // The old item is detached, and the new one attached and notified, before the list
                // slot changes.
                this[index].parent = null;
                item.parent = reportElement;
                item.NotifyParentChanged();
                base.SetItem(index, item);
            }

            private static void CheckItem(ReportElement item)
            {
                if (item == null)
                {
                    throw new ArgumentNullException();
                }
                if (item.parent != null)
                {
                    throw new InvalidOperationException("The element is already in the tree. Detach it from its parent first");
                }
            }
        }
    }
}
