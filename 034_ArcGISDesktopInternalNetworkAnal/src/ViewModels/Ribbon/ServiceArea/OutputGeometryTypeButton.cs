/*
 * Ribbon buttons for the service-area output geometry type, each bound to one geometry type at
 * construction, plus a shared "Current" button that shows the active choice. Clicking a button
 * writes its type to the solver through AnalysisContext. Each button initializes lazily on its
 * first OnUpdate and then listens to AnalysisContext property changes. Whenever the service-area
 * properties change, the button whose type matches the active geometry type copies its caption,
 * images and tooltip into the Current button through Rollup. The Current instance must exist
 * before a matching button initializes, because Rollup is reached through the static Current
 * property.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;
using System;
using System.ComponentModel;
using System.Windows;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon.ServiceArea
{
    #region class OutputGeometryTypeCurrentButtonViewModel
    internal sealed class OutputGeometryTypeCurrentButtonViewModel : OutputGeometryTypeButtonViewModelBase
    {
        /// <summary>
        /// Set by the constructor, so each new instance replaces the previous one and only the most
        /// recently built Current button receives rollups.
        /// </summary>
        private static OutputGeometryTypeCurrentButtonViewModel _current;

        /// <summary>
        /// Uses Undefined so this button never stands for a real geometry option of its own.
        /// </summary>
        internal OutputGeometryTypeCurrentButtonViewModel() : base(NAServiceAreaGeometryType.Undefined)
        {
            _current = this;
        }

        internal static OutputGeometryTypeCurrentButtonViewModel Current
        {
            get
            {
                return _current;
            }
        }

        /// <summary>
        /// Gives the "Current" button a chance to model the source button's presentation values.  Defaults to a multiple value
        /// presentation style if a model button isn't provided.
        /// </summary>
        /// <param name="sourceButton">Provides presentation mode (if current button instance is represented, alt labels capable).</param>
        internal void Rollup(OutputGeometryTypeButtonViewModelBase sourceButton = null)
        {
            // With no source, or when asked to model itself, the button shows a multiple-values
            // placeholder instead: a resource caption, blank images, and a tooltip formatted with
            // the output-geometry property alias.
            if (sourceButton == null || sourceButton == Current)
            {
                Caption = CommandsRes.MultipleValuesLabel;
                SmallImage = string.Empty;
                LargeImage = string.Empty;
                string tooltipFormat = CommandsRes.MultipleValuesTooltip_Format1ArgPropertyName;
                string tooltipHeading = CommandsRes.OutputGeometryTypesPropertyAlias;
                Tooltip = string.Format(tooltipFormat, tooltipHeading);
                TooltipHeading = tooltipHeading;
                return;
            }

            // Otherwise copies all five presentation values so the Current button looks identical
            // to the button of the active geometry type.
            Caption = sourceButton.Caption;
            SmallImage = sourceButton.SmallImage;
            LargeImage = sourceButton.LargeImage;
            Tooltip = sourceButton.Tooltip;
            TooltipHeading = sourceButton.TooltipHeading;
        }
    }
    #endregion class OutputGeometryTypeCurrentButtonViewModel


    #region class OutputGeometryTypeButtonViewModelBase
    /// <summary>
    /// Common behaviour of every geometry button: lazy subscription to AnalysisContext, rollup into
    /// the Current button when its type is active, and writing its type to the solver on click.
    /// </summary>
    internal abstract class OutputGeometryTypeButtonViewModelBase : Button, IDisposable
    {
        private bool _disposed;
        /// <summary>
        /// Records whether the PropertyChanged handler was attached, so Dispose only detaches a
        /// handler that was actually added.
        /// </summary>
        private bool _initialized;

        #region constructors
        /// <summary>
        /// Create an instance. Initialize_GeometryType method MUST be called once ArcGIS UI (i.e. not splash) is active.
        /// </summary>
        /// <param name="geometryType">Output geometry type represented by the button.</param>
        internal OutputGeometryTypeButtonViewModelBase(NAServiceAreaGeometryType geometryType = NAServiceAreaGeometryType.Undefined)
        {
            OutputGeometryTypeRepresentedByControl = geometryType;
        }

        /// <summary>
        /// Finalizer. Called by the runtime sometime after the last reference to an instance of this class is released.
        /// </summary>
        ~OutputGeometryTypeButtonViewModelBase()
        {
            if (_disposed) return;
            Dispose();
        }
        #endregion constructors


        #region methods
        /// <summary>
        /// Dispose of resources.
        /// </summary>
        public void Dispose()
        {
            if (_disposed) return;
            _disposed = true;
            // A button that never received OnUpdate never subscribed, so there is nothing to
            // remove.
            if (_initialized)
            {
                NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged -= AnalysisContext_PropertyChanged;
            }
        }

        /// <summary>
        /// Initialize a button representing an Output Geometry option, custom tool part one!
        ///   Note: For the control to appropriately function, this class's Initialize() method must be called immediately after ArcGIS initialization is complete.
        /// </summary>
        internal void Initialize_GeometryType()
        {
            // Set first, so OnUpdate calls made later skip initialization and the handler is
            // attached only once.
            _initialized = true;
            // Initial sync: if this button's type is already the active one, the Current button
            // takes its presentation right away rather than waiting for a change event.
            if (RepresentsCurrentOutputGeometryType)
            {
                OutputGeometryTypeCurrentButtonViewModel.Current.Rollup(this);
            }
            NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged += AnalysisContext_PropertyChanged;
        }

        /// <summary>
        /// Fixed at construction and compared against the context's geometry type both for rollup
        /// and on click.
        /// </summary>
        private NAServiceAreaGeometryType OutputGeometryTypeRepresentedByControl
        {
            get;
        }

        private bool RepresentsCurrentOutputGeometryType
        {
            get
            {
                return NetworkAnalysisTransportationModule.AnalysisContext.NAServiceAreaProperties.GeometryType ==
                    OutputGeometryTypeRepresentedByControl;
            }
        }

        //.NET might call this method on the UI thread or a BG thread.
        //PLUGIN WRITE -> UI code executed here isn't necessarily on the UI thread.
        private void AnalysisContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Outside test mode, a call from a background thread is re-posted synchronously to the
            // UI dispatcher; the re-entered call passes CheckAccess and falls through to the
            // switch.
            if (!FrameworkApplication.TestMode && Application.Current.Dispatcher.CheckAccess() == false)
            {
                Application.Current.Dispatcher.Invoke(AnalysisContext_PropertyChanged,
                    System.Windows.Threading.DispatcherPriority.Normal, sender, e);
                return;
            }

            switch (e.PropertyName)
            {
                #region Properties Changed Queues
                // Every button receives this event, but only the one matching the new type rolls
                // up. For example, after switching to Line, the Line button updates Current and
                // the Polygon button does nothing.
                case nameof(AnalysisContext.NAServiceAreaProperties):
                    {
                        if (RepresentsCurrentOutputGeometryType)
                        {
                            OutputGeometryTypeCurrentButtonViewModel.Current.Rollup(this);
                        }
                        break;
                    }
                    #endregion
            }
        }

        protected override void OnUpdate()
        {
            if (!_initialized)
                Initialize_GeometryType();
            // Always enables the button; the line-based subclasses override this afterward.
            Enabled = true;
            base.OnUpdate();
        }

        protected override void OnClick()
        {
            NAServiceAreaGeometryType existingOutputGeometryType = NetworkAnalysisTransportationModule.AnalysisContext.NAServiceAreaProperties.GeometryType;
            NAServiceAreaGeometryType invokingOutputGeometryType = OutputGeometryTypeRepresentedByControl;

            // Skips the zero enum value and re-selection of the active type, so clicking the
            // Polygon button while Polygon is already set triggers no solver notification.
            if (invokingOutputGeometryType != 0 && invokingOutputGeometryType != existingOutputGeometryType)
                AnalysisContext.SetSolverPropertyNotify(NAPropertyType.ServiceArea_GeometryType, invokingOutputGeometryType);
        }

        #endregion methods
    }
    #endregion class OutputGeometryTypeButtonViewModelBase


    #region class OutputGeometryTypePolygonButtonViewModel
    internal sealed class OutputGeometryTypePolygonButtonViewModel : OutputGeometryTypeButtonViewModelBase
    {
        internal OutputGeometryTypePolygonButtonViewModel() : base(NAServiceAreaGeometryType.Polygon)
        { }
    }
    #endregion class OutputGeometryTypePolygonButtonViewModel


    #region class OutputGeometryTypeLineButtonViewModel
    internal sealed class OutputGeometryTypeLineButtonViewModel : OutputGeometryTypeButtonViewModelBase
    {
        internal OutputGeometryTypeLineButtonViewModel() : base(NAServiceAreaGeometryType.Line)
        { }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            var saProperties = NetworkAnalysisTransportationModule.AnalysisContext.NAServiceAreaProperties;
            // Runs after base.OnUpdate, which sets Enabled to true, so this assignment is the one
            // that sticks: the button is disabled when the service area cannot output lines.
            this.Enabled = saProperties.SupportsOutputLines;
        }
    }
    #endregion class OutputGeometryTypeLineButtonViewModel

    #region class OutputGeometryTypePolygonAndLineButtonViewModel
    internal sealed class OutputGeometryTypePolygonAndLineButtonViewModel : OutputGeometryTypeButtonViewModelBase
    {
        internal OutputGeometryTypePolygonAndLineButtonViewModel() : base(NAServiceAreaGeometryType.PolygonAndLine)
        { }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            var saProperties = NetworkAnalysisTransportationModule.AnalysisContext.NAServiceAreaProperties;
            // As with the Line button, this must follow base.OnUpdate or the base's Enabled = true
            // would override it.
            this.Enabled = saProperties.SupportsOutputLines;
        }
    }
    #endregion class OutputGeometryTypePolygonAndLineButtonViewModel

}
