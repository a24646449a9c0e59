using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Xsl;
using ArcGIS.Desktop.NationalImagery.LocalResources;

namespace ArcGIS.Desktop.NationalImagery.ImageSupportData
{
    /// <summary>
    /// Loads the transformed data connection XML once at construction and serves it lazily as tree
    /// nodes, search results and path lookups. SuccessfullyLoaded is true only after the transform
    /// output parsed into a document.
    /// </summary>
    public class ImageSupportDataModel
    {
        /// <summary>
        /// A single space splits the search text into terms, so repeated spaces yield empty terms,
        /// which the search skips.
        /// </summary>
        public const char SearchTermDelimiter = ' ';

        #region Properties and private fields
        /// <summary>
        /// True when the data connection XML was transformed and loaded
        /// </summary>
        public bool SuccessfullyLoaded { get; set; }

        /// <summary>
        /// Xml of the image support data connection
        /// </summary>
        public string DataConnectionXml { get; set; }

        /// <summary>
        /// Holds an error message if the model was not successful
        /// </summary>
        public string ErrorMessage { get; set; }

        /// <summary>
        /// The xml document object that is initialized from the transformed data connection XML
        /// </summary>
        private XmlDocument _xmlDocument;
        #endregion // Properties and private fields        

        public ImageSupportDataModel(string xmlString)
        {
            SuccessfullyLoaded = false;

            // Runs synchronously despite its name, so SuccessfullyLoaded and ErrorMessage are
            // final when the constructor returns.
            InitializeAsync(xmlString);
        }

        /// <summary>
        /// Get the Image Support Data resources folder
        /// </summary>
        /// <returns>Returns the resources folder.</returns>
        public static string GetImageSupportDataResourcesFolder()
        {
            return Path.Combine(NationalImageryUtilities.GetRasterResourcesFolder(), "ImageSupportData");
        }

        /// <summary>
        /// Get the fully qualified path and file name of the NITF xslt file
        /// </summary>
        /// <returns>Returns the path and xslt file</returns>
        public static string GetImageSupportDataXsltFile()
        {
            return Path.Combine(GetImageSupportDataResourcesFolder(), "NITF.xslt");
        }

        #region Public methods

        /// <summary>
        /// Initialize the model from the data connection XML
        /// </summary>
        /// <param name="xmlString"></param>
        private void InitializeAsync(string xmlString)
        {
            // Null or empty input stops before the stylesheet is touched; the model stays unloaded
            // and the tree shows nothing because the document is null.
            if (xmlString == null || xmlString == "")
            {
                ErrorMessage = ImageSupportDataResources.IsdIsEmptyOrDoesNotExistErrorMessage;
                return;
            }

            XmlUrlResolver xmlUrlResolver = new XmlUrlResolver();
            XsltArgumentList xslArgs = new XsltArgumentList();

            XslCompiledTransform xslt = new XslCompiledTransform();
            // Load the transform
            try
            {
                // The first argument enables the document() function in the stylesheet and the
                // second leaves embedded script disabled.
                XsltSettings xsltSettings = new XsltSettings(true, false);
                string pathToXslt = GetImageSupportDataXsltFile();

                // A missing stylesheet is reported with its own message rather than the exception
                // text Load would give.
                if (!File.Exists(pathToXslt))
                {
                    ErrorMessage = ImageSupportDataResources.LoadXsltErrorMessage;
                    SuccessfullyLoaded = false;
                    return;
                }

                using (XmlReader stylesheet = XmlReader.Create(pathToXslt))
                {
                    // The resolver is passed so the stylesheet can resolve includes and document()
                    // paths relative to its own file.
                    xslt.Load(stylesheet, xsltSettings, xmlUrlResolver);
                }
            }
            catch (Exception ex)
            {
                ErrorMessage = ex.Message;
                SuccessfullyLoaded = false;
                return;
            }

            // Read the XML input file using XmlReader.
            // The XmlReader will throw an exception with invalid xml, so clean up the string first.

            var sr = new StringReader(XmlUtilities.CleanInvalidXmlChars(xmlString));
            // Cleaning happens before the reader is created because XmlReader throws on characters
            // that XML does not allow.
            XmlReader xr = XmlReader.Create(sr);

            // Instantiate a new output stream
            StringWriter sw = new StringWriter();
            // The writer takes the stylesheet's own output settings so the declared output method
            // and encoding are used.
            XmlWriter w = XmlWriter.Create(sw, xslt.OutputSettings);

            // Execute the transform and output the results to a stream
            try
            {
                xslt.Transform(xr, xslArgs, w, xmlUrlResolver);
            }
            catch (Exception ex)
            {
                ErrorMessage = ex.Message;
                SuccessfullyLoaded = false;
                return;
            }
            string xmlResults = sw.ToString();

            // Create xmlDocument object from the XML
            _xmlDocument = new XmlDocument();
            // LoadXml can throw on malformed transform output, and nothing here catches it, so
            // that failure escapes the constructor.
            _xmlDocument.LoadXml(xmlResults);

            SuccessfullyLoaded = true;
        }

