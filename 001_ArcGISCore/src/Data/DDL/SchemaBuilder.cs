using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Data.Knowledge;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data.DDL.Knowledge;
using static ArcGIS.Core.Internal.Interop;

namespace ArcGIS.Core.Data.DDL;

/// <summary>
/// Provides schema definition functionality.
/// </summary>
/// <remarks>Instances of this type are reusable, but not thread-safe.</remarks>
public sealed class SchemaBuilder
{
  #region Member Variables

  [EditorBrowsable(EditorBrowsableState.Never)]
  private readonly Datastore _datastore;

  [EditorBrowsable(EditorBrowsableState.Never)]
  private readonly List<Token> _tokens;

  [EditorBrowsable(EditorBrowsableState.Never)]
  private readonly List<string> _errorMessages;

  #endregion

  #region Constructors

  /// <summary>
  /// Initializes a new instance of the <see cref="SchemaBuilder"/> class with a <see cref="Geodatabase"/> as
  /// the datasource.
  /// </summary>
  /// <param name="geodatabase"> <see cref="Geodatabase"/> </param>
  public SchemaBuilder(Geodatabase geodatabase)
  {
    GeodatabaseUtil.ThrowIfArgumentIsNull(geodatabase, nameof(geodatabase));
    geodatabase.ValidateCall();

    GeodatabaseType type = geodatabase.GetGeodatabaseType();
    // Only local, remote and memory geodatabases are accepted. Other geodatabase types are
    // rejected at construction, so later casts to Geodatabase rely on this.
    if (type != GeodatabaseType.LocalDatabase &&
        type != GeodatabaseType.RemoteDatabase &&
        type != GeodatabaseType.Memory)
    {
      throw new ArgumentException($"{nameof(SchemaBuilder)} does not support this type of geodatabase.");
    }

    _datastore = geodatabase;
    _tokens = [];
    _errorMessages = [];
  }

  /// <summary>
  /// Initializes a new instance of the <see cref="SchemaBuilder"/> class with a <see cref="KnowledgeGraph"/>
  /// as the datasource.
  /// </summary>
  /// <param name="knowledgeGraph"> <see cref="KnowledgeGraph"/> </param>
  public SchemaBuilder(KnowledgeGraph knowledgeGraph)
  {
    GeodatabaseUtil.ThrowIfArgumentIsNull(knowledgeGraph, nameof(knowledgeGraph));
    knowledgeGraph.ValidateCall();

    _datastore = knowledgeGraph;
    _tokens = [];
    _errorMessages = [];
  }

  #endregion

  #region Properties

  /// <summary>
  /// Gets a collection of the error messages that resulted from executing <see cref="Build" />.
  /// </summary>
  public IReadOnlyList<string> ErrorMessages => _errorMessages;

  /// <summary>
  /// This method clears the error messages.
  /// </summary>
  internal void ClearErrorMessages()
  {
    // The null-conditional is never needed after construction, since both constructors set this
    // list.
    _errorMessages?.Clear();
  }

  /// <summary>
  /// Gets a collection of the <see cref="Token"/> objects created by performing schema operations.
  /// </summary>
  internal IReadOnlyList<Token> Tokens => _tokens;

  internal Datastore Datastore => _datastore;

  #endregion

  #region Geodatabase Management

  /// <summary>
  /// Creates a <see cref="Geodatabase"/> using the parameters in the specified
  /// <see cref="FileGeodatabaseConnectionPath"/> object.
  /// </summary>
  /// <param name="fileGeodatabaseConnectionPath">
  ///   <see cref="FileGeodatabaseConnectionPath"/>
  /// </param>
  /// <exception cref="ArgumentException"/>
  /// <exception cref="GeodatabaseWorkspaceException"/>
  /// <exception href="https://docs.microsoft.com/dotnet/api/system.io.ioexception">IOException</exception>
  /// <remarks>
  /// Use <see cref="DeleteGeodatabase(FileGeodatabaseConnectionPath)"/> to delete the instantiated <see cref="Geodatabase"/>.
  /// </remarks>
  public static Geodatabase CreateGeodatabase(
    FileGeodatabaseConnectionPath fileGeodatabaseConnectionPath)
  {
    GeodatabaseUtil.ThrowIfArgumentIsNull(fileGeodatabaseConnectionPath,
      nameof(fileGeodatabaseConnectionPath));

    string localPath = fileGeodatabaseConnectionPath.Path.LocalPath;
    // A file geodatabase is a folder, so existence is tested with Directory.Exists. Mobile
    // geodatabases and graphs are single files and use File.Exists.
    if (Directory.Exists(localPath))
    {
      throw new GeodatabaseWorkspaceException(
        "The workspace already exists.");
    }

    (string directoryPath, string geodatabaseName) =
      GetDirectoryPathAndGeodatabaseNameFromLocalPath(localPath, ".gdb");

    try
    {
      return new Geodatabase(ArcGIS.Core.Internal.Interop.SchemaBuilder.SchemaBuilder_CreateFileGeodatabase(directoryPath, geodatabaseName), false);
    }
    catch (COMException ex)
    {
      throw GeodatabaseExceptionUtil.TranslateException(ex);
    }
  }

  /// <summary>
  /// Create the <see cref="KnowledgeGraph"/> using the parameters in the specified
  /// <see cref="KnowledgeGraphConnectionProperties"/> object.
  /// </summary>
  /// <param name="kgConnectionPath"> <see cref="KnowledgeGraphConnectionProperties"></see></param>
  /// <exception cref="ArgumentException">Exception is thrown if the <see cref="KnowledgeGraphConnectionProperties.PathOrURL"/>
  /// contains a url.</exception>
  /// <exception cref="GeodatabaseWorkspaceException">Exception is thrown if the workspace already exists.
  /// </exception>
  /// <remarks>
  /// Use <see cref="DeleteGeodatabase(FileGeodatabaseConnectionPath)"/> to delete the file knowledge graph.
  /// </remarks>
  public static KnowledgeGraph CreateFileKnowledgeGraph(
    KnowledgeGraphConnectionProperties kgConnectionPath)
  {
    GeodatabaseUtil.ThrowIfArgumentIsNull(kgConnectionPath, nameof(kgConnectionPath));

    // throw an exception since url is not supported yet.
    Uri pathOrUrl = kgConnectionPath.PathOrURL;
    // Only http and https schemes are rejected here. Any other scheme continues to the local path
    // handling.
    if (pathOrUrl.Scheme == Uri.UriSchemeHttp || pathOrUrl.Scheme == Uri.UriSchemeHttps)
    {
      throw new ArgumentException(@"This method can only be used with a local path");
    }

    // Check whether the .knowledgegraph exists
    string localPath = kgConnectionPath.PathOrURL.LocalPath;
    if (File.Exists(localPath))
    {
      throw new GeodatabaseWorkspaceException("The file knowledge graph already exists.");
    }

    // get directory and file name
    (string directoryPath, string fileName) =
      GetDirectoryPathAndGeodatabaseNameFromLocalPath(localPath, ".knowledgegraph", "knowledge graph");

    try
    {
      return new KnowledgeGraph(ArcGIS.Core.Internal.Interop.SchemaBuilder.SchemaBuilder_CreateFileKnowledgeGraph(directoryPath, fileName, string.Empty));
    }
    catch (COMException ex)
    {
      throw GeodatabaseExceptionUtil.TranslateException(ex);
    }
  }

