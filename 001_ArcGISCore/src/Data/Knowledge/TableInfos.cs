using System;
using ArcGIS.Core.Data.Exceptions;

namespace ArcGIS.Core.Data.Knowledge
{
	/// <summary>
	/// Class that contains Provenance information for a KnowledgeGraph
	/// </summary>
	public sealed class ProvenancePropertyInfo
	{
		/// <summary>
		/// Constructor for ProvenancePropertyInfo
		/// </summary>
		/// <param name="typeName">Type Name</param>
		/// <param name="instanceID">Instance ID</param>
		/// <param name="property">Property</param>
		/// <param name="sourceType">Source Type</param>
		/// <param name="sourceName">Source Name</param>
		/// <param name="source">Source</param>
		/// <param name="comment">Comment</param>
		internal ProvenancePropertyInfo(string typeName, string instanceID, string property,
			string sourceType, string sourceName, string source, string comment)
		{
			// Each argument is a property name in the graph schema, not a value. The constructor
			// stores them unchecked and never copies them.
			ProvenanceTypeNamePropertyName = typeName;
			ProvenanceInstanceIDPropertyName = instanceID;
			ProvenanceFieldNamePropertyName = property;
			ProvenanceSourceTypePropertyName = sourceType;
			ProvenanceSourceNamePropertyName = sourceName;
			ProvenanceSourcePropertyName = source;
			ProvenanceCommentPropertyName = comment;
		}

		/// <summary>
		/// Gets the name of the provenance type name
		/// </summary>
		public string ProvenanceTypeNamePropertyName { get; internal set; }

		/// <summary>
		/// Gets the name of the provenance instance id
		/// </summary>
		public string ProvenanceInstanceIDPropertyName { get; internal set; }

		/// <summary>
		/// Gets the name of the provenance field name
		/// </summary>
		public string ProvenanceFieldNamePropertyName { get; internal set; }

		/// <summary>
		/// Gets the name of the provenance source type
		/// </summary>
		public string ProvenanceSourceTypePropertyName { get; internal set; }

		/// <summary>
		/// Gets the name of the provenance source name
		/// </summary>
		public string ProvenanceSourceNamePropertyName { get; internal set; }

		/// <summary>
		/// Gets the name of the provenance source
		/// </summary>
		public string ProvenanceSourcePropertyName { get; internal set; }

		/// <summary>
		/// Gets the name of the provenance comment
		/// </summary>
		public string ProvenanceCommentPropertyName { get; internal set; }
	}

	/// <summary>
	/// Class that contains Document information for a KnowledgeGraph
	/// </summary>
	public sealed class DocumentPropertyInfo
	{
		/// <summary>
		/// Constructor for DocumentPropertyInfo
		/// </summary>
		/// <param name="name">Document name</param>
		/// <param name="text">Document text</param>
		/// <param name="url">Url to document</param>
		/// <param name="contentType">Document content type</param>
		/// <param name="title">Document title</param>
		/// <param name="fileExtension">Document file extension</param>
		/// <param name="keywords">Document keywords</param>
		/// <param name="metadata">Document metadata</param>
		/// <param name="shape">Document shape</param>
		internal DocumentPropertyInfo(string name, string text, string url, string contentType,
			string title, string fileExtension, string keywords, string metadata, string shape)
		{
			// Each argument is the name of a document property in the graph schema. The
			// constructor stores them with no checks.
			DocumentNamePropertyName = name;
			DocumentTextPropertyName = text;
			DocumentUrlPropertyName = url;
			DocumentContentTypePropertyName = contentType;
			DocumentTitlePropertyName = title;
			DocumentFileExtensionPropertyName = fileExtension;
			DocumentKeywordsPropertyName = keywords;
			DocumentMetadataPropertyName = metadata;
			DocumentShapePropertyName = shape;
		}

		/// <summary>
		/// Gets the name of the Document Name property
		/// </summary>
		public string DocumentNamePropertyName { get; internal set; }

		/// <summary>
		/// Gets the name of the Document Text property
		/// </summary>
		public string DocumentTextPropertyName { get; internal set; }

		/// <summary>
		/// Gets the name of the Document Url property
		/// </summary>
		public string DocumentUrlPropertyName { get; internal set; }

		/// <summary>
		/// Gets the name of the Document Content Type property
		/// </summary>
		public string DocumentContentTypePropertyName { get; internal set; }

		/// <summary>
		/// Gets the name of the Document Title property
		/// </summary>
		public string DocumentTitlePropertyName { get; internal set; }

		/// <summary>
		/// Gets the name of the Document File Extension property
		/// </summary>
		public string DocumentFileExtensionPropertyName { get; internal set; }

		/// <summary>
		/// Gets the name of the Document Keywords property
		/// </summary>
		public string DocumentKeywordsPropertyName { get; internal set; }

		/// <summary>
		/// Gets the name of the Document Metadata property
		/// </summary>
		public string DocumentMetadataPropertyName { get; internal set; }

