/*
 * An SWF-typed external report element that holds two collections, field references and variable
 * names, each reachable as a RangeCollection property and as an array through explicit interface
 * members. Clone copies the base element, then gives the copy new collections and fills them from
 * this instance.
 */
using System;
using System.Linq;
using dalraRa.ReportingCoreBase;

namespace dalraRa.ReportingCoreBase
{
    public class SwfObject : ExternalObject, IReferenceFields, IReferenceVariables
    {
        public SwfObject()
            : base()
        {
            Init();
        }
        private void Init()
        {
            Fields = new RangeCollection<FieldReference>();
            Variables = new RangeCollection<String>();
        }
        public override ContentType ContentType
        {
            get
            {
                return ContentType.Swf;
            }
        }

        public RangeCollection<FieldReference> Fields { get; private set; }
        public RangeCollection<String> Variables { get; private set; }

        public override ReportElement Clone()
        {
            SwfObject clone = (SwfObject)base.Clone();
            // Init swaps in new collection objects, so whatever references base.Clone carried over
            // are not shared with the original before CopyFrom fills them.
            clone.Init();
            clone.Fields.CopyFrom(Fields);
            clone.Variables.CopyFrom(Variables);
            return clone;
        }

        FieldReference[] IReferenceFields.Fields
        {
            get { return Fields.ToArray(); }
            set
            {
                // Writes each array element through the collection's indexer by position; nothing
                // is cleared first.
                for (int i = 0; i < value.Length; i++)
                {
                    Fields[i] = value[i];
                }
            }
        }

        String[] IReferenceVariables.Variables
        {
            get { return Variables.ToArray(); }
            set
            {
                // Same positional write as the Fields setter; a null array throws on value.Length.
                for (int i = 0; i < value.Length; i++)
                {
                    Variables[i] = value[i];
                }
            }
        }
    }
}
