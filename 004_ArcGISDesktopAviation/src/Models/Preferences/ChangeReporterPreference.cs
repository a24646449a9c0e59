/*
 * Defines the change reporter preference, which holds a list of tables, each a name with a set of
 * field names. Assigning Tables feeds PreferenceModel change tracking, whose ValuesAreEqual orders
 * the tables by name and compares them pairwise with ChangeReporterTable.Equals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace ArcGIS.Desktop.Aviation.Models.Preferences
{
	internal class ChangeReporterTable
	{
		private string _Name;
		private List<string> _Fields;

		/// <summary>
		/// Tables match when their names are equal and their field lists hold the same entries in
		/// any order, e.g. [B, A] equals [A, B]; passing null or another type throws instead of
		/// returning false.
		/// </summary>
		public override bool Equals(object obj)
		{
			ChangeReporterTable m = obj as ChangeReporterTable;
			if (m == null)
			{
				throw new Exception("Incorrect object type");
			}
			if (!Name.Equals(m.Name))
			{
				return false;
			}

			List<string> thisFields = this.Fields;
			List<string> objFields = m.Fields;
			thisFields.Sort();
			objFields.Sort();
			return thisFields.SequenceEqual(objFields);
		}

		public string Name { get => _Name; set => _Name = value; }
		public List<string> Fields { get => _Fields; set => _Fields = value; }
	}

	internal class ChangeReporterPreference : PreferenceModel
	{
		private List<ChangeReporterTable> _Tables;

		public ChangeReporterPreference() { }
		public ChangeReporterPreference(Preference p = null) : base(p)
		{
			Type = PreferenceType.ChangeReporter;
			// Starting with an empty list keeps CheckIfComplete's Count check from meeting null.
			Tables = new List<ChangeReporterTable>();
		}

		public List<ChangeReporterTable> Tables
		{
			get => _Tables;
			set
			{
				_Tables = value;
				CacheFieldValue("Tables", value);
			}
		}
		protected override bool CheckIfComplete()
		{
			// A complete preference needs at least one table on top of the base rules.
			if (base.CheckIfComplete() &&
				Tables.Count > 0) 
			{
				return true; 
			}
			return false;
		}

	}
}
