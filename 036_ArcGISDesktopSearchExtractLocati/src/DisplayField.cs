/*
 * Holds what a list shows for one geodatabase field: its alias, name, index in the field list and
 * a localized type label, plus a MatchedIndex that raises change notification when it is rebound.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Search.ExtractLocations
{
    class DisplayField : PropertyChangedBase
    {
        private int _matchedIndex;

        public string AliasName { get; private set; }

        public string FieldName { get; private set; }

        public string FieldTypeName { get; private set; }

        public int FieldsIndex { get; private set; }

        public int MatchedIndex
        {
            get { return _matchedIndex; }
            set { SetProperty(ref _matchedIndex, value); }
        }

        /// <summary>
        /// A null field is accepted: the null-conditional reads leave AliasName and FieldName null,
        /// and the switch on a null FieldType falls to default, so FieldTypeName is null too.
        /// </summary>
        public DisplayField(Field f, int fieldsIndex)
        {
            AliasName = f?.AliasName;
            FieldName = f?.Name;
            FieldsIndex = fieldsIndex;
            switch (f?.FieldType)
            {
                case FieldType.Date:
                    FieldTypeName = ExtractLocationsRes.FieldType_Date;
                    break;
                case FieldType.Double:
                    FieldTypeName = ExtractLocationsRes.FieldType_Double;
                    break;
                case FieldType.GUID:
                    FieldTypeName = ExtractLocationsRes.FieldType_GUID;
                    break;
                // GlobalID shares the GUID label, so both types read the same in the list.
                case FieldType.GlobalID:
                    FieldTypeName = ExtractLocationsRes.FieldType_GUID;
                    break;
                case FieldType.Integer:
                    FieldTypeName = ExtractLocationsRes.FieldType_Integer;
                    break;
                case FieldType.Single:
                    FieldTypeName = ExtractLocationsRes.FieldType_Single;
                    break;
                case FieldType.SmallInteger:
                    FieldTypeName = ExtractLocationsRes.FieldType_SmallInteger;
                    break;
                case FieldType.String:
                    FieldTypeName = ExtractLocationsRes.FieldType_String;
                    break;
                case FieldType.XML:
                    FieldTypeName = ExtractLocationsRes.FieldType_XML;
                    break;
                // Any other field type, such as geometry or object ID, leaves FieldTypeName null.
                default:
                    break;
            }
        }
    }
}
