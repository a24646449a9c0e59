using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ArcGIS.Core.Data;

namespace ArcGIS.Desktop.GeoProcessing
{
    /// <summary>
    /// Reads the fields of a dataset given by its path: a table or feature class in a geodatabase
    /// (file, mobile or connection file), or a shapefile or dBASE table in a folder. Runs on the
    /// worker thread.
    /// </summary>
    internal class DEREadFields
    {
        private readonly string _path;

        public DEREadFields(string path)
        {
            _path = path;
        }

        /// <summary>
        /// The dataset's fields after GetFields; empty when it cannot be opened.
        /// </summary>
        public List<DEField> FieldsInput { get; private set; } = new List<DEField>();

        public void GetFields()
        {
            FieldsInput = new List<DEField>();
            using (var table = OpenTable(_path))
            {
                if (table == null)
                    return;
                foreach (var field in table.GetDefinition().GetFields())
                {
                    FieldsInput.Add(new DEField(field.Name, field.FieldType, "Source", field.AliasName));
                }
            }
        }

        /// <summary>
        /// Opens the table or feature class at the path; null for an empty path.
        /// </summary>
        internal static Table OpenTable(string path)
        {
            if (string.IsNullOrEmpty(path))
                return null;
            path = path.TrimEnd('\\', '/');
            string name = Path.GetFileName(path);
            foreach (string extension in new[] { ".gdb", ".geodatabase", ".sde" })
            {
                int index = path.IndexOf(extension, StringComparison.OrdinalIgnoreCase);
                int end = index + extension.Length;
                if (index > 0 && end < path.Length && (path[end] == '\\' || path[end] == '/'))
                {
                    var uri = new Uri(path.Substring(0, end));
                    Geodatabase geodatabase = extension == ".gdb" ? new Geodatabase(new FileGeodatabaseConnectionPath(uri))
                        : extension == ".geodatabase" ? new Geodatabase(new MobileGeodatabaseConnectionPath(uri))
                        : new Geodatabase(new DatabaseConnectionFile(uri));
                    return geodatabase.OpenDataset<Table>(name);
                }
            }
            var datastore = new FileSystemDatastore(new FileSystemConnectionPath(new Uri(Path.GetDirectoryName(path)), FileSystemDatastoreType.Shapefile));
            return datastore.OpenDataset<Table>(name);
        }
    }
}