  /// <summary>
  /// Creates a <see cref="Geodatabase"/> using the parameters in the specified
  /// <see cref="MobileGeodatabaseConnectionPath"/> object.
  /// </summary>
  /// <param name="mobileGeodatabaseConnectionPath">
  ///   <see cref="MobileGeodatabaseConnectionPath"/>
  /// </param>
  /// <exception cref="ArgumentException"/>
  /// <exception cref="GeodatabaseWorkspaceException"/>
  /// <exception href="https://docs.microsoft.com/dotnet/api/system.io.ioexception">IOException</exception>
  /// <remarks>
  /// Use <see cref="DeleteGeodatabase(MobileGeodatabaseConnectionPath)"/> to delete the instantiated <see cref="Geodatabase"/>.
  /// </remarks>
  public static Geodatabase CreateGeodatabase(
    MobileGeodatabaseConnectionPath mobileGeodatabaseConnectionPath)
  {
    GeodatabaseUtil.ThrowIfArgumentIsNull(mobileGeodatabaseConnectionPath,
      nameof(mobileGeodatabaseConnectionPath));

    string localPath = mobileGeodatabaseConnectionPath.Path.LocalPath;
    if (File.Exists(localPath))
    {
      throw new GeodatabaseWorkspaceException(
        "The workspace already exists.");
    }

    (string directoryPath, string geodatabaseName) =
      GetDirectoryPathAndGeodatabaseNameFromLocalPath(localPath, ".geodatabase");

    try
    {
      return new Geodatabase(ArcGIS.Core.Internal.Interop.SchemaBuilder.SchemaBuilder_CreateMobileGeodatabase(directoryPath, geodatabaseName), false);
    }
    catch (COMException ex)
    {
      throw GeodatabaseExceptionUtil.TranslateException(ex);
    }
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  private static (string path, string geodatabaseName) GetDirectoryPathAndGeodatabaseNameFromLocalPath(
    string localPath, string extension, string extension_type = "geodatabase")
  {
    // The limit counts the whole local path. For example, a 216-character path is rejected before
    // any name parsing.
    if (localPath.Length > 215)
    {
      throw new ArgumentException(
        "The length of the local path cannot exceed 215 characters.");
    }

    DirectoryInfo directoryInfo = new DirectoryInfo(localPath);
    // The parent folder becomes the creation location and the last path segment becomes the name.
    string directoryPath = directoryInfo.Parent.FullName;
    string geodatabaseName = Path.GetFileName(localPath);

    // The extension test is case-insensitive. For example, "Data.GDB" passes for ".gdb".
    if (geodatabaseName == null || !geodatabaseName.EndsWith(extension, StringComparison.OrdinalIgnoreCase))
    {
      throw new ArgumentException($"The {extension_type} name is invalid.");
    }

    // Trimming happens after the extension test. A trailing space therefore fails the extension
    // check first.
    geodatabaseName = geodatabaseName.Trim();

    // The name must have at least one character before the extension. For example, ".gdb" alone is
    // rejected.
    if (geodatabaseName.Length <= extension.Length)
    {
      throw new ArgumentException($"The {extension_type} name is invalid.");
    }

    return (directoryPath, geodatabaseName);
  }

  /// <summary>
  /// Creates a <see cref="Geodatabase"/> using the parameters in the specified
  /// <see cref="MemoryConnectionProperties"/> object.
  /// </summary>
  /// <param name="memoryConnectionProperties">
  ///   <see cref="MemoryConnectionProperties"/>
  /// </param>
  /// <returns></returns>
  /// <exception cref="ArgumentException"/>
  /// <exception cref="GeodatabaseWorkspaceException"/>
  /// <remarks>
  /// Use <see cref="DeleteGeodatabase(MemoryConnectionProperties)"/> to delete the instantiated <see cref="Geodatabase"/>.
  /// </remarks>
  public static Geodatabase CreateGeodatabase(
    MemoryConnectionProperties memoryConnectionProperties)
  {
    GeodatabaseUtil.ThrowIfArgumentIsNull(memoryConnectionProperties,
      nameof(memoryConnectionProperties));

    try
    {
      return new Geodatabase(ArcGIS.Core.Internal.Interop.SchemaBuilder.SchemaBuilder_CreateMemoryGeodatabase(memoryConnectionProperties.Name), false);
    }
    catch (COMException ex)
    {
      throw GeodatabaseExceptionUtil.TranslateException(ex);
    }
  }

  /// <summary>
  /// Deletes the local file geodatabase indicated by the
  /// <paramref name="fileGeodatabaseConnectionPath"/> parameter.
  /// </summary>
  /// <param name="fileGeodatabaseConnectionPath">
  ///   <see cref="FileGeodatabaseConnectionPath"/>
  /// </param>
  /// <exception cref="ArgumentException"/>
  /// <exception cref="GeodatabaseNotFoundOrOpenedException"/>
  /// <exception href="https://docs.microsoft.com/dotnet/api/system.io.ioexception">IOException</exception>
  /// <remarks>
  /// The caller must ensure that all <see cref="Geodatabase"/> instances referencing the specified file
  /// geodatabase are disposed prior to invoking this method. Furthermore, this method will fail if a file lock
  /// exists on the geodatabase (e.g. another process has the geodatabase open).
  /// </remarks>
  public static void DeleteGeodatabase(
    FileGeodatabaseConnectionPath fileGeodatabaseConnectionPath)
  {
    GeodatabaseUtil.ThrowIfArgumentIsNull(fileGeodatabaseConnectionPath,
      nameof(fileGeodatabaseConnectionPath));

    string localPath = fileGeodatabaseConnectionPath.Path.LocalPath;

    // Existence is tested before the length limit, so a long path that does not exist reports
    // not-found rather than the length error.
    if (!Directory.Exists(localPath))
    {
      throw new GeodatabaseNotFoundOrOpenedException();
    }
    else if (localPath.Length > 215)
    {
      throw new ArgumentException(
        "The length of the local path cannot exceed 215 characters.");
    }

    try
    {
      ArcGIS.Core.Internal.Interop.SchemaBuilder.SchemaBuilder_DeleteFileGeodatabase(localPath);
    }
    catch (COMException ex)
    {
      // This HRESULT from the native delete is reported as not found or still opened. Other
      // failures are translated normally.
      if (ex.HResult == unchecked((int)0x80004005))
      {
        throw new GeodatabaseNotFoundOrOpenedException();
      }

      throw GeodatabaseExceptionUtil.TranslateException(ex);
    }
  }

  /// <summary>
  /// Deletes the local mobile geodatabase indicated by the
  /// <paramref name="mobileGeodatabaseConnectionPath"/> parameter.
  /// </summary>
  /// <param name="mobileGeodatabaseConnectionPath">
  ///   <see cref="MobileGeodatabaseConnectionPath"/>
  /// </param>
  /// <exception cref="ArgumentException"/>
  /// <exception cref="GeodatabaseNotFoundOrOpenedException"/>
  /// <exception href="https://docs.microsoft.com/dotnet/api/system.io.ioexception">IOException</exception>
  /// <remarks>
  /// The caller must ensure that all <see cref="Geodatabase"/> instances referencing the specified mobile
  /// geodatabase are disposed prior to invoking this method. Furthermore, this method will fail if a file lock
  /// exists on the geodatabase (e.g. another process has the geodatabase open).
  /// </remarks>
  public static void DeleteGeodatabase(
    MobileGeodatabaseConnectionPath mobileGeodatabaseConnectionPath)
  {
    GeodatabaseUtil.ThrowIfArgumentIsNull(mobileGeodatabaseConnectionPath,
      nameof(mobileGeodatabaseConnectionPath));

    string localPath = mobileGeodatabaseConnectionPath.Path.LocalPath;
    if (!File.Exists(localPath))
    {
      throw new GeodatabaseNotFoundOrOpenedException();
    }
    else if (localPath.Length > 215)
    {
      throw new ArgumentException(
        "The length of the local path cannot exceed 215 characters.");
    }

    try
    {
      ArcGIS.Core.Internal.Interop.SchemaBuilder.SchemaBuilder_DeleteMobileGeodatabase(localPath);
    }
    catch (COMException ex)
    {
      throw GeodatabaseExceptionUtil.TranslateException(ex);
    }
  }

  /// <summary>
  /// Deletes the memory geodatabase indicated by the
  /// <paramref name="memoryConnectionProperties"/> parameter.
  /// </summary>
  /// <param name="memoryConnectionProperties">
  ///   <see cref="MemoryConnectionProperties"/>
  /// </param>
  /// <exception cref="ArgumentException"/>
  /// <exception cref="GeodatabaseNotFoundOrOpenedException"/>
  public static void DeleteGeodatabase(MemoryConnectionProperties memoryConnectionProperties)
  {
    GeodatabaseUtil.ThrowIfArgumentIsNull(memoryConnectionProperties, nameof(memoryConnectionProperties));
    try
    {
      ArcGIS.Core.Internal.Interop.SchemaBuilder.SchemaBuilder_DeleteMemoryGeodatabase(memoryConnectionProperties.Name);
    }
    catch (COMException ex)
    {
      // As with file geodatabases, this HRESULT maps to not found or still opened for the named
      // memory geodatabase.
      if (ex.HResult == unchecked((int)0x80004005))
      {
        throw new GeodatabaseNotFoundOrOpenedException();
      }

      throw GeodatabaseExceptionUtil.TranslateException(ex);
    }
  }

  #endregion

  #region Build

  /// <summary>
  /// Executes the operations indicated by the enqueued tokens.
  /// </summary>
  /// <exception href="https://docs.microsoft.com/dotnet/api/system.invalidoperationexception">
  /// InvalidOperationException
  /// </exception>
  /// <returns> indicates success/failure.</returns>
  /// <remarks>
  /// This method does not handle the exceptions from the tokens or consecutive calls. Partial data definition
  /// may have occurred.
  /// </remarks>
  public bool Build()
  {
    // An empty queue is treated as a caller error rather than a successful no-op.
    if (_tokens.Count < 1)
    {
      throw new InvalidOperationException("There are no enqueued operations to run.");
    }

    if (_datastore != null)
    {
      _datastore.ValidateCall();
      // Schema changes are refused while an edit session is open on the same datastore.
      GeodatabaseUtil.ThrowIfEditingIsInProgressOnDatastore(_datastore);
    }

    // Whitespace is preserved so that each token's XML reaches the datastore unchanged.
    var doc = new XmlDocument { PreserveWhitespace = true };
    XmlNode root = doc.AppendChild(doc.CreateElement("operations"));

    // Tokens are combined in the order they were enqueued. Creates that others depend on, such as
    // a domain or a feature dataset, must be enqueued before the operations that use them.
    foreach (Token token in _tokens)
    {
      doc.LoadXml(token.OperationsXml);
      root.AppendChild(doc.FirstChild);
    }

    // The queue and earlier error messages are cleared before the native call. A Build that throws
    // therefore leaves no tokens to retry; the caller must enqueue them again.
    Clear();

    try
    {
      // The whole queue goes to the datastore as one operations document. Per-operation failures
      // come back in the result XML rather than as exceptions.
      ArcGIS.Core.Internal.Interop.SchemaBuilder.SchemaBuilder_Build(_datastore.Handle, root.OuterXml, out string errorDescriptionXml);
      ProcessOperationResults(errorDescriptionXml);
      // Success means no error messages were collected. Partial schema changes may already have
      // been applied when this returns false.
      return _errorMessages.Count == 0;
    }
    catch (COMException ex)
    {
      throw GeodatabaseExceptionUtil.TranslateException(ex);
    }
  }

  /// <summary>
  /// This method clears the operation\error collections.
  /// </summary>
  internal void Clear()
  {
    _tokens.Clear();
    _errorMessages.Clear();
  }

  /// <summary>
  /// This method is used to manually build an operation by its xml instead of through tokens and is for
  /// internal use only (i.e. does not support adding to _tokens).
  /// </summary>
  internal bool BuildOperationInternal(string operationXml)
  {
    // This path does not touch _tokens or Clear. It also does not reset _errorMessages, so
    // messages from this call are appended after any existing ones.
    if (_datastore != null)
    {
      _datastore.ValidateCall();
      GeodatabaseUtil.ThrowIfEditingIsInProgressOnDatastore(_datastore);
    }

    var doc = new XmlDocument { PreserveWhitespace = true };
    XmlNode root = doc.AppendChild(doc.CreateElement("operations"));
    doc.LoadXml(operationXml);
    root.AppendChild(doc.FirstChild);

    try
    {
      string errorDescriptionXml = "";
      ArcGIS.Core.Internal.Interop.SchemaBuilder.SchemaBuilder_Build(_datastore.Handle, root.OuterXml, out errorDescriptionXml);
      // The result counts error elements returned for this single operation, independent of any
      // earlier messages in _errorMessages.
      int numErrors = ProcessOperationResults(errorDescriptionXml);
      return numErrors == 0;
    }
    catch (COMException ex)
    {
      throw GeodatabaseExceptionUtil.TranslateException(ex);
    }
  }

  #endregion

  #region Delete

  /// <summary>
  /// Enqueues a delete operation for the specified dataset.
  /// </summary>
  /// <param name="description">The <see cref="Description"/> to delete.</param>
  public void Delete(Description description)
  {
    GeodatabaseUtil.ThrowIfArgumentIsNull(description, nameof(description));
    ThrowIfWrongDataSourceForDescription(description);

    // Derived descriptions are tested before their base types, for the same reason as in Rename.
    if (description is AnnotationFeatureClassDescription annoFeatureClass)
    {
      _tokens.Add(new AnnotationFeatureClassToken("DeleteAnnotationFeatureClass",
          annoFeatureClass));
    }
    else if (description is DimensionFeatureClassDescription dimensionFeatureClass)
    {
      _tokens.Add(new DimensionFeatureClassToken("DeleteDimensionFeatureClass",
          dimensionFeatureClass));
    }
    else if (description is FeatureClassDescription featureClass)
    {
      _tokens.Add(new FeatureClassToken("DeleteFeatureClass", featureClass));
    }
    else if (description is TableDescription table)
    {
      _tokens.Add(new TableToken("DeleteTable", table));
    }
    else if (description is CodedValueDomainDescription codedValueDomain)
    {
      _tokens.Add(new CodedValueDomainToken("DeleteCodedValueDomain",
                codedValueDomain));
    }
    else if (description is RangeDomainDescription rangeDomain)
    {
      _tokens.Add(new RangeDomainToken("DeleteRangeDomain", rangeDomain));
    }
    else if (description is FeatureDatasetDescription featureDataset)
    {
      _tokens.Add(new FeatureDatasetToken("DeleteFeatureDataset", featureDataset));
    }
    else if (description is AttributedRelationshipClassDescription arcDescription)
    {
      _tokens.Add(new AttributedRelationshipClassToken(
                "DeleteAttributedRelationshipClass", arcDescription));
    }
    else if (description is RelationshipClassDescription relationshipClassDescription)
    {
      _tokens.Add(new RelationshipClassToken("DeleteRelationshipClass",
                relationshipClassDescription));
    }
    else if (description is AttributeIndexDescription attributeIndex)
    {
      // The single-field OID index is refused before it is queued.
      ThrowIfDeletingFIDIndex(attributeIndex);
      _tokens.Add(new IndexToken("DeleteAttributeIndex", attributeIndex));
    }
    else if (description is SpatialIndexDescription spatialIndex)
    {
      _tokens.Add(new IndexToken("DeleteSpatialIndex", spatialIndex));
    }
    else if (description is KnowledgeGraphEntityTypeDescription kgEntityType)
    {
      _tokens.Add(new KnowledgeGraphTypeToken("DeleteEntityType", kgEntityType,
                (KnowledgeGraph)_datastore));
    }
    else if (description is KnowledgeGraphRelationshipTypeDescription kgRelationshipType)
    {
      _tokens.Add(new KnowledgeGraphTypeToken("DeleteRelationshipType", kgRelationshipType,
                (KnowledgeGraph)_datastore));
    }
    else
    {
      throw new ArgumentException("This type of object cannot be deleted.");
    }
  }

  #endregion

  #region Create

  /// <summary>
  /// Adds a token to create the table indicated by the specified <see cref="TableDescription"/> object.
  /// </summary>
  /// <param name="tableDescription"> Description of the table to be created. </param>
  /// <exception href="https://docs.microsoft.com/dotnet/api/system.argumentexception">ArgumentException
  /// </exception>
  /// <exception href="https://docs.microsoft.com/dotnet/api/system.argumentnullexception">
  /// ArgumentNullException
  /// </exception>
  /// <returns> Token that is used during Build </returns>
  public TableToken Create(TableDescription tableDescription)
  {
    GeodatabaseUtil.ThrowIfArgumentIsNull(tableDescription, nameof(tableDescription));
    ThrowIfWrongDataSourceForDescription(tableDescription);

    // A feature class description passed as a table is routed to the feature class overload so
    // that its extra validation runs.
    var featureClassDescription = tableDescription as FeatureClassDescription;
    if (featureClassDescription != null)
    {
      return Create(featureClassDescription);
    }

    ThrowIfInvalidPathLength(tableDescription.Name);
    ValidateSubtypes(tableDescription);
    // An empty alias is replaced by the name. This mutates the caller's description.
    SetTableAliasIfNecessary(tableDescription);
    var token = new TableToken("CreateTable", tableDescription);
    _tokens.Add(token);

    return token;
  }

  /// <summary>
  /// Adds a token to create the feature class indicated by the specified
  /// <see cref="FeatureClassDescription"/> object.
  /// </summary>
  /// <param name="featureClassDescription"> Description of the feature class to be created.</param>
  /// <exception href="https://docs.microsoft.com/dotnet/api/system.argumentexception">ArgumentException
  /// </exception>
  /// <exception href="https://docs.microsoft.com/dotnet/api/system.argumentnullexception">
  /// ArgumentNullException
  /// </exception>
  /// <returns> Token that is used during Build. </returns>
  public FeatureClassToken Create(FeatureClassDescription featureClassDescription)
  {
    GeodatabaseUtil.ThrowIfArgumentIsNull(featureClassDescription, nameof(featureClassDescription));
    ThrowIfWrongDataSourceForDescription(featureClassDescription);

    if (featureClassDescription is AnnotationFeatureClassDescription annotationFeatureClass)
    {
      return Create(annotationFeatureClass);
    }

    if (featureClassDescription is DimensionFeatureClassDescription dimensionFeatureClass)
    {
      return Create(dimensionFeatureClass);
    }

    ThrowIfInvalidPathLength(featureClassDescription.Name);
    ValidateSubtypes(featureClassDescription);
    SetTableAliasIfNecessary(featureClassDescription);

    var token = new FeatureClassToken("CreateFeatureClass", featureClassDescription);
    _tokens.Add(token);

    return token;
  }

  /// <summary>
  /// Adds a token to create the <see cref="KnowledgeGraph"/>object indicated by the specified
  /// <see cref="KnowledgeGraphTypeDescription"/>.
  /// </summary>
  /// <param name="namedObjectTypeDescription"> Description of to the kg named object type to be created.</param>
  /// <returns>Token that can be used during the Build </returns>
  /// <exception cref="ArgumentNullException"> Exception is thrown if the inputs are invalid </exception>
  /// <exception cref="ArgumentException"> Exception is thrown if the inputs are invalid </exception>
  public KnowledgeGraphTypeToken Create(KnowledgeGraphTypeDescription namedObjectTypeDescription)
  {
    GeodatabaseUtil.ThrowIfArgumentIsNull(namedObjectTypeDescription, nameof(namedObjectTypeDescription));
    ThrowIfWrongDataSourceForDescription(namedObjectTypeDescription);

    // An empty alias defaults to the type name. This changes the passed description.
    if (string.IsNullOrEmpty(namedObjectTypeDescription.AliasName))
    {
      namedObjectTypeDescription.AliasName = namedObjectTypeDescription.Name;
    }

    // get the datasource
    var kg = _datastore as KnowledgeGraph;
    // generate the token
    var token = new KnowledgeGraphTypeToken(namedObjectTypeDescription.GetOperation("Create"),
                                                    namedObjectTypeDescription, kg);
    _tokens.Add(token);

    return token;
  }

  /// <summary>
  /// Adds a token to create the feature class indicated by the specified
  /// <see cref="FeatureClassDescription"/> object.
  /// </summary>
  /// <param name="featureDatasetDescription"> Description of the feature dataset to be created.</param>
  /// <param name="featureClassDescription"> Description of the feature class to be created.</param>
  /// <exception href="https://docs.microsoft.com/dotnet/api/system.argumentexception">ArgumentException
  /// </exception>
  /// <exception href="https://docs.microsoft.com/dotnet/api/system.argumentnullexception">
  /// ArgumentNullException
  /// </exception>
  /// <returns> Token that is used during Build </returns>
  public FeatureClassToken Create(FeatureDatasetDescription featureDatasetDescription,
    FeatureClassDescription featureClassDescription)
  {
    GeodatabaseUtil.ThrowIfArgumentIsNull(featureDatasetDescription, nameof(featureDatasetDescription));
    GeodatabaseUtil.ThrowIfArgumentIsNull(featureClassDescription, nameof(featureClassDescription));

    ThrowIfWrongDataSourceForDescription(featureDatasetDescription);
    ThrowIfMemoryGeodatabase();

    if (featureClassDescription is AnnotationFeatureClassDescription annotationFeatureClass)
    {
      return Create(featureDatasetDescription, annotationFeatureClass);
    }

    if (featureClassDescription is DimensionFeatureClassDescription dimensionFeatureClass)
    {
      return Create(featureDatasetDescription, dimensionFeatureClass);
    }

    ThrowIfInvalidPathLength(featureClassDescription.Name);
    ValidateSubtypes(featureClassDescription);
    SetTableAliasIfNecessary(featureClassDescription);

    // Spatial references are compared by name only, case-insensitively. Two references with the
    // same name are treated as equal.
    if (!featureDatasetDescription.SpatialReference.Name.Equals(
            featureClassDescription.ShapeDescription.SpatialReference.Name, StringComparison.OrdinalIgnoreCase))
    {
      throw new ArgumentException("The Spatial References of the two Descriptions are different.");
    }

    var token = new FeatureClassToken("CreateFeatureClass",
        featureDatasetDescription, featureClassDescription);
    _tokens.Add(token);

    return token;
  }

  /// <summary>
  /// Adds a token to create the feature class indicated by the specified
  /// <see cref="AnnotationFeatureClassDescription"/> object.
  /// </summary>
  /// <param name="annotationFeatureClassDescription"> Description of the annotation feature class to be
  /// created.</param>
  /// <exception href="https://docs.microsoft.com/dotnet/api/system.argumentexception">ArgumentException
  /// </exception>
  /// <exception href="https://docs.microsoft.com/dotnet/api/system.argumentnullexception">
  /// ArgumentNullException
  /// </exception>
  /// <returns> Token that is used during Build </returns>
  public AnnotationFeatureClassToken Create(AnnotationFeatureClassDescription annotationFeatureClassDescription)
  {
    GeodatabaseUtil.ThrowIfArgumentIsNull(annotationFeatureClassDescription,
                                          nameof(annotationFeatureClassDescription));
    ThrowIfInvalidPathLength(annotationFeatureClassDescription.Name);
    ThrowIfWrongDataSourceForDescription(annotationFeatureClassDescription);
    ValidateSubtypes(annotationFeatureClassDescription);
    SetTableAliasIfNecessary(annotationFeatureClassDescription);

    // Feature-linked annotation is rejected for memory geodatabases; unlinked annotation is
    // allowed there.
    if (((Geodatabase) _datastore).GetGeodatabaseType() == GeodatabaseType.Memory &&
        annotationFeatureClassDescription.LinkedFeatureClassDescription != null)
    {
      throw new ArgumentException("Memory Geodatabase does not support feature-linked annotation feature classes.");
    }

    ThrowIfInvalidAnnotationFeatureClassProperties(annotationFeatureClassDescription);

    var token = new AnnotationFeatureClassToken("CreateAnnotationFeatureClass",
        annotationFeatureClassDescription);
    _tokens.Add(token);

    return token;
  }

  /// <summary>
  /// Adds a token to create the feature class indicated by the specified
  /// <see cref="AnnotationFeatureClassDescription"/> object.
  /// </summary>
  /// <param name="featureDatasetDescription"> Description of the feature dataset to be created.</param>
  /// <param name="annotationFeatureClassDescription"> Description of the annotation feature class to be
  /// created.</param>
  /// <exception href="https://docs.microsoft.com/dotnet/api/system.argumentexception">ArgumentException
  /// </exception>
  /// <exception href="https://docs.microsoft.com/dotnet/api/system.argumentnullexception">
  /// ArgumentNullException
  /// </exception>
  /// <returns> Token that is used during Build </returns>
  public AnnotationFeatureClassToken Create(FeatureDatasetDescription featureDatasetDescription,
  AnnotationFeatureClassDescription annotationFeatureClassDescription)
  {
    GeodatabaseUtil.ThrowIfArgumentIsNull(featureDatasetDescription, nameof(featureDatasetDescription));
    GeodatabaseUtil.ThrowIfArgumentIsNull(annotationFeatureClassDescription,
                                          nameof(annotationFeatureClassDescription));

    ThrowIfInvalidPathLength(annotationFeatureClassDescription.Name);
    ThrowIfWrongDataSourceForDescription(annotationFeatureClassDescription);
    ThrowIfMemoryGeodatabase();
    ValidateSubtypes(annotationFeatureClassDescription);
    SetTableAliasIfNecessary(annotationFeatureClassDescription);

    if (!featureDatasetDescription.SpatialReference.Name.Equals(
            annotationFeatureClassDescription.ShapeDescription.SpatialReference.Name, StringComparison.OrdinalIgnoreCase))
    {
      throw new ArgumentException("The Spatial References of the two Descriptions are different.");
    }

    ThrowIfInvalidAnnotationFeatureClassProperties(annotationFeatureClassDescription);

    var token = new AnnotationFeatureClassToken("CreateAnnotationFeatureClass",
        featureDatasetDescription, annotationFeatureClassDescription);
    _tokens.Add(token);

    return token;
  }

  /// <summary>
  /// Adds a token to create the feature class indicated by the specified
  /// <see cref="DimensionFeatureClassDescription"/> object.
  /// </summary>
  /// <param name="dimensionFeatureClassDescription"> Description of the annotation feature class to be
  /// created.</param>
  /// <exception href="https://docs.microsoft.com/dotnet/api/system.argumentexception">ArgumentException
  /// </exception>
  /// <exception href="https://docs.microsoft.com/dotnet/api/system.argumentnullexception">
  /// ArgumentNullException
  /// </exception>
  /// <returns> Token that is used during Build </returns>
  public DimensionFeatureClassToken Create(DimensionFeatureClassDescription dimensionFeatureClassDescription)
  {
    GeodatabaseUtil.ThrowIfArgumentIsNull(dimensionFeatureClassDescription, nameof(dimensionFeatureClassDescription));
    ThrowIfInvalidPathLength(dimensionFeatureClassDescription.Name);
    ThrowIfWrongDataSourceForDescription(dimensionFeatureClassDescription);
    SetTableAliasIfNecessary(dimensionFeatureClassDescription);
    ThrowIfInvalidDimensionFeatureClassProperties(dimensionFeatureClassDescription);

    DimensionFeatureClassToken token = new DimensionFeatureClassToken("CreateDimensionFeatureClass",
      dimensionFeatureClassDescription);
    _tokens.Add(token);

    return token;
  }

  /// <summary>
  /// Adds a token to create the feature class indicated by the specified
  /// <see cref="DimensionFeatureClassDescription"/> object.
  /// </summary>
  /// <param name="featureDatasetDescription"> Description of the feature dataset to be created.</param>
  /// <param name="dimensionFeatureClassDescription"> Description of the annotation feature class to be created.</param>
  /// <exception href="https://docs.microsoft.com/dotnet/api/system.argumentexception">ArgumentException
  /// </exception>
  /// <exception href="https://docs.microsoft.com/dotnet/api/system.argumentnullexception">
  /// ArgumentNullException
  /// </exception>
  /// <returns> Token that is used during Build </returns>
  public DimensionFeatureClassToken Create(FeatureDatasetDescription featureDatasetDescription,
    DimensionFeatureClassDescription dimensionFeatureClassDescription)
  {
    GeodatabaseUtil.ThrowIfArgumentIsNull(featureDatasetDescription, nameof(featureDatasetDescription));
    GeodatabaseUtil.ThrowIfArgumentIsNull(dimensionFeatureClassDescription, nameof(dimensionFeatureClassDescription));

    ThrowIfInvalidPathLength(dimensionFeatureClassDescription.Name);
    ThrowIfWrongDataSourceForDescription(dimensionFeatureClassDescription);
    ThrowIfMemoryGeodatabase();
    SetTableAliasIfNecessary(dimensionFeatureClassDescription);

    if (!featureDatasetDescription.SpatialReference.Name.Equals(
          dimensionFeatureClassDescription.ShapeDescription.SpatialReference.Name, StringComparison.OrdinalIgnoreCase))
    {
      throw new ArgumentException("The Spatial References of the two Descriptions are different.");
    }

    ThrowIfInvalidDimensionFeatureClassProperties(dimensionFeatureClassDescription);

    DimensionFeatureClassToken token = new DimensionFeatureClassToken("CreateDimensionFeatureClass",
      featureDatasetDescription, dimensionFeatureClassDescription);
    _tokens.Add(token);

    return token;
  }

  /// <summary>
  /// Adds a token to create the coded value domain indicated by the specified
  /// <see cref="CodedValueDomainDescription"/> object.
  /// </summary>
  /// <param name="codedValueDomainDescription"> Description of the coded value domain to be created. </param>
  /// <exception href="https://docs.microsoft.com/dotnet/api/system.argumentexception">ArgumentException
  /// </exception>
  /// <exception href="https://docs.microsoft.com/dotnet/api/system.argumentnullexception">
  /// ArgumentNullException
  /// </exception>
  /// <returns> Token that is used during Build. </returns>
  public CodedValueDomainToken Create(CodedValueDomainDescription codedValueDomainDescription)
  {
    GeodatabaseUtil.ThrowIfArgumentIsNull(codedValueDomainDescription, nameof(codedValueDomainDescription));
    ThrowIfWrongDataSourceForDescription(codedValueDomainDescription);
    ThrowIfInvalidCodedValuePairs(codedValueDomainDescription);
    ThrowIfInvalidMergeOrSplitPolicy(codedValueDomainDescription);
    ThrowIfEnterpriseGeodatabaseAndSingleFieldType(codedValueDomainDescription);

    var token = new CodedValueDomainToken("CreateCodedValueDomain",
        codedValueDomainDescription);
    _tokens.Add(token);

    return token;
  }

  /// <summary>
  /// Adds a token to create the range domain indicated by the specified
  /// <see cref="RangeDomainDescription"/> object.
  /// </summary>
  /// <param name="rangeDomainDescription"> Description of the range domain to be created. </param>
  /// <exception href="https://docs.microsoft.com/dotnet/api/system.argumentexception">ArgumentException
  /// </exception>
  /// <exception href="https://docs.microsoft.com/dotnet/api/system.argumentnullexception">
  /// ArgumentNullException
  /// </exception>
  /// <returns> Token that is used during Build. </returns>
  public RangeDomainToken Create(RangeDomainDescription rangeDomainDescription)
  {
    GeodatabaseUtil.ThrowIfArgumentIsNull(rangeDomainDescription, nameof(rangeDomainDescription));
    ThrowIfWrongDataSourceForDescription(rangeDomainDescription);
    ThrowIfInvalidMinAndMaxValue(rangeDomainDescription);
    ThrowIfEnterpriseGeodatabaseAndSingleFieldType(rangeDomainDescription);

    var token = new RangeDomainToken("CreateRangeDomain", rangeDomainDescription);
    _tokens.Add(token);

    return token;
  }

  /// <summary>
  /// Adds a token to create the feature dataset indicated by the specified
  /// <see cref="FeatureDatasetDescription"/> object.
  /// </summary>
  /// <param name="featureDatasetDescription"> Description of the feature dataset to be created.</param>
  /// <exception href="https://docs.microsoft.com/dotnet/api/system.argumentexception">ArgumentException
  /// </exception>
  /// <exception href="https://docs.microsoft.com/dotnet/api/system.argumentnullexception">
  /// ArgumentNullException
  /// </exception>
  /// <returns> Token that is used during Build. </returns>
  public FeatureDatasetToken Create(FeatureDatasetDescription featureDatasetDescription)
  {
    GeodatabaseUtil.ThrowIfArgumentIsNull(featureDatasetDescription, nameof(featureDatasetDescription));
    ThrowIfInvalidPathLength(featureDatasetDescription.Name);
    ThrowIfWrongDataSourceForDescription(featureDatasetDescription);
    ThrowIfMemoryGeodatabase();

    var token = new FeatureDatasetToken("CreateFeatureDataset",
        featureDatasetDescription);
    _tokens.Add(token);

    return token;
  }

  /// <summary>
  /// Adds a token to create the relationship class indicated by the specified
  /// <see cref="RelationshipClassDescription"/> object.
  /// </summary>
  /// <param name="relationshipClassDescription"> Description of the relationship class to be created. </param>
  /// <exception href="https://docs.microsoft.com/dotnet/api/system.argumentexception">ArgumentException
  /// </exception>
  /// <exception href="https://docs.microsoft.com/dotnet/api/system.argumentnullexception">
  /// ArgumentNullException
  /// </exception>
  /// <returns> Token that is used during Build. </returns>
  public RelationshipClassToken Create(RelationshipClassDescription relationshipClassDescription)
  {
    GeodatabaseUtil.ThrowIfArgumentIsNull(relationshipClassDescription, nameof(relationshipClassDescription));

    // Attributed relationship classes are routed to their own overload, which checks the foreign
    // key fields and intermediate fields as well.
    if (relationshipClassDescription is AttributedRelationshipClassDescription arcDescription)
    {
      return Create(arcDescription);
    }

    ThrowIfWrongDataSourceForDescription(relationshipClassDescription);

    ThrowIfInvalidRelationshipClassOperation(relationshipClassDescription);

    var token = new RelationshipClassToken("CreateRelationshipClass",
        relationshipClassDescription);
    _tokens.Add(token);

    return token;
  }

  /// <summary>
  /// Adds a token to create the relationship class indicated by the specified
  /// <see cref="RelationshipClassDescription"/> object.
  /// </summary>
  /// <param name="featureDatasetDescription"> Description of the feature dataset to be created.</param>
  /// <param name="relationshipClassDescription"> Description of the relationship class to be created. </param>
  /// <exception href="https://docs.microsoft.com/dotnet/api/system.argumentexception">ArgumentException
  /// </exception>
  /// <exception href="https://docs.microsoft.com/dotnet/api/system.argumentnullexception">
  /// ArgumentNullException
  /// </exception>
  /// <returns> Token that is used during Build. </returns>
  public RelationshipClassToken Create(FeatureDatasetDescription featureDatasetDescription,
    RelationshipClassDescription relationshipClassDescription)
  {
    GeodatabaseUtil.ThrowIfArgumentIsNull(featureDatasetDescription, nameof(featureDatasetDescription));
    GeodatabaseUtil.ThrowIfArgumentIsNull(relationshipClassDescription, nameof(relationshipClassDescription));

    if (relationshipClassDescription is AttributedRelationshipClassDescription arcDescription)
    {
      return Create(featureDatasetDescription, arcDescription);
    }

    ThrowIfWrongDataSourceForDescription(relationshipClassDescription);

    ThrowIfInvalidRelationshipClassOperation(relationshipClassDescription);

    var token = new RelationshipClassToken("CreateRelationshipClass",
        featureDatasetDescription, relationshipClassDescription);
    _tokens.Add(token);

    return token;
  }

  /// <summary>
  /// Adds a token to create the attributed relationship class indicated by the specified
  /// <see cref="AttributedRelationshipClassDescription"/> object.
  /// </summary>
  /// <param name="attributedRelationshipClassDescription"> Description of the attributed relationship class to
  /// be created. </param>
  /// <exception href="https://docs.microsoft.com/dotnet/api/system.argumentexception">ArgumentException
  /// </exception>
  /// <exception href="https://docs.microsoft.com/dotnet/api/system.argumentnullexception">
  /// ArgumentNullException
  /// </exception>
  /// <returns> Token that is used during Build. </returns>
  public AttributedRelationshipClassToken Create(AttributedRelationshipClassDescription attributedRelationshipClassDescription)
  {
    GeodatabaseUtil.ThrowIfArgumentIsNull(attributedRelationshipClassDescription, nameof(attributedRelationshipClassDescription));
    ThrowIfWrongDataSourceForDescription(attributedRelationshipClassDescription);

    ThrowIfInvalidAttributedRelationshipClassOperation(attributedRelationshipClassDescription);

    var token = new AttributedRelationshipClassToken("CreateAttributedRelationshipClass",
                                     attributedRelationshipClassDescription);
    _tokens.Add(token);

    return token;
  }

  /// <summary>
  /// Adds a token to create the attributed relationship class indicated by the specified
  /// <see cref="AttributedRelationshipClassDescription"/> object.
  /// </summary>
  /// <param name="featureDatasetDescription"> Description of the feature dataset to be created.</param>
  /// <param name="attributedRelationshipClassDescription"> Description of the attributed relationship class to be created. </param>
  /// <exception href="https://docs.microsoft.com/dotnet/api/system.argumentexception">ArgumentException
  /// </exception>
  /// <exception href="https://docs.microsoft.com/dotnet/api/system.argumentnullexception">
  /// ArgumentNullException
  /// </exception>
  /// <returns> Token that is used during Build. </returns>
  public AttributedRelationshipClassToken Create(FeatureDatasetDescription featureDatasetDescription,
    AttributedRelationshipClassDescription attributedRelationshipClassDescription)
  {
    GeodatabaseUtil.ThrowIfArgumentIsNull(featureDatasetDescription, nameof(featureDatasetDescription));
    GeodatabaseUtil.ThrowIfArgumentIsNull(attributedRelationshipClassDescription, nameof(attributedRelationshipClassDescription));

    ThrowIfWrongDataSourceForDescription(featureDatasetDescription);

    ThrowIfInvalidAttributedRelationshipClassOperation(attributedRelationshipClassDescription);

    var token = new AttributedRelationshipClassToken("CreateAttributedRelationshipClass",
                                     featureDatasetDescription, attributedRelationshipClassDescription);
    _tokens.Add(token);

    return token;
  }

  /// <summary>
  /// Adds a token to create an index indicated by the specified
  /// <see cref="IndexDescription"/> object.
  /// </summary>
  /// <param name="indexDescription"> Description of the index to be created.</param>
  /// <exception href="https://docs.microsoft.com/dotnet/api/system.argumentexception">ArgumentException
  /// </exception>
  /// <exception href="https://docs.microsoft.com/dotnet/api/system.argumentnullexception">
  /// ArgumentNullException
  /// </exception>
  public void Create(IndexDescription indexDescription)
  {
    GeodatabaseUtil.ThrowIfArgumentIsNull(indexDescription, nameof(indexDescription));
    ThrowIfWrongDataSourceForDescription(indexDescription);
    // A knowledge graph datastore skips the memory check, which casts to Geodatabase.
    if (_datastore is Geodatabase)
    {
      ThrowIfMemoryGeodatabase();
    }

    if (indexDescription is AttributeIndexDescription attributeIndexDescription)
    {
      // On a knowledge graph, attribute indexes must be ascending. Spatial indexes are rejected
      // outright because they cannot be user-defined there.
      if (_datastore is KnowledgeGraph && !attributeIndexDescription.IsAscending)
      {
        throw new InvalidOperationException("Attribute indexes must be ascending on KnowledgeGraphs");
      }

      _tokens.Add(new IndexToken("CreateAttributeIndex", indexDescription));
    }
    else if (indexDescription is SpatialIndexDescription)
    {
      if (_datastore is KnowledgeGraph)
      {
        throw new InvalidOperationException(
          "User defined spatial indexes cannot be added to a knowledge graph.");
      }

      _tokens.Add(new IndexToken("CreateSpatialIndex", indexDescription));
    }
    else
    {
      throw new ArgumentException($"Invalid {nameof(IndexDescription)} type: {indexDescription.GetType()}");
    }
  }

  #endregion

  #region Modify

  /// <summary>
  /// Enqueues an operation to modify an existing table modeled by the specified
  /// <see cref="TableDescription"/> object according to its properties.
  /// </summary>
  /// <param name="tableDescription">Description of the table to be modified.</param>
  public void Modify(TableDescription tableDescription)
  {
    GeodatabaseUtil.ThrowIfArgumentIsNull(tableDescription, nameof(tableDescription));
    ThrowIfWrongDataSourceForDescription(tableDescription);

    var featureClass = tableDescription as FeatureClassDescription;
    if (featureClass != null)
    {
      Modify(featureClass);
      return;
    }

    ValidateSubtypes(tableDescription);
    _tokens.Add(new TableToken("ModifyTable", tableDescription));
  }

  /// <summary>
  /// Enqueues an operation to modify an existing feature class modeled by the specified
  /// <see cref="FeatureClassDescription"/> object according to its properties.
  /// </summary>
  /// <param name="featureClassDescription">Description of the feature class to be modified.</param>
  public void Modify(FeatureClassDescription featureClassDescription)
  {
    GeodatabaseUtil.ThrowIfArgumentIsNull(featureClassDescription, nameof(featureClassDescription));
    ThrowIfWrongDataSourceForDescription(featureClassDescription);

    if (featureClassDescription is AnnotationFeatureClassDescription annoDescription)
    {
      Modify(annoDescription);
      return;
    }

    if (featureClassDescription is DimensionFeatureClassDescription dimensionFeatureClassDescription)
    {
      Modify(dimensionFeatureClassDescription);
      return;
    }

    ValidateSubtypes(featureClassDescription);
    _tokens.Add(new FeatureClassToken("ModifyFeatureClass", featureClassDescription));
  }

  /// <summary>
  /// Enqueues an operation to modify an existing kg type modeled by the specified
  /// <see cref="KnowledgeGraphTypeDescription"/> object according to its properties.
  /// </summary>
  /// <param name="kgTypeDescription">Description of the kg type to be modified.</param>
  public void Modify(KnowledgeGraphTypeDescription kgTypeDescription)
  {
    GeodatabaseUtil.ThrowIfArgumentIsNull(kgTypeDescription, nameof(kgTypeDescription));
    ThrowIfWrongDataSourceForDescription(kgTypeDescription);

    var operation = "";
    // For any graph type description that is neither an entity type nor a relationship type, the
    // operation name stays empty.
    if (kgTypeDescription is KnowledgeGraphEntityTypeDescription)
    {
      operation = "ModifyEntityType";
    }
    else if (kgTypeDescription is KnowledgeGraphRelationshipTypeDescription)
    {
      operation = "ModifyRelationshipType";
    }

    var kg = _datastore as KnowledgeGraph;
    _tokens.Add(new KnowledgeGraphTypeToken(operation, kgTypeDescription, kg));
  }

  /// <summary>
  /// Enqueues an operation to modify an existing feature class modeled by the specified
  /// <see cref="AnnotationFeatureClassDescription"/> object according to its properties.
  /// </summary>
  /// <param name="annotationFeatureClassDescription">Description of the feature class to be modified.</param>
  public void Modify(AnnotationFeatureClassDescription annotationFeatureClassDescription)
  {
    GeodatabaseUtil.ThrowIfArgumentIsNull(annotationFeatureClassDescription, nameof(annotationFeatureClassDescription));
    ThrowIfWrongDataSourceForDescription(annotationFeatureClassDescription);

    ThrowIfInvalidAnnotationFeatureClassProperties(annotationFeatureClassDescription);
    ValidateSubtypes(annotationFeatureClassDescription);

    _tokens.Add(new AnnotationFeatureClassToken("ModifyAnnotationFeatureClass",
      annotationFeatureClassDescription));
  }

  /// <summary>
  /// Enqueues an operation to modify an existing feature class modeled by the specified
  /// <see cref="DimensionFeatureClassDescription"/> object according to its properties.
  /// </summary>
  /// <param name="dimensionFeatureClassDescription">Description of the feature class to be modified.</param>
  public void Modify(DimensionFeatureClassDescription dimensionFeatureClassDescription)
  {
    GeodatabaseUtil.ThrowIfArgumentIsNull(dimensionFeatureClassDescription,
      nameof(dimensionFeatureClassDescription));
    ThrowIfWrongDataSourceForDescription(dimensionFeatureClassDescription);

    ThrowIfInvalidDimensionFeatureClassProperties(dimensionFeatureClassDescription);
    _tokens.Add(new DimensionFeatureClassToken("ModifyDimensionFeatureClass",
      dimensionFeatureClassDescription));
  }

  /// <summary>
  /// Enqueues an operation to modify an existing table modeled by the specified
  /// <see cref="TableDescription"/> object according to its properties.
  /// </summary>
  /// <param name="tableDescription">Description of the table with the field to be modified.</param>
  /// <param name="fieldName">Name of the field to modify.</param>
  /// <param name="fieldDescription">Description of the field to be modified.</param>
  public void Modify(TableDescription tableDescription, string fieldName, FieldDescription fieldDescription)
  {
    GeodatabaseUtil.ThrowIfArgumentIsNull(tableDescription, nameof(tableDescription));
    GeodatabaseUtil.ThrowIfArgumentIsNull(fieldName, nameof(fieldName));
    GeodatabaseUtil.ThrowIfArgumentIsNull(fieldDescription, nameof(fieldDescription));
    ThrowIfWrongDataSourceForDescription(tableDescription);

    ValidateSubtypes(tableDescription);

    // The field name must already be present in the description, matched case-insensitively.
    if (!tableDescription.FieldDescriptions.Any(
      fd => fd.Name.Equals(fieldName, StringComparison.OrdinalIgnoreCase)))
    {
      throw new ArgumentException(
        $"The input field name does not exist in the TableDescription.");
    }

    // Per-subtype domains and defaults must refer to existing subtypes. The table's
    // SubtypeFieldDescription is read without a null check whenever either mapping has entries.
    foreach (KeyValuePair<int, DomainDescription> kvp in fieldDescription.SubtypeCodeToDomainMapping)
    {
      if (!tableDescription.SubtypeFieldDescription.Subtypes.ContainsKey(kvp.Key))
      {
        throw new ArgumentException(
          $"The subtypes in the input {nameof(FieldDescription)} must exist in the {nameof(TableDescription)}");
      }
    }
    foreach (KeyValuePair<int, object> kvp in fieldDescription.SubtypeCodeToDefaultValueMapping)
    {
      if (!tableDescription.SubtypeFieldDescription.Subtypes.ContainsKey(kvp.Key))
      {
        throw new ArgumentException(
          $"The subtypes in the input {nameof(FieldDescription)} must exist in the {nameof(TableDescription)}");
      }
    }

    _tokens.Add(new TableToken("ModifyField", tableDescription, fieldName, fieldDescription));
  }

  /// <summary>
  /// Enqueues an operation to modify an existing domain modeled by the specified
  /// <see cref="DomainDescription"/> object according to its properties.
  /// </summary>
  /// <param name="domainDescription">Description of the domain to be modified.</param>
  public void Modify(DomainDescription domainDescription)
  {
    GeodatabaseUtil.ThrowIfArgumentIsNull(domainDescription, nameof(domainDescription));
    ThrowIfWrongDataSourceForDescription(domainDescription);
    ThrowIfEnterpriseGeodatabaseAndSingleFieldType(domainDescription);

    var codedValueDomain = domainDescription as CodedValueDomainDescription;
    var rangeDomain = domainDescription as RangeDomainDescription;

    if (codedValueDomain != null)
    {
      ThrowIfInvalidCodedValuePairs(codedValueDomain);
      ThrowIfInvalidMergeOrSplitPolicy(codedValueDomain);
      _tokens.Add(new CodedValueDomainToken("ModifyCodedValueDomain",
        codedValueDomain));
    }
    else if (rangeDomain != null)
    {
      ThrowIfInvalidMinAndMaxValue(rangeDomain);
      _tokens.Add(new RangeDomainToken("ModifyRangeDomain", rangeDomain));
    }
    else
    {
      throw new InvalidOperationException("Invalid DomainDescription");
    }
  }

  /// <summary>
  /// Enqueues an operation to modify an existing domain modeled by the specified
  /// <see cref="CodedValueDomainDescription"/> object according to its properties.
  /// </summary>
  /// <param name="codedValueDomainDescription">Description of the coded value domain to be modified.</param>
  /// <param name="sortBy">Whether to sort by Code or Name.</param>
  /// <param name="sortOrder">The sorting order for codes.</param>
  public void Modify(CodedValueDomainDescription codedValueDomainDescription, SortBy sortBy, SortOrder sortOrder)
  {
    GeodatabaseUtil.ThrowIfArgumentIsNull(codedValueDomainDescription, nameof(codedValueDomainDescription));
    ThrowIfWrongDataSourceForDescription(codedValueDomainDescription);
    ThrowIfInvalidCodedValuePairs(codedValueDomainDescription);
    ThrowIfInvalidMergeOrSplitPolicy(codedValueDomainDescription);
    ThrowIfEnterpriseGeodatabaseAndSingleFieldType(codedValueDomainDescription);

    // Enum values outside the declared range are rejected, since a cast integer can still produce
    // one.
    if (sortBy < SortBy.Code || sortBy > SortBy.Name)
    {
      throw new ArgumentOutOfRangeException(nameof(sortBy), "Invalid SortBy.");
    }

    if (sortOrder < SortOrder.Ascending || sortOrder > SortOrder.Descending)
    {
      throw new ArgumentOutOfRangeException(nameof(sortOrder), "Invalid SortOrder.");
    }

    _tokens.Add(new CodedValueDomainToken("ModifyCodedValueDomain",
      codedValueDomainDescription, sortBy, sortOrder));
  }

  /// <summary>
  /// Enqueues an operation to modify an existing relationship class modeled by the specified
  /// <see cref="RelationshipClassDescription"/> object according to its properties.
  /// </summary>
  /// <param name="relationshipClassDescription"> Description of the relationship class to be modified. </param>

  public void Modify(RelationshipClassDescription relationshipClassDescription)
  {
    GeodatabaseUtil.ThrowIfArgumentIsNull(relationshipClassDescription, nameof(relationshipClassDescription));
    ThrowIfWrongDataSourceForDescription(relationshipClassDescription);

    AttributedRelationshipClassDescription arcDescription =
      relationshipClassDescription as AttributedRelationshipClassDescription;

    if (arcDescription != null)
    {
      Modify(arcDescription);
      return;
    }

    ThrowIfInvalidRelationshipClassOperation(relationshipClassDescription);

    _tokens.Add(new RelationshipClassToken("ModifyRelationshipClass", relationshipClassDescription));
  }

  /// <summary>
  /// Enqueues an operation to modify an existing relationship class modeled by the specified
  /// <see cref="AttributedRelationshipClassDescription"/> object according to its properties.
  /// </summary>
  /// <param name="attributedRelationshipClassDescription"> Description of the relationship class to be modified. </param>

  public void Modify(AttributedRelationshipClassDescription attributedRelationshipClassDescription)
  {
    GeodatabaseUtil.ThrowIfArgumentIsNull(attributedRelationshipClassDescription, nameof(attributedRelationshipClassDescription));
    ThrowIfWrongDataSourceForDescription(attributedRelationshipClassDescription);

    ThrowIfInvalidAttributedRelationshipClassOperation(attributedRelationshipClassDescription);

    _tokens.Add(new AttributedRelationshipClassToken("ModifyAttributedRelationshipClass",
      attributedRelationshipClassDescription));
  }

  #endregion

  #region Rename

  /// <summary>
  /// Enqueues an operation to rename the object modeled by the specified <see cref="Description"/> object
  /// according to its properties.
  /// </summary>
  /// <exception href="https://docs.microsoft.com/dotnet/api/system.argumentexception">ArgumentException
  /// </exception>
  /// <exception href="https://docs.microsoft.com/dotnet/api/system.argumentnullexception">
  /// ArgumentNullException
  /// </exception>
  /// <param name="description">Description of the object to be renamed.</param>
  /// <param name="newName">The new name for the object.</param>
  /// <returns>Token that is used during <see cref="Build" />.</returns>
  public Token Rename(Description description, string newName)
  {
    GeodatabaseUtil.ThrowIfArgumentIsNull(description, nameof(description));
    ThrowIfWrongDataSourceForDescription(description);

    // A null new name is treated as empty, and surrounding whitespace is removed before use.
    string trimmedString = newName?.Trim() ?? string.Empty;
    if (string.IsNullOrEmpty(trimmedString))
    {
      throw new ArgumentException("The description name cannot be null or empty.");
    }

    // A rename is rejected when the raw or trimmed new name matches the current name, ignoring
    // case. For example, renaming "Roads" to " roads " fails.
    if (description.Name.Equals(newName, StringComparison.OrdinalIgnoreCase) ||
        description.Name.Equals(trimmedString, StringComparison.OrdinalIgnoreCase))
    {
      throw new ArgumentException("The new name is the same as the Description's current name.");
    }

    // Domains are not datasets on disk, so their names skip the path length check.
    if (!(description is DomainDescription))
    {
      ThrowIfInvalidPathLength(trimmedString);
    }

    Token token;
    // More specific description types are tested before their base types. Reordering these
    // branches would send annotation or dimension classes to the plain feature class token.
    if (description is AnnotationFeatureClassDescription annotationDescription)
    {
      token = new AnnotationFeatureClassToken("RenameAnnotationFeatureClass",
          annotationDescription, trimmedString);
    }
    else if (description is DimensionFeatureClassDescription dimensionFeatureClassDescription)
    {
      token = new DimensionFeatureClassToken("RenameDimensionFeatureClass",
        dimensionFeatureClassDescription, trimmedString);
    }
    else if (description is FeatureClassDescription featureClassDescription)
    {
      token = new FeatureClassToken("RenameFeatureClass",
          featureClassDescription, trimmedString);
    }
    else if (description is TableDescription tableDescription)
    {
      token = new TableToken("RenameTable", tableDescription, trimmedString);
    }
    else if (description is FeatureDatasetDescription featureDatasetDescription)
    {
      token = new FeatureDatasetToken("RenameFeatureDataset",
      featureDatasetDescription, trimmedString);
    }
    else if (description is CodedValueDomainDescription codedValueDomainDescription)
    {
      token = new CodedValueDomainToken("RenameCodedValueDomain",
      codedValueDomainDescription, trimmedString);
    }
    else if (description is RangeDomainDescription rangeDomainDescription)
    {
      token = new RangeDomainToken("RenameRangeDomain",
          rangeDomainDescription, trimmedString);
    }
    else if (description is AttributedRelationshipClassDescription arcDescription)
    {
      token = new AttributedRelationshipClassToken(
                      "RenameAttributedRelationshipClass",
                      arcDescription, trimmedString);
    }
    else if (description is RelationshipClassDescription relationshipClassDescription)
    {
      token = new RelationshipClassToken(
                     "RenameRelationshipClass",
                     relationshipClassDescription, trimmedString);
    }
    else
    {
      throw new ArgumentException("Invalid Description.");
    }

    _tokens.Add(token);
    return token;
  }

  #endregion

  #region Feature Datasets

  /// <summary>
  /// Enqueues an operation to add a feature class in a feature dataset.
  /// </summary>
  /// <exception href="https://docs.microsoft.com/dotnet/api/system.argumentexception">ArgumentException
  /// </exception>
  /// <exception href="https://docs.microsoft.com/dotnet/api/system.argumentnullexception">
  /// ArgumentNullException
  /// </exception>
  /// <param name="featureDatasetDescription">The feature dataset the new feature class belongs to.</param>
  /// <param name="featureClassDescription">The description for the new feature class.</param>
  public void AddFeatureClass(FeatureDatasetDescription featureDatasetDescription,
    FeatureClassDescription featureClassDescription)
  {
    GeodatabaseUtil.ThrowIfArgumentIsNull(featureDatasetDescription, nameof(featureDatasetDescription));
    GeodatabaseUtil.ThrowIfArgumentIsNull(featureClassDescription, nameof(featureClassDescription));
    ThrowIfWrongDataSourceForDescription(featureDatasetDescription);
    ThrowIfMemoryGeodatabase();
    ThrowIfInvalidPathLength(featureClassDescription.Name);

    if (!featureDatasetDescription.SpatialReference.Name.Equals(
            featureClassDescription.ShapeDescription.SpatialReference.Name, StringComparison.OrdinalIgnoreCase))
    {
      throw new ArgumentException("The Spatial References of the two Descriptions are different.");
    }

    _tokens.Add(new FeatureClassToken("AddFeatureClassToFeatureDataset",
      featureDatasetDescription, featureClassDescription));
  }

  /// <summary>
  /// Enqueues an operation to remove a feature class from a feature dataset.
  /// </summary>
  /// <param name="featureDatasetDescription">The feature dataset the feature class belongs to.</param>
  /// <param name="featureClassDescription">The description for the feature class.</param>
  public void RemoveFeatureClass(FeatureDatasetDescription featureDatasetDescription, FeatureClassDescription featureClassDescription)
  {
    GeodatabaseUtil.ThrowIfArgumentIsNull(featureDatasetDescription, nameof(featureDatasetDescription));
    GeodatabaseUtil.ThrowIfArgumentIsNull(featureClassDescription, nameof(featureClassDescription));
    ThrowIfWrongDataSourceForDescription(featureDatasetDescription);
    ThrowIfMemoryGeodatabase();

    _tokens.Add(new FeatureClassToken("RemoveFeatureClassFromFeatureDataset",
                                      featureDatasetDescription, featureClassDescription));
  }

  /// <summary>
  /// Enqueues an operation to add an annotation feature class in a feature dataset.
  /// </summary>
  /// <exception href="https://docs.microsoft.com/dotnet/api/system.argumentexception">ArgumentException
  /// </exception>
  /// <exception href="https://docs.microsoft.com/dotnet/api/system.argumentnullexception">
  /// ArgumentNullException
  /// </exception>
  /// <param name="featureDatasetDescription">The feature dataset the new annotation feature class belongs to.</param>
  /// <param name="annotationFeatureClassDescription">The description for the new feature class.</param>
  public void AddFeatureClass(FeatureDatasetDescription featureDatasetDescription,
    AnnotationFeatureClassDescription annotationFeatureClassDescription)
  {
    GeodatabaseUtil.ThrowIfArgumentIsNull(featureDatasetDescription, nameof(featureDatasetDescription));
    GeodatabaseUtil.ThrowIfArgumentIsNull(annotationFeatureClassDescription,
                                          nameof(annotationFeatureClassDescription));
    ThrowIfWrongDataSourceForDescription(featureDatasetDescription);
    ThrowIfMemoryGeodatabase();
    ThrowIfInvalidPathLength(annotationFeatureClassDescription.Name);

    if (!featureDatasetDescription.SpatialReference.Name.Equals(
          annotationFeatureClassDescription.ShapeDescription.SpatialReference.Name,
          StringComparison.OrdinalIgnoreCase))
    {
      throw new ArgumentException("The Spatial References of the two Descriptions are different.");
    }

    _tokens.Add(new AnnotationFeatureClassToken("AddAnnotationFeatureClassToFeatureDataset",
      featureDatasetDescription, annotationFeatureClassDescription));
  }

  /// <summary>
  /// Enqueues an operation to remove an annotation feature class from a feature dataset.
  /// </summary>
  /// <param name="featureDatasetDescription">The feature dataset the annotation feature class belongs to.</param>
  /// <param name="annotationFeatureClassDescription">The description for the annotation feature class.</param>
  public void RemoveFeatureClass(FeatureDatasetDescription featureDatasetDescription,
    AnnotationFeatureClassDescription annotationFeatureClassDescription)
  {
    GeodatabaseUtil.ThrowIfArgumentIsNull(featureDatasetDescription, nameof(featureDatasetDescription));
    GeodatabaseUtil.ThrowIfArgumentIsNull(annotationFeatureClassDescription,
                                          nameof(annotationFeatureClassDescription));
    ThrowIfWrongDataSourceForDescription(featureDatasetDescription);
    ThrowIfMemoryGeodatabase();

    _tokens.Add(new AnnotationFeatureClassToken("RemoveAnnotationFeatureClassFromFeatureDataset",
                featureDatasetDescription, annotationFeatureClassDescription));
  }

  /// <summary>
  /// Enqueues an operation to add a dimension feature class in a feature dataset.
  /// </summary>
  /// <exception href="https://docs.microsoft.com/dotnet/api/system.argumentexception">ArgumentException
  /// </exception>
  /// <exception href="https://docs.microsoft.com/dotnet/api/system.argumentnullexception">
  /// ArgumentNullException
  /// </exception>
  /// <param name="featureDatasetDescription">The feature dataset the new dimension feature class belongs to.</param>
  /// <param name="dimensionFeatureClassDescription">The description for the new feature class.</param>
  public void AddFeatureClass(FeatureDatasetDescription featureDatasetDescription,
    DimensionFeatureClassDescription dimensionFeatureClassDescription)
  {
    GeodatabaseUtil.ThrowIfArgumentIsNull(featureDatasetDescription, nameof(featureDatasetDescription));
    GeodatabaseUtil.ThrowIfArgumentIsNull(dimensionFeatureClassDescription,
                                          nameof(dimensionFeatureClassDescription));

    ThrowIfWrongDataSourceForDescription(featureDatasetDescription);
    ThrowIfMemoryGeodatabase();
    ThrowIfInvalidPathLength(dimensionFeatureClassDescription.Name);

    if (!featureDatasetDescription.SpatialReference.Name.Equals(
          dimensionFeatureClassDescription.ShapeDescription.SpatialReference.Name,
          StringComparison.OrdinalIgnoreCase))
    {
      throw new ArgumentException("The Spatial References of the two Descriptions are different.");
    }

    _tokens.Add(new DimensionFeatureClassToken("AddDimensionFeatureClassToFeatureDataset",
      featureDatasetDescription, dimensionFeatureClassDescription));
  }

  /// <summary>
  /// Enqueues an operation to remove a dimension feature class from a feature dataset.
  /// </summary>
  /// <param name="featureDatasetDescription">The feature dataset the dimension feature class belongs to.</param>
  /// <param name="dimensionFeatureClassDescription">The description for the dimension feature class.</param>
  public void RemoveFeatureClass(FeatureDatasetDescription featureDatasetDescription,
    DimensionFeatureClassDescription dimensionFeatureClassDescription)
  {
    GeodatabaseUtil.ThrowIfArgumentIsNull(featureDatasetDescription, nameof(featureDatasetDescription));
    GeodatabaseUtil.ThrowIfArgumentIsNull(dimensionFeatureClassDescription, nameof(dimensionFeatureClassDescription));
    ThrowIfWrongDataSourceForDescription(featureDatasetDescription);
    ThrowIfMemoryGeodatabase();

    _tokens.Add(new DimensionFeatureClassToken("RemoveDimensionFeatureClassFromFeatureDataset",
      featureDatasetDescription, dimensionFeatureClassDescription));
  }

  /// <summary>
  /// Enqueues an operation to add a relationship class in a feature dataset.
  /// </summary>
  /// <exception href="https://docs.microsoft.com/dotnet/api/system.argumentexception">ArgumentException
  /// </exception>
  /// <exception href="https://docs.microsoft.com/dotnet/api/system.argumentnullexception">
  /// ArgumentNullException
  /// </exception>
  /// <param name="featureDatasetDescription">The feature dataset the new relationship class belongs to.</param>
  /// <param name="relationshipClassDescription">The description for the new relationship class.</param>
  public void AddRelationshipClass(FeatureDatasetDescription featureDatasetDescription,
    RelationshipClassDescription relationshipClassDescription)
  {
    GeodatabaseUtil.ThrowIfArgumentIsNull(featureDatasetDescription, nameof(featureDatasetDescription));
    GeodatabaseUtil.ThrowIfArgumentIsNull(relationshipClassDescription, nameof(relationshipClassDescription));
    ThrowIfWrongDataSourceForDescription(featureDatasetDescription);

    AttributedRelationshipClassDescription arcDescription =
      relationshipClassDescription as AttributedRelationshipClassDescription;

    if (arcDescription != null)
    {
      AddRelationshipClass(featureDatasetDescription, arcDescription);
      return;
    }

    ThrowIfInvalidRelationshipClassOperation(relationshipClassDescription);

    _tokens.Add(new RelationshipClassToken("AddRelationshipClassToFeatureDataset",
      featureDatasetDescription, relationshipClassDescription));
  }

  /// <summary>
  /// Enqueues an operation to add a attributed relationship class in a feature dataset.
  /// </summary>
  /// <exception href="https://docs.microsoft.com/dotnet/api/system.argumentexception">ArgumentException
  /// </exception>
  /// <exception href="https://docs.microsoft.com/dotnet/api/system.argumentnullexception">
  /// ArgumentNullException
  /// </exception>
  /// <param name="featureDatasetDescription">The feature dataset the new attributed relationship class belongs to.</param>
  /// <param name="attributedRelationshipClassDescription">The description for the new attributed relationship class.</param>
  public void AddRelationshipClass(FeatureDatasetDescription featureDatasetDescription,
    AttributedRelationshipClassDescription attributedRelationshipClassDescription)
  {
    GeodatabaseUtil.ThrowIfArgumentIsNull(featureDatasetDescription, nameof(featureDatasetDescription));
    GeodatabaseUtil.ThrowIfArgumentIsNull(attributedRelationshipClassDescription, nameof(attributedRelationshipClassDescription));

    ThrowIfWrongDataSourceForDescription(featureDatasetDescription);

    ThrowIfInvalidAttributedRelationshipClassOperation(attributedRelationshipClassDescription);

    _tokens.Add(new AttributedRelationshipClassToken("AddAttributedRelationshipClassToFeatureDataset",
      featureDatasetDescription, attributedRelationshipClassDescription));
  }

  /// <summary>
  /// Enqueues an operation to remove a relationship class from a feature dataset.
  /// </summary>
  /// <param name="featureDatasetDescription">The feature dataset the relationship class belongs to.</param>
  /// <param name="relationshipClassDescription">The description for the relationship class.</param>
  public void RemoveRelationshipClass(FeatureDatasetDescription featureDatasetDescription,
    RelationshipClassDescription relationshipClassDescription)
  {
    GeodatabaseUtil.ThrowIfArgumentIsNull(featureDatasetDescription, nameof(featureDatasetDescription));
    GeodatabaseUtil.ThrowIfArgumentIsNull(relationshipClassDescription, nameof(relationshipClassDescription));
    ThrowIfWrongDataSourceForDescription(featureDatasetDescription);

    AttributedRelationshipClassDescription arcDescription =
      relationshipClassDescription as AttributedRelationshipClassDescription;

    if (arcDescription != null)
    {
      RemoveRelationshipClass(featureDatasetDescription, arcDescription);
      return;
    }

    ThrowIfInvalidRelationshipClassOperation(relationshipClassDescription);

    _tokens.Add(new RelationshipClassToken("RemoveRelationshipClassFromFeatureDataset",
      featureDatasetDescription, relationshipClassDescription));
  }

  /// <summary>
  /// Enqueues an operation to remove a attributed relationship class from a feature dataset.
  /// </summary>
  /// <param name="featureDatasetDescription">The feature dataset the attributed relationship class belongs to.</param>
  /// <param name="attributedRelationshipClassDescription">The description for the attributed relationship class.</param>
  public void RemoveRelationshipClass(FeatureDatasetDescription featureDatasetDescription,
    AttributedRelationshipClassDescription attributedRelationshipClassDescription)
  {
    GeodatabaseUtil.ThrowIfArgumentIsNull(featureDatasetDescription, nameof(featureDatasetDescription));
    GeodatabaseUtil.ThrowIfArgumentIsNull(attributedRelationshipClassDescription, nameof(attributedRelationshipClassDescription));

    ThrowIfWrongDataSourceForDescription(featureDatasetDescription);

    ThrowIfInvalidAttributedRelationshipClassOperation(attributedRelationshipClassDescription);

    _tokens.Add(new AttributedRelationshipClassToken("RemoveAttributedRelationshipClassFromFeatureDataset",
      featureDatasetDescription, attributedRelationshipClassDescription));
  }

  #endregion

  #region Private Methods

  /// <summary>
  /// Subtype validation may set DefaultSubtypeCode on the caller's description as a side effect.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  private void ValidateSubtypes(TableDescription tableDescription)
  {
    var subtypeFieldDescription = tableDescription.SubtypeFieldDescription;
    if (subtypeFieldDescription != null)
    {
      string subtypeFieldName = subtypeFieldDescription.Name;
      // The subtype field is matched to a field description by case-insensitive name. It must be
      // SmallInteger or Integer.
      var subtypeField = tableDescription.FieldDescriptions.FirstOrDefault(
        fd => fd.Name.Equals(subtypeFieldName, StringComparison.OrdinalIgnoreCase));

      if (subtypeField == null)
      {
        throw new ArgumentException(
          "The SubtypeFieldDescription must have the same name as a FieldDescription in the TableDescription.");
      }

      if (subtypeField.FieldType != FieldType.SmallInteger &&
          subtypeField.FieldType != FieldType.Integer)
      {
        throw new ArgumentException("The SubtypeFieldDescription must be of field type SmallInteger or Integer.");
      }

      int defaultSubtypeCode = subtypeFieldDescription.DefaultSubtypeCode;
      Dictionary<int, string> subtypes = subtypeFieldDescription.Subtypes;

      // A default code of zero is taken to mean "not set". If subtypes exist and none uses code 0,
      // the default becomes the first key in the dictionary. For example, with subtypes {5, 7} the
      // default becomes 5.
      if (defaultSubtypeCode == 0)
      {
        if (subtypes.Count > 0 && !subtypes.ContainsKey(0))
        {
          // default was not set, no subtype has code 0, then we set the default to the first subtype.

          subtypeFieldDescription.DefaultSubtypeCode = subtypes.Keys.ElementAt(0);
        }

        // When zero is the default and code 0 exists, or there are no subtypes at all, no further
        // check is made.
        return;
      }

      // Any non-zero default must be one of the defined subtype codes. For example, a default of 3
      // with subtypes {5, 7} is rejected.
      if (!subtypeFieldDescription.Subtypes.ContainsKey(defaultSubtypeCode))
      {
        throw new ArgumentException(
          "The default subtype code must exist in the list of subtypes.");
      }
    }
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  private void ThrowIfInvalidPathLength(string datasetName)
  {
    if (_datastore is KnowledgeGraph)
    {
      return;
    }

    var gdb = _datastore as Geodatabase;
    // Remote and memory geodatabases skip the length check because their path is not a local file
    // system path.
    if (gdb.GetGeodatabaseType() != GeodatabaseType.LocalDatabase)
    {
      return;
    }

    var localGdbPath = gdb.GetPath();
    if (localGdbPath == null)
    {
      // A missing path is logged and the check is skipped instead of failing the operation.
      Trace.WriteLine("GetPath returned a null Uri.");
      return;
    }

    // This applies to local databases only. The geodatabase folder path plus the dataset name must
    // stay under 251 characters. For example, a 200-character path with a 51-character name totals
    // 251 and is rejected, while a 50-character name is accepted.
    if (localGdbPath.LocalPath.Length + datasetName.Length >= 251)
    {
      throw new ArgumentException("The path of the dataset must be less than 252 characters.");
    }
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  private void ThrowIfInvalidAttributedRelationshipClassPathLength(string attributedRelationshipClassName)
  {
    var gdb = _datastore as Geodatabase;
    var connector = gdb.GetConnector();

    // Only file and mobile connectors are length-checked. Other connectors return without a check.
    if (!(connector is FileGeodatabaseConnectionPath ||
        connector is MobileGeodatabaseConnectionPath))
    {
      return;
    }

    var gdbPath = gdb.GetPath();
    if (gdbPath == null)
    {
      Trace.WriteLine("GetPath returned a null Uri.");
      return;
    }

    var localPath = gdbPath.LocalPath;
    // The check does not really make sense for enterprise because it is a client using a remote geodatabase
    // The path is a connection string.
    if (connector is FileGeodatabaseConnectionPath)
    {
      // File geodatabases allow a combined path and name length up to 250. For example, 240 + 10 =
      // 250 passes and 240 + 11 fails.
      if (localPath.Length + attributedRelationshipClassName.Length >= 251)
      {
        throw new ArgumentException(
          "The path of the attributed relationship class must be less than 252 characters for file geodatabase.");
      }
    }
    else if (localPath.Length + attributedRelationshipClassName.Length >= 238)
    {
      throw new ArgumentException(
        "The path of the attributed relationship class must be less than 239 characters for mobile geodatabase.");
    }
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  private void ThrowIfKnowledgeGraphNull()
  {
    if (this.Datastore is not ArcGIS.Core.Data.Knowledge.KnowledgeGraph)
    {
      throw new InvalidOperationException("A KnowledgeGraph must be set as the datasource for this operation");
    }
  }

  private void ThrowIfGeodatabaseNull()
  {
    if (this.Datastore is not Geodatabase)
    {
      throw new InvalidOperationException("A Geodatabase must be set as the datasource for this operation.");
    }
  }

  private void ThrowIfWrongDataSourceForDescription(Description description)
  {
    // Geodatabase-only description types require a Geodatabase datastore. Graph type descriptions
    // require a KnowledgeGraph datastore. All other descriptions pass through here unchecked.
    if (description is AnnotationFeatureClassDescription or DimensionFeatureClassDescription
        or FeatureDatasetDescription or AttributedRelationshipClassDescription or RelationshipClassDescription)
    {
      ThrowIfGeodatabaseNull();
    }
    else if (description is KnowledgeGraphTypeDescription)
    {
      ThrowIfKnowledgeGraphNull();
    }
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  private void ThrowIfMemoryGeodatabase()
  {
    // The datastore is cast without a null check. Callers reach this only after the datasource has
    // been confirmed as a Geodatabase, or, in the index path, inside an is Geodatabase test.
    if ((_datastore as Geodatabase).GetGeodatabaseType() == GeodatabaseType.Memory)
    {
      throw new InvalidOperationException(
        "Memory Geodatabase does not support feature datasets, relationship classes, or indexes.");
    }
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  private void ThrowIfEnterpriseGeodatabaseAndSingleFieldType(DomainDescription domainDescription)
  {
    Geodatabase geodatabase = _datastore as Geodatabase;
    if (geodatabase == null)
    {
      return;
    }

    // Only remote databases reject Single as a domain field type. File, mobile and memory
    // databases accept it, and a knowledge graph datastore skips the check entirely.
    if (geodatabase.GetGeodatabaseType() == GeodatabaseType.RemoteDatabase &&
        domainDescription.FieldType == FieldType.Single)
    {
      throw new ArgumentException("Single domain field type is invalid for Enterprise.");
    }
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  private void ThrowIfInvalidAnnotationFeatureClassProperties(
    AnnotationFeatureClassDescription annoDescription)
  {
    // check the reference scale
    if (annoDescription.ReferenceScale <= 0)
    {
      throw new ArgumentException("The reference scale must be greater than zero.");
    }

    // flags
    if (annoDescription.LinkedFeatureClassDescription == null)
    {
      if (!annoDescription.IsAutoCreate || !annoDescription.IsUpdatedOnShapeChange)
      {
        throw new ArgumentException(
          "Annotation feature classes without a linked feature class must have both IsAutoCreate and IsUpdatedOnShapeChange set to true.");
      }
    }

    // check the symbols
    ThrowIfInvalidAnnotationSymbols(annoDescription.LabelClasses, annoDescription.Symbols);
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  private void ThrowIfInvalidDimensionFeatureClassProperties(
    DimensionFeatureClassDescription dimensionDescription)
  {
    // check the reference scale
    if (dimensionDescription.ReferenceScale <= 0)
    {
      throw new ArgumentException("The reference scale must be greater than zero.");
    }
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  private void ThrowIfInvalidAnnotationSymbols(IReadOnlyList<CIMLabelClass> labelClasses,
    IReadOnlyList<CIMSymbolIdentifier> symbols)
  {
    // all symbols must be CIMTextSymbol
    if (symbols.Any(s => !(s.Symbol is CIMTextSymbol)))
    {
      throw new ArgumentException("The annotation symbols must be of type CIMTextSymbol.");
    }

    foreach (CIMLabelClass labelClass in labelClasses)
    {
      // each label class must have a corresponding symbol
      if (!symbols.Any(s =>
          s.Name.Equals(labelClass.Name, StringComparison.OrdinalIgnoreCase)))
      {
        throw new ArgumentException($"The label class {labelClass.Name} does not have a corresponding symbol in the description.");
      }
    }

    // must have unique names
    var symbolNameSet = new HashSet<string>();
    var symbolIdSet = new HashSet<int>();
    foreach (CIMSymbolIdentifier symbol in symbols)
    {
      // Uniqueness of names uses the default string comparison, so names differing only in case
      // count as distinct here.
      if (!symbolNameSet.Add(symbol.Name))
      {
        throw new ArgumentException("The symbols must have unique names.");
      }

      if (!symbolIdSet.Add(symbol.ID))
      {
        throw new ArgumentException("The symbols must have unique IDs.");
      }
    }
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  private void ThrowIfInvalidMergeOrSplitPolicy(CodedValueDomainDescription codedValueDomainDescription)
  {
    // AreaWeighted and SumValues merging and GeometryRatio splitting are not accepted for coded
    // value domains.
    if (codedValueDomainDescription.MergePolicy == MergePolicy.AreaWeighted ||
        codedValueDomainDescription.MergePolicy == MergePolicy.SumValues)
    {
      throw new ArgumentException("Invalid merge policy.");
    }

    if (codedValueDomainDescription.SplitPolicy == SplitPolicy.GeometryRatio)
    {
      throw new ArgumentException("Invalid split policy.");
    }
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  private void ThrowIfInvalidCodedValuePairs(CodedValueDomainDescription codedValueDomainDescription)
  {
    string msg1 = "The field type is not compatible with the associated value types in the coded value domain.";
    FieldType type = codedValueDomainDescription.FieldType;
    SortedList<object, string> codedValues = codedValueDomainDescription.CodedValuePairs;

    // A coded value domain must hold at least one pair. An empty list is rejected before the type
    // checks run.
    if (codedValues.Count < 1)
    {
      throw new ArgumentException("The coded value domain description must contain at least one coded value pair.");
    }

    if (type == FieldType.String)
    {
      foreach (KeyValuePair<object, string> kvp in codedValues)
      {
        // For String domains, a code that is blank after trimming, or a name that is null or
        // empty, is rejected. For example, a code of "  " fails.
        if (string.IsNullOrEmpty(kvp.Key.ToString().Trim()) || string.IsNullOrEmpty(kvp.Value))
        {
          throw new ArgumentException("The name of an entry in the coded value domain is null or empty.");
        }
      }
    }
    else if (type == FieldType.Date)
    {
      // Dates earlier than the year 100 are rejected for Date domains. For example, a code of
      // 0099-12-31 throws ArgumentOutOfRangeException.
      var minSql = new DateTime(100, 1, 1, 0, 0, 0);
      var hashSet = new HashSet<string>();
      foreach (KeyValuePair<object, string> kvp in codedValues)
      {
        if (kvp.Key.GetType() != typeof(DateTime))
        {
          throw new ArgumentException($"{msg1} The expected type is System.DateTime.");
        }

        if (string.IsNullOrEmpty(kvp.Value))
        {
          throw new ArgumentException("The name of an entry in the coded value domain is null or empty.");
        }

        if (DateTime.Compare(minSql, (DateTime) kvp.Key) > 0)
        {
          throw new ArgumentOutOfRangeException(nameof(codedValues.Keys), "Invalid date.");
        }

        // Codes are compared through their string form. Two DateTime keys that format to the same
        // text are rejected as duplicates even if they would be distinct keys in the sorted list.
        if (!hashSet.Add(kvp.Key.ToString()))
        {
          throw new ArgumentException(
            "Multiple DateTime codes have the same universal time.");
        }
      }
    }
    else if (type == FieldType.DateOnly)
    {
      var minSql = new DateOnly(100, 1, 1);
      foreach (KeyValuePair<object, string> kvp in codedValues)
      {
        DateOnly key;
        if (kvp.Key is DateOnly)
        {
          key = (DateOnly) kvp.Key;
        }
        else
        {
          throw new ArgumentException($"{msg1} The expected type is System.DateOnly.");
        }

        if (string.IsNullOrEmpty(kvp.Value))
        {
          throw new ArgumentException("The name of an entry in the coded value domain is null or empty.");
        }

        if (minSql > key)
        {
          throw new ArgumentOutOfRangeException(nameof(codedValues.Keys), "Invalid date.");
        }
      }
    }
    else if (type == FieldType.TimeOnly)
    {
      foreach (KeyValuePair<object, string> kvp in codedValues)
      {
        if (!(kvp.Key is TimeOnly))
        {
          throw new ArgumentException($"{msg1} The expected type is System.TimeOnly.");
        }

        if (string.IsNullOrEmpty(kvp.Value))
        {
          throw new ArgumentException("The name of an entry in the coded value domain is null or empty.");
        }
      }
    }
    else if (type == FieldType.SmallInteger || type == FieldType.Integer || type == FieldType.BigInteger ||
             type == FieldType.Single || type == FieldType.Double)
    {
      foreach (KeyValuePair<object, string> kvp in codedValues)
      {
        // Numeric codes are checked by round-tripping through ToString and parsing as the field's
        // type. For example, 40000 is rejected for SmallInteger because it exceeds the short
        // range.
        if (!ObjectTryParse(kvp.Key.ToString(), type))
        {
          throw new ArgumentException(msg1);
        }

        if (string.IsNullOrEmpty(kvp.Value))
        {
          throw new ArgumentException("The name of an entry in the coded value domain is null or empty.");
        }
      }
    }
    else
    {
      throw new ArgumentException("Invalid field type.");
    }
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  private bool ObjectTryParse(string o, FieldType fieldType)
  {
    if (fieldType == FieldType.SmallInteger)
    {
      return short.TryParse(o, out short _);
    }

    if (fieldType == FieldType.Integer)
    {
      return int.TryParse(o, out int _);
    }

    if (fieldType == FieldType.BigInteger)
    {
      return long.TryParse(o, out long _);
    }

    if (fieldType == FieldType.Single)
    {
      return float.TryParse(o, out float _);
    }

    // Double is the last supported type. Any other field type returns false, so the caller reports
    // it as incompatible.
    return fieldType == FieldType.Double && double.TryParse(o, out double _);
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  private void ThrowIfInvalidMinAndMaxValue(RangeDomainDescription rangeDomainDescription)
  {
    string msg1 = "The field type is not compatible with the associated value types in the range domain.";
    string msg2 = "The minimum value is larger than the maximum value.";
    FieldType type = rangeDomainDescription.FieldType;
    object minVal = rangeDomainDescription.MinValue;
    object maxVal = rangeDomainDescription.MaxValue;
    // Null bounds fail before any type check. The parameter name reported is MinValue or MaxValue.
    GeodatabaseUtil.ThrowIfArgumentIsNull(minVal, nameof(rangeDomainDescription.MinValue));
    GeodatabaseUtil.ThrowIfArgumentIsNull(maxVal, nameof(rangeDomainDescription.MaxValue));

    if (type == FieldType.SmallInteger)
    {
      // Both bounds are parsed from their string form as the field's type. A value outside the
      // type's range fails parsing. For example, a maximum of 70000 is rejected for SmallInteger.
      if (!short.TryParse(minVal.ToString(), out var i1) ||
          !short.TryParse(maxVal.ToString(), out var i2))
      {
        throw new ArgumentException(msg1);
      }

      // Equal minimum and maximum values are allowed; only min > max is rejected. For example,
      // 5..5 passes and 6..5 fails.
      if (i1 > i2)
      {
        throw new ArgumentException(msg2);
      }
    }
    else if (type == FieldType.Integer)
    {
      if (!int.TryParse(minVal.ToString(), out var i1) ||
          !int.TryParse(maxVal.ToString(), out var i2))
      {
        throw new ArgumentException(msg1);
      }

      if (i1 > i2)
      {
        throw new ArgumentException(msg2);
      }
    }
    else if (type == FieldType.BigInteger)
    {
      if (!long.TryParse(minVal.ToString(), out var d1) ||
          !long.TryParse(maxVal.ToString(), out var d2))
      {
        throw new ArgumentException(msg1);
      }

      if (d1 > d2)
      {
        throw new ArgumentException(msg2);
      }
    }
    else if (type == FieldType.Single)
    {
      if (!float.TryParse(minVal.ToString(), out var d1) ||
          !float.TryParse(maxVal.ToString(), out var d2))
      {
        throw new ArgumentException(msg1);
      }

      if (d1 > d2)
      {
        throw new ArgumentException(msg2);
      }
    }
    else if (type == FieldType.Double)
    {
      if (!double.TryParse(minVal.ToString(), out var d1) ||
          !double.TryParse(maxVal.ToString(), out var d2))
      {
        throw new ArgumentException(msg1);
      }

      if (d1 > d2)
      {
        throw new ArgumentException(msg2);
      }
    }
    else if (type == FieldType.Date)
    {
      var minSql = new DateTime(100, 1, 1, 0, 0, 0);
      DateTime dt1;
      DateTime dt2;
      // Date bounds must be actual DateTime values. Strings are not parsed here, and both bounds
      // must be on or after the year 100.
      if (minVal is DateTime && maxVal is DateTime)
      {
        dt1 = (DateTime) minVal;
        dt2 = (DateTime) maxVal;
      }
      else
      {
        throw new ArgumentException($"{msg1} The expected type is System.DateTime.");
      }

      if (minSql > dt1)
      {
        throw new ArgumentOutOfRangeException(nameof(rangeDomainDescription.MinValue), "Invalid date.");
      }

      if (minSql > dt2)
      {
        throw new ArgumentOutOfRangeException(nameof(rangeDomainDescription.MaxValue), "Invalid date.");
      }

      if (dt1 > dt2)
      {
        throw new ArgumentException("The minimum value is later than than the maximum value.");
      }
    }
    else if (type == FieldType.DateOnly)
    {
      var minSql = new DateOnly(100, 1, 1);
      DateOnly dt1;
      DateOnly dt2;
      if (minVal is DateOnly && maxVal is DateOnly)
      {
        dt1 = (DateOnly) minVal;
        dt2 = (DateOnly) maxVal;
      }
      else
      {
        throw new ArgumentException($"{msg1} The expected type is System.DateOnly.");
      }

      if (minSql > dt1)
      {
        throw new ArgumentOutOfRangeException(nameof(rangeDomainDescription.MinValue), "Invalid date.");
      }

      if (minSql > dt2)
      {
        throw new ArgumentOutOfRangeException(nameof(rangeDomainDescription.MaxValue), "Invalid date.");
      }

      if (dt1 > dt2)
      {
        throw new ArgumentException("The minimum value is later than than the maximum value.");
      }
    }
    else if (type == FieldType.TimeOnly)
    {
      TimeOnly dt1;
      TimeOnly dt2;
      // TimeOnly bounds have no lower-date rule. They only need to be TimeOnly values in order.
      if (minVal is TimeOnly && maxVal is TimeOnly)
      {
        dt1 = (TimeOnly) minVal;
        dt2 = (TimeOnly) maxVal;
      }
      else
      {
        throw new ArgumentException($"{msg1} The expected type is System.TimeOnly.");
      }

      if (dt1 > dt2)
      {
        throw new ArgumentException("The minimum value is later than than the maximum value.");
      }
    }
    else
    {
      throw new ArgumentException("Invalid field type.");
    }
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  private void ThrowIfInvalidRelationshipClassOperation(RelationshipClassDescription relationshipClassDescription)
  {
    // Relationship classes are rejected for memory geodatabases before any path or rule checks
    // run.
    ThrowIfMemoryGeodatabase();
    ThrowIfInvalidPathLength(relationshipClassDescription.Name);

    ThrowIfInvalidRelationshipSplitPolicy(relationshipClassDescription);

    ThrowIfInvalidRelationshipRules(relationshipClassDescription);
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  private void ThrowIfInvalidAttributedRelationshipClassOperation(AttributedRelationshipClassDescription arcDescription)
  {
    ThrowIfMemoryGeodatabase();
    // Attributed relationship classes use the connector-specific length limits instead of
    // ThrowIfInvalidPathLength.
    ThrowIfInvalidAttributedRelationshipClassPathLength(arcDescription.Name);
    ThrowIfInvalidRelationshipSplitPolicy(arcDescription);
    ThrowIfInvalidRelationshipRules(arcDescription);
    ThrowIfInvalidRelationshipForeignKeyFields(arcDescription);

    ThrowIfInvalidIntermediateFieldDescriptions(arcDescription);
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  private void ThrowIfInvalidRelationshipRules(
    RelationshipClassDescription relationshipClassDescription)
  {
    // check rules
    List<RelationshipRuleDescription> rules = relationshipClassDescription.RelationshipRuleDescriptions;

    // Without rules there is nothing to validate, even if the origin or destination classes have
    // no subtypes.
    if (rules.Count == 0)
    {
      // no rule, no need to check
      return;
    }
    Dictionary<int, string> originSubtypes = null;
    Dictionary<int, string> destinationSubtypes = null;

    SubtypeFieldDescription originFieldDescriptor =
      relationshipClassDescription.OriginClassDescription.SubtypeFieldDescription;
    if (originFieldDescriptor != null)
    {
      originSubtypes = originFieldDescriptor.Subtypes;
      // An origin class with a subtype field but no subtypes cannot carry rules, because no rule
      // code could then be valid.
      if (originSubtypes.Count == 0)
      {
        throw new ArgumentException(
          "There may not be any relationship rules if the origin class has a subtype field but no subtypes.");
      }
    }
    SubtypeFieldDescription destinationFieldDescriptor =
      relationshipClassDescription.DestinationClassDescription.SubtypeFieldDescription;
    if (destinationFieldDescriptor != null)
    {
      destinationSubtypes = destinationFieldDescriptor.Subtypes;
      if (destinationSubtypes.Count == 0)
      {
        throw new ArgumentException(
          "There may not be any relationship rules if the destination class has a subtype field but no subtypes.");
      }
    }

    var hashSet =
      new HashSet<KeyValuePair<int?, int?>>(); // hashset used to ensure each pair of subtype code is unique

    foreach (RelationshipRuleDescription rule in rules)
    {
      // subtype code must be null or point to existing subtypes
      if (rule.OriginSubtypeCode.HasValue)
      {
        if (originSubtypes == null || !originSubtypes.ContainsKey(rule.OriginSubtypeCode.Value))
        {
          throw new ArgumentException(
            $"The rule's origin subtype code {rule.OriginSubtypeCode.Value} does not exist in the origin class's subtypes.");
        }
      }
      else
      {
        // When the origin class has subtypes, every rule must name an origin subtype. A null code
        // is only valid for classes without subtypes.
        if (originSubtypes != null)
        {
          throw new ArgumentException(
            "The rules cannot have a null origin subtype code if the origin class has subtypes.");
        }
      }

      if (rule.DestinationSubtypeCode.HasValue)
      {
        if (destinationSubtypes == null || !destinationSubtypes.ContainsKey(rule.DestinationSubtypeCode.Value))
        {
          throw new ArgumentException(
            $"The rule's destination subtype code {rule.DestinationSubtypeCode.Value} does not exist in the destination class's subtypes.");
        }
      }
      else
      {
        if (destinationSubtypes != null)
        {
          throw new ArgumentException(
            "The rules cannot have a null destination subtype code if the destination class has subtypes.");
        }
      }

      // validate pair of subtype codes are unique across all rules
      if (!hashSet.Add(new KeyValuePair<int?, int?>(rule.OriginSubtypeCode, rule.DestinationSubtypeCode)))
      {
        throw new ArgumentException(
          $"There are multiple rules with the same origin subtype code and destination subtype code pair.");
      }

      // min <= max
      if (rule.OriginMinimumCardinality > rule.OriginMaximumCardinality)
      {
        throw new ArgumentException(
          "The rules' origin minimum cardinality must be less than or equal to the rules' origin maximum cardinality.");
      }
      if (rule.DestinationMinimumCardinality > rule.DestinationMaximumCardinality)
      {
        throw new ArgumentException(
          "The rules' destination minimum cardinality must be less than or equal to the rules' destination maximum cardinality.");
      }
    }
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  private void ThrowIfInvalidRelationshipSplitPolicy(
    RelationshipClassDescription relationshipClassDescription)
  {
    RelationshipSplitPolicy policy = relationshipClassDescription.RelationshipSplitPolicy;

    // Values outside the enum range, such as a cast integer, are rejected before any
    // policy-specific checks.
    if (policy < RelationshipSplitPolicy.UseDefault ||
        policy > RelationshipSplitPolicy.DuplicateRelatedObjects)
    {
      throw new ArgumentOutOfRangeException(nameof(relationshipClassDescription.RelationshipSplitPolicy),
        "The relationship split policy is invalid.");
    }

    // if uses default, no need to check
    if (policy == RelationshipSplitPolicy.UseDefault)
    {
      return;
    }

    switch (policy)
    {
      case RelationshipSplitPolicy.PreserveOnLargest:
      case RelationshipSplitPolicy.DeleteParts:
      case RelationshipSplitPolicy.DuplicateRelatedObjects:
        break;
      default:
        throw new NotSupportedException($"The RelationshipSplitPolicy {policy} is not supported.");
    }

    bool originIsPolylinePolygon = IsPolylineOrPolygonFeatureClass(
      relationshipClassDescription.OriginClassDescription);

    // DuplicateRelatedObjects requires a polyline or polygon origin, a GlobalID origin primary
    // key, and a destination that is a table rather than a feature class.
    if (policy == RelationshipSplitPolicy.DuplicateRelatedObjects)
    {
      if (!originIsPolylinePolygon)
      {
        throw new ArgumentException(
          "The origin class must be a polyline or polygon feature class for the relationship split policy DuplicateRelatedObjects.");
      }

      if (relationshipClassDescription.OriginPrimaryKeyFieldDescription.FieldType !=
          FieldType.GlobalID)
      {
        throw new ArgumentException(
          "The origin primary key must be a GlobalID field for the relationship split policy DuplicateRelatedObjects.");
      }

      if (relationshipClassDescription.DestinationClassDescription is FeatureClassDescription)
      {
        throw new ArgumentException(
          "The destination class must be a table for the relationship split policy DuplicateRelatedObjects.");
      }
    }
    else
    {
      // other policies requires either origin or destination is a polyline/polygon, for DuplicateRelatedObjects, origin is polyline/polygon
      bool destinationIsPolylinePolygon =
        IsPolylineOrPolygonFeatureClass(relationshipClassDescription.DestinationClassDescription);

      // PreserveOnLargest and DeleteParts need at least one side to be a polyline or polygon
      // feature class.
      if (!originIsPolylinePolygon && !destinationIsPolylinePolygon)
      {
        throw new ArgumentException(
          $"Either one of the origin or destination class must be a polyline or polygon feature class for the relationship split policy {policy}.");
      }

      // then if policy uses preserve, type must be simple
      // if policy uses delete, it type must be composite
      if (policy == RelationshipSplitPolicy.PreserveOnLargest)
      {
        if (relationshipClassDescription.RelationshipType != RelationshipType.Simple)
        {
          throw new ArgumentException(
            "The relationship type must be Simple for the relationship split policy PreserveOnLargest.");
        }
      }
      else if (policy == RelationshipSplitPolicy.DeleteParts)
      {
        if (relationshipClassDescription.RelationshipType != RelationshipType.Composite)
        {
          throw new ArgumentException(
            "The relationship type must be Composite for the relationship split policy DeleteParts");
        }
      }
      else
      {
        throw new NotSupportedException($"The RelationshipSplitPolicy {policy} is not supported.");
      }
    }
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  private bool IsPolylineOrPolygonFeatureClass(TableDescription tableDescription)
  {
    // A plain table never counts as polyline or polygon, so it cannot satisfy the geometry
    // requirement by itself.
    if (!(tableDescription is FeatureClassDescription featureClass))
    {
      return false;
    }

    GeometryType type = featureClass.ShapeDescription.GeometryType;
    return type == GeometryType.Polyline || type == GeometryType.Polygon;
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  private void ThrowIfInvalidRelationshipForeignKeyFields(
    AttributedRelationshipClassDescription arcDescription)
  {
    var gdb = _datastore as Geodatabase;
    var connector = gdb.GetConnector();
    // Foreign key names are limited to 31 characters only for mobile and database connections. For
    // example, a 32-character name is rejected there but accepted for a file geodatabase.
    if (connector is MobileGeodatabaseConnectionPath || connector is DatabaseConnectionProperties)
    {
      // mobile and enterprise geodatabase have 31 character limit
      if (arcDescription.OriginForeignKeyFieldDescription.Name.Length > 31 || arcDescription
            .DestinationForeignKeyFieldDescription.Name.Length > 31)
      {
        throw new ArgumentException(
          "The name of the foreign key fields in mobile and enterprise geodatabases cannot exceed 31 characters.");
      }
    }
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  private void ThrowIfInvalidIntermediateFieldDescriptions(AttributedRelationshipClassDescription arcDescription)
  {
    var fd1 = arcDescription.OriginForeignKeyFieldDescription;
    var fd2 = arcDescription.DestinationForeignKeyFieldDescription;

    // if fields in the description are the same as the two foreign key fields,
    // check to see if the data types are the same
    foreach (var fd in arcDescription.FieldDescriptions)
    {
      // An intermediate field that shares a name with a foreign key, compared case-insensitively,
      // must also share its field type. Fields with other names are not checked.
      if (fd.Name.Equals(fd1.Name, StringComparison.OrdinalIgnoreCase))
      {
        if (fd.FieldType != fd1.FieldType)
        {
          throw new ArgumentException($"The {nameof(FieldDescription)} {fd.Name} has an invalid field type.");
        }
      }

      if (fd.Name.Equals(fd2.Name, StringComparison.OrdinalIgnoreCase))
      {
        if (fd.FieldType != fd2.FieldType)
        {
          throw new ArgumentException($"The {nameof(FieldDescription)} {fd.Name} has an invalid field type.");
        }
      }
    }
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  private void ThrowIfDeletingFIDIndex(AttributeIndexDescription attributeIndexDescription)
  {
    IReadOnlyList<string> fields = attributeIndexDescription.FieldNames;
    // Only single-field indexes are compared with the OID field. An index over the OID field plus
    // another field is not blocked.
    if (fields.Count == 1)
    {
      var name = attributeIndexDescription.TableDescription.FieldDescriptions
                                          .FirstOrDefault(fd => fd.FieldType == FieldType.OID).Name;
      // The comparison is case-insensitive, like the name matches elsewhere in this class.
      if (name.Equals(fields[0], StringComparison.OrdinalIgnoreCase))
      {
        throw new ArgumentException("The FID index cannot be deleted.");
      }
    }
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  private void SetTableAliasIfNecessary(TableDescription tableDescription)
  {
    if (string.IsNullOrEmpty(tableDescription.AliasName))
    {
      tableDescription.AliasName = tableDescription.Name;
    }
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  private int ProcessOperationResults(string operationResultsXml)
  {
    int numErrors = 0;

    var sb = new StringBuilder();
    var doc = new XmlDocument();
    doc.LoadXml(operationResultsXml);

    XmlNode root = doc.FirstChild;
    XmlNode operation = root.FirstChild;

    // Each operation element is read destructively. Its children are consumed front to back and
    // removed, so the loop always reads FirstChild. The expected child order is operation name,
    // names, an errors element, then elapsed time. Reordering the reads would attach text to the
    // wrong label.
    while (operation != null)
    {
      // first child is the name of the operation and the second child is the names; both are recorded
      // and then removed.
      for (int i = 0; i < 2; i++)
      {
        XmlNode child = operation.FirstChild;
        sb.AppendLine(child.InnerText);
        operation.RemoveChild(child);
      }

      // errors
      XmlNode errors = operation.FirstChild;
      XmlNode error = errors.FirstChild;
      while (error != null)
      {
        // numErrors counts individual error elements across all operations. It is not the number
        // of messages in _errorMessages.
        numErrors++;
        // first is the HRESULT
        XmlNode stringErrorCode = error.FirstChild;
        // A non-numeric error code falls back to zero instead of throwing. The rest of the errors
        // can still be reported.
        if (!int.TryParse(stringErrorCode.InnerText, out int intErrorCode))
        {
          intErrorCode = 0;
        }

        string hResultMessage = GeodatabaseExceptionUtil.GetDetailedErrorIfApplicable(
          GeodatabaseExceptionUtil.ParseSCodeFromHResult(intErrorCode));
        // remove
        error.RemoveChild(stringErrorCode);
        // next either error details or null
        XmlNode errorDetails = error.FirstChild;

        // Details are optional. Without them the line is "Error: <message>"; with them it becomes
        // "Error: <message> (<details>)".
        if (errorDetails == null)
        {
          sb.AppendLine($"Error: {hResultMessage}");
        }
        else
        {
          sb.AppendLine($"Error: {hResultMessage} ({errorDetails.InnerText})");
          error.RemoveChild(errorDetails);
        }

        // The processed error is removed so that FirstChild moves to the next sibling. Without the
        // removal this loop would never end.
        errors.RemoveChild(error);
        error = errors.FirstChild;
      }

      // The now-empty errors element must be removed so that the elapsed-time node becomes
      // FirstChild.
      operation.RemoveChild(errors);

      // elapsed time
      XmlNode time = operation.FirstChild;
      sb.AppendLine($"Elapsed Time: {time.InnerText} seconds");
      operation.RemoveChild(time);

      // One message is added per operation, not per error. It holds the operation name, the names,
      // every error line and the elapsed time, so errors from the same operation stay grouped
      // together.
      _errorMessages.Add(sb.ToString());
      root.RemoveChild(operation);
      operation = root.FirstChild;
      // The builder is reused across operations, so it must be emptied after each one. Otherwise
      // each message would repeat every earlier operation's text.
      sb.Clear();
    }

    return numErrors;
  }

  #endregion
}
