/*
 * Describes one field to be added to a table and turns it into the positional argument list that a
 * geoprocessing tool takes. Every property setter goes through the base SetProperty. A new
 * definition starts as a nullable, not required String field of length 50 with precision and scale
 * 0. Both ToGeoprocessingValueArray overloads build the same list and differ only in its first
 * value: a path given directly, or one taken from a Table by
 * GeodatabaseUtilityClass.GetDataSource. The list is built inside QueuedTask.Run, so the awaiting
 * caller resumes only after the worker thread has finished it.
 */
using ArcGIS.Core;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Seldanix.GISquirrel.Pro.Db
{
    public sealed class FieldDefinition : ObservableObject
    {
        #region private fields

        private string _name;
        private string _aliasName;
        private FieldType _fieldType = FieldType.String;
        private bool _isNullable = true;
        private bool _isRequired;
        private int _length = 50;
        private int _scale;
        private int _precision;
        private object _defaultValue;
        private string _domainName;
        #endregion

        #region public properties

        /// <summary>
        /// the name of the field.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value, nameof(Name)); }
        }

        /// <summary>
        /// the alias of the field.
        /// </summary>
        public string AliasName
        {
            get { return _aliasName; }
            set { SetProperty(ref _aliasName, value, nameof(AliasName)); }
        }

        /// <summary>
        /// the field data type.
        /// </summary>
        public FieldType FieldType
        {
            get { return _fieldType; }
            set { SetProperty(ref _fieldType, value, nameof(FieldType)); }
        }

        /// <summary>
        /// indicates whether the field is nullable or not.
        /// </summary>
        public bool IsNullable
        {
            get { return _isNullable; }
            set { SetProperty(ref _isNullable, value, nameof(IsNullable)); }
        }

        /// <summary>
        /// indicates whether the field is required or not.
        /// </summary>
        public bool IsRequired
        {
            get { return _isRequired; }
            set { SetProperty(ref _isRequired, value, nameof(IsRequired)); }
        }

        public int Length
        {
            get { return _length; }
            set { SetProperty(ref _length, value, nameof(Length)); }
        }

        public int Scale
        {
            get { return _scale; }
            set { SetProperty(ref _scale, value, nameof(Scale)); }
        }

        public int Precision
        {
            get { return _precision; }
            set { SetProperty(ref _precision, value, nameof(Precision)); }
        }

        public object DefaultValue
        {
            get { return _defaultValue; }
            set { SetProperty(ref _defaultValue, value, nameof(DefaultValue)); }
        }

        public string DomainName
        {
            get { return _domainName; }
            set { SetProperty(ref _domainName, value, nameof(DomainName)); }
        }

        #endregion

        /// <summary>
        /// Returns null, not an empty list, when tablePath is null or empty, so callers must check
        /// for null before handing the result to a tool. GeodatabaseUtilityClass converts the field
        /// type, nullability and required flag from the enum and the booleans; the other values go
        /// in as they stand.
        /// </summary>
        public async Task<IReadOnlyList<string>> ToGeoprocessingValueArray(string tablePath)
        {
            if (!String.IsNullOrEmpty(tablePath))
            {
                // The values are positional: table, name, type, precision, scale, length, alias,
                // nullable, required. Swapping two lines moves a value into another tool
                // parameter, and nothing here reports an error.
                return await QueuedTask.Run(
                    () => Geoprocessing.MakeValueArray(
                        tablePath,
                        Name, // field_name 
                        GeodatabaseUtilityClass.ToGeoprocessingFieldType(FieldType), // field_type
                        Precision,// field_precision 
                        Scale, // field_scale 
                        Length, // field_length 
                        AliasName, // field_alias 
                        GeodatabaseUtilityClass.ToGeoprocessingIsNullable(IsNullable), // field_is_nullable 
                        GeodatabaseUtilityClass.ToGeoprocessingIsRequired(IsRequired)  // field_is_required
                        ));
            }
            return null;
        }

        /// <summary>
        /// Builds the same list as the path overload, but its first value is the data source of
        /// table; a null table yields null.
        /// </summary>
        public async Task<IReadOnlyList<string>> ToGeoprocessingValueArray(Table table)
        {
            if (table is not null)
            {
                // GetDataSource(table) is called inside the lambda, so the Table is read on the
                // QueuedTask worker thread rather than on the caller's thread.
                return await QueuedTask.Run(
                    () => Geoprocessing.MakeValueArray(
                        GeodatabaseUtilityClass.GetDataSource(table),
                        Name, // field_name 
                        GeodatabaseUtilityClass.ToGeoprocessingFieldType(FieldType), // field_type
                        Precision,// field_precision 
                        Scale, // field_scale 
                        Length, // field_length 
                        AliasName, // field_alias 
                        GeodatabaseUtilityClass.ToGeoprocessingIsNullable(IsNullable), // field_is_nullable 
                        GeodatabaseUtilityClass.ToGeoprocessingIsRequired(IsRequired)  // field_is_required
                        ));
            }
            return null;
        }

        /// <summary>
        /// No checks are made, so any name, type or length is accepted here.
        /// </summary>
        protected override void PerformValidation()
        {
        }
    }
}
