/*
 * Pairs one item's identifier with its value, a format string and a fallback description, and
 * reads every other descriptive field from the MetaDataDefinition.DEFINITIONS entry for that
 * identifier. These lookups run on each get, so the properties always report the entry for the
 * current Identifier, and changing Identifier changes all of them at once.
 */
using System;

namespace AvDLL
{
    public class MetaData : IMetaData
    {
        private MetaDataUID id;
        private string desc;
        private KLVDataType type;
        private object data;
        private string format;

        public MetaDataUID Identifier
		{
            get {return this.id;}
            internal set {this.id = value;}
		}

		public string Description
		{
			get
			{
				// The table's description takes precedence; the locally stored text is returned
				// only when the table entry's description is null.
				string description = MetaDataDefinition.DEFINITIONS[id].description;
				if(description == null)
					description = this.desc;
				return description;
			}
            internal set {this.desc = value;}
		}

        public Object Value
		{
            get {return this.data;}
            internal set {this.data = value;}
		}

		public string Tag
		{
			get {return MetaDataDefinition.DEFINITIONS[id].tag;}
		}

		public string LDSName
		{
            get {return MetaDataDefinition.DEFINITIONS[id].ldsName;}
		}

		public string MappedUDS
		{
            get { return MetaDataDefinition.DEFINITIONS[id].mappedUds; }
		}

		public string ESD
		{
            get { return MetaDataDefinition.DEFINITIONS[id].esd; }
		}

		public string ESDName
		{
            get { return MetaDataDefinition.DEFINITIONS[id].esdName; }
		}

		public string UDS
		{
            get { return MetaDataDefinition.DEFINITIONS[id].uds; }
		}

		public string UDSName
		{
            get { return MetaDataDefinition.DEFINITIONS[id].udsName; }
		}

		public string Units
		{
            get { return MetaDataDefinition.DEFINITIONS[id].units; }
		}

		public string Format
        {
            get {return this.format;}
            internal set {this.format = value;}
        }

        /// <summary>
        /// Unlike KLVData, the type is not stored per instance but read from the definition for the
        /// identifier.
        /// </summary>
        public Type SystemType
        {
            get { return MetaDataDefinition.DEFINITIONS[id].systemType; }
        }
		
		public string ShortName 
		{
			get {return  MetaDataDefinition.DEFINITIONS[id].shortName;}
		}
    }
}
