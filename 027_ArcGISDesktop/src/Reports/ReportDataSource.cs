/*
 * Holds a report's data source, which is either a map member or a raw CIM data connection,
 * together with a definition query, a selection-set flag and an ordered list of report fields.
 * Construction copies the fields and normalizes their visibility and grouping sort. Connection
 * status is worked out lazily and can be overridden. Update later replaces the query, flag and
 * fields in place. ToCIMReportDataSource produces a detached CIM copy, and IsTableSource caches
 * whether the source has no geometry.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Reports;
using ArcGIS.Desktop.Mapping;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Reports
{
	public class ReportDataSource
	{
		/// <summary>
		/// Set only through Initialize; when a map member is also given, the map member's status
		/// takes precedence over this connection.
		/// </summary>
		private CIMDataConnection _dataConnection;
		private MapMember _mapMember;
		private string _definitionQuery;
		private bool _useSelectionSet;
		/// <summary>
		/// Unknown means not yet resolved, and the ConnectionStatus getter fills it in on first
		/// read.
		/// </summary>
		private ConnectionStatus _connectionStatus;
		/// <summary>
		/// Never null: Initialize always assigns a list, and Update clears and refills that same
		/// instance.
		/// </summary>
		private List<CIMReportField> _fields;
		/// <summary>
		/// Null until the first IsTableSource call, after which it holds the cached answer.
		/// </summary>
		private bool? _isTableSource;

		#region Constructors

		[System.Obsolete("Use ReportDataSource(MapMember, String, IEnumerable<CIMReportField>) instead.")]
		public ReportDataSource(MapMember mapMember, string definitionQuery, bool useSelectionSet, IEnumerable<CIMReportField> fields)
		{
			Initialize(mapMember, null, definitionQuery, false, fields);
		}
		public ReportDataSource(MapMember mapMember, string definitionQuery, IEnumerable<CIMReportField> fields)
		{
			Initialize(mapMember, null, definitionQuery, false, fields);
		}

		[System.Obsolete("Use ReportDataSource(CIMDataConnection, String, IEnumerable<CIMReportField>) instead.")]
		public ReportDataSource(CIMDataConnection dataConnection, string definitionQuery, bool useSelectionSet, IEnumerable<CIMReportField> fields)
		{
			Initialize(null, dataConnection, definitionQuery, false, fields);
		}

		public ReportDataSource(CIMDataConnection dataConnection, string definitionQuery, IEnumerable<CIMReportField> fields)
		{
			Initialize(null, dataConnection, definitionQuery, false, fields);
		}

		internal ReportDataSource(MapMember mapMember, CIMDataConnection dataConnection, string definitionQuery, bool useSelectionSet, IEnumerable<CIMReportField> fields)
		{
			Initialize(mapMember, dataConnection, definitionQuery, useSelectionSet, fields);
		}

		/// <summary>
		/// The data connection is applied before the map member, so if both are supplied the status
		/// comes from the map member.
		/// </summary>
		private void Initialize(MapMember mapMember, CIMDataConnection dataConnection, string definitionQuery, bool useSelectionSet, IEnumerable<CIMReportField> fields)
		{
			_dataConnection = dataConnection;
			if (_dataConnection != null)
				_connectionStatus = ConnectionStatus.Connected;

			_mapMember = mapMember;
			if (_mapMember != null)
				_connectionStatus = _mapMember.ConnectionStatus;

			_definitionQuery = definitionQuery;
			_useSelectionSet = useSelectionSet;
			// Only the list is new; it holds the same CIMReportField instances the caller passed,
			// so the normalization below changes the caller's objects too.
			if (fields != null && fields.Count() > 0)
				_fields = new List<CIMReportField>(fields);
			else
				_fields = new List<CIMReportField>();

			// Ensure all field settings are valid.

			foreach (CIMReportField f in _fields)
			{
				// Every field is forced visible. A grouped field with no sort becomes ascending,
				// because grouping needs an order.
				f.IsVisible = true;
				if (f.Group && f.SortInfo == FieldSortInfo.None)
					f.SortInfo = FieldSortInfo.Asc;
			}
		}

		#endregion Constructors

		#region Properties

		public CIMDataConnection DataConnection => _dataConnection;

		public MapMember MapMember => _mapMember;

		public string DefinitionQuery => _definitionQuery;

		public bool UseSelectionSet => _useSelectionSet;

		/// <summary>
		/// False when there is no map member, when it is not an IInternalMapMember, or when its
		/// table flags lack Selection.
		/// </summary>
		public bool SupportsSelection => (_mapMember as IInternalMapMember)?.TableFlags.HasFlag(TableFlags.Selection) == true;

		public ConnectionStatus ConnectionStatus
		{
			get
			{
				// Resolved on demand: map member status first, then Connected for a bare data
				// connection, otherwise Broken. Setting Unknown through the setter makes the next
				// read resolve again.
				if (_connectionStatus == ConnectionStatus.Unknown)
				{
					if (_mapMember != null)
						_connectionStatus = _mapMember.ConnectionStatus;
					else if (_dataConnection != null)
						_connectionStatus = ConnectionStatus.Connected;
					else
						_connectionStatus = ConnectionStatus.Broken;
				}
				return _connectionStatus;
			}
			set

			{
				_connectionStatus = value;
			}
		}

		public IEnumerable<CIMReportField> Fields => _fields;

		/// <summary>
		/// Evaluated lazily over the live list, so results reflect any later Update.
		/// </summary>
		public IEnumerable<CIMReportField> GroupFields => _fields.Where(f => f.Group);

		public IEnumerable<string> GroupFieldNames => _fields.Where(f => f.Group).Select(f => f.Name);

		#endregion Properties

		/// <summary>
		/// Unlike Initialize, the incoming fields are added as given, with no visibility or sort
		/// normalization. A null or empty array leaves the list empty.
		/// </summary>
		internal void Update(string definitionQuery, bool useSelectionSet, CIMReportField[] fields)
		{
			_definitionQuery = definitionQuery;
			_useSelectionSet = useSelectionSet;
			_fields.Clear();
			if (fields != null && fields.Length > 0)
				_fields.AddRange(fields);
		}

		internal CIMReportField FindField(string fieldName)
		{
			// Exact, case-sensitive name match. Returns the first match, or null when none exists.
			return _fields.FirstOrDefault(f => f.Name == fieldName);
		}

		/// <summary>
		/// Builds a field but does not add it to the list. FieldOrder is the current count, so with
		/// three fields the new one gets order 3, placing it after them.
		/// </summary>
		internal CIMReportField GetAddField(string fieldName)
		{
			// Create a default field definition.

			return new CIMReportField()
			{
				Name = fieldName,
				IsVisible = true,
				FieldOrder = _fields.Count
			};
		}

		/// <summary>
		/// Each field is copied so the CIM object shares no field instances with _fields.
		/// MapMemberURI is null when the source is a bare data connection.
		/// </summary>
		internal CIMReportDataSource ToCIMReportDataSource()
		{
			return new CIMReportDataSource()
			{
				DataConnection = _dataConnection,
				MapMemberURI = _mapMember?.URI,
				DefinitionQuery = _definitionQuery,
				// Do not set reference on actual fields list as these are used post commit.
				Fields = _fields.Select(s => new CIMReportField
				{
					FieldOrder = s.FieldOrder,
					Group = s.Group,
					IsVisible = s.IsVisible,
					Name = s.Name,
					SortInfo = s.SortInfo,
					SortOrder = s.SortOrder,
					Width = s.Width
				}).ToArray(),
				UseSelectionSet = _useSelectionSet
			};
		}

		internal async Task<bool> IsTableSource()
		{
			// The first call awaits the geometry type lookup; later calls return the cached value,
			// which nothing here resets.
			if (_isTableSource.HasValue)
				return _isTableSource.Value;

			// Simply get the geometry type of the report descriptor source.

			mitaDorType geometryType = await ReportUtilities.GetReportSourceGeometryType(this);
			// A table source is one whose geometry type is mitaDorNull.
			_isTableSource = geometryType == mitaDorType.mitaDorNull;

			return _isTableSource.Value;
		}
	}
}