		/// <summary>
		/// Gets the name of the Document Shape property
		/// </summary>
		public string DocumentShapePropertyName { get; internal set; }
	}

	/// <summary>
	/// Contains all the Known Property information for a KnowledgeGraph
	/// </summary>
	public sealed class KnowledgeGraphPropertyInfo
	{
		/// <summary>
		/// OIDName and LocalOIDName are internal only and are filled from the same global info as
		/// the public property names.
		/// </summary>
		internal string OIDName;
		internal string LocalOIDName;

		internal KnowledgeGraphPropertyInfo(ArcGIS.Core.Internal.KnowledgeGraphGlobalnfo globalInfo)
		{
			GlobalIDPropertyName = globalInfo.GlobalIDName;
			OriginIDPropertyName = globalInfo.OriginIDName;
			DestinationIDPropertyName = globalInfo.DestinationIDName;
			IDPropertyName = globalInfo.IDName;
			OIDName = globalInfo.OIDName;
			LocalOIDName = globalInfo.LocalOIDName;

			SupportsSearch = globalInfo.SupportsSearch;

			SupportsProvenance = globalInfo.SupportsProvenance;
			// The provenance name and info are filled only when provenance is supported. Otherwise
			// the name becomes an empty string and the info becomes null.
			if (SupportsProvenance)
			{
				ProvenanceTypeName = globalInfo.ProvenanceTableName;
				ProvenancePropertyInfo = new ProvenancePropertyInfo(
					globalInfo.ProvenanceTypeNameFieldName,
					globalInfo.ProvenanceInstanceIDFieldName,
					globalInfo.ProvenancePropertyNameFieldName,
					globalInfo.ProvenanceSourceTypeFieldName,
					globalInfo.ProvenanceSourceNameFieldName,
					globalInfo.ProvenanceSourceFieldName,
					globalInfo.ProvenanceCommentFieldName);
			}
			else
			{
				// When provenance is unsupported, callers should test SupportsProvenance rather
				// than check ProvenanceTypeName for null, because the name is empty and never
				// null.
				ProvenanceTypeName = "";
				ProvenancePropertyInfo = null;
			}

			SupportsDocuments = globalInfo.SupportsDocuments;
			// Documents follow the same rule as provenance. The names are filled only when
			// documents are supported; otherwise the type names become empty strings and
			// DocumentPropertyInfo becomes null.
			if (SupportsDocuments)
			{
				DocumentTypeName = globalInfo.DocumentTableName;
				HasDocumentTypeName = globalInfo.HasDocumentTableName;
				DocumentPropertyInfo = new DocumentPropertyInfo(
					globalInfo.DocumentNameFieldName,
					globalInfo.DocumentTextFieldName,
					globalInfo.DocumentUrlFieldName,
					globalInfo.DocumentContentTypeFieldName,
					globalInfo.DocumentTitleFieldName,
					globalInfo.DocumentFileExtensionFieldName,
					globalInfo.DocumentKeywordsFieldName,
					globalInfo.DocumentMetadataFieldName,
					globalInfo.DocumentShapeFieldName);
			}
			else
			{
				DocumentTypeName = "";
				HasDocumentTypeName = "";
				DocumentPropertyInfo = null;
			}
		}

		/// <summary>
		/// Gets the name of the GlobalID Property
		/// </summary>
		public string GlobalIDPropertyName { get; internal set; }

		/// <summary>
		/// Gets the name of the ID Property
		/// </summary>
		public string IDPropertyName { get; internal set; }

		/// <summary>
		/// Gets the name of the OriginID Property
		/// </summary>
		public string OriginIDPropertyName { get; internal set; }

		/// <summary>
		/// Gets the name of the DestinationID Property
		/// </summary>
		public string DestinationIDPropertyName { get; internal set; }

		/// <summary>
		/// Does the KnowledgeGraph support provenance information?
		/// </summary>
		public bool SupportsProvenance { get; internal set; }

		/// <summary>
		/// Name of Provenance Type
		/// </summary>
		public string ProvenanceTypeName { get; internal set; }

		/// <summary>
		/// Provenance Property Info.
		/// </summary>
		/// <remarks>Only non null when SupportsProvenance is true.</remarks>
		public ProvenancePropertyInfo ProvenancePropertyInfo { get; internal set; }

		/// <summary>
		/// Does the KnowledgeGraph support Documents
		/// </summary>
		public bool SupportsDocuments { get; internal set; }

		/// <summary>
		/// Name of Document Type
		/// </summary>
		public string DocumentTypeName { get; internal set; }

		/// <summary>
		/// Name of HasDocument type
		/// </summary>
		public string HasDocumentTypeName { get; internal set; }

		/// <summary>
		/// Document Property Info
		/// </summary>
		/// <remarks>Only non null when SupportsDocuments is true.</remarks>
		public DocumentPropertyInfo DocumentPropertyInfo { get; internal set; }

		/// <summary>
		/// Does the KnowledgeGraph support Search Functions
		/// </summary>
		public bool SupportsSearch { get; internal set; }
	}
}
