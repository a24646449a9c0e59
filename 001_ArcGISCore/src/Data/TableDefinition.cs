using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ArcGIS.Core.Internal;

namespace ArcGIS.Core.Data
{
	/// <summary>
	/// Provides information about the characteristics of a table.
	/// </summary>
	public class TableDefinition : Definition
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool _disposed;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IReadOnlyList<Field> _fields;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IDictionary<string, Field> _nameToFieldLookupTable;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IDictionary<string, int> _fieldNameToIndexLookupTable;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IDictionary<int, Subtype> _codeToSubtypeLookupTable;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private const string VALIDATION_STATUS_FIELD = "VALIDATIONSTATUS";
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IReadOnlyList<Subtype> _contingencySubtypes;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private protected Table _table;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool _hasAttemptedToLoadTable;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal TableDefinition(IntPtr tableDefinitionHandle, Datastore datastore, bool isFullDefinition)
			: base(tableDefinitionHandle)
		{
			// The datastore is required because full-definition loading, table loading and
			// contingency lookup all pass its handle to native calls.
			GeodatabaseUtil.ThrowIfArgumentIsNull(datastore, nameof(datastore));
			Datastore = datastore;

			// A partial definition is upgraded in place the first time fields, indexes or a field
			// lookup are needed; this flag tracks whether that has happened.
			IsFullDefinition = isFullDefinition;
		}

