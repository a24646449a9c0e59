/*
 * Scans a feature class definition's fields once, at construction, matching the names Type, V1,
 * V2, Tag, PointID, Score and ImageID without regard to case. It records column indexes for five
 * of them and only presence for Score and ImageID. The Type index doubles as the pass/fail flag:
 * it stays set only when all seven fields were found, and the properties expose the results
 * read-only.
 */
using ArcGIS.Core.Data;

namespace ArcGIS.Desktop.Drone2Map.ControlPoints.Utils
{
    /// <summary>
    /// Determines if a feature class is a D2M control exported feature class or not
    /// </summary>
    class D2MControlExportedFeatureClassInfo
    {
        /// <summary>
        /// Score and ImageID are only tested for presence; the int fields hold column positions,
        /// with -1 meaning not found.
        /// </summary>
        private bool _hasScoreField = false;
        private bool _hasImageIdField = false;
        private int _typeFieldIndex = -1;
        private int _v1FieldIdx = -1;
        private int _v2FieldIdx = -1;
        private int _tagFieldIDx = -1;
        private int _pointIdFieldIdx = -1;

        /// <summary>
        /// Constructor
        /// </summary>
        internal D2MControlExportedFeatureClassInfo(FeatureClassDefinition def)
        {
            // With a null definition nothing is scanned, every index stays -1 and
            // IsD2MExportedControl is false.
            if (def is not null)
            {
                // Exceptions while reading fields are swallowed, leaving whatever values were set
                // before the throw.
                try
                {
                    Initialize(def);
                }
                catch { }
            }
        }

        /// <summary>
        /// Initialize the feature class
        /// </summary>
        private void Initialize(FeatureClassDefinition def)
        {
            var fields = def.GetFields();
            for (int i = 0; i < fields.Count; i++)
            {
                var fld = fields[i];
                // Null entries and blank names are skipped but still advance i, so stored indexes
                // match positions in the field list.
                if (string.IsNullOrWhiteSpace(fld?.Name))
                    continue;
                // If a name appears twice, the later position overwrites the earlier one.
                if ("Type".Equals(fld.Name, System.StringComparison.InvariantCultureIgnoreCase))
                    _typeFieldIndex = i;
                else if ("V1".Equals(fld.Name, System.StringComparison.InvariantCultureIgnoreCase))
                    _v1FieldIdx = i;
                else if ("V2".Equals(fld.Name, System.StringComparison.InvariantCultureIgnoreCase))
                    _v2FieldIdx = i;
                else if ("Score".Equals(fld.Name, System.StringComparison.InvariantCultureIgnoreCase))
                    _hasScoreField = true;
                else if ("Tag".Equals(fld.Name, System.StringComparison.InvariantCultureIgnoreCase))
                    _tagFieldIDx = i;
                else if ("ImageID".Equals(fld.Name, System.StringComparison.InvariantCultureIgnoreCase))
                    _hasImageIdField = true;
                else if ("PointID".Equals(fld.Name, System.StringComparison.InvariantCultureIgnoreCase))
                    _pointIdFieldIdx = i;
            }

            //Validate a bunch of fields in 1 - just for simplicity
            if (_typeFieldIndex >= 0)
            {
                // Example: Type, V1, V2, Tag, PointID and Score present but no ImageID fails here,
                // so TypeFieldIdx becomes -1 while V1FieldIdx and the other indexes keep their
                // found positions.
                if (!_hasImageIdField ||
                    _pointIdFieldIdx < 0 ||
                    _v1FieldIdx < 0 ||
                    _v2FieldIdx < 0 ||
                    !_hasScoreField ||
                    _tagFieldIDx < 0)
                {
                    //Clear the type field
                    _typeFieldIndex = -1;
                }
            }
        }

        /// <summary>
        /// Is D2M exported control property
        /// </summary>
        public bool IsD2MExportedControl
        {
            get
            {
                // True only when the scan found Type and passed the all-fields check.
                return _typeFieldIndex >= 0;
            }
        }

        /// <summary>
        /// TagFieldIdx
        /// </summary>
        public int TagFieldIdx
        {
            get
            {
                // This and the other indexes can be non-negative even when IsD2MExportedControl is
                // false, so test that property before using them.
                return _tagFieldIDx;
            }
        }

        /// <summary>
        /// TypeFieldIdx property
        /// </summary>
        public int TypeFieldIdx
        {
            get
            {
                return _typeFieldIndex;
            }
        }

        /// <summary>
        /// PointIdFieldIdx property
        /// </summary>
        public int PointIdFieldIdx
        {
            get
            {
                return _pointIdFieldIdx;
            }
        }

        /// <summary>
        /// V1 field Idx property
        /// </summary>
        public int V1FieldIdx
        {
            get
            {
                return _v1FieldIdx;
            }
        }

        /// <summary>
        /// V2 field Idx property
        /// </summary>
        public int V2FieldIdx
        {
            get
            {
                return _v2FieldIdx;
            }
        }
    }
}
