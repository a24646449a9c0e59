using System;

namespace ArcGIS.Desktop.Core.DeviceLocation
{
    /// <summary>
    /// Define additional properties making up a DeviceLocationSource.
    /// </summary>
    public class DeviceLocationProperties
    {
        #region Private Members
        /// <summary>
        /// The default threshold is 10, in the same meters as the snapshot accuracies.
        /// </summary>
        double _accuracyThreshold = 10;
        #endregion

        #region Public Methods

        /// <summary>
        /// Constructor for DeviceLocationProperties
        /// </summary>
        public DeviceLocationProperties()
        {
        }

        internal DeviceLocationProperties(DeviceLocationProperties other)
        {
            CopyFrom(other);
        }

        /// <summary>
        /// Copy the properties from the provided DeviceLocationProperties to the subject instance
        /// </summary>
        /// <param name="other">DeviceLocationProperties instance to copy from</param>
        internal void CopyFrom(DeviceLocationProperties other)
        {
            // A null source leaves the current value unchanged.
            if (other == null)
                return;

            // The field is copied directly so the 0.01 floor in the setter is not applied again.
            this._accuracyThreshold = other._accuracyThreshold;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Get or set the AccuracyThreshold
        /// </summary>
        public double AccuracyThreshold
        {
            get { return this._accuracyThreshold; }
            set
            {
                this._accuracyThreshold = value;
                // Clamps to a minimum of 0.01, so setting 0 or -5 stores 0.01.
                if (this._accuracyThreshold < 0.01)
                {
                    this._accuracyThreshold = 0.01;
                }
            }
        }
        #endregion

        public override bool Equals(object obj)
        {
            DeviceLocationProperties dp = obj as DeviceLocationProperties;
            if (dp == null)
                return false;

            // Values within 1e-10 compare equal, for example 10 and 10.00000000001.
            if (Math.Abs(this._accuracyThreshold - dp._accuracyThreshold) > 0.0000000001)
                return false;

            return true;
        }
    }
}
