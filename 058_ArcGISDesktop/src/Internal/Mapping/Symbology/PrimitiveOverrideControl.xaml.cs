/*
 * Shows, for the one symbol property named by PropertyName, which indicator applies: a layer or
 * scale-sizing override, a field mapping, no field mapping, or a broken field mapping. Every
 * indicator and tooltip is computed on demand from the LayerOverrideHelper dependency property,
 * and none has a backing field. Bindings therefore re-read them only when PropertyChanged is
 * raised. That happens when the helper is replaced, when the helper reports HasRendererOverrides,
 * and after a successful edit. The edit command sends PropertyName and AttributeType to the
 * helper's EditAttributeMapping and then refreshes the field-mapping indicators.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
    /// <summary>
    /// Interaction logic for PrimitiveOverrideControl.xaml
    /// </summary>
    public partial class PrimitiveOverrideControl : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Backs EditAttributeMappingCmd, a plain getter without change notification, so the field
        /// must be set before anything binds to it.
        /// </summary>
        private RelayCommand _editAttributeMappingCmd;
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// This is the only way bindings learn that the computed properties below have new values.
        /// Each name passed in must match a property name exactly.
        /// </summary>
        private void OnNotifyPropertyChanged(string propName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }

        public PrimitiveOverrideControl()
        {
            // The command is created before InitializeComponent so that XAML bindings read a
            // non-null command. Its can-execute delegate always returns true.
            this._editAttributeMappingCmd = new RelayCommand(async (param) => await this.EditAttributeMapping(), () => true, true, true);
            this.InitializeComponent();
        }

        public ICommand EditAttributeMappingCmd
        {
            get
            {
                return this._editAttributeMappingCmd;
            }
        }

        #region LayerOverrideHelper

        /// <summary>
        /// The default is null, and every visibility getter below returns Collapsed until a helper
        /// is assigned. The callback keeps the PropertyChanged subscriptions in step with the
        /// current value.
        /// </summary>
        public static readonly DependencyProperty LayerOverrideHelperProperty = DependencyProperty.Register("LayerOverrideHelper", typeof(LayerOverrideHelper), typeof(PrimitiveOverrideControl), 
            new FrameworkPropertyMetadata((LayerOverrideHelper)null, new PropertyChangedCallback(OnLayerOverrideHelperChanged)));

        /// <summary>
        /// The layer override helper
        /// </summary>
        public LayerOverrideHelper LayerOverrideHelper
        {
            get
            {
                return (LayerOverrideHelper)GetValue(LayerOverrideHelperProperty);
            }
            set
            {
                SetValue(LayerOverrideHelperProperty, value);
            }
        }

        /// <summary>
        /// Runs on every change of LayerOverrideHelper, including being set to null. A
        /// non-PrimitiveOverrideControl sender is ignored.
        /// </summary>
        private static void OnLayerOverrideHelperChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctrl = d as PrimitiveOverrideControl;
            if (ctrl == null)
                return;

            // All six computed properties depend on the helper, so each is refreshed; a null new
            // helper makes them Collapsed or empty.
            ctrl.OnNotifyPropertyChanged("FieldMappingVisibility");
            ctrl.OnNotifyPropertyChanged("NotFieldMappingVisibility");
            ctrl.OnNotifyPropertyChanged("BrokenFieldMappingVisibility");
            ctrl.OnNotifyPropertyChanged("AttributeMappingToolTip");
            ctrl.OnNotifyPropertyChanged("LayerMappingVisibility");
            ctrl.OnNotifyPropertyChanged("DisabledAttributeMappingToolTip");

            // The old helper is unsubscribed so it stops driving refreshes on this control and no
            // longer holds a reference to it. The new helper is subscribed.
            var oldLayerOverrideHelper = e.OldValue as LayerOverrideHelper;
            if (oldLayerOverrideHelper != null)
                oldLayerOverrideHelper.PropertyChanged -= ctrl.LayerOverrideHelperPropertyChanged;
            var layerOverrideHelper = e.NewValue as LayerOverrideHelper;
            if (layerOverrideHelper != null)
                layerOverrideHelper.PropertyChanged += ctrl.LayerOverrideHelperPropertyChanged;

        }

        /// <summary>
        /// Only HasRendererOverrides from a LayerOverrideHelper triggers a refresh, and other
        /// helper property changes are ignored. It refreshes the same six properties as the change
        /// callback.
        /// </summary>
        public void LayerOverrideHelperPropertyChanged(object obj, PropertyChangedEventArgs args)
        {
            if ((obj is LayerOverrideHelper) && args != null && args.PropertyName == "HasRendererOverrides")
            {
                OnNotifyPropertyChanged("FieldMappingVisibility");
                OnNotifyPropertyChanged("NotFieldMappingVisibility");
                OnNotifyPropertyChanged("BrokenFieldMappingVisibility");
                OnNotifyPropertyChanged("AttributeMappingToolTip");
                OnNotifyPropertyChanged("LayerMappingVisibility");
                OnNotifyPropertyChanged("DisabledAttributeMappingToolTip");
            }
        }
        #endregion LayerOverrideHelper

        #region PropertyName

        /// <summary>
        /// Key passed to the helper's mapping queries and edit. It has no change callback, so
        /// changing it later does not refresh the computed properties.
        /// </summary>
        public static readonly DependencyProperty PropertyNameProperty = DependencyProperty.Register("PropertyName", typeof(string), typeof(PrimitiveOverrideControl));

        public string PropertyName
        {
            get
            {
                return (string)GetValue(PropertyNameProperty);
            }
            set
            {
                SetValue(PropertyNameProperty, value);
            }
        }
        #endregion

        #region AttributeType

        /// <summary>
        /// Used only as the second argument of the helper's EditAttributeMapping.
        /// </summary>
        public static readonly DependencyProperty AttributeTypeProperty = DependencyProperty.Register("AttributeType", typeof(AttributeType), typeof(PrimitiveOverrideControl));

        public AttributeType AttributeType
        {
            get
            {
                return (AttributeType)GetValue(AttributeTypeProperty);
            }
            set
            {
                SetValue(AttributeTypeProperty, value);
            }
        }
        #endregion

        #region LayerOverrideScope

        /// <summary>
        /// Selects which layer mapping is checked and whether scale sizing applies. Like
        /// PropertyName, changing it raises no refresh.
        /// </summary>
        public static readonly DependencyProperty LayerOverrideScopeProperty = DependencyProperty.Register("LayerOverrideScope", typeof(LayerOverrideScope), typeof(PrimitiveOverrideControl));

        public LayerOverrideScope LayerOverrideScope
        {
            get
            {
                return (LayerOverrideScope)GetValue(LayerOverrideScopeProperty);
            }
            set
            {
                SetValue(LayerOverrideScopeProperty, value);
            }
        }
        #endregion

        /// <summary>
        /// Visible only when a helper and primitive exist, no layer mapping or scale-sizing
        /// override takes precedence, and the property is field mapped. For example, with scope
        /// Size and scale sizing present it is Collapsed while LayerMappingVisibility is Visible.
        /// </summary>
        public Visibility FieldMappingVisibility
        {
            get
            {
                var loh = this.LayerOverrideHelper;
                if (loh == null)
                    return Visibility.Collapsed;
                if (loh.Primitive == null)
                    return Visibility.Collapsed;
                // mapped layer overrides take precendence
                if (loh.HasLayerMapping(this.LayerOverrideScope))
                    return Visibility.Collapsed;
                // scale sizing overrides take precedence
                if (this.LayerOverrideScope == LayerOverrideScope.Size && loh.HasScaleSizing())
                    return Visibility.Collapsed;
                if (!loh.IsFieldMapped(this.PropertyName))
                    return Visibility.Collapsed;
                return Visibility.Visible;

            }
        }

        /// <summary>
        /// Runs the same precedence checks as FieldMappingVisibility but inverts the last test.
        /// With a helper and primitive and no overriding mapping, exactly one of the two is
        /// Visible.
        /// </summary>
        public Visibility NotFieldMappingVisibility
        {
            get
            {
                var loh = this.LayerOverrideHelper;
                if (loh == null)
                    return Visibility.Collapsed;
                if (loh.Primitive == null)
                    return Visibility.Collapsed;
                // mapped layer overrides take precendence
                if (loh.HasLayerMapping(this.LayerOverrideScope))
                    return Visibility.Collapsed;
                // scale sizing overrides take precedence
                if (this.LayerOverrideScope == LayerOverrideScope.Size && loh.HasScaleSizing())
                    return Visibility.Collapsed;
                if (!loh.IsFieldMapped(this.PropertyName))
                    return Visibility.Visible;
                return Visibility.Collapsed;

            }
        }

        /// <summary>
        /// Tests IsFieldMappingBroken rather than IsFieldMapped, so it can be Visible together with
        /// either of the two indicators above.
        /// </summary>
        public Visibility BrokenFieldMappingVisibility
        {
            get
            {
                var loh = this.LayerOverrideHelper;
                if (loh == null)
                    return Visibility.Collapsed;
                if (loh.Primitive == null)
                    return Visibility.Collapsed;
                // mapped layer overrides take precendence
                if (loh.HasLayerMapping(this.LayerOverrideScope))
                    return Visibility.Collapsed;
                // scale sizing overrides take precedence
                if (this.LayerOverrideScope == LayerOverrideScope.Size && loh.HasScaleSizing())
                    return Visibility.Collapsed;
                if (!loh.IsFieldMappingBroken(this.PropertyName))
                    return Visibility.Collapsed;
                return Visibility.Visible;

            }
        }

        /// <summary>
        /// Visible in exactly the cases where the three field indicators are collapsed by a
        /// precedence check, provided a helper and primitive exist.
        /// </summary>
        public Visibility LayerMappingVisibility
        {
            get
            {
                var loh = this.LayerOverrideHelper;
                if (loh == null)
                    return Visibility.Collapsed;
                if (loh.Primitive == null)
                    return Visibility.Collapsed;
                if (loh.HasLayerMapping(this.LayerOverrideScope))
                    return Visibility.Visible;
                // scale sizing overrides take precedence
                if (this.LayerOverrideScope == LayerOverrideScope.Size && loh.HasScaleSizing())
                    return Visibility.Visible;
                return Visibility.Collapsed;

            }
        }
        /// <summary>
        /// Empty without a helper. Unlike the visibility getters, it does not check Primitive and
        /// asks the helper directly.
        /// </summary>
        public string AttributeMappingToolTip
        {
            get
            {
                var loh = this.LayerOverrideHelper;
                if (loh == null)
                    return String.Empty;
                return loh.AttributeMappingToolTip(this.PropertyName);
            }
        }

        /// <summary>
        /// Returns the scale-sizing text for scope Size when scale sizing exists. Otherwise it
        /// returns the layer-override text, even when no layer mapping exists.
        /// </summary>
        public string DisabledAttributeMappingToolTip
        {
            get
            {
                var loh = this.LayerOverrideHelper;
                if (loh == null)
                    return String.Empty;
                // scale sizing overrides take precedence
                if (this.LayerOverrideScope == LayerOverrideScope.Size && loh.HasScaleSizing())
                    return SymbolRes.ScaleSizingOverrideToolTip;
                return SymbolRes.LayerOverrideToolTip;
            }
        }

        /// <summary>
        /// Does nothing without a helper. Only when the helper's edit returns true are the four
        /// field-related properties refreshed; LayerMappingVisibility and
        /// DisabledAttributeMappingToolTip are left as they were.
        /// </summary>
        public async Task EditAttributeMapping()
        {
            var loh = this.LayerOverrideHelper;
            if (loh == null)
                return;
            
            if (await loh.EditAttributeMapping(this.PropertyName, this.AttributeType))
            {
                OnNotifyPropertyChanged("FieldMappingVisibility");
                OnNotifyPropertyChanged("NotFieldMappingVisibility");
                OnNotifyPropertyChanged("BrokenFieldMappingVisibility");
                OnNotifyPropertyChanged("AttributeMappingToolTip");
            }
        }
    }


}
