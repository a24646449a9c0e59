/*
 * Holds one reviewer session's integer ID, name, user name and version as a value type whose
 * ordering and equality use the ID alone. Internal code builds it either from typed values or from
 * untyped objects, which are checked before use. ToString gives "ID : Name", optionally prefixed
 * with localized text. ToXML and FromXML write and read the same four named child elements, so a
 * session survives a round trip through XML.
 */
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.DataReviewer.LocalResources;
using ArcGIS.Desktop.Mapping;
using System;
using System.Xml.Linq; 

namespace ArcGIS.Desktop.DataReviewer
{
    /// <summary>
    /// A default(Session) skips both constructors, so it has ID 0 and null strings rather than the
    /// empty strings the constructors guarantee.
    /// </summary>
    [Obsolete("Data quality workflows and related tools based on the Reviewer Workspace are deprecated. As a result, the Data Reviewer Assembly and Namespaces will be removed at ArcGIS Pro 4.0, the next major release. It is recommended that users migrate to ArcGIS Data Reviewer attribute rules-based workflows. Learn more about migrating to attribute rules, https://docs.example/migrating-to-attribute-rules/", DiagnosticId = "ELRAVO40", UrlFormat = "https://docs.example/migrating-to-attribute-rules/")]
    public struct Session : IComparable<Session>, IEquatable<Session>
    {
        /// <summary>
        /// Chaining to this() zero-initializes the struct before the property setters run. Null
        /// arguments become empty strings, so a session built here never has null text.
        /// </summary>
        internal Session(int _id, string _name, string _username, string _version)
            : this()
        {
            ID = _id;
            Name = _name == null ? "" : _name;
            UserName = _username == null ? "" : _username;
            Version = _version == null ? "" : _version;
        }

        /// <summary>
        /// Each value must be exactly the expected type or it falls back to -1 or "". For example,
        /// a boxed long 5 is not an int, so it gives ID -1, and a DBNull name gives "".
        /// </summary>
        internal Session(object _id, object _name, object _username, object _version)
            : this()
        {
            ID = (_id != null && _id is int) ? (int)_id : -1;
            Name = (_name != null && _name is string) ? _name.ToString() : "";
            UserName = (_username != null && _username is string) ? _username.ToString() : "";
            Version = (_version != null && _version is string) ? _version.ToString() : "";
        }

        [Obsolete("Data quality workflows and related tools based on the Reviewer Workspace are deprecated. As a result, the Data Reviewer Assembly and Namespaces will be removed at ArcGIS Pro 4.0, the next major release. It is recommended that users migrate to ArcGIS Data Reviewer attribute rules-based workflows. Learn more about migrating to attribute rules, https://docs.example/migrating-to-attribute-rules/", DiagnosticId = "ELRAVO40", UrlFormat = "https://docs.example/migrating-to-attribute-rules/")]
        public int ID { get; private set; }

        [Obsolete("Data quality workflows and related tools based on the Reviewer Workspace are deprecated. As a result, the Data Reviewer Assembly and Namespaces will be removed at ArcGIS Pro 4.0, the next major release. It is recommended that users migrate to ArcGIS Data Reviewer attribute rules-based workflows. Learn more about migrating to attribute rules, https://docs.example/migrating-to-attribute-rules/", DiagnosticId = "ELRAVO40", UrlFormat = "https://docs.example/migrating-to-attribute-rules/")]
        public string Name { get; private set; }

        [Obsolete("Data quality workflows and related tools based on the Reviewer Workspace are deprecated. As a result, the Data Reviewer Assembly and Namespaces will be removed at ArcGIS Pro 4.0, the next major release. It is recommended that users migrate to ArcGIS Data Reviewer attribute rules-based workflows. Learn more about migrating to attribute rules, https://docs.example/migrating-to-attribute-rules/", DiagnosticId = "ELRAVO40", UrlFormat = "https://docs.example/migrating-to-attribute-rules/")]
        public string UserName { get; private set; }

        [Obsolete("Data quality workflows and related tools based on the Reviewer Workspace are deprecated. As a result, the Data Reviewer Assembly and Namespaces will be removed at ArcGIS Pro 4.0, the next major release. It is recommended that users migrate to ArcGIS Data Reviewer attribute rules-based workflows. Learn more about migrating to attribute rules, https://docs.example/migrating-to-attribute-rules/", DiagnosticId = "ELRAVO40", UrlFormat = "https://docs.example/migrating-to-attribute-rules/")]
        public string Version { get; private set; }

        [Obsolete("Data quality workflows and related tools based on the Reviewer Workspace are deprecated. As a result, the Data Reviewer Assembly and Namespaces will be removed at ArcGIS Pro 4.0, the next major release. It is recommended that users migrate to ArcGIS Data Reviewer attribute rules-based workflows. Learn more about migrating to attribute rules, https://docs.example/migrating-to-attribute-rules/", DiagnosticId = "ELRAVO40", UrlFormat = "https://docs.example/migrating-to-attribute-rules/")]
        public int CompareTo(Session other)
        {
            // Orders by ID ascending and ignores the other fields, so two sessions with the same
            // ID but different names compare as 0.
            if (this.ID > other.ID)
                return 1;
            if (this.ID < other.ID)
                return -1;

            return 0;
        }

        [Obsolete("Data quality workflows and related tools based on the Reviewer Workspace are deprecated. As a result, the Data Reviewer Assembly and Namespaces will be removed at ArcGIS Pro 4.0, the next major release. It is recommended that users migrate to ArcGIS Data Reviewer attribute rules-based workflows. Learn more about migrating to attribute rules, https://docs.example/migrating-to-attribute-rules/", DiagnosticId = "ELRAVO40", UrlFormat = "https://docs.example/migrating-to-attribute-rules/")]
        public override string ToString()
        {
            // For example, ID 3 with Name "Edits" gives "3 : Edits", while ID 3 with an empty name
            // gives just "3".
            if (string.IsNullOrEmpty(Name))
                return ID.ToString();

            return ID.ToString() + " : " + Name;
        }

        internal string ToString(bool includePrefix)
        {
            // The prefix is a localized resource string joined to the plain ToString result by one
            // space.
            if (includePrefix)
                return SelectSessionViewRes.SessionString + " " + ToString();
            else
                return ToString();
        }

        /// <summary>
        /// Matches CompareTo by comparing only IDs, so sessions with the same ID count as equal
        /// even if name, user or version differ.
        /// </summary>
        public bool Equals(Session other)
        {
            return ID == other.ID;
        }

        internal XElement ToXML()
        {
            // FromXML finds the children by name, so these element names must stay in step with
            // it. Their order here does not matter for reading.
            XElement sessionElement = new XElement("SessionItem",
                                                   new XElement("SessionID", ID),
                                                   new XElement("SessionName", Name),
                                                   new XElement("UserName", UserName),
                                                   new XElement("Version", Version));
            return (sessionElement);
        }

        internal static Session FromXML(XElement sessionElement)
        {
            // All four children must be present: a missing one makes Element return null and
            // reading Value throws. A non-numeric SessionID makes Convert.ToInt32 throw a
            // FormatException. For example, <SessionID>7</SessionID> gives ID 7, and an empty
            // SessionName gives "".
            Session session = new Session(Convert.ToInt32(sessionElement.Element("SessionID").Value),
                                          sessionElement.Element("SessionName").Value,
                                          sessionElement.Element("UserName").Value,
                                          sessionElement.Element("Version").Value);
            return (session);
        }
    }
}