        /// <summary>
        /// Format the Image Support Data 14-digit date yyyyMMddHHmmss to:
        /// Display format for the data is yyyy-MM-ddTHH:mm:ssZ
        /// </summary>
        /// <param name="dateValue"></param>
        /// <returns></returns>
        public static string FormatDate(string dateValue)
        {
            // Exactly fourteen digits are required, so a value with separators or a trailing Z
            // returns null and the caller keeps the raw text.
            Regex yyyyMMddHHmmss = new Regex("^[0-9]{14}$");

            if (yyyyMMddHHmmss.Match(dateValue).Success)
            {
                var format = "yyyyMMddHHmmss";

                // The digit check does not prove a real date; for example 20231399000000 passes
                // the regex but fails here on month 13 and returns null.
                if (DateTime.TryParseExact(dateValue, format, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime result))
                {
                    var displayFormat = "yyyy-MM-ddTHH:mm:ssZ";
                    // The parsed value has no kind and is not converted, so the Z suffix is
                    // written literally, e.g. 20240102030405 becomes 2024-01-02T03:04:05Z.
                    return result.ToString(displayFormat, CultureInfo.InvariantCulture);
                }
            }

            return null;
        }

        /// <summary>
        /// Create tree node and set any properties from the image support data connection.
        /// 1. If the node does not have the attribute name, set it to element name
        /// 2. If the node has attribute icon, set the value as is.
        ///   Icons are to be loaded from the resources folder and must be contained in the resource dictionary.
        /// </summary>
        /// <param name="childNode"></param>
        /// <param name="node"></param>
        /// <returns></returns>
        private ImageSupportDataNodeViewModel CreateTreeNode(XmlNode childNode, ImageSupportDataNodeViewModel node)
        {
            // Branch versus leaf is fixed here from the XML shape, so a node whose first child is
            // text is a leaf even if elements follow it.
            ImageSupportDataNodeViewModel treeNode = new ImageSupportDataNodeViewModel(
                HasChildren(childNode) ? NodeType.Branch : NodeType.Leaf,
                node,
                DataConnectionXml);

            string name;
            // Without a name attribute the element name is used, so Name is never left empty for
            // element nodes.
            var hasName = XmlUtilities.GetAttributeValue(ref childNode, "name", childNode.Name, out name);
            treeNode.Name = name;

            string shortName;
            bool hasShortName = XmlUtilities.GetAttributeValue(ref childNode, "shortName", childNode.Name, out shortName);
            if (hasShortName)
            {
                treeNode.ShortName = shortName;
            }

            string path;
            if (XmlUtilities.GetAttributeValue(ref childNode, "info", "", out path))
            {
                treeNode.InfoPath = path;
                treeNode.PathExists = true;
            }

            string fullName;
            var hasFullname = XmlUtilities.GetAttributeValue(ref childNode, "fullName", "", out fullName);
            if (hasFullname == true)
            {
                //need to remove any qualifiers or descriptors
                char[] delimiters = new char[] { '{', '[' };
                // Only the text before the first '{' or '[' is kept; for example "Header[2]{x}"
                // becomes "Header". Split always returns at least one element.
                string[] listPath = fullName.Split(delimiters);
                if (listPath.Length > 0)
                {
                    fullName = listPath[0];
                }
                treeNode.FullName = fullName;
            }

            string fieldType;
            bool hasFieldType = XmlUtilities.GetAttributeValue(ref childNode, "type", childNode.Name, out fieldType);
            treeNode.FieldType = fieldType;

            string icon;
            if (XmlUtilities.GetAttributeValue(ref childNode, "icon", "", out icon))
            {
                treeNode.Icon = icon;
            }

            // When none of the identifying attributes are present, the remaining non-xmlns
            // attributes are appended to the name so siblings with the same element name can be
            // told apart.
            if (!hasName && !hasShortName && !hasFullname && !hasFieldType)
            {
                string encoding = XmlUtilities.EncodeAttributes(ref childNode, "xmlns");
                if (encoding.Length > 0)
                {
                    // Search splits on '(' to match only on the part before this suffix.
                    treeNode.Name += " (" + encoding + ")";
                }
            }

            treeNode.Node = childNode;
            treeNode.ImageSupportDataModel = this;

            return treeNode;
        }

