using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Reports;


namespace ArcGIS.Desktop.Internal.Reports {
	/// <summary>
	/// This class will take the list of field descriptions that 
	/// will likely come from layers in a map and separate them into List<> 
	/// properties based on if the field_name is found in the
	/// report's source group field names, if the field type is valid for
	/// a report and if the field type is invalid for a report.
	/// </summary>
	class ReportFieldInfo {

		/// <summary>
		/// Both arguments are required; a null for either throws before any list is built.
		/// </summary>
		public ReportFieldInfo(List<FieldDescription> fieldDescriptions, ReportDataSource reportSource) {
			if (fieldDescriptions == null || reportSource == null) { throw new ArgumentNullException("fieldDescriptions and reportSource are both required."); }
			_fieldDescriptions = fieldDescriptions;
			_reportSource = reportSource;

			Initialize();
		}

		#region Fields

		List<FieldDescription> _fieldDescriptions;
		ReportDataSource _reportSource;

		List<FieldDescription> _groupFields;
		List<FieldDescription> _reportFields;
		List<FieldDescription> _invalidFields;

		#endregion

		#region Properties

		/// <summary>
		/// Gets all fields that match the report source's group field names
		/// </summary>
		public IEnumerable<FieldDescription> GroupFields { get { return _groupFields; } }

		/// <summary>
		/// Gets all valid report fields
		/// </summary>
		public IEnumerable<FieldDescription> ReportFields { get { return _reportFields; } }

		/// <summary>
		/// Gets all report fields that are not valid report fields
		/// </summary>
		public IEnumerable<FieldDescription> InvalidFields { get { return _invalidFields;  } }

		#endregion

		/// <summary>
		/// Initializes field descriptions into their lists.
		/// </summary>
		void Initialize() {
			// The lists are recreated on every call, so a repeat call never keeps stale entries.
			_groupFields = new List<FieldDescription>();
			_reportFields = new List<FieldDescription>();
			_invalidFields = new List<FieldDescription>();

			// With no field descriptions, all three lists stay empty.
			if (_fieldDescriptions.Count > 0) {
				// add group fields
				var groupFields = _reportSource?.GroupFieldNames;
				if (groupFields != null) {
					// Group fields are a separate view. A field here is also sorted into the valid
					// or invalid list below.
					_groupFields = (from fd in _fieldDescriptions
									where groupFields.Contains(fd.Name) // field name is we have from a layer is also in the list of group fields
									select fd).ToList();
				}

				// add report fields and invalid fields
				foreach (var fd in _fieldDescriptions) {
					// Every field lands in exactly one of these two lists, decided only by its
					// type.
					if (fd.Type.IsReportField()) {
						_reportFields.Add(fd); // this is a valid field for a report
					} else {
						_invalidFields.Add(fd); // this is attempted add of an invalid field
					}
				}
			}
		}

		public void Update(ReportDataSource dataSource) {
			_reportSource = dataSource;
			// With no data source, the field list is cleared, so all three lists come out empty.
			if (_reportSource == null) { _fieldDescriptions?.Clear(); }
			Initialize();
		}
	}
}