		/// <summary>
		/// Defines whether the the datasource has editor tracking enabled.
		/// </summary>
		/// <returns>
		/// <see langword="true"/> if the data source has editor tracking enabled.
		/// </returns>
		/// <exception cref="System.NotSupportedException">Thrown if the data source does not support editor tracking, is of the wrong type, or is not the correct version.</exception>
		public bool IsEditorTrackingEnabled()
		{
			ValidateCall();
			try
			{
				return Interop.TableDefinition.TableDefinition_IsEditorTrackingEnabled(Handle);
			}
			catch (InvalidCastException)
			{
				// The native layer signals an unsupported definition kind with an invalid cast; it
				// is rethrown as NotSupportedException naming the table.
				throw new NotSupportedException($"The definition of the table '{GetName()}' does not support this operation.");
			}
			catch (System.Runtime.InteropServices.COMException ex)
			{
				// COM failures from the native layer are translated so callers see geodatabase
				// exceptions rather than raw COM errors.
				throw Exceptions.GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}

		/// <summary>
		/// Returns all the indexes on the dataset.
		/// </summary>
		/// <returns>
		/// All the indexes on the dataset. If there are no indexes an empty list is returned.
		/// </returns>
		public IReadOnlyList<Index> GetIndexes()
		{
			ValidateCall();
			try
			{
				// Bring the full definition into memory so indexes won't be lost.
				EnsureFullDefinitionHasBeenCreated();

				// A null array from the native call means no indexes, so it is mapped to an empty
				// read-only list rather than returned as null.
				IntPtr[] indexHandles = Interop.TableDefinition.TableDefinition_GetIndexes(Handle);
				if (indexHandles == null)
				{
					return (new List<Index>(0)).AsReadOnly();
				}
				List<Index> indexes = new List<Index>(indexHandles.Length);
				for (int i = 0; i < indexHandles.Length; i++)
				{
					// Each handle is wrapped one to one, so the returned list keeps the native
					// order.
					indexes.Add(new Index(indexHandles[i]));
				}
				return indexes.AsReadOnly();
			}
			catch (System.Runtime.InteropServices.COMException ex)
			{
				throw Exceptions.GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}

		/// <summary>
		/// Defines the dataset type.
		/// </summary>
		/// <returns>
		/// The dataset type.
		/// </returns>
		public override DatasetType DatasetType
		{
			get { return DatasetType.Table; }
		}

		/// <summary>
		/// Defines the alias name of the data source.
		/// </summary>
		/// <returns>
		/// Returns the alias name of the data source. The value will be read from the datastore. If there is no alias name then an empty string is returned.
		/// </returns>
		/// <exception cref="System.NotSupportedException">Thrown if the data source is of the wrong type or version.</exception>
		public string GetAliasName()
		{
			ValidateCall();
			try
			{
				return Interop.TableDefinition.TableDefinition_GetAliasName(Handle);
			}
			catch (InvalidCastException)
			{
				throw new NotSupportedException($"The definition of the table '{GetName()}' does not support this operation.");
			}
			catch (System.Runtime.InteropServices.COMException ex)
			{
				throw Exceptions.GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}

		/// <summary>
		/// Defines the model name of the data source.
		/// </summary>
		/// <returns>
		/// Returns the model name of the data source. The value will be read from the datastore. If there is no model name then an empty string is returned.
		/// </returns>
		/// <exception cref="System.NotSupportedException">Thrown if the data source is of the wrong type or version.</exception>
		public string GetModelName()
		{
			ValidateCall();
			try
			{
				return Interop.TableDefinition.TableDefinition_GetModelName(Handle);
			}
			catch (InvalidCastException)
			{
				throw new NotSupportedException($"The definition of the table '{GetName()}' does not support this operation.");
			}
			catch (System.Runtime.InteropServices.COMException ex)
			{
				throw Exceptions.GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}

		/// <summary>
		/// Defines whether the time is in UTC time of the data source.
		/// </summary>
		/// <returns>
		/// <see langword="true"/> if the data source time is in UTC.
		/// </returns>
		/// <exception cref="System.NotSupportedException">Thrown if the data source is of the wrong type or is not the correct version.</exception>
		/// <remarks>
		///	<para>
		///		This value is only relevant for datasets that have any time fields. If a dataset does not have any time fields, this value will always return false. When this value is false, local time is used.
		///	</para>
		/// </remarks>
		public bool IsTimeInUTC()
		{
			ValidateCall();
			try
			{
				return Interop.TableDefinition.TableDefinition_IsTimeInUTC(Handle);
			}
			catch (InvalidCastException)
			{
				throw new NotSupportedException($"The definition of the table '{GetName()}' does not support this operation.");
			}
			catch (System.Runtime.InteropServices.COMException ex)
			{
				throw Exceptions.GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}

		/// <summary>
		/// Defines the "Created at" field name of the data source.
		/// </summary>
		/// <returns>
		/// Returns the "Created at" field name of the data source. An empty string will be returned if value is not set on the table.
		/// </returns>
		/// <exception cref="System.NotSupportedException">Thrown if the data source is of the wrong type or is not the correct version.</exception>
		public string GetCreatedAtField()
		{
			ValidateCall();
			try
			{
				return Interop.TableDefinition.TableDefinition_GetCreatedAtField(Handle);
			}
			catch (InvalidCastException)
			{
				throw new NotSupportedException($"The definition of the table '{GetName()}' does not support this operation.");
			}
			catch (System.Runtime.InteropServices.COMException ex)
			{
				throw Exceptions.GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}

		/// <summary>
		/// Defines the "Created by" field name of the data source.
		/// </summary>
		/// <returns>
		/// Returns the "Created by" field name of the data source. An empty string will be returned if value is not set on the table.
		/// </returns>
		/// <exception cref="System.NotSupportedException">Thrown if the data source is of the wrong type or is not the correct version.</exception>
		public string GetCreatorField()
		{
			ValidateCall();
			try
			{
				return Interop.TableDefinition.TableDefinition_GetCreatorField(Handle);
			}
			catch (InvalidCastException)
			{
				throw new NotSupportedException($"The definition of the table '{GetName()}' does not support this operation.");
			}
			catch (System.Runtime.InteropServices.COMException ex)
			{
				throw Exceptions.GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}

		/// <summary>
		/// Defines the "Edited by" field name of the data source.
		/// </summary>
		/// <returns>
		/// Returns the "Edited by" field name of the data source. An empty string will be returned if value is not set on the table.
		/// </returns>
		/// <exception cref="System.NotSupportedException">Thrown if the data source is of the wrong type or is not the correct version.</exception>
		public string GetEditorField()
		{
			ValidateCall();
			try
			{
				return Interop.TableDefinition.TableDefinition_GetEditorField(Handle);
			}
			catch (InvalidCastException)
			{
				throw new NotSupportedException($"The definition of the table '{GetName()}' does not support this operation.");
			}
			catch (System.Runtime.InteropServices.COMException ex)
			{
				throw Exceptions.GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}

		/// <summary>
		/// Defines the "Edited at" field name of the data source.
		/// </summary>
		/// <returns>
		/// Returns the "Edited at" field name of the data source. An empty string will be returned if value is not set on the table.
		/// </returns>
		/// <exception cref="System.NotSupportedException">Thrown if the data source is of the wrong type or is not the correct version.</exception>
		public string GetEditedAtField()
		{
			ValidateCall();
			try
			{
				return Interop.TableDefinition.TableDefinition_GetEditedAtField(Handle);
			}
			catch (InvalidCastException)
			{
				throw new NotSupportedException($"The definition of the table '{GetName()}' does not support this operation.");
			}
			catch (System.Runtime.InteropServices.COMException ex)
			{
				throw Exceptions.GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}

		/// <summary>
		/// Defines the fields of the data source.
		/// </summary>
		/// <returns>
		/// A list of the fields in the data source. If there are no fields then an empty list is returned.
		/// </returns>
		public IReadOnlyList<Field> GetFields()
		{
			ValidateCall();
			try
			{
				// Bring the full definition into memory so the fields won't be lost.
				EnsureFullDefinitionHasBeenCreated();

				// Ensure the underlying table is loaded and use its field definition.
				LoadTableIntoMemory();

				// When the table could not be loaded, a zero handle is passed and the native call
				// falls back to the definition alone.
				IntPtr tableHandle = _table != null ? _table.Handle : IntPtr.Zero;
				return GeodatabaseUtil.WrapHandleInFieldObject(Interop.TableDefinition.TableDefinition_GetFields(Handle, tableHandle));
			}
			catch (System.Runtime.InteropServices.COMException ex)
			{
				throw Exceptions.GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IReadOnlyList<Field> GetFieldsInternal()
		{
			// The field list is fetched once and reused; later changes to the table schema are not
			// seen through this cache.
			if (_fields == null)
			{
				_fields = GetFields();
			}
			return _fields;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private protected void EnsureFullDefinitionHasBeenCreated()
		{
			// Upgrading is one-way, so once the full definition is attached the native lookup is
			// never repeated.
			if (IsFullDefinition)
			{
				return;
			}

			// The full definition replaces the current handle through Attach; Handle refers to the
			// new native object from here on.
			IntPtr fullDefinitionHandle = Interop.Geodatabase.Geodatabase_GetFullDefinition(Datastore.Handle, Handle);
			Attach(fullDefinitionHandle);
			// Set only after Attach succeeds, so a failed lookup leaves the definition partial and
			// the next call retries.
			IsFullDefinition = true;
		}

		/// <summary>
		/// Defines the subtype field for the data source.
		/// </summary>
		/// <returns>
		/// The subtype field. An empty string will be returned if the subtype field hasn't been set on the data source.
		/// </returns>
		/// <exception cref="System.NotSupportedException">Thrown if the data source is of the wrong type.</exception>
		/// <remarks>
		/// The subtype field must be an integer field.
		/// </remarks>
		public string GetSubtypeField()
		{
			ValidateCall();
			try
			{
				return Interop.TableDefinition.TableDefinition_GetSubtypeField(Handle);
			}
			catch (InvalidCastException)
			{
				throw new NotSupportedException($"The definition of the table '{GetName()}' does not support this operation.");
			}
			catch (System.Runtime.InteropServices.COMException ex)
			{
				throw Exceptions.GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}

		/// <summary>
		/// Defines the OID field for the data source.
		/// </summary>
		/// <returns>
		/// The OID field. An empty string will be returned if the OID field hasn't been set on the data source.
		/// </returns>
		/// <remarks>
		/// A dataset will have an OID field if <see cref="HasObjectID"/> is <see langword="true"/>.
		/// </remarks>
		public string GetObjectIDField()
		{
			ValidateCall();
			try
			{
				return Interop.TableDefinition.TableDefinition_GetObjectIDField(Handle);
			}
			catch (System.Runtime.InteropServices.COMException ex)
			{
				throw Exceptions.GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}

		/// <summary>
		/// Defines the Global ID field for the data source.
		/// </summary>
		/// <returns>
		/// The Global ID field. An empty string will be returned if the Global ID field hasn't been set on the data source.
		/// </returns>
		/// <exception cref="System.NotSupportedException">Thrown if the data source is of the wrong type, is not the correct version, or requires different drivers.</exception>
		/// <remarks>
		/// A dataset will have a Global ID field if <see cref="HasGlobalID"/> is <see langword="true"/>.
		/// </remarks>
		public string GetGlobalIDField()
		{
			ValidateCall();
			try
			{
				return Interop.TableDefinition.TableDefinition_GetGlobalIDField(Handle);
			}
			catch (InvalidCastException)
			{
				throw new NotSupportedException($"The definition of the table '{GetName()}' does not support this operation.");
			}
			catch (System.Runtime.InteropServices.COMException ex)
			{
				throw Exceptions.GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}

		/// <summary>
		/// Determines if the table has an OID field.
		/// </summary>
		/// <returns>
		/// <see langword="true"/> if the table has an OID field.
		/// </returns>
		/// <remarks>
		/// Datasets with an OID field include the ObjectID integer identifier field that uniquely identifies each feature or row.
		/// </remarks>
		public bool HasObjectID()
		{
			ValidateCall();
			try
			{
				return Interop.TableDefinition.TableDefinition_HasObjectID(Handle);
			}
			catch (System.Runtime.InteropServices.COMException ex)
			{
				throw Exceptions.GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}

		/// <summary>
		/// Determines if the table has a Global ID field.
		/// </summary>
		/// <returns>
		/// <see langword="true"/> if the table has a Global ID field.
		/// </returns>
		/// <exception cref="System.NotSupportedException">Thrown if the data source is of the wrong type or is not the correct version.</exception>
		/// <remarks>
		///	<para>
		///		HasGlobalID indicates if the table definition has a global ID field. This method returns true if the feature class has a Geodatabase defined global ID field. It is false otherwise (such as a shapefile). Global IDs are unique identifiers specific to (and generated by) the geodatabase.
		///	</para>
		/// </remarks>
		public bool HasGlobalID()
		{
			ValidateCall();
			try
			{
				return Interop.TableDefinition.TableDefinition_HasGlobalID(Handle);
			}
			catch (InvalidCastException)
			{
				throw new NotSupportedException($"The definition of the table '{GetName()}' does not support this operation.");
			}
			catch (System.Runtime.InteropServices.COMException ex)
			{
				throw Exceptions.GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}

		/// <summary>
		/// Defines the default subtype code for the data source.
		/// </summary>
		/// <returns>
		/// Returns the default subtype code of the data source.
		/// </returns>
		public int GetDefaultSubtypeCode()
		{
			ValidateCall();
			try
			{
				return Interop.TableDefinition.TableDefinition_GetDefaultSubtypeCode(Handle);
			}
			catch (InvalidCastException)
			{
				throw new NotSupportedException($"The definition of the table '{GetName()}' does not support this operation.");
			}
			catch (System.Runtime.InteropServices.COMException ex)
			{
				throw Exceptions.GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}

		/// <summary>
		/// Defines the subtypes for the data source.
		/// </summary>
		/// <returns>
		/// The subtypes of the data source. An empty list is returned if there are no subtypes.
		/// </returns>
		public IReadOnlyList<Subtype> GetSubtypes()
		{
			ValidateCall();
			try
			{
				// A null array means no subtypes and yields an empty list, matching the documented
				// empty-list contract.
				IntPtr[] subtypeHandles = Interop.TableDefinition.TableDefinition_GetSubtypes(Handle);
				if (subtypeHandles == null)
				{
					return (new List<Subtype>(0)).AsReadOnly();
				}
				List<Subtype> subtypes = new List<Subtype>(subtypeHandles.Length);
				for (int i = 0; i < subtypeHandles.Length; i++)
				{
					subtypes.Add(new Subtype(subtypeHandles[i], Datastore));
				}
				return subtypes.AsReadOnly();
			}
			catch (InvalidCastException)
			{
				throw new NotSupportedException($"The definition of the table '{GetName()}' does not support this operation.");
			}
			catch (System.Runtime.InteropServices.COMException ex)
			{
				throw Exceptions.GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}

		/// <summary>
		/// Finds the index position of the field within the fields of the data source.
		/// </summary>
		/// <param name="fieldName">The field name to search for.</param>
		/// <returns>
		/// The index of the field name specified. -1 is returned if the field name is not part of the data source or if the field was not found.
		/// </returns>
		public int FindField(string fieldName)
		{
			ValidateCall();
			return FindFieldInternal(fieldName);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal int FindFieldInternal(string fieldName)
		{
			try
			{
				// Bring the full definition into memory so 'GetField' won't be lost.
				EnsureFullDefinitionHasBeenCreated();

				// Ensure the underlying table is loaded and use its field definition.
				LoadTableIntoMemory();

				IntPtr tableHandle = _table != null ? _table.Handle : IntPtr.Zero;
				// Null becomes an empty string and surrounding whitespace is trimmed, so " NAME "
				// finds the same field as "NAME".
				string fixedFieldName = (fieldName != null) ? fieldName.Trim() : string.Empty;
				return Interop.TableDefinition.TableDefinition_FindField(Handle, tableHandle, fixedFieldName);
			}
			catch (System.Runtime.InteropServices.COMException ex)
			{
				throw Exceptions.GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal int GetDatasetID()
		{
			ValidateCall();
			try
			{
				return Interop.Definition.Definition_GetDatasetID(Handle);
			}
			catch (System.Runtime.InteropServices.COMException ex)
			{
				throw Exceptions.GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}

		/// <summary>
		/// Gets the name of the validation status field if the table is an archived feature class table.
		/// </summary>
		/// <returns> Validation status field name or an empty string otherwise.</returns>
		public string GetValidationStatusField()
		{
			ValidateCall();
			try
			{
				// The field name is fixed, and the result depends only on whether that field
				// exists; FindFieldInternal returns -1 when it is absent.
				return ((FindFieldInternal(VALIDATION_STATUS_FIELD) == -1) ? string.Empty : VALIDATION_STATUS_FIELD);
			}
			catch (System.Runtime.InteropServices.COMException ex)
			{
				throw Exceptions.GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}

		/// <summary>
		/// Gets the attribute rule definitions for this table.
		/// </summary>
		/// <param name="attributeRuleType">
		/// The type of attribute rule to filter for. By default all attribute rule definitions will be returned. If a specific AttributeRuleType is provided then only rules of that type will be returned.
		/// </param>
		/// <returns>
		/// An enumeration of all the attribute rule definitions for this table. If no attribute rules exist then an empty list is returned.
		/// </returns>
		public IReadOnlyList<AttributeRuleDefinition> GetAttributeRules(AttributeRuleType attributeRuleType = AttributeRuleType.All)
		{
			ValidateCall();
			try
			{
				List<int> attributeRuleTypes = new List<int>();
				// All is expanded into its three concrete rule types because the native call takes
				// an explicit list of type codes.
				if (attributeRuleType == AttributeRuleType.All)
				{
					attributeRuleTypes.AddRange(new List<int> { (int)AttributeRuleType.Calculation, (int)AttributeRuleType.Constraint, (int)AttributeRuleType.Validation });
				}
				else
				{
					attributeRuleTypes.Add((int)attributeRuleType);
				}
				IntPtr[] attributeRuleHandles = Interop.TableDefinition.TableDefinition_GetAttributeRules(Handle, attributeRuleTypes.ToArray());
				if (attributeRuleHandles == null)
				{
					return (new List<AttributeRuleDefinition>(0)).AsReadOnly();
				}
				List<AttributeRuleDefinition> attributeRuleDefinitions = new List<AttributeRuleDefinition>(attributeRuleHandles.Length);
				for (int i = 0; i < attributeRuleHandles.Length; i++)
				{
					attributeRuleDefinitions.Add(new AttributeRuleDefinition(attributeRuleHandles[i], this));
				}
				return attributeRuleDefinitions.AsReadOnly();
			}
			catch (InvalidCastException)
			{
				throw new NotSupportedException($"The definition of the table '{GetName()}' does not support this operation.");
			}
			catch (System.Runtime.InteropServices.COMException ex)
			{
				throw Exceptions.GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override Definition Clone()
		{
			// The clone shares the native handle, so its reference count is raised first; each
			// copy then releases its own reference on dispose.
			Interop.IncrementReference(Handle);
			return new TableDefinition(Handle, Datastore, IsFullDefinition);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal Field GetField(string fieldName)
		{
			// Null and empty names return null without building the lookup table.
			if (string.IsNullOrEmpty(fieldName))
			{
				return null;
			}
			InitializeNameToFieldLookupTableIfNecessary();
			// A clone is returned so callers cannot dispose or change the cached field the lookup
			// table owns.
			return (_nameToFieldLookupTable.ContainsKey(fieldName)) ? _nameToFieldLookupTable[fieldName].Clone() : null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void InitializeNameToFieldLookupTableIfNecessary()
		{
			if (_nameToFieldLookupTable != null)
			{
				return;
			}

			var fieldList = GetFieldsInternal();
			// Lookups ignore case; with StringComparer.OrdinalIgnoreCase "objectid" and "OBJECTID"
			// resolve to the same field.
			_nameToFieldLookupTable = new Dictionary<string, Field>(fieldList.Count, StringComparer.OrdinalIgnoreCase);
			foreach (Field item in fieldList)
			{
				// When two fields differ only by case, the first in field order wins and later
				// ones are skipped rather than throwing on a duplicate key.
				if (!_nameToFieldLookupTable.ContainsKey(item.Name))
				{
					_nameToFieldLookupTable.Add(item.Name, item);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IDictionary<string, int> FieldNameToIndexLookupTable
		{
			get
			{
				if (_fieldNameToIndexLookupTable == null)
				{
					// Created empty on first access; this class never fills it, so entries come
					// from whoever uses the property.
					_fieldNameToIndexLookupTable = new Dictionary<string, int>();
				}
				return _fieldNameToIndexLookupTable;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal Subtype GetSubtypeInternal(int subtypeCode)
		{
			InitializeSubtypeLookupTable();

			// An unknown subtype code returns null instead of throwing.
			return (_codeToSubtypeLookupTable.ContainsKey(subtypeCode)) ? _codeToSubtypeLookupTable[subtypeCode] : null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void InitializeSubtypeLookupTable()
		{
			if (_codeToSubtypeLookupTable != null)
			{
				return;
			}
			_codeToSubtypeLookupTable = new Dictionary<int, Subtype>();
			foreach (Subtype subtype in GetSubtypes())
			{
				int code = subtype.GetCode();
				// Only the first subtype for a given code is kept, so a repeated code does not
				// throw on Add.
				if (!_codeToSubtypeLookupTable.ContainsKey(code))
				{
					_codeToSubtypeLookupTable.Add(code, subtype);
				}
			}
		}

		/// <summary>
		/// Gets the contingencies for the table definition.
		/// </summary>
		/// <returns>
		/// A list of Contingency.  This could be empty.
		/// </returns>
		public IReadOnlyList<Contingency> GetContingencies()
		{
			ValidateCall();
			// Declared outside the try so the finally block can release whatever handles the
			// native call returned, even on failure.
			IntPtr[] contingencyHandles = null;
			try
			{
				Interop.TableDefinition.TableDefinition_GetFieldGroupsAndContingencies(Handle, Datastore.Handle, out string[] listOfFieldGroupNames, out bool[] isRequiredArray, out string[] requiredByArray, out contingencyHandles);
				// Any mismatch among the parallel field-group arrays, or no contingencies or
				// groups at all, yields an empty list; mismatched arrays cannot be zipped by
				// position.
				if (contingencyHandles.Length == 0 || listOfFieldGroupNames.Length == 0 || listOfFieldGroupNames.Length != isRequiredArray.Length || listOfFieldGroupNames.Length != requiredByArray.Length)
				{
					return (new List<Contingency>(0));
				}
				Dictionary<string, FieldGroup> fieldGroupNameMappings = GeodatabaseUtil.GetFieldGroupNameMappings(listOfFieldGroupNames, isRequiredArray, requiredByArray);
				// Subtypes are fetched once and kept for disposal with this definition, so
				// repeated calls reuse the same Subtype objects.
				if (_contingencySubtypes == null)
				{
					_contingencySubtypes = GetSubtypes();
				}
				List<Contingency> contingencyList = new List<Contingency>(contingencyHandles.Length);
				for (int i = 0; i < contingencyHandles.Length; i++)
				{
					var contingency = GeodatabaseUtil.GetContingency(contingencyHandles[i], this, fieldGroupNameMappings, _contingencySubtypes);
					contingencyList.Add(contingency);
				}
				return contingencyList.AsReadOnly();
			}
			catch (System.Runtime.InteropServices.COMException ex)
			{
				throw Exceptions.GeodatabaseExceptionUtil.TranslateException(ex);
			}
			finally
			{
				// The contingency handles are released here on every path, including the early
				// empty return and exceptions.
				Interop.DecrementReferences(contingencyHandles);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private protected void LoadTableIntoMemory()
		{
			// Loading is tried at most once; after a failure the table stays null and callers pass
			// a zero handle.
			if (_hasAttemptedToLoadTable)
			{
				return;
			}
			try
			{
				var tableHandle = Interop.TableDefinition.TableDefinition_GetTable(Handle, Datastore.Handle);
				if (tableHandle != IntPtr.Zero)
				{
					_table = new Table(tableHandle, Datastore, null);
				}
			}
			catch { }
			_hasAttemptedToLoadTable = true;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void UpdateCachedTable(Table table)
		{
			// A table supplied here is ignored once a load has been tried, so an already cached
			// table is never replaced.
			if (_hasAttemptedToLoadTable)
			{
				return;
			}

			_table = table;
			_hasAttemptedToLoadTable = true;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void DisposeCachedTable()
		{
			_table?.Dispose();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void Dispose(bool disposing)
		{
			if (_disposed)
			{
				return;
			}

			if (disposing)
			{
				// Disposes the cached table together with the cached fields and subtypes, which
				// this definition owns.
				_table?.Dispose();

				Interop.Dispose(_fields);
				Interop.Dispose(_contingencySubtypes);
				if (_codeToSubtypeLookupTable != null)
				{
					// Subtypes in the code lookup come from a separate GetSubtypes call than the
					// contingency list, so both sets are disposed.
					Interop.Dispose(_codeToSubtypeLookupTable.Values);
				}
			}

			// Marked disposed before the base call so a repeated Dispose returns early and never
			// releases native objects twice.
			_disposed = true;
			base.Dispose(disposing);
		}
	}
}
