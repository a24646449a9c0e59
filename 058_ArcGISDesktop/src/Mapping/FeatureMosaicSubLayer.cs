using ArcGIS.Desktop.Internal.Mapping;

using MosaicSubLayerType = ArcGIS.Desktop.Internal.DesktopService.MosaicSubLayerType;

namespace ArcGIS.Desktop.Mapping
{
	/// <summary>
	/// The feature layer for the Boundary, Seamline, and Footprint sub-layers in the Mosaic Layer.
	/// </summary>
	/// <since>DN 2.6</since>
	public sealed class FeatureMosaicSubLayer : FeatureLayer, IInternalMosaicSubLayer
	{
		/// <summary>
		/// Set by Initialize or SyncProperty; defaults to the enum's zero value until then.
		/// </summary>
		private MosaicSubLayerType _subLayerType;

		internal FeatureMosaicSubLayer()
		{
		}

		/// <summary>
		/// The SubLayerType for this SubLayer --  Boundary, Seamlines, Footprint, 
		/// </summary>
		internal MosaicSubLayerType SubLayerType
		{
			get => _subLayerType;
			// The private setter goes through SetProperty so that the SubLayerType change
			// notification fires.
			private set => SetProperty(ref _subLayerType, value, () => SubLayerType);
		}

		/// <summary>
		/// Converts by numeric value to the CIM enum, so the two enums must keep matching
		/// underlying values.
		/// </summary>
		ArcGIS.Core.CIM.MosaicSubLayerType IInternalMosaicSubLayer.SubLayerType => (ArcGIS.Core.CIM.MosaicSubLayerType)_subLayerType;

		/// <summary>
		/// Gets whether the layer supports changes to its drawing order.
		/// </summary>
		/// <returns></returns>
		public override bool GetIsFeatureDrawOrderSupported()
		{
			// Always false: the draw order of mosaic feature sub-layers cannot be changed.
			return false;
		}

		/// <summary>
		/// Method that will be called before this layer is fully initialized.
		/// </summary>
		/// <param name="properties">A property set object containing the properties for this layer.</param>
		/// <param name="managedProperties">A container class for properties that need full management capabilities - ie get/set to the object model.</param>
		/// <param name="creating">set to false if the layer is being synchronized after something is changed.</param>
		/// <param name="fireAny">Set to true to force the ChangedLayerProperties event to fire with a bitwise set to LayerProperty.Any.</param>
		/// <seealso cref="LayerProperty"/>
		/// <seealso cref="ManagedLayerProperties"/>
		protected override internal void Initialize
		(ILayerPropertySet properties, ManagedLayerProperties managedProperties, bool creating = true, bool fireAny = false)
		{
			base.Initialize(properties, managedProperties, creating, fireAny);
			TrySetProperty(properties, LayerProperty.MosaicSubLayerType, ref _subLayerType, !creating, () => SubLayerType);
		}

		/// <summary>
		/// Method that will be called when synchronizing the layer.
		/// </summary>
		/// <param name="prop">The layer property to synchronize.</param>
		/// <param name="value">The value for that property.</param>
		protected override internal void SyncProperty(LayerProperty prop, object value)
		{
			// A null value is ignored and the current sub-layer type is kept.
			if (prop == LayerProperty.MosaicSubLayerType && value == null)
				return;
			// value must be a boxed MosaicSubLayerType or its underlying integer type, or an
			// InvalidCastException is thrown.
			if (prop == LayerProperty.MosaicSubLayerType)
				SubLayerType = (MosaicSubLayerType)value;
			else
				base.SyncProperty(prop, value);
		}
		/// <summary>
		/// Method that will be called to get the underlying property for interop when the property is not a first order property.
		/// </summary>
		/// <param name="prop"></param>
		/// <returns></returns>
		protected override internal object GetProperty(LayerProperty prop)
		{
			if (prop == LayerProperty.MosaicSubLayerType)
				return _subLayerType;
			return base.GetProperty(prop);
		}
		/// <summary>
		/// Checks whether the property can be set on this layer.
		/// </summary>
		/// <param name="prop"></param>
		/// <returns></returns>
		protected override internal bool CanSetProperty(LayerProperty prop)
		{
			// The sub-layer type is always settable, whatever the base layer allows.
			if (prop == LayerProperty.MosaicSubLayerType)
				return true;
			return base.CanSetProperty(prop);
		}
	}
}
