/*
 * Holds the description of one table column: its name, alias, .NET type, type name as text and
 * length, each stored through the base SetProperty; no validation is done.
 */
using System;

namespace Seldanix.GISquirrel.Pro.Db
{
    public class GISquirrelColumnInfo : ObservableObject
    {
        #region private fields

        private string _columnName;
        private string _alias;
        private Type _columnDataType;
        private string _dataTypeName;
        private int _length;

        #endregion

        #region public properties

        public string ColumnName
        {
            get { return _columnName; }
            set { SetProperty(ref _columnName, value, nameof(ColumnName)); }
        }

        public string Alias
        {
            get { return _alias; }
            set { SetProperty(ref _alias, value, nameof(Alias)); }
        }

        /// <summary>
        /// GISquirrelTableInfo compares this with typeof(double) when it looks for the shape length
        /// and area columns, so those columns must carry the CLR type and not only DataTypeName.
        /// </summary>
        public Type ColumnDataType
        {
            get { return _columnDataType; }
            set { SetProperty(ref _columnDataType, value, nameof(ColumnDataType)); }
        }

        public string DataTypeName
        {
            get { return _dataTypeName; }
            set { SetProperty(ref _dataTypeName, value, nameof(DataTypeName)); }
        }

        public int Length
        {
            get { return _length; }
            set { SetProperty(ref _length, value, nameof(Length)); }
        }

        #endregion

        protected override void PerformValidation()
        {
        }

    }
}
