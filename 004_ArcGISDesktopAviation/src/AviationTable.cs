/*
 * Represents one table by its name and an optional connection string, and answers questions about
 * its fields through AviationChartingServices. GetFields reads the field list once and caches it
 * in Fields. ContainsField searches only that cache, so GetFields must run first. A blank
 * connection makes GetFields return an empty array and makes FieldsExsist report true without
 * querying anything.
 */
using ArcGIS.Desktop.Aviation.Models.Aviation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Aviation
{
    class AviationTable
    {
        string _Name { get; set; }
        List<AviationField> _Fields { get; set; }
        string _DataConnectionString { get; set; } = "";


        public AviationTable(string tableName, string cimDataConnectionString = "")
        {
            _Name = tableName;
            _DataConnectionString = cimDataConnectionString;
            _Fields = new List<AviationField>();
        }

        public string Name { get { return _Name; } set { _Name = value; } }

        public List<AviationField> Fields { get { return _Fields; } set { _Fields = value; } }

        public void SetWorkspaceConnection(string connection)
        {
            _DataConnectionString = connection;
        }

        public async Task<AviationField[]> GetFields()
        {
            // This returns before the cache check and stores nothing, so a connection supplied
            // later through SetWorkspaceConnection still triggers a read.
            if (String.IsNullOrWhiteSpace(_DataConnectionString))
                return new AviationField[0];// return an empty list
            //Cache the list of fields so they do not have to be re-read
            if (Fields.Count > 0)
                return Fields.ToArray();

            try
            {
                if (String.IsNullOrWhiteSpace(_DataConnectionString))
                    throw new Exception("Workspace connection is empty");
                if (String.IsNullOrWhiteSpace(_Name))
                    throw new Exception("Name is empty");

                System.Diagnostics.Debug.Print("Reading the table fields from the server");
                var fields = await AviationChartingServices.GetDatasetFields(_DataConnectionString,_Name,true);

                // Each field is tagged with this table's Name.
                foreach (var field in fields)
                    Fields.Add(new AviationField(Name, field));
               return Fields.ToArray();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// find the arguments in the table, table is the key here and is not searched
        /// </summary>
        /// <param name="search">field names that must exist, or pairs of which at least one must exist</param>
        /// <returns></returns>
        public async Task<bool> FieldsExist(List<object> search)
        {
            {
                var mustExist = new List<string>();
                var optionalSearch = new List<System.Tuple<string, string>>();
                foreach (var term in search)
                {
                    // A null term, or any type other than string and Tuple<string, string>, fails
                    // both tests and is skipped.
                    if(term is string)
                        mustExist.Add(term as string);
                    else if (term is System.Tuple<string, string>)
                        optionalSearch.Add(term as Tuple<string, string>);
                }

                if (!await FieldsExsist(mustExist.ToArray()))
                    return false;
                foreach (var orFields in optionalSearch)
                {
                    var fieldOne = orFields.Item1;
                    var fieldTwo = orFields.Item2;
                    // Example: for search {"A", ("B", "C")} the result is true when A exists and B
                    // or C exists. C is queried only when B is missing, and each check is a
                    // separate service call.
                    if(!await FieldsExsist(new string[] {fieldOne} ))
                        if(!await FieldsExsist(new string[] { fieldTwo}))
                            return false;
                }
                return true;
            }
        }

        public async Task<bool> FieldsExsist(string[] fieldsToFind)
        {
            // A blank connection counts every field as present, so FieldsExist also returns true
            // in that case.
            if (string.IsNullOrWhiteSpace(_DataConnectionString))
                return true;
            
            return await AviationChartingServices.FieldsExist(_DataConnectionString, _Name, fieldsToFind);
        }

        public bool ContainsField(string fieldName)
        {
            // This searches only the cached list and compares QualifiedName case-insensitively, so
            // the result is false until GetFields has filled the list.
            foreach (var currentField in Fields)
            {
                if (currentField.QualifiedName.Equals(fieldName, StringComparison.InvariantCultureIgnoreCase))
                    return true;
            }
            return false;
        }
    }
}
