/*
 * Wraps one location-allocation problem type as a ribbon gallery item, taking its caption, large
 * image and description from NAEnumConverter. Items compare equal by problem type alone, so two
 * items built from the same value are equal and hash alike.
 */
using System;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters;


namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon.LocationAllocation
{
    internal sealed class LocationAllocationProblemTypeGalleryItem : GalleryItem, IEquatable<LocationAllocationProblemTypeGalleryItem>
	{
		NALocationAllocationProblemType _problemType;
        /// <summary>
        /// The base item's caption, image and description are filled from the argument before the
        /// body stores it in the property.
        /// </summary>
        internal LocationAllocationProblemTypeGalleryItem(NALocationAllocationProblemType problemType)
            : base(NAEnumConverter.LocationAllocationProblemTypeToString(problemType),
                NAEnumConverter.LocationAllocationProblemTypeToImage(problemType, "Large"),
                NAEnumConverter.LocationAllocationProblemTypeToDescription(problemType),
                "")
        {
            this.ProblemType = problemType;
        }

		internal NALocationAllocationProblemType ProblemType 
        { 
			get { return _problemType; }
			private set { _problemType = value; }
		}

        public bool Equals(LocationAllocationProblemTypeGalleryItem other)
        {
            // A null argument returns false; otherwise equality ignores the base item's text and
            // image.
            if ((object)other == null || GetType() != other.GetType())
            {
                return false;
            }
            return ProblemType == other.ProblemType;
        }

        public override bool Equals(object other)
        {
            // Any object that is not this type becomes null through "as", so it compares unequal.
            return Equals(other as LocationAllocationProblemTypeGalleryItem);
        }

        public override int GetHashCode()
        {
            // Hashes only the field that Equals compares, so equal items give equal hash codes.
            return ProblemType.GetHashCode();
        }
    }
}
