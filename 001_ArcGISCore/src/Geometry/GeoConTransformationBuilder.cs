using System;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Core.Geometry
{
    /// <summary>
    /// This factory class can be used to create a custom Grid Transformation for geographic coordinate
    /// systems based on a supplied grid shift file (json) and information about the datum transformation.
    /// </summary>
    public sealed class GeoConTransformationBuilder
    {
        /// <summary>
        /// Private constructor: this class is used only through its static factory method.
        /// </summary>
        private GeoConTransformationBuilder()
        {
        }

        /// <summary>
        /// Creates a GeographicTransformation that uses a GeoCon transformation to transform a user-specified geographic
        /// coordinate system to another, based on two geographic coordinate systems and a user-supplied 
        ///  shift grid file (json).
        /// <para>e.g. </para>
        /// // create two geographic coordinate system and export to wkt  
        /// <para> String fromWkt = SpatialReference.Create(GeographicCoordinateSystem.FromWkid(102113).Wkt).Wkt;</para>
        /// <para>String toWkt = SpatialReference.Create(GeographicCoordinateSystem.FromWkid(108301).Wkt).Wkt;</para>
        /// <para>// create a datum transformation based on the supplied shift grid file</para>
        /// <para>DatumTransformation transformation = GeoConTransformationBuilder.CreateGeoConTransformation(
        /// "CA63_27To SIRGAS2000", gridFileLocation + CA6327To_SIRGAS2000.json, fromWkt, toWkt);
        /// </para>
        /// </summary>
        /// <param name="name">The name of the datum transformation. This will be needed for subsequent lookups from the repository in arcTools
        /// tasks like JSON to Features. You can set any string for the name. It is up to the user to store the information as needed.
        /// If this is arbitrary, one common approach is to name to the new datum transformation something that incorporates one or more of the
        /// names of the horizontal spatial references and/or vertical coordinate systems incorporated in the transformation.</param>
        /// <param name="gridDatasetName">The path and filename of the grid file.</param>
        /// <param name="inputSR">The spatial reference (geographic ONLY - do NOT use a projected coordinate system!) that this datum transformation is for.
        /// For this method, the inputSR must correspond to the transformation method (ignoring case).
        /// For example: 
        /// <para>transformation name -- "CA63_27To SIRGAS2000" -- must be a CM_transformation</para>
        /// <para>inputSR must be a geographic coordinate system and include the WKID for CA63 - 102113 </para>
        /// <para>outputSR can be any geographic spatial reference.</para>
        /// This method will check to see if the supplied grid file and datum transformation are compatible.</param>
        /// <param name="outputSR">The geographic spatial reference (do NOT use a projected SR!) that this datum transformation is for.</param>
        /// <param name="transformForward">Whether transformations are applied forward (from higher to lower accuracy GCS) or backwards (low to high accuracy GCS). If you choose forward
        /// The created transformation will be where applyForward is checked in CybeRix. If you choose backwards, the created transformation will be
        /// where applyForward is a uncheck in CybeRix.
        /// </param>
        /// <returns>A GeographicTransformation based on the supplied shift grid file and datum transformation name.</returns>
        /// <remarks>
        /// Example : 
        /// <code>
        /// <para>// Geographic datum transformation with a GeoCon transformation. </para>
        /// <para>// CA63_27To SIRGAS2000 - is a CM_transformation</para>
        /// <para>String gridDatasetName = @"D:\GCS_transformations\Canada\CM_ITRF2008_Scale_ppm\CA6327To_SIRGAS2000.json";</para>
        /// <para>const int WKID_NAD1927_CGQ77 = 102113; // must match the name of the transformation </para>
        /// <para>const int WKID_SIRGAS2000 = 108301; </para>
        /// <para>SpatialReference inputSR = SpatialReference.Create(WKID_NAD1927_CGQ77);</para>
        /// <para>SpatialReference outputSR = SpatialReference.Create(WKID_SIRGAS2000);</para>
        /// <para>string name = "CA63_27To SIRGAS2000";</para>
        /// <para> DatumTransformation myDT = GeoConTransformationBuilder.CreateGeoConTransformation(name,</para>
        /// <para> gridDatasetName, inputSR, outputSpatialReference, transformForward = false); </para>
        /// </code></remarks>
        /// <exception cref="ArgumentNullException">The name, gridDatasetName, inputSpatialReference or outputSpatialReference is null/empty</exception>
        public static GeographicTransformation CreateGeoConTransformation(
            string name, string gridDatasetName, SpatialReference inputSpatialReference, 
            SpatialReference outputSpatialReference, bool transformForward = true)
        {
            // The transformation is created with the method fixed to GeoCon. Argument checks and
            // grid compatibility checks happen in the GeographicTransformation constructor, so
            // null or empty inputs throw ArgumentNullException there.
            return new GeographicTransformation(
                name, gridDatasetName, GeographicTransformation.TransformationMethod.GeoCon, 
                inputSpatialReference, outputSpatialReference, transformForward);
        }
    }
}
