using System;
using System.Windows.Markup;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace dalraRa.ReportingCoreBase
{
    /// <summary>
    /// This is an implementation of a data binding.
    /// The source of the data is an ReportElement.
    /// </summary>
    [MarkupExtensionReturnType(typeof(object))]
    public class Bind : MarkupExtension
    {
        /// <summary>
        /// Links one data source and one target object for a Bind. It recomputes the target value
        /// when the source's DataContext changes or when a watched ReportElement property changes.
        /// </summary>
        private class Expression : IPropertyChangeListener
        {
            private Bind bind;
            private DependencyObject targetObject;
            private DependencyObject dataSource;

            public Expression(Bind bind, DependencyObject dataSource, DependencyObject targetObject)
            {
                this.bind = bind;
                this.dataSource = dataSource;
                this.targetObject = targetObject;
                // Only FrameworkElement and FrameworkContentElement raise DataContextChanged. Any
                // other DependencyObject is read on each update but never triggers one.
                if (dataSource is FrameworkElement)
                {
                    ((FrameworkElement)dataSource).DataContextChanged += new DependencyPropertyChangedEventHandler(dataSource_DataContextChanged);
                }
                else if (dataSource is System.Windows.FrameworkContentElement)
                {
                    ((System.Windows.FrameworkContentElement)dataSource).DataContextChanged += new DependencyPropertyChangedEventHandler(dataSource_DataContextChanged);
                }
            }

            private void dataSource_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
            {
                // A new DataContext may be a different ReportElement, so listeners are removed
                // from the old one and registered again on it.
                ReportElement oldSource = e.OldValue as ReportElement;
                if (oldSource != null && bind.SourceProperties != null)
                {
                    foreach (ReportProperty property in bind.SourceProperties)
                    {
                        oldSource.RemoveListener(property, this);
                    }
                }
                UpdateTarget(true);
            }

            /// <summary>
            /// Returns UnsetValue when the DataContext is not a ReportElement, so the caller clears
            /// the target instead of writing null.
            /// </summary>
            public object GetCurrentValue(bool addListener)
            {
                ReportElement source = dataSource.GetValue(FrameworkElement.DataContextProperty) as ReportElement;
                if (source == null)
                {
                    return DependencyProperty.UnsetValue;
                }
                object[] values;
                if (bind.SourceProperties == null || bind.SourceProperties.Length == 0)
                {
                    // With no source properties, the ReportElement itself is the value, passed
                    // through Converter if one is set.
                    values = new object[] { source };
                }
                else
                {
                    values = new object[bind.SourceProperties.Length];
                    for (int i = 0; i < values.Length; i++)
                    {
                        // Permanent properties get no listener, so later changes to them do not
                        // reach the target. Passing addListener as false skips registration on
                        // property-change refreshes.
                        if (addListener && !bind.SourceProperties[i].IsPermanent)
                        {
                            source.AddListener(bind.SourceProperties[i], this);
                        }
                        values[i] = source.GetValue(bind.SourceProperties[i]);
                    }

                    // Two or more values can only reach the target through MultiConverter. Exactly
                    // one value falls through to Converter below.
                    if (bind.SourceProperties.Length > 1)
                    {
                        if (bind.MultiConverter == null)
                        {
                            throw new InvalidOperationException("MultiConverter must be set when using multiple source properties");
                        }

                        return bind.MultiConverter.Convert(values, bind.TargetProperty.PropertyType, source, CultureInfo.CurrentCulture);
                    }
                }

                if (bind.Converter != null)
                {
                    // Unlike the multi-value path, this call passes null as the culture.
                    return bind.Converter.Convert(values[0], bind.TargetProperty.PropertyType, source, null);
                }

                return values[0];
            }

            public void OnPropertyChanged(ReportElement sender, ReportProperty property)
            {
                UpdateTarget(false);
            }

            /// <summary>
            /// Does nothing until both the target object and TargetProperty are known, for example
            /// when used outside XAML without setting TargetProperty.
            /// </summary>
            public void UpdateTarget(bool addListener)
            {
                if (targetObject == null || bind.TargetProperty == null)
                {
                    return;
                }
                object currentValue = GetCurrentValue(addListener);
                if (currentValue == DependencyProperty.UnsetValue)
                {
                    targetObject.ClearValue(bind.TargetProperty);
                }
                else
                {
                    targetObject.SetValue(bind.TargetProperty, currentValue);
                }
            }
        }

        private string sourcePropertyName = null;
        private ReportProperty[] sourceProperties = null;
        private Type sourceType = null;

        /// <summary>
        /// The converter to convert the source value to the target value.
        /// </summary>
        public IValueConverter Converter { get; set; }

        /// <summary>
        /// The converter to use when multiple source properties are used in the binding.
        /// </summary>
        public IMultiValueConverter MultiConverter { get; set; }

        /// <summary>
        /// The path to the source property.
        /// Format: 'ClassName.PropertyName'
        /// Possible class names are all elements like 'Rectangle', 'Ellipse', ...
        /// Example: SourceProperty="{bind:Bind Path=Rectangle.Width}"
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// The source property.
        /// </summary>
        public ReportProperty SourceProperty
        {
            // Returns null unless exactly one source property is set, even when several are.
            get
            {
                if (SourceProperties == null || SourceProperties.Length != 1)
                {
                    return null;
                }
                return SourceProperties[0];
            }
            set
            {
                if (value == null)
                {
                    SourceProperties = null;
                }
                else
                {
                    SourceProperties = new ReportProperty[] { value };
                }
            }
        }

        /// <summary>
        /// The source properties.
        /// </summary>
        public ReportProperty[] SourceProperties
        {
            get
            {
                // The name parsed from Path is resolved lazily, on first read, into a
                // single-element array. Clearing the name and type afterwards keeps it from being
                // resolved a second time.
                if (sourceProperties == null && sourcePropertyName != null)
                {
                    SourceProperty = ReportProperty.FromName(sourcePropertyName, sourceType);
                    sourceType = null;
                    sourcePropertyName = null;
                }
                return sourceProperties;
            }
            set
            {
                sourceProperties = value;
            }
        }

        /// <summary>
        /// The target property.
        /// The target property is resolved automatically when the binding is
        /// set as the context of a property value.
        /// Only set this property when you want to use the bind implementation
        /// outside the XAML context.
        /// </summary>
        public DependencyProperty TargetProperty { get; set; }

        public Bind()
        {
        }

        public Bind(string path)
        {
            Path = path;
        }

        /// <summary>
        /// Splits Path at the last dot, so "Rectangle.Width" gives the type "Rectangle" and the
        /// property "Width". A path with no dot, or one starting with a dot, throws
        /// FormatException.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Path != null)
            {
                int lastPointIndex = Path.LastIndexOf('.');
                if (lastPointIndex <= 0)
                {
                    throw new System.FormatException("Invalid format of the property path");
                }

                string type = Path.Substring(0, lastPointIndex);
                sourcePropertyName = Path.Substring(lastPointIndex + 1);
                // Path is cleared so that a second ProvideValue call on the same instance does not
                // reparse it.
                Path = null;

                if (sourceType == null)
                {
                    // get type resolver service to resolve the type o the source property
                    System.Windows.Markup.IXamlTypeResolver typeResolver = ((System.Windows.Markup.IXamlTypeResolver)(serviceProvider.GetService(typeof(System.Windows.Markup.IXamlTypeResolver))));
                    if (typeResolver == null)
                    {
                        // Returns null when no type resolver is available; sourcePropertyName
                        // stays set while sourceType remains null.
                        return null;
                    }
                    sourceType = typeResolver.Resolve(type);
                }
            }

            // get provider service to resolve the dependency property of the target object
            System.Windows.Markup.IProvideValueTarget provideValue = (System.Windows.Markup.IProvideValueTarget)(serviceProvider.GetService(typeof(System.Windows.Markup.IProvideValueTarget)));
            if (provideValue == null)
            {
                return null;
            }

            // make sure the target is a dependency object (required by the binding)
            DependencyObject targetObject = provideValue.TargetObject as DependencyObject;
            if (targetObject == null)
            {
                // Returning this when the target is not a DependencyObject (inside a template or
                // style, for example) lets the extension be evaluated again later against the real
                // target.
                return this;
            }

            // get the dependency property
            TargetProperty = provideValue.TargetProperty as DependencyProperty;
            if (TargetProperty == null)
            {
                throw new ArgumentOutOfRangeException("TargetProperty", "Target property is not a dependency property");
            }

            // make a listener and return the value we are binding
            Expression exp = new Expression(this, targetObject, targetObject);
            // The listener is registered here, and the first value is returned for the XAML parser
            // to assign.
            return exp.GetCurrentValue(true);
        }

        /// <summary>
        /// Set binding from source to target.
        /// This is alternative to setting a binding in the xaml.
        /// </summary>
        /// <param name="dataSource"></param>
        /// <param name="targetObject"></param>
        public void Set(DependencyObject dataSource, DependencyObject targetObject)
        {
            // A null target is ignored, so SetListener never returns null on this path.
            if (targetObject == null)
            {
                return;
            }
            // The Expression is kept alive only by the event and listener subscriptions it
            // registers.
            SetListener(dataSource, targetObject).UpdateTarget(true);
        }

        private Expression SetListener(DependencyObject dataSource, DependencyObject targetObject)
        {
            if (targetObject == null)
            {
                return null;
            }
            return new Expression(this, dataSource, targetObject);
        }

    }
}
