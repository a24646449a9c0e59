using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters;
using ArcGIS.Desktop.Mapping.NA;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon
{
    /// <summary>
    /// Represents a gallery item for the NA Layer dropdown button that corresponds to an <see cref="NASolveType"/>.
    /// </summary>
    internal sealed class NALayerOfSolveTypeFactoryGalleryItem : GalleryItemNotifyPropertyChangedBase, IEquatable<NALayerOfSolveTypeFactoryGalleryItem>
    {
        private bool _enabled;
        /// <summary>
        /// Constructs the gallery item.
        /// </summary>
        /// <param name="solveType">
        /// Solve type to use to populate the item contents.
        /// </param>
        /// <param name="ndDataSourceType">
        /// Determines what icon will be associated with the gallery item.
        /// </param>
        /// <param name="enabled">
        /// <paramref name="enabled"/> should indicate whether or not this NALayer creation in this ribbon is supported by the active map.
        /// </param>
        /// <param name="disabledTooltip">
        /// Tooltip to use when this gallery item is disabled.
        /// </param>
        /// <param name="defaultToolBaseLargeImage">
        /// Base image to scale one of the <paramref name="solveType"/>-specific icons off of.
        /// </param>
        internal NALayerOfSolveTypeFactoryGalleryItem(NASolveType solveType, NDDataSourceType ndDataSourceType,
            bool enabled, string disabledTooltip, ImageSource defaultToolBaseLargeImage = null) :
            base(NASolveTypeConverter.SolveTypeToLocalizedName(solveType), NASolveTypeConverter.SolveTypeAndDataSourceTypeToLargeImage(solveType, ndDataSourceType, defaultToolBaseLargeImage),
                 NASolveTypeConverter.SolveTypeToDescription(solveType), LayerHelperExtensions.IsAnyFleetRoutingAnalysisType(solveType) ? NASolveRes.NewNALayerGalleryItem_Group_FleetRoutingType : NASolveRes.NewNALayerGalleryItem_Group_AnalysisType)
        {
            SolveType = solveType;
            // Assigning through the property rather than _enabled keeps the change path uniform.
            // No handler can be attached yet, so the notification this may raise reaches no one.
            Enabled = enabled;
            DisabledTooltip = disabledTooltip;
        }


        /// <inheritdoc cref="IEquatable{T}.Equals(T)"/>
        public bool Equals(NALayerOfSolveTypeFactoryGalleryItem other)
        {
            if (other is null || GetType() != other.GetType())
            {
                return false;
            }
            // Equality and hashing use only SolveType, so two items with different Enabled or
            // DisabledTooltip values still compare equal.
            return SolveType == other.SolveType;
        }

        /// <inheritdoc cref="object.Equals(object)"/>
        public override bool Equals(object other)
        {
            // A null or non-matching object becomes null here, which the typed overload treats as
            // not equal.
            return Equals(other as NALayerOfSolveTypeFactoryGalleryItem);
        }

        /// <inheritdoc cref="object.GetHashCode"/>
        public override int GetHashCode()
        {
            // Must stay in step with Equals: hashing anything beyond SolveType would break
            // dictionary and set lookups of equal items.
            return SolveType.GetHashCode();
        }

        /// <summary>
        /// NAsolver type that serves as the backbone of this gallery item.
        /// </summary>
        public NASolveType SolveType { get; }

        /// <summary>
        /// Gets and sets whether or not the gallery item is enabled.
        /// </summary>
        public bool Enabled
        {
            get => _enabled;
            // CallerMemberName fills in "Enabled" as the property name. Listeners are notified
            // only when the value actually changes.
            set => SetProperty(ref _enabled, value);
        }

        /// <summary>
        /// Tooltip to display when item is disabled. It is encourage the tooltip is not null and descriptive.
        /// </summary>
        public string DisabledTooltip { get; private set; }
    }

    /// <summary>
    /// Adds INotifyPropertyChanged to GalleryItem so derived items can raise change notifications
    /// for their own properties.
    /// </summary>
    public abstract class GalleryItemNotifyPropertyChangedBase : GalleryItem, INotifyPropertyChanged
    {
        protected GalleryItemNotifyPropertyChangedBase(string text, object icon = null, string tooltip = "", string group = "")
            : base(text, icon, tooltip, group) { }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged([CallerMemberName] string name = "")
        {
            NotifyPropertyChanged(new PropertyChangedEventArgs(name));
        }
        protected void NotifyPropertyChanged(PropertyChangedEventArgs args)
        {
            // With no subscribers the event is null, and raising it does nothing.
            PropertyChanged?.Invoke(this, args);
        }

        protected bool SetProperty<T>(ref T backingField, T value, [CallerMemberName] string name = "")
        {
            // Uses the default comparer for T. Assigning an equal value leaves the field
            // untouched, raises no event and returns false.
            var changed = !EqualityComparer<T>.Default.Equals(backingField, value);
            if (changed)
            {
                backingField = value;
                NotifyPropertyChanged(name);
            }
            return changed;
        }
    }
}