        /// <summary>
        /// Get children of the specified parent or document root
        /// Creates a YieldEnumerable of ImageSupportDataNodeViewModels
        ///  If the parent is null, the root node is returned
        ///  If the parent is ImageSupportDataNodeViewModel, child nodes are created and returned
        ///  for any node that is not of type, hidden.
        /// </summary>
        /// <param name="parent">Can be null or an existing ImageSupportDataNode.</param>
        /// <returns></returns>
        public IEnumerable GetChildren(object parent)
        {
            // A null parent yields the document's top level; before a successful load the document
            // is null and the sequence is empty.
            if (parent == null && _xmlDocument != null)
            {
                // Return the document element
                XmlElement root = _xmlDocument.DocumentElement;
                XmlNodeList childNodes = root.ChildNodes;

                for (int i = 0; i < childNodes.Count; ++i)
                {
                    XmlNode childNode = childNodes[i];
                    ImageSupportDataNodeViewModel node = CreateTreeNode(childNode, null);
                    yield return node;
                }
            }
            else
            {
                // Any parent that is neither null nor a tree node yields nothing.
                if (parent is ImageSupportDataNodeViewModel)
                {
                    ImageSupportDataNodeViewModel node = (ImageSupportDataNodeViewModel)parent;

                    // Get the node from the existing implementation
                    XmlNode xmlNode = node.Node;
                    XmlNodeList childNodes = xmlNode.ChildNodes;
                    for (int i = 0; i < childNodes.Count; ++i)
                    {
                        XmlNode childNode = childNodes[i];

                        ImageSupportDataNodeViewModel childTreeNode = CreateTreeNode(childNode, node);
                        // Set the value
                        if (childNode.FirstChild != null && childNode.FirstChild.Value != null)
                        {
                            string value = childNode.FirstChild.Value;

                            // RawValue keeps the original text so date formatting and blanking do
                            // not lose it.
                            childTreeNode.RawValue = value;

                            if (childTreeNode.FieldType == "date")
                            {
                                string formattedValue = FormatDate(value);
                                if (formattedValue != null)
                                {
                                    value = formattedValue;
                                }
                            }
                            else if (childTreeNode.FieldType == "external" || childTreeNode.FieldType == "base64")
                            {
                                // External and base64 values are hidden in the tree; their content
                                // is fetched and shown only on demand through the show data
                                // command.
                                value = string.Empty;
                            }

                            childTreeNode.Value = value;
                        }

                        // Hidden nodes are not displayed
                        if (childTreeNode.FieldType != "hidden")
                        {
                            // Hidden nodes are skipped in the tree but their own children are
                            // never visited either, so search and path lookup cannot reach them.
                            yield return childTreeNode;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Does the node have children
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public bool HasChildren(XmlNode node)
        {
            // A node counts as a branch only if its first child is an element, whose Value is
            // null; text, CDATA and comment first children have a value.
            return node.ChildNodes.Count > 0 && node.ChildNodes[0].Value == null;
        }

        public async System.Threading.Tasks.Task<IEnumerable> SearchChildrenAsync(string searchText, object node)
        {
            return await SearchChildren(searchText, node);
        }

        /// <summary>
        /// Search node descendants for the search text specified.
        /// </summary>
        /// <param name="searchText"></param>
        /// <param name="node"></param>
        /// <returns></returns>
        private async System.Threading.Tasks.Task<List<ImageSupportDataNodeViewModel>> SearchChildren(string searchText, object node)
        {
            List<ImageSupportDataNodeViewModel> searchResults = new List<ImageSupportDataNodeViewModel>();
            IEnumerable children = GetChildren(node);

            foreach (var child in children)
            {
                if (child is ImageSupportDataNodeViewModel xmlNode)
                {
                    // Terms are matched with OR semantics: one matching term is enough to add the
                    // node, and the break stops checking the rest.
                    var searchTerms = searchText.Split(new char[] { ImageSupportDataModel.SearchTermDelimiter });

                    foreach (var searchTerm in searchTerms)
                    {
                        if (searchTerm.Length == 0)
                            continue;

                        var nodeNames = xmlNode.Name.Split('(');
                        if (nodeNames.Length >= 1 )
                        {
                            // Matching is case-insensitive on the name before any " (" suffix, or
                            // on the displayed value, which is the formatted date rather than the
                            // raw value.
                            if (nodeNames[0].Contains(searchTerm, StringComparison.OrdinalIgnoreCase) ||
                                (xmlNode.Value is string && xmlNode.Value.ToString().Contains(searchTerm, StringComparison.OrdinalIgnoreCase)))
                            {
                                // avoid "#text" nodes that show the parent node's info
                                if (xmlNode.Name != "#text")
                                {
                                    (child as ImageSupportDataNodeViewModel).ShowNodePath = true;
                                    searchResults.Add(child as ImageSupportDataNodeViewModel);
                                    break;
                                }
                            }
                        }
                    }

                    // Recursion visits every descendant, so the whole visible tree is built in
                    // memory for each search; results come out in depth-first document order.
                    foreach (var childResult in await SearchChildren(searchText, (ImageSupportDataNodeViewModel)child))
                    {
                        searchResults.Add(childResult);
                    }
                }
            }

            return searchResults;
        }

        /// <summary>
        /// Get the value of the node specified.
        /// The node path is in the format:
        /// NODE_OBJECT/NODE_OBJECT/NODE_OBJECT
        /// or
        /// NODE_OBJECT/NODE_OBJECT[NODE_INDEX]/NODE_OBJECT 
        /// </summary>
        /// <param name="nodePath"></param>
        /// <returns></returns>
        public string GetNodeValue(string nodePath)
        {
            // Format of the path is NODE/NODE/NODE
            // or
            // NODE/NODE[NODE_INDEX]/NODE
            string[] nodes = nodePath.Split('/');
            ImageSupportDataNodeViewModel child = null;

            int split = 0;
            foreach (var nodeName in nodes)
            {
                // split counts path segments, so a value is returned only when the match happens
                // on the last segment.
                split += 1;
                // The lookup fails early with the empty string if a segment has no match.
                bool found = false;
                foreach (ImageSupportDataNodeViewModel node in GetChildren(child))
                {
                    // Match on the name or the short name
                    if (node.Name == nodeName || node.ShortName == nodeName)
                    {
                        child = node;
                        found = true;

                        if (split == nodes.Length)
                        {
                            // Value is only set for nodes with a text first child; a matched
                            // branch node has a null Value and yields the empty string.
                            return child.Value?.ToString() ?? "";
                        }
                    }
                }
                if (!found)
                {
                    return "";
                }
            }
            // The empty string means no node matched the full path.
            return "";
        }
        #endregion // Public methods
    }
}
