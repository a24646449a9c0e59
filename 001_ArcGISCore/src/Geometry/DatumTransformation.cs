using System;
using System.Collections.Generic;
using ArcGIS.Core.Internal;
using static ArcGIS.Core.Internal.Interop;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Core.Geometry
{
    /// <summary>
    /// Abstract base class for all datum transformations, both geographic and vertical (height)
    /// </summary>
    public abstract class DatumTransformation
    {
        /// <summary>
        /// Guards the lazily filled spatial references and the swap in GetInverse.
        /// </summary>
        internal object lockThis = new object();
        internal SpatialReference _inputSR;
        internal VerticalCoordinateSystem _inputVCS;
        internal SpatialReference _outputSR;
        internal VerticalCoordinateSystem _outputVCS;
        internal DatumTransformationCacheHandle dtCache_;

        /// <summary>
        /// Constructor
        /// </summary>
        protected DatumTransformation()
        {
        }

        /// <summary>
        /// Gets the inverse of this DatumTransformation.
        /// i.e. if this DatumTransformation is applied forwards then the
        ///      returned DatumTransformation would be the DatumTransformation to be applied in the 
        ///      reverse(backwards) direction.
        /// </summary>
        /// <returns>DatumTransformation</returns>
        public abstract DatumTransformation GetInverse();

        /// <summary>
        /// The Spatial Reference of the X,Y coordinates or null if the datum transformation is vertical only.
        /// </summary>
        public virtual SpatialReference InputSpatialReference
        {
            get { return _inputSR; }
        }

        /// <summary>
        /// The Spatial Reference of the X,Y coordinates or null if the datum transformation is vertical only.
        /// </summary>
        public virtual SpatialReference OutputSpatialReference
        {
            get { return _outputSR; }
        }

        /// <summary>
        /// Gets the value of Forwards when the datum transformation was created (if created by user) or
        /// figured out.  Defaults to true.
        /// </summary>
        public virtual bool Forward
        {
            get { return true; }
        }

        /// <summary>
        /// The transformation as JSON, the form CreateFromJson reads. A single step is written as a
        /// composite of that one step; the composite classes write their own steps.
        /// </summary>
        public virtual string ToJson()
        {
            if (this is GeographicTransformation geographicTransformation)
                return CompositeGeographicTransformation.Create(new[] { geographicTransformation }).ToJson();
            if (this is HVDatumTransformation hvTransformation)
                return CompositeHVDatumTransformation.Create(new[] { hvTransformation }).ToJson();
            throw new NotSupportedException(GetType().Name);
        }

        #region Interop methods

        internal abstract void SaveToStream(System.Runtime.InteropServices.ComTypes.IStream stream);

        #endregion


        #region Static Methods

        /// <summary>
        /// Creates a DatumTransformation from its JSON representation.
        /// </summary>
        /// <param name="jsonString">JSON representation of the DatumTransformation</param>
        /// <returns>A DatumTransformation with the supplied parameters</returns>
        /// <exception cref="ArgumentNullException">jsonString is null or empty</exception>
        /// <exception cref="GeometryException">Failed to create DatumTransformation from the input JSON</exception>
        public static DatumTransformation CreateFromJson(string jsonString)
        {
            // Null and empty input both raise ArgumentNullException.
            if (String.IsNullOrEmpty(jsonString))
                throw new ArgumentNullException();

            bool isVertical;
            SpatialReferenceProperties inputSR;
            SpatialReferenceProperties outputSR;
            int[] wkids;
            string[] wkts,
                names;
            bool[] isForwards;
            try
            {
                // The interop returns whether the definition is vertical; that decides between the
                // composite HV type and the composite geographic type.
                isVertical = GeographicTransformationIOP.DatumTransformationFromJson(
                    jsonString, out wkids, out wkts, out names, out isForwards, out inputSR, out outputSR);
            }
            catch (System.Runtime.InteropServices.COMException comExc)
            {
                // COM failures are converted to the library's geometry exceptions.
                throw GeometryExceptionTranslator.TranslateException(comExc);
            }

            return isVertical
                ? (DatumTransformation)new CompositeHVDatumTransformation(wkids, wkts, names, isForwards, inputSR, outputSR)
                : new CompositeGeographicTransformation(wkids, wkts, names, isForwards, inputSR, outputSR);
        }

        #endregion Static Methods

        #region Internal Methods
        internal DatumTransformationCacheHandle TransformationCache
        {
            get { return dtCache_; }
        }

        // Transformation is created from the aoHandle -
        // handle can be HV or not
        // If we are forcing composite then we have to switch the type from Geographic to CompositeGeographic etc
        // The aoHandle is then released.
        internal static DatumTransformation Create(IntPtr dtAOInstance, bool isForward, bool forceComposite)
        {
            // A zero handle is rejected before any interop call.
            if (dtAOInstance == IntPtr.Zero)
                throw new ArgumentNullException();

            int type;
            try
            {
                type = GeographicTransformationIOP.GetDTTypeFromHandle(dtAOInstance);
            }
            catch (System.Runtime.InteropServices.COMException comExc)
            {
                throw GeometryExceptionTranslator.TranslateException(comExc);
            }

            // Forcing composite maps type 0 to 2 and type 1 to 3, so one handle always gives a
            // composite wrapper.
            if (forceComposite) // we know it cannot be of HVDatumTransformation type
            {
                if (type == 0) // Geographic
                    type = 2; // Composite Geographic
                else if (type == 1) // HV
                    type = 3; // Composite HV
            }

            switch (type)
            {
                    // Geographic
                case 0:
                    return new GeographicTransformation(dtAOInstance, isForward);

                    // HV
                case 1:
                    return new HVDatumTransformation(dtAOInstance, isForward);

                    // Composite Geographic
                case 2:
                    return new CompositeGeographicTransformation(dtAOInstance, isForward);

                    // Composite HV
                case 3:
                    return new CompositeHVDatumTransformation(dtAOInstance, isForward);

                default:
                    // Any type code outside 0 to 3 is rejected.
                    throw new ArgumentException("Internal Error - unknown transformation type");
            }
        }

        /// <summary>
        /// Creates a Datum Transformation from a string of WKIDs.
        /// The WKIDs are assumed to already be in the dataset cache.
        /// The names and list of importance of the transformation sites are not assigned.
        /// If a transformation is composited in reverse order from creation then '~' is to precede
        /// the corresponding WKID element in the name.
        /// <para>e.g.
        /// String name = "15794 + ~1111"; </para>
        /// <para>DatumTransformation ct = DatumTransformation.createByWkidString(name, false);</para>
        /// </summary>
        /// <param name="name">The sequence of transformation WKIDs separated by "+" and with optional '~' denoting this statement is composited in reverse</param>
        /// <param name="vertical">Whether the created DatumTransformation should be just vertical</param>
        /// <returns>DatumTransformation as defined in the supplied string of transformation WKIDS, or null if one of them cannot be created</returns>
        internal static DatumTransformation CreateByWkidString(string name, bool vertical)
        {
            // Null or empty input returns null rather than throwing.
            if (String.IsNullOrEmpty(name))
                return null;

            // Appending the delimiter makes the last id end in " +" like the others, so one loop
            // handles every element.
            string wkts = name + " +"; // trailing delimiter needed
            List<HVDatumTransformation> hv_dts = null;
            List<GeographicTransformation> gt_dts = null;

            if (vertical)
                hv_dts = new List<HVDatumTransformation>();
            else
                gt_dts = new List<GeographicTransformation>();

            int startIdx = 0;
            int delimIdx = wkts.IndexOf(" +");
            bool doneDTs = true;
            do
            {
                // Substring takes a length here; delimIdx is kept relative to startIdx (see the
                // end of the loop).
                string currentWkid = wkts.Substring(startIdx, delimIdx);
                bool forward = true;

                // A leading '~' means that element is applied in reverse.
                if (currentWkid[0] == '~')
                {
                    forward = false;
                    currentWkid = currentWkid.Substring(1); // remove tilde
                }

                int wkidValue = 0;
                // A non-numeric element ends parsing, and the whole result becomes null.
                doneDTs = Int32.TryParse(currentWkid, out wkidValue);
                if (doneDTs)
                {
                    try
                    {
                        if (vertical)
                        {
                            hv_dts.Add(new HVDatumTransformation(wkidValue, forward));
                        }
                        else
                        {
                            gt_dts.Add(new GeographicTransformation(wkidValue, forward));
                        }
                    }
                    catch (Exception e)
                    {
                        // maybe the wkid is not in the database
                        String errString = e.Message;
                        // fall out of the while loop
                        doneDTs = false;
                    }
                }
                // Skips past the delimiter and separator: e.g. "15794 + ~1111" moves from index 0
                // to 8, which is the '~'.
                startIdx += (delimIdx + 3);
                if (startIdx >= name.Length)
                    break;
                // Kept relative to startIdx so the Substring length above stays correct.
                delimIdx = wkts.IndexOf(" +", startIdx) - startIdx;
            } while ((delimIdx > 0) & doneDTs);

            if (!doneDTs)
                return null;

            if (vertical)
                return new CompositeHVDatumTransformation(hv_dts);

            return new CompositeGeographicTransformation(gt_dts);
        }

        /// <summary>
        /// load a Datum Transformation from a stream
        /// </summary>
        /// <param name="stream">Stream containing datum transformation in esri proprietary format</param>
        internal static DatumTransformation LoadFromStream(System.Runtime.InteropServices.ComTypes.IStream stream)
        {
            if (stream == null)
                throw new ArgumentNullException();

            int[] wkids;
            string[] transNames;
            string[] wkts;
            bool[] isForward;  // the direction string is in wkt in the Runtime
            SpatialReferenceProperties inputSR, outputSR;
            bool addWGS0;
            bool isVertical_; // isHV
            try
            {
                isVertical_ = GeographicTransformationIOP.LoadDatumTransformationFromStream(
                    stream, out wkids, out transNames, out wkts, out isForward, out addWGS0, out inputSR, out outputSR);
            }
            catch (System.Runtime.InteropServices.COMException comExc)
            {
                throw GeometryExceptionTranslator.TranslateException(comExc);
            }

            // With no ids, a null transformation is made between the stored spatial references if
            // both are present; otherwise the result is null.
            if (wkids == null || wkids.Length == 0)
            {
                if (inputSR.HasValue && outputSR.HasValue)
                    return GeographicTransformation.CreateNull(
                        SpatialReference.Create(inputSR), SpatialReference.Create(outputSR), true);
                else
                    return null;
            }

            // A single forward-or-reverse id without the extra flag loads as a plain geographic
            // transformation; multiple ids load as a composite.
            if (wkids.Length == 1 && !addWGS0)
            {
                if (!isVertical_)
                    return new GeographicTransformation(wkids[0], transNames[0], wkts[0], isForward[0]);
            }
            else if (!isVertical_)
                return new CompositeGeographicTransformation(wkids, transNames, wkts, isForward, inputSR, outputSR);

            // Vertical data is not rebuilt here and gives null.
            return null; // NTv2 file names are stored in Composite HV
        }

        #endregion Internal Methods
    }
}
