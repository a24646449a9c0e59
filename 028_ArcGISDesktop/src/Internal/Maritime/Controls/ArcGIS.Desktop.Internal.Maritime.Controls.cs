/*
 * Turns an object graph into an editable WPF tree by reflection, and also holds plain view-model
 * classes for geodatabase relationship trees. Each PropertyNode wraps either one property of a
 * SourceObject, through its PropertyInfo, or one element of a collection. The constructor calls
 * PopulateChildren, which recurses through public properties and collection elements, sharing one
 * reference-based visited set so that cycles end. Edits to Value are converted and written back to
 * the source object, which then rebuilds children, refreshes locale pickers and relabels indexed
 * parents. In the other direction, source PropertyChanged events update the node. Two
 * DataTemplateSelectors choose the editor and row templates from a node's value type and name.
 * GdbRelationships, FeatureRelationship and AssociationBase nest as relationships, two association
 * collections, and their items.
 */
using Role = ArcGIS.Desktop.Maritime.Controls.Role;

namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
    /// <summary>
    /// Represents a node in a tree view that can contain child nodes of type PropertyNode.
    /// </summary>
    internal class PropertyNode : TreeViewItemBase
    {
        private string _name;
        private object _value;
        /// <summary>
        /// Replaced only through the Children setter, which moves the CollectionChanged
        /// subscription from the old collection to the new one.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<PropertyNode> _children;
        /// <summary>
        /// Kept so that DetachSourceHandlers can unsubscribe later. It stays null when the source
        /// does not implement INotifyPropertyChanged or the node has no PropertyInfo.
        /// </summary>
        private System.ComponentModel.PropertyChangedEventHandler _sourceChangedHandler;
        /// <summary>
        /// Gets the name of the TreeViewItem.
        /// </summary>
        public string Name
        {
            get { return _name; }
            // Private, but the Value setter of a child node still uses it to rename its parent or
            // grandparent after a string edit.
            private set { SetProperty(ref _name, value, "Name"); }
        }
        /// <summary>
        /// Gets or sets the value of the TreeViewItem.
        /// </summary>
        public object Value
        {
            get { return _value; }
            set
            {
                // Element nodes built by PopulateIEnumerableChildren have no PropertyInfo or
                // SourceObject, so this setter ignores them. An equal value also skips the
                // write-back and every notification.
                if (object.Equals(_value, value) || PropertyInfo == null || SourceObject == null)
                    return;

                object convertedValue = null;
                if (value != null)
                {
                    System.Type sourceType = value.GetType();
                    // A value that already fits the declared type is used as is, for example a
                    // string for a string property or a derived class for a base-typed property.
                    if (PropertyInfo.PropertyType.IsAssignableFrom(sourceType))
                    {
                        convertedValue = value;
                    }
                    else
                    {
                        try
                        {
                            if (System.Nullable.GetUnderlyingType(sourceType) == PropertyInfo.PropertyType)
                            {
                                convertedValue = System.Convert.ChangeType(value, PropertyInfo.PropertyType);
                            }
                            else if (System.Nullable.GetUnderlyingType(PropertyInfo.PropertyType) != null)
                            {
                                // For a Nullable<T> target, an empty string becomes null, so
                                // clearing a text box clears an optional value. Any other input is
                                // converted to T, for example "42" to an int? property gives 42.
                                System.Type underlyingType = System.Nullable.GetUnderlyingType(PropertyInfo.PropertyType);
                                convertedValue = value is string text && text.Length == 0 ? null : System.Convert.ChangeType(value, underlyingType);
                            }
                            else if (PropertyInfo.PropertyType.IsEnum && sourceType == typeof(string))
                            {
                                // Enum.Parse accepts a member name such as "Foo" and is
                                // case-sensitive. Unknown names throw and land in the catch below.
                                convertedValue = System.Enum.Parse(PropertyInfo.PropertyType, value.ToString());
                            }
                            else
                            {
                                // Convert.ChangeType needs an IConvertible value and uses the
                                // current culture, so "3.5" converts to a double only where '.' is
                                // the decimal separator.
                                convertedValue = System.Convert.ChangeType(value, PropertyInfo.PropertyType);
                            }
                        }
                        catch
                        {
                            // Any conversion failure is reported and the setter returns before
                            // touching the source, so both the model and the node keep their old
                            // value.
                            ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show($"Failed to convert value '{value}' to type '{PropertyInfo.PropertyType.Name}'.", "Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                            return;
                        }
                    }
                }

                PropertyInfo.SetValue(SourceObject, convertedValue);
                // Follows the XmlSerializer convention in which a public bool property named after
                // X plus "Specified" controls whether X is written. Setting it to true makes an
                // edited optional value serialize, even when the new value is null.
                System.Reflection.PropertyInfo specifiedProperty = SourceObject.GetType().GetProperty(PropertyInfo.Name + "Specified", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
                if (specifiedProperty != null && specifiedProperty.PropertyType == typeof(bool) && specifiedProperty.CanWrite)
                {
                    specifiedProperty.SetValue(SourceObject, true);
                }

                // The cached value is updated only after the model write succeeds, so a throwing
                // SetValue leaves the node unchanged.
                SetProperty(ref _value, convertedValue, "Value");
                // CanInstantiate depends on whether Value is null, so it can flip after any edit.
                NotifyPropertyChanged("CanInstantiate");
                // A null, string or value-type value returns at once, so plain leaf edits add no
                // children. A collection value gets a fresh Children collection filled with its
                // elements.
                PopulateChildren(null);

                // Editing a locale id changes the choices that LocaleReferences offers. The loop
                // climbs to the topmost node and refreshes every locale picker in the tree. With
                // no parent, root stays null and nothing is notified.
                if (Name == "id" && SourceObject.GetType() == typeof(S100ExchangeCatalogue.PT_Locale_Type))
                {
                    PropertyNode root = Parent;
                    while (root?.Parent != null)
                        root = root.Parent;
                    if (root != null)
                        NotifyAllLocaleNodes(root);
                }

                // A string edit can change the label inside an indexed element name. The capture
                // keeps only the "[n]" prefix: with Parent.Name "[3] Old" and a new first string
                // "New", the name becomes "[3] New". The grandparent is tried only when the parent
                // is not indexed, because the first match returns.
                if (PropertyInfo.PropertyType == typeof(string) && Parent != null)
                {
                    System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(Parent.Name, "(^\\[\\d+\\]).*$");
                    if (match.Success)
                    {
                        Parent.Name = match.Groups[1].Value + " " + GetLabelForObject(Parent.Value);
                        return;
                    }
                    if (Parent.Parent != null)
                    {
                        match = System.Text.RegularExpressions.Regex.Match(Parent.Parent.Name, "^(\\[\\d+\\]).*$");
                        if (match.Success)
                        {
                            Parent.Parent.Name = match.Groups[1].Value + " " + GetLabelForObject(Parent.Parent.Value);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Gets or sets the array value as text separated by the current culture's list separator.
        /// </summary>
        public string ArrayValueText
        {
            // Joins the elements with the culture's list separator plus a space. With an en-US
            // separator of ",", {1, 2, 3} reads "1, 2, 3". Every element must implement
            // IFormattable, which numeric types do.
            get
            {
                if (Value is System.Array array)
                {
                    return string.Join(System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator + " ",
                        System.Linq.Enumerable.Select(System.Linq.Enumerable.Cast<object>(array),
                            v => ((System.IFormattable)v).ToString(null, System.Globalization.CultureInfo.CurrentCulture)));
                }
                return string.Empty;
            }
            set
            {
                // Only arrays whose element type passes MaritimeUtilities.IsNumeric are edited as
                // text. Any other input is ignored.
                if (ValueType?.IsArray != true || !MaritimeUtilities.IsNumeric(ValueType.GetElementType()))
                    return;

                System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
                System.Type elementType = ValueType.GetElementType();
                // Empty entries are dropped and each part is trimmed, so "1, ,2" and "1,2" both
                // give a two-element array.
                string[] parts = value.Split(new string[] { culture.TextInfo.ListSeparator }, System.StringSplitOptions.RemoveEmptyEntries);
                System.Array array = System.Array.CreateInstance(elementType, parts.Length);
                try
                {
                    for (int i = 0; i < parts.Length; i++)
                    {
                        // Parsing uses the same culture as the getter, so text the getter produced
                        // converts back to the same values.
                        object element = System.Convert.ChangeType(parts[i].Trim(), elementType, culture);
                        array.SetValue(element, i);
                    }
                    // Assigning through Value runs the conversion, write-back, Specified flag and
                    // notifications. A new array instance never equals the old one, so the write
                    // always happens.
                    Value = array;
                }
                catch
                {
                    // On a parse failure nothing is written. Raising the notification makes
                    // bindings read the getter again, so the box shows the stored array instead of
                    // the bad text.
                    NotifyPropertyChanged("ArrayValueText");
                }
            }
        }
        /// <summary>
        /// Gets or sets the parent node.
        /// </summary>
        public PropertyNode Parent { get; set; }
        /// <summary>
        /// Gets or sets the collection of child TreeViewItems.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<PropertyNode> Children
        {
            get { return _children; }
            set
            {
                // Assigning the same instance again would subscribe the handler twice, so it
                // returns early.
                if (ReferenceEquals(_children, value))
                    return;
                if (_children != null)
                    _children.CollectionChanged -= OnChildrenChanged;
                SetProperty(ref _children, value, "Children");
                if (_children != null)
                    _children.CollectionChanged += OnChildrenChanged;
                NotifyPropertyChanged("HasExpandableChildren");
            }
        }

        /// <summary>
        /// This handler is the only place that sets Parent. Children are built, with their whole
        /// subtrees, before being added here, so Parent is still null while their constructors run.
        /// </summary>
        private void OnChildrenChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Clear raises a Reset with no NewItems, so removals only refresh the flags below.
            if (e.NewItems != null)
            {
                foreach (object child in e.NewItems)
                    ((PropertyNode)child).Parent = this;
            }
            // The parent is notified as well, because its own HasExpandableChildren depends on
            // whether this node has children.
            NotifyPropertyChanged("HasExpandableChildren");
            if (Parent != null)
                Parent.NotifyPropertyChanged("HasExpandableChildren");
        }
        /// <summary>
        /// Gets a value indicating whether this PropertyNode has any children that can be expanded.
        /// </summary>
        public bool HasExpandableChildren
        {
            get
            {
                // Counts only grandchildren: a node whose children are all leaves reports false.
                if (Children != null)
                    return System.Linq.Enumerable.Any(Children, c => c.Children != null && c.Children.Count > 0);
                return false;
            }
        }
        /// <summary>
        /// Arrays of primitive elements, byte[] included, are hidden because they get no child
        /// nodes. Other nodes are shown only when they have children or can be instantiated, so a
        /// plain leaf property returns true.
        /// </summary>
        public bool ShouldHidePropertyNodeFromTreeView
        {
            get
            {
                System.Type propertyType = PropertyInfo?.PropertyType;
                if (propertyType?.IsArray == true)
                {
                    System.Type elementType = propertyType.GetElementType();
                    return elementType != null && elementType.IsPrimitive;
                }
                if (Children != null && Children.Count > 0)
                    return false;
                if (CanInstantiate)
                    return false;
                return true;
            }
        }
        /// <summary>
        /// Gets a value indicating whether the PropertyNode can be instantiated.
        /// </summary>
        /// <returns><c>true</c> if the PropertyNode can be instantiated; otherwise, <c>false</c>.</returns>
        public bool CanInstantiate
        {
            get
            {
                // These names never offer instantiation, whatever their type. The set is rebuilt
                // on every read.
                if (new System.Collections.Generic.HashSet<string> { "certificates", "certificate", "productSpecification", "datasetDiscoveryMetadata", "digitalSignatureReference", "digitalSignatureValue" }.Contains(Name))
                    return false;
                if (PropertyInfo == null)
                    return false;
                System.Type propertyType = PropertyInfo.PropertyType;
                // An existing non-array value cannot be instantiated again, but an array property
                // stays eligible even when it already holds a value.
                if (Value != null && !propertyType.IsArray)
                    return false;
                if (propertyType.IsValueType || propertyType == typeof(string) || propertyType.IsPrimitive)
                    return false;
                if (propertyType.IsArray)
                {
                    System.Type elementType = propertyType.GetElementType();
                    // Element types must be reference types other than string and have a public
                    // parameterless constructor. For example, Foo[] with a Foo() constructor gives
                    // true, while int[] or string[] give false.
                    return elementType != null && !elementType.IsValueType && elementType != typeof(string) && elementType.GetConstructor(System.Type.EmptyTypes) != null;
                }
                // Any other reference type qualifies only when it has a public parameterless
                // constructor.
                return propertyType.GetConstructor(System.Type.EmptyTypes) != null;
            }
        }
        /// <summary>
        /// True only when the property carries an XmlElementAttribute whose DataType is "date". A
        /// missing attribute gives false.
        /// </summary>
        public bool IsDateOnly
        {
            get
            {
                if (PropertyInfo == null)
                    return false;
                return System.Reflection.CustomAttributeExtensions.GetCustomAttribute<System.Xml.Serialization.XmlElementAttribute>(PropertyInfo)?.DataType == "date";
            }
        }
        /// <summary>
        /// Same test as IsDateOnly, but for the "time" XML data type.
        /// </summary>
        public bool IsTimeOnly
        {
            get
            {
                if (PropertyInfo == null)
                    return false;
                return System.Reflection.CustomAttributeExtensions.GetCustomAttribute<System.Xml.Serialization.XmlElementAttribute>(PropertyInfo)?.DataType == "time";
            }
        }
        /// <summary>
        /// True only for the codeListValue property of a CodeListValue_Type whose codeList string
        /// contains "S100_MD_LanguageCode". A null codeList gives false.
        /// </summary>
        public bool IsLanguageCode
        {
            get
            {
                if (PropertyInfo == null)
                    return false;
                if (PropertyInfo.Name == "codeListValue" && SourceObject is S100ExchangeCatalogue.CodeListValue_Type codeListValue)
                    return codeListValue.codeList?.Contains("S100_MD_LanguageCode") ?? false;
                return false;
            }
        }
        /// <summary>
        /// Gets the source object of the TreeViewItem.
        /// </summary>
        public object SourceObject { get; }
        /// <summary>
        /// Gets the property information associated with the TreeViewItem.
        /// </summary>
        public System.Reflection.PropertyInfo PropertyInfo { get; }
        /// <summary>
        /// Gets the type of the value, if it has been set.
        /// </summary>
        public System.Type ValueType
        {
            // This is the declared property type, not the runtime type of Value. It is null for
            // collection element nodes, which have no PropertyInfo.
            get { return PropertyInfo?.PropertyType; }
        }
        /// <summary>
        /// Gets the locales.
        /// </summary>
        /// <returns>The locales.</returns>
        public System.Collections.Generic.IEnumerable<string> LocaleReferences
        {
            // A lazy iterator that reads the catalogue again on each enumeration, which is why
            // NotifyAllLocaleNodes is enough to refresh it. It yields "" for no reference, then
            // "#id" for the default locale and each other locale. For example, ids "en" and "fr"
            // give "", "#en", "#fr".
            get
            {
                yield return "";

                PropertyNode root = Parent;
                while (root != null && root.Parent != null)
                    root = root.Parent;

                // The topmost ancestor's Value must be an S100_ExchangeCatalogue. Otherwise, or
                // when this node has no parent, only "" is produced.
                S100ExchangeCatalogue.S100_ExchangeCatalogue catalogue = root?.Value as S100ExchangeCatalogue.S100_ExchangeCatalogue;
                if (catalogue?.defaultLocale?.PT_Locale?.id != null)
                    yield return "#" + catalogue.defaultLocale.PT_Locale.id;

                if (catalogue?.otherLocale != null)
                {
                    foreach (S100ExchangeCatalogue.PT_Locale_PropertyType locale in catalogue.otherLocale)
                    {
                        if (locale != null && locale.PT_Locale?.id != null)
                            yield return "#" + locale.PT_Locale.id;
                    }
                }
            }
        }
        /// <summary>
        /// Refreshes only string-typed properties named locale or otherLocale.
        /// ValueTemplateSelector gives nodes with those names the locale picker bound to
        /// LocaleReferences.
        /// </summary>
        private static void NotifyAllLocaleNodes(PropertyNode root)
        {
            foreach (PropertyNode node in GetDescendants(root))
            {
                if (node == null)
                    continue;
                if (node.PropertyInfo?.Name != "locale" && node.PropertyInfo?.Name != "otherLocale")
                    continue;
                if (node.PropertyInfo.PropertyType == typeof(string))
                    node.NotifyPropertyChanged("LocaleReferences");
            }
        }
        /// <summary>
        /// Walks depth first in pre-order and excludes the starting node. The visited set used
        /// while building keeps the tree finite, so the recursion ends.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<PropertyNode> GetDescendants(PropertyNode node)
        {
            if (node.Children == null)
                yield break;
            foreach (PropertyNode child in node.Children)
            {
                yield return child;
                foreach (PropertyNode descendant in GetDescendants(child))
                    yield return descendant;
            }
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyNode"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="value">The value.</param>
        /// <param name="source">The source.</param>
        /// <param name="propInfo">The property information.</param>
        /// <param name="visited">Set of objects already visited to avoid cycles.</param>
        public PropertyNode(string name, object value, object source = null, System.Reflection.PropertyInfo propInfo = null, System.Collections.Generic.HashSet<object> visited = null)
        {
            Name = name;
            // An unset DateTime (default, DateTime.MinValue) is stored as null so date editors
            // show an empty field. The source object still holds the default.
            if (propInfo != null && propInfo.PropertyType == typeof(System.DateTime) && object.Equals(value, GetDefault(propInfo.PropertyType)))
                _value = null;
            else
                _value = value;
            SourceObject = source;
            PropertyInfo = propInfo;

            // Listens to the source object so that changes made elsewhere in the model reach this
            // node. The handler is stored for DetachSourceHandlers.
            if (SourceObject is System.ComponentModel.INotifyPropertyChanged notifier && PropertyInfo != null)
            {
                _sourceChangedHandler = (s, e) =>
                {
                    // The source raises events for all of its properties, and only this node's
                    // property matters.
                    if (e.PropertyName != PropertyInfo.Name)
                        return;

                    object newValue = PropertyInfo.GetValue(SourceObject);
                    // Strings are excluded because string is itself IEnumerable. For collections
                    // the cache is updated and element children are rebuilt, with Children created
                    // the first time the collection is non-empty.
                    if ((_value is System.Collections.IEnumerable || newValue is System.Collections.IEnumerable) && !(newValue is string))
                    {
                        if (!object.Equals(_value, newValue))
                            SetProperty(ref _value, newValue, "Value");
                        if (Children == null && newValue is System.Collections.IEnumerable items && System.Linq.Enumerable.Any(System.Linq.Enumerable.Cast<object>(items)))
                            Children = new System.Collections.ObjectModel.ObservableCollection<PropertyNode>();
                        if (Children != null)
                            PopulateIEnumerableChildren();
                        return;
                    }

                    // Writing the field rather than Value keeps the same value from being written
                    // back to the source and skips conversion. Object-valued properties do not get
                    // their children rebuilt here.
                    if (!object.Equals(_value, newValue))
                        SetProperty(ref _value, newValue, "Value");
                };
                notifier.PropertyChanged += _sourceChangedHandler;
            }
            // During a recursive build, visited is the set shared by the whole tree. A top-level
            // call passes null and starts a new one.
            PopulateChildren(visited);
        }
        private void PopulateChildren(System.Collections.Generic.HashSet<object> visited = null)
        {
            // Reference equality keeps distinct objects with overridden Equals from being treated
            // as already visited.
            if (visited == null)
                visited = new System.Collections.Generic.HashSet<object>(ReferenceEqualityComparer.Instance);

            if (Value == null || Value is string || Value.GetType().IsValueType)
                return;
            // The set is shared across the whole build, so an object reached twice, whether
            // through a cycle or a shared reference, gets children only at its first position.
            if (!visited.Add(Value))
                return;
            // WPF objects and nodes themselves are not expanded.
            if (Value is System.Windows.DependencyObject || Value is PropertyNode)
                return;

            System.Type valueType = Value.GetType();
            string valueNamespace = valueType.Namespace;
            // Types from WPF and other Microsoft namespaces are not walked, so framework objects
            // do not add branches.
            if (!string.IsNullOrEmpty(valueNamespace) && (valueNamespace.StartsWith("System.Windows") || valueNamespace.StartsWith("Microsoft.")))
                return;

            // Primitive arrays are edited as one text value through ArrayValueText, so they get no
            // element children.
            if ((PropertyInfo?.PropertyType.IsArray ?? false) && (PropertyInfo?.PropertyType.GetElementType().IsPrimitive ?? false))
                return;

            // Collections show their elements rather than their own properties, such as Count or
            // Length.
            if (Value is System.Collections.IEnumerable && !(Value is string))
            {
                Children = new System.Collections.ObjectModel.ObservableCollection<PropertyNode>();
                PopulateIEnumerableChildren();
                return;
            }

            // Each readable public instance property becomes one child, in the order that
            // GetProperties returns them.
            foreach (System.Reflection.PropertyInfo property in valueType.GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public))
            {
                // Write-only properties, indexers and XmlIgnore members are skipped, because they
                // cannot be read or are not part of the serialized document.
                if (!property.CanRead || property.GetIndexParameters().Length != 0 || System.Attribute.IsDefined(property, typeof(System.Xml.Serialization.XmlIgnoreAttribute)))
                    continue;
                // An exception from a getter or from building a child skips only that property,
                // and the remaining properties are still added.
                try
                {
                    object propertyValue = property.GetValue(Value);
                    if (propertyValue == null && !property.PropertyType.IsArray)
                    {
                        // A null string is shown as "", so a text box binds to an empty value.
                        // Leaving the box empty then equals "" and does not write anything back to
                        // the source.
                        if (property.PropertyType.Name == "String")
                            propertyValue = string.Empty;
                        else if (property.PropertyType == typeof(System.DateTime))
                            propertyValue = null;
                    }
                    // Created lazily, so objects with no usable properties keep Children null,
                    // which the flag properties treat as having no children.
                    if (Children == null)
                        Children = new System.Collections.ObjectModel.ObservableCollection<PropertyNode>();
                    // The child is constructed with its whole subtree before Add, and Add then
                    // runs OnChildrenChanged, which sets its Parent.
                    Children.Add(new PropertyNode(property.Name, propertyValue, Value, property, visited));
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Gets the label for an object by checking its string properties.
        /// </summary>
        /// <param name="item">The object to get the label for.</param>
        /// <returns>The label, or null if no suitable string property is found.</returns>
        public string GetLabelForObject(object item)
        {
            // First tries the item's own readable public string properties, then looks one level
            // deeper. For example, with Name null and a Title object whose first string is
            // "Harbour", the label is "Harbour". Returns null when neither level has a non-null
            // string.
            string label = null;
            if (item != null)
            {
                System.Type itemType = item.GetType();
                label = GetFirstStringValue(item);
                if (label == null)
                {
                    System.Reflection.PropertyInfo labelProperty = System.Linq.Enumerable.FirstOrDefault(itemType.GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public), p =>
                    {
                        // Indexers need arguments and write-only properties cannot be read, so
                        // neither can supply a label.
                        if (!p.CanRead || p.GetIndexParameters().Length != 0)
                            return false;
                        try
                        {
                            return GetFirstStringValue(p.GetValue(item)) != null;
                        }
                        catch
                        {
                            return false;
                        }
                    });
                    if (labelProperty != null)
                    {
                        try
                        {
                            // The getter is called a second time here to fetch the value that the
                            // search already tested.
                            label = GetFirstStringValue(labelProperty.GetValue(item));
                        }
                        catch
                        {
                        }
                    }
                }
            }
            return label;
        }
        /// <summary>
        /// Populates the children for collections (IEnumerable).
        /// </summary>
        public void PopulateIEnumerableChildren()
        {
            // Does nothing until Children exists. Callers create the collection first when they
            // want elements listed.
            if (Children == null)
                return;

            // A fresh visited set per rebuild, so elements already seen elsewhere in the tree
            // still get their own properties listed.
            System.Collections.Generic.HashSet<object> visited = new System.Collections.Generic.HashSet<object>(ReferenceEqualityComparer.Instance);
            // Handlers on the whole old subtree are removed before Clear, so discarded nodes stop
            // listening to model objects that remain alive.
            foreach (PropertyNode child in Children)
                DetachSourceHandlers(child);
            Children.Clear();
            if (!(_value is System.Collections.IEnumerable items))
                return;

            // Names are 1-based. The third element labelled "Dock" is named "[3] Dock", and one
            // with no label is just "[3]". These names are what the Value setter matches when
            // relabelling.
            int index = 1;
            foreach (object item in items)
            {
                string childName = $"[{index}]";
                string label = GetLabelForObject(item);
                if (!string.IsNullOrEmpty(label))
                    childName = childName + " " + label;
                // Element nodes have no source or PropertyInfo, so their Value cannot be set.
                // Their child property nodes use the element as their source and stay editable.
                Children.Add(new PropertyNode(childName, item, null, null, visited));
                index++;
            }
        }
        /// <summary>
        /// Recurses through the entire subtree, because every descendant may hold its own
        /// subscription. Clearing the field makes a second call harmless.
        /// </summary>
        private static void DetachSourceHandlers(PropertyNode node)
        {
            if (node._sourceChangedHandler != null && node.SourceObject is System.ComponentModel.INotifyPropertyChanged notifier)
                notifier.PropertyChanged -= node._sourceChangedHandler;
            node._sourceChangedHandler = null;
            if (node.Children == null)
                return;
            foreach (PropertyNode child in node.Children)
                DetachSourceHandlers(child);
        }
        /// <summary>
        /// Returns null for reference types and the zero instance for value types. DateTime, for
        /// example, gives DateTime.MinValue.
        /// </summary>
        private static object GetDefault(System.Type type)
        {
            if (!type.IsValueType)
                return null;
            return System.Activator.CreateInstance(type);
        }
        /// <summary>
        /// Returns a string representation of the PropertyNode.
        /// </summary>
        /// <returns>A string representation of the PropertyNode.</returns>
        public override string ToString()
        {
            return $"{Name}: {Value}";
        }
        /// <summary>
        /// Returns the first non-null value among readable public string instance properties. An
        /// empty string counts, which is why PopulateIEnumerableChildren also checks for empty
        /// labels.
        /// </summary>
        internal static string GetFirstStringValue(object obj)
        {
            if (obj == null)
                return null;
            return System.Linq.Enumerable.FirstOrDefault(
                System.Linq.Enumerable.Select(
                    System.Linq.Enumerable.Where(obj.GetType().GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public),
                        p => p.PropertyType == typeof(string) && p.CanRead),
                    p => p.GetValue(obj) as string),
                val => val != null);
        }
    }

    /// <summary>
    /// Provides an equality comparer that uses reference equality (ReferenceEquals) rather than value equality.
    /// Useful for preventing cycles in object hierarchies.
    /// </summary>
    public class ReferenceEqualityComparer : System.Collections.Generic.IEqualityComparer<object>
    {
        /// <summary>
        /// Gets the shared instance of the ReferenceEqualityComparer.
        /// </summary>
        public static readonly ReferenceEqualityComparer Instance = new ReferenceEqualityComparer();
        public bool Equals(object x, object y)
        {
            return ReferenceEquals(x, y);
        }
        public int GetHashCode(object obj)
        {
            // An identity hash that ignores overridden GetHashCode, which matches the
            // ReferenceEquals test above.
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj);
        }
    }
    public class ValueTemplateSelector : System.Windows.Controls.DataTemplateSelector
    {
        public System.Windows.DataTemplate TextTemplate { get; set; }
        public System.Windows.DataTemplate BoolTemplate { get; set; }
        public System.Windows.DataTemplate ByteArrayTemplate { get; set; }
        public System.Windows.DataTemplate EnumTemplate { get; set; }
        public System.Windows.DataTemplate LocaleSelectorTemplate { get; set; }
        public System.Windows.DataTemplate DateTemplate { get; set; }
        public System.Windows.DataTemplate LanguageCodeTemplate { get; set; }
        public System.Windows.DataTemplate NumericArrayTemplate { get; set; }
        /// <summary>
        /// Order matters: each case checks the runtime value first, then falls back to the declared
        /// property type when the value is null. byte[] is tested before the numeric-array case,
        /// and the locale names before the language-code test.
        /// </summary>
        public override System.Windows.DataTemplate SelectTemplate(object item, System.Windows.DependencyObject container)
        {
            if (item is PropertyNode node)
            {
                object value = node.Value;
                if (value is bool || value == null && node.PropertyInfo?.PropertyType == typeof(bool))
                    return BoolTemplate;
                if (value is byte[] || value == null && node.PropertyInfo?.PropertyType == typeof(byte[]))
                    return ByteArrayTemplate;
                if ((node.Value?.GetType().IsEnum ?? false) || value == null && (node.PropertyInfo?.PropertyType?.IsEnum ?? false))
                    return EnumTemplate;
                if (value is System.DateTime || value == null && node.PropertyInfo?.PropertyType == typeof(System.DateTime))
                    return DateTemplate;
                // Matched by node name alone, so any node named locale or otherLocale gets the
                // picker, whatever its type.
                if (node.Name == "locale" || node.Name == "otherLocale")
                    return LocaleSelectorTemplate;
                if (node.IsLanguageCode)
                    return LanguageCodeTemplate;
                System.Type valueType = node.ValueType;
                if (valueType != null && valueType.IsArray && MaritimeUtilities.IsNumeric(valueType.GetElementType()))
                    return NumericArrayTemplate;
                // Every node that matches no case, including object-valued nodes, gets the text
                // editor.
                return TextTemplate;
            }
            // Items that are not PropertyNodes are left to the base selector.
            return base.SelectTemplate(item, container);
        }
    }
    public class PropertyNodeTemplateSelector : System.Windows.Controls.DataTemplateSelector
    {
        public System.Windows.DataTemplate DefaultTemplate { get; set; }
        public System.Windows.DataTemplate ArrayElementTemplate { get; set; }
        public System.Windows.DataTemplate S100ExchangeSetTemplate { get; set; }
        public System.Windows.DataTemplate S57ExchangeSetTemplate { get; set; }
        public System.Windows.DataTemplate UserPermitTemplate { get; set; }
        public System.Windows.DataTemplate SupportFileDiscoveryTemplate { get; set; }
        public System.Windows.DataTemplate SupportFileInstanceTemplate { get; set; }
        public System.Windows.DataTemplate S100CatalogueFileDiscoveryTemplate { get; set; }
        public System.Windows.DataTemplate S100CatalogueFileInstanceTemplate { get; set; }
        /// <summary>
        /// Named root and discovery nodes are tested first, then direct children of the two
        /// discovery lists. Then come elements of arrays whose element type is not primitive.
        /// Everything else, including items that are not nodes, gets DefaultTemplate.
        /// </summary>
        public override System.Windows.DataTemplate SelectTemplate(object item, System.Windows.DependencyObject container)
        {
            if (item is PropertyNode node)
            {
                if (node.Name == "S-100 Exchange Catalogue")
                    return S100ExchangeSetTemplate;
                if (node.Name == "S-57 Exchange Catalogue")
                    return S57ExchangeSetTemplate;
                if (node.Name == "User Permit")
                    return UserPermitTemplate;
                if (node.Name == "supportFileDiscoveryMetadata")
                    return SupportFileDiscoveryTemplate;
                if (node.Parent != null && node.Parent.Name == "supportFileDiscoveryMetadata")
                    return SupportFileInstanceTemplate;
                if (node.Name == "catalogueDiscoveryMetadata")
                    return S100CatalogueFileDiscoveryTemplate;
                if (node.Parent != null && node.Parent.Name == "catalogueDiscoveryMetadata")
                    return S100CatalogueFileInstanceTemplate;
                // Element nodes sit under the node of the array property, so the parent's declared
                // type identifies them.
                System.Type parentType = node.Parent?.PropertyInfo?.PropertyType;
                if (parentType != null && parentType.IsArray && !parentType.GetElementType().IsPrimitive)
                    return ArrayElementTemplate;
            }
            return DefaultTemplate;
        }
    }
    /// <summary>
    /// Represents a GDB relational classes tree view item.
    /// </summary>
    internal class GdbRelationships : TreeViewItemBase
    {
        private string _connectionString;
        private System.Collections.ObjectModel.ObservableCollection<FeatureRelationship> _featureRelationships;
        /// <summary>
        /// Ctor
        /// </summary>
        public GdbRelationships()
        {
            // Created up front so FeatureRelationships is not null unless the setter replaces it.
            _featureRelationships = new System.Collections.ObjectModel.ObservableCollection<FeatureRelationship>();
        }
        /// <summary>
        /// Connection string.
        /// </summary>
        public string ConnectionString
        {
            get { return _connectionString; }
            set { SetProperty(ref _connectionString, value, "ConnectionString"); }
        }
        /// <summary>
        /// Feature relationship collection.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<FeatureRelationship> FeatureRelationships
        {
            get { return _featureRelationships; }
            set { SetProperty(ref _featureRelationships, value, "FeatureRelationships"); }
        }
    }
    /// <summary>
    /// Represents a feature relationship tree view item.
    /// </summary>
    internal class FeatureRelationship : TreeViewItemBase
    {
        private GdbRelationships _parentGdbRelationships;
        private string _featureClassName;
        private string _featureS100Code;
        private ArcGIS.Desktop.Mapping.MapMember _sourceFeatureMapMember;
        private System.Guid _sourceGuid = System.Guid.Empty;
        private long _sourceOid = -1;
        private System.Collections.ObjectModel.ObservableCollection<AssociationCollection> _associations;
        /// <summary>
        /// The type of association.
        /// </summary>
        public enum AssociationType
        {
            Feature,
            Information,
        }
        /// <summary>
        /// Index of the feature associations collection.
        /// </summary>
        public const int FeatureAssociationIndex = 0;
        /// <summary>
        /// Index of the information associations collection.
        /// </summary>
        public const int InformationAssociationIndex = 1;
        /// <summary>
        /// Ctor
        /// </summary>
        public FeatureRelationship()
        {
            // The order of these two collections must match FeatureAssociationIndex and
            // InformationAssociationIndex. Both collections are created here and point back to
            // this relationship.
            _associations = new System.Collections.ObjectModel.ObservableCollection<AssociationCollection>
            {
                new AssociationCollection
                {
                    Name = ArcGIS.Desktop.Internal.Maritime.Resources.AssociationManagerRes.FeatureAssociations,
                    MemberType = AssociationCollection.AssociationType.eFeature,
                    Items = new System.Collections.ObjectModel.ObservableCollection<AssociationBase>(),
                    ParentFeatureRelationship = this
                },
                new AssociationCollection
                {
                    Name = ArcGIS.Desktop.Internal.Maritime.Resources.AssociationManagerRes.InformationAssociations,
                    MemberType = AssociationCollection.AssociationType.eInformation,
                    Items = new System.Collections.ObjectModel.ObservableCollection<AssociationBase>(),
                    ParentFeatureRelationship = this
                }
            };
        }
        /// <summary>
        /// ParentGdbRelationships property
        /// </summary>
        public GdbRelationships ParentGdbRelationships
        {
            get { return _parentGdbRelationships; }
            set { SetProperty(ref _parentGdbRelationships, value, "ParentGdbRelationships"); }
        }
        /// <summary>
        /// Source feature class name.
        /// </summary>
        public string FeatureClassName
        {
            get { return _featureClassName; }
            set { SetProperty(ref _featureClassName, value, "FeatureClassName"); }
        }
        /// <summary>
        /// Source feature code name.
        /// </summary>
        public string FeatureS100Code
        {
            get { return _featureS100Code; }
            set { SetProperty(ref _featureS100Code, value, "FeatureS100Code"); }
        }
        /// <summary>
        /// Source feature map member.
        /// </summary>
        public ArcGIS.Desktop.Mapping.MapMember SourceFeatureMapMember
        {
            get { return _sourceFeatureMapMember; }
            set { SetProperty(ref _sourceFeatureMapMember, value, "SourceFeatureMapMember"); }
        }
        /// <summary>
        /// Source global unique identifier.
        /// </summary>
        public System.Guid SourceGUID
        {
            get { return _sourceGuid; }
            set { SetProperty(ref _sourceGuid, value, "SourceGUID"); }
        }
        /// <summary>
        /// Source unique identifier.
        /// </summary>
        public long SourceOID
        {
            get { return _sourceOid; }
            set { SetProperty(ref _sourceOid, value, "SourceOID"); }
        }
        /// <summary>
        /// The association collections within this feature relationship.
        /// The index 0 identifies the FeatureAssociation collection.
        /// The index 1 identifies the InformationAssociation collection.
        /// To further determine the type of AssociationCollection of the association collection
        /// based the type of members, one can check the MemberType property.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<AssociationCollection> Associations
        {
            get { return _associations; }
        }
    }
    /// <summary>
    /// Represents the feature association tree view item bases.
    /// </summary>
    internal class AssociationBase : TreeViewItemBase
    {
        /// <summary>
        /// Lets an association find the FeatureRelationship that owns it.
        /// </summary>
        private FeatureRelationship _parentFeatureRelationship;
        private long _relationshipRowOID;
        private string _definition;
        private string _code;
        private string _destinationFeatureClass;
        private string _destinationS100Code;
        private ArcGIS.Desktop.Mapping.MapMember _destinationMapMember;
        private string _destinationLNAM;
        private System.Guid _destinationGUID;
        private long _destinationOID;
        /// <summary>
        /// ParentFeatureRelationship property.
        /// </summary>
        public FeatureRelationship ParentFeatureRelationship
        {
            get { return _parentFeatureRelationship; }
            set { SetProperty(ref _parentFeatureRelationship, value, "ParentFeatureRelationship"); }
        }
        /// <summary>
        /// RelationshipRowOID property.
        /// </summary>
        public long RelationshipRowOID
        {
            get { return _relationshipRowOID; }
            set { SetProperty(ref _relationshipRowOID, value, "RelationshipRowOID"); }
        }
        /// <summary>
        /// Definition property.
        /// </summary>
        public string Definition
        {
            get { return _definition; }
            set { SetProperty(ref _definition, value, "Definition"); }
        }
        /// <summary>
        /// Role property.
        /// </summary>
        public Role Role { get; set; }
        /// <summary>
        /// Code property.
        /// </summary>
        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value, "Code"); }
        }
        /// <summary>
        /// Destination feature class property.
        /// </summary>
        public string DestinationFeatureClass
        {
            get { return _destinationFeatureClass; }
            set { SetProperty(ref _destinationFeatureClass, value, "DestinationFeatureClass"); }
        }
        /// <summary>
        /// Destination code property.
        /// </summary>
        public string DestinationS100Code
        {
            get { return _destinationS100Code; }
            set { SetProperty(ref _destinationS100Code, value, "DestinationS100Code"); }
        }
        /// <summary>
        /// Destination feature map member.
        /// </summary>
        public ArcGIS.Desktop.Mapping.MapMember DestinationMapMember
        {
            get { return _destinationMapMember; }
            set { SetProperty(ref _destinationMapMember, value, "DestinationMapMember"); }
        }
        /// <summary>
        /// Destination LNAM property.
        /// </summary>
        public string DestinationLNAM
        {
            get { return _destinationLNAM; }
            set { SetProperty(ref _destinationLNAM, value, "DestinationLNAM"); }
        }
        /// <summary>
        /// Destination global unique identifier property.
        /// </summary>
        public System.Guid DestinationGUID
        {
            get { return _destinationGUID; }
            set { SetProperty(ref _destinationGUID, value, "DestinationGUID"); }
        }
        /// <summary>
        /// Destination unique identifier property.
        /// </summary>
        public long DestinationOID
        {
            get { return _destinationOID; }
            set { SetProperty(ref _destinationOID, value, "DestinationOID"); }
        }
    }
    /// <summary>
    /// Represents a feature association.
    /// </summary>
    internal class FeatureAssociation : AssociationBase
    {
        /// <summary>
        /// Ctor
        /// </summary>
        public FeatureAssociation()
        {
        }
    }
}
