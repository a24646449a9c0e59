/*
 * Holds a CIM record set for a raster function input and hands out its fields and records as
 * lists. It is built either around an existing record set or from separate field and record lists,
 * which Initialize packs into a new record set. GetFields and GetRecords turn the arrays into
 * lists on first use and cache them. Initialize clears those caches, so later calls rebuild them
 * from the new record set.
 */
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using Field = ArcGIS.Core.Internal.CIM.Field;
using Record = ArcGIS.Core.Internal.CIM.Record;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
    internal class RFxInputRecordSetProxy : IRasterFunctionInputRecordSet
    {
        private ArcGIS.Core.Internal.CIM.RecordSet _recordSet;
        private IList<Field> _fields;
        private IList<Record> _records;

        public RFxInputRecordSetProxy(ArcGIS.Core.Internal.CIM.RecordSet rs)
        {
            _recordSet = rs;
        }

        public RFxInputRecordSetProxy(IList<Field> fields, IList<Record> records)
        {
            Initialize(fields, records);
        }

        public IList<Field> GetFields()
        {
            // The list is a snapshot: changes made to the record set's field array after the first
            // call are not seen here.
            if (_fields == null && _recordSet != null && _recordSet.Fields != null && _recordSet.Fields.FieldArray != null)
            {
                _fields = _recordSet.Fields.FieldArray.ToList();
            }
            return _fields;
        }

        public IList<Record> GetRecords()
        {
            if (_records == null && _recordSet != null && _recordSet.Records != null)
            {
                _records = _recordSet.Records.ToList();
            }
            return _records;
        }

        public bool Initialize(IList<Field> fields, IList<Record> records)
        {
            // Clear runs before the arrays are built, so a null list, which makes ToArray throw,
            // still leaves the caches emptied.
            Clear();

            _recordSet = new ArcGIS.Core.Internal.CIM.RecordSet();
            _recordSet.Records = records.ToArray();

            _recordSet.Fields = new ArcGIS.Core.Internal.CIM.Fields();
            _recordSet.Fields.FieldArray = fields.ToArray();

            // Always returns true; failures surface as exceptions instead.
            return true;
        }


        public ArcGIS.Core.Internal.CIM.RecordSet RecordSet
        {
            get
            {
                return _recordSet;
            }
        }

        public int GetFieldIndex(string name, esriFieldType type)
        {
            var fs = GetFields();
            if (fs == null)
                return -1;
            // Name and type must both match, and the name test is case-sensitive. SingleOrDefault
            // throws if two fields match. For fields [OID, Value], asking for "Value" with its
            // type returns 1.
            var f = fs.Where(field => field.Name == name && field.Type == type).SingleOrDefault();
            if (f == null)
                return -1;

            return fs.IndexOf(f);
        }

        private void Clear()
        {
            _fields = null;
            _records = null;
        }
    }
}
