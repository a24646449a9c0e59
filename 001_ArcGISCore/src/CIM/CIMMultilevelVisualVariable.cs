using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using System.IO;
using System.Xml;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Base for visual variables that have an array of levels. It adds only Levels, and its
  /// subclasses supply their own class ids.
  /// </summary>
  public abstract class CIMMultilevelVisualVariable : CIMVisualVariable 
  {
    #region Constants
        private const string _xml_element_Levels = "Levels";
    #endregion
    #region JSON
        private const string _json_property_levels = "levels";
    #endregion

    #region Members
        private CIMVisualVariableLevel[] _levels;
    #endregion
    #region Properties
        /// <summary>
        /// Multilevel visual variables, like proportional sizes, have levels that define how to draw each graphic for a set of values during proportional symbol maps.
        /// </summary>
        public CIMVisualVariableLevel[] Levels
        {
            get
            {
                return _levels;
            }
            set
            {
                _levels = value;
                RaisePropertyChanged(_xml_element_Levels);
            }
        }
    #endregion
    #region Constructors
        /// <summary>
        /// The constructor is protected because the class is abstract and is only created through
        /// subclasses.
        /// </summary>
        protected CIMMultilevelVisualVariable() { }
    #endregion
    #region Overrides
    #region XML
        /// <summary>
        /// Read the child XML element
        /// </summary>
        /// <param name="reader">Reader to read element from</param>
        /// <returns>True if the node was read/understood, false otherwise</returns>
        protected override bool ReadXmlElement(XmlReader reader)
        {
            if (base.ReadXmlElement(reader))
                return true;

            if (reader.Name == _xml_element_Levels)
            {
                // The whole array is replaced rather than merged, so any existing levels are
                // discarded.
                _levels = reader.ReadCIMArrayElement<CIMVisualVariableLevel>();                return true;
            }
            return false;
        }
        /// <summary>
        /// Writes out the child elements
        /// </summary>
        /// <param name="writer">Writer to write to</param>
        protected override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);
            writer.WriteArrayElement<CIMVisualVariableLevel>(_xml_element_Levels, _levels);        }
    #endregion
    #region JSON
        /// <summary>
        /// Serializes the class instance to the supplied Newtonsoft JObject
        /// </summary>
        /// <returns>A Newtonsoft JObject</returns>
        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);

            // Levels is written after all base properties, and subclasses then add theirs to the
            // same JObject.
            jObject.AddCIMObjectArrayProperty(_json_property_levels, _levels, settings);        }

        /// <summary>
        /// Populates the class instance  with JSON from the supplied Newtonsoft JObject
        /// </summary>
        /// <param name="jObject">The JObject to deserialize from</param>
        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);

            jObject.TrySetCIMObjectArrayMember(_json_property_levels, ref _levels, settings);        }
    #endregion
    #region Binary
        // Deserialize from binary
        internal override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);

            // Levels are read right after the base fields and before any subclass fields, matching
            // the write order in Serialize.
            BinaryUtil.ReadCIMObjectArray(ref _levels, reader);        }

        /// <summary>
        /// Serialize to binary (Project file)
        /// </summary>
        /// <param name="writer">binary writer</param>
        /// <param name="writeCLSID">if true then write the class guid</param>
        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            // No class id is written here, even when writeCLSID is true. The concrete subclass
            // writes its own id before calling this.
            base.Serialize(writer, writeCLSID: false);

            BinaryUtil.WriteCIMObjectArray(_levels, writer);        }
    #endregion
    #endregion
  }
}
