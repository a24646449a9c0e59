using System.ComponentModel;
using System;
using System.Windows.Controls;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows.Documents;

namespace ArcGIS.Desktop.DataSourcesRaster.PulsarISD.SensorModel.CSM.ViewModels
{
    /// <summary>
    /// This class provides specific data or information about a specific data field.
    /// </summary>
    public class DataFieldViewModel : IDataFieldViewModel, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged([CallerMemberName] String propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #region DataFieldViewModel Class Member Variable Declarations.
        // Data Field Constraint member variable declaration.
        protected bool m_containsBinaryData = false;
        // Data Field Constraint member variable declaration.
        protected bool m_isEditable = false;
        // Data Field Constraint member variable Declaration
        protected bool m_isUnprocessedDataStream = false;
        // Field Size member variable declaration
        protected Int32 m_fieldSize = 0;
        // Field Size member variable declaration
        protected Int32 m_maxFieldSize = 0;
        // Data Field Location/Assigned Index member variable declaration.
        protected Int32 m_assignedFieldIndex = -1;
        // Data Field Description member variable declaration.
        protected string m_fieldDescription = "Description not available.";
        // Data Field Name member variable declaration.
        protected string m_fieldName = null;
        // Data Field Tag member variable declaration.
        protected string m_fieldTag = null;
        // Data Field Value member variable declaration.
        protected string m_fieldValue = ISDViewModelCnst.STR_EMPTY;
        // SAR source product this data field was generated from.
        protected string m_srcDataType = null;
        // Default Tool Tip String
        protected string m_toolTip = null;
        //  A unique identifier for this DataFieldViewModel instance.
        private Guid m_dataFieldViewModelUniqueID = Guid.NewGuid();
        // DataFieldViewModel Class cleanup status indicator.
        private bool m_DataFieldViewModelCleaned = false;
        // Metadata field value match indicators.
        bool[] m_isMatch = new bool[2];

        //Formatted MatchText string containing metadata field value match information.
        protected string m_matchText = string.Empty;

        bool m_isValid = false;

        bool m_isEdited = false;
        // object indicating the allowed domain of values for a given field
        object m_editDomain = null;
        #endregion  // End of DataFieldViewModel Class member variables.
        #region DataFieldViewModel Class Constructor Implementations
        /// <summary>
        /// Default DataFieldViewModel constructor implementation. This constructor is inaccessible to
        /// all client code.
        /// </summary>
        protected DataFieldViewModel()
        {
        }  // End of DataFieldViewModel - Default constructor implementation.

        /// <summary>
        /// DataFieldViewModel constructor implementation.
        /// </summary>
        /// <param name="aContainsBinaryData"></param>
        /// <param name="aIsEditable"></param>
        /// <param name="aActualSize"></param>
        /// <param name="aAssignedFieldIndex"></param>
        /// <param name="aFieldDescription"></param>
        /// <param name="aFieldName"></param>
        /// <param name="aFieldTag"></param>
        /// <param name="aFieldValue"></param>
        /// <param name="aMaxFieldSize"></param>
        /// <param name="aSrcDataType"></param>

        public DataFieldViewModel
               (
                   bool aContainsBinaryData,
                   bool aIsEditable,
                   Int32 aActualSize,
                   Int32 aAssignedFieldIndex,
                   Int32 aMaxFieldSize,
                   string aFieldDescription,
                   string aFieldName,
                   string aFieldTag,
                   string aFieldValue,
                   string aSrcDataType
               )
        {
            // Sizes and flags are stored unchecked; only name, tag and source type are validated.
            m_containsBinaryData = aContainsBinaryData;
            m_fieldSize = aActualSize;
            m_isEditable = aIsEditable;
            m_maxFieldSize = aMaxFieldSize;

            string fldDesc = aFieldDescription == null ? ISDViewModelCnst.STR_EMPTY : aFieldDescription.Trim();
            // A negative index leaves the default of -1, meaning no index was assigned.
            if (aAssignedFieldIndex >= 0)
            {
                m_assignedFieldIndex = aAssignedFieldIndex;
            }

            if (fldDesc.Length > 0)
            {
                m_fieldDescription = fldDesc;
            }

            m_fieldName = aFieldName == null ? ISDViewModelCnst.STR_EMPTY : aFieldName.Trim();
            m_fieldTag = aFieldTag == null ? ISDViewModelCnst.STR_EMPTY : aFieldTag.Trim();
            m_srcDataType = aSrcDataType == null ? ISDViewModelCnst.STR_EMPTY : aSrcDataType.Trim();

            if (aFieldValue != null)
            {
                m_fieldValue = aFieldValue;
            }

            // The assignment also sets m_isValid, which Serialization checks. Name, tag and source
            // type must each be non-blank after trimming, or the constructor throws.
            if (m_isValid = m_fieldName.Length > 0 && m_fieldTag.Length > 0 && m_srcDataType.Length > 0)
            {
                return;  // The DataFieldViewModel has been successfully constructed. No further steps are taken.
            }

            throw new ArgumentException("ERROR: One or more DataFieldViewModel input parameters are invalid.");
        }  // End of DataFieldViewModel constructor implementation.

        /// <summary>
        /// DataFieldViewModel constructor implementation used to create viewmodels for unprocessed data streams.
        /// These viewmodels are used to create unprocessed data stream nodes in the sensor model metadata tree.
        /// </summary>
        /// <param name="aContainsBinaryData"></param>
        /// <param name="aDataName"></param>
        /// <param name="aDataTag"></param>
        /// <param name="aRawDataStream"></param>
        /// <param name="aRawDataStreamDesc"></param>
        /// <param name="aSrcDataType"></param>
        public DataFieldViewModel(
                                     bool aContainsBinaryData, 
                                     string aDataName, 
                                     string aDataTag,
                                     string aRawDataStream, 
                                     string aRawDataStreamDesc,
                                     string aSrcDataType
                                 )
        {
            // The stream must be non-null and non-empty. Its length becomes both the field size
            // and the maximum size. A blank name or tag falls back to the constants for
            // unprocessed streams and plain data.
            m_fieldValue = aRawDataStream;
            if (m_fieldValue != null)
            {
                m_fieldSize = m_fieldValue.Length;

                if (m_fieldSize > 0)
                {  // We have a valid/non-null set of input arguments.
                    m_containsBinaryData = aContainsBinaryData;
                    m_isUnprocessedDataStream = true;
                    m_maxFieldSize = m_fieldSize;

                    string fldDesc = aRawDataStreamDesc == null ? ISDViewModelCnst.STR_EMPTY : aRawDataStreamDesc.Trim();
                    if (fldDesc.Length > 0)
                    {
                        m_fieldDescription = fldDesc;
                    }

                    string fldName = aDataName == null ? ISDViewModelCnst.STR_EMPTY : aDataName.Trim();
                    m_fieldName = (fldName.Length > 0) ? fldName : ISDViewModelCnst.STR_UNPROCESSED_DATA_STREAM;

                    string fldTag = aDataTag == null ? ISDViewModelCnst.STR_EMPTY : aDataTag.Trim();
                    m_fieldTag = (fldTag.Length > 0) ? fldTag : ISDViewModelCnst.STR_DATA;

                    m_srcDataType = aSrcDataType == null ? ISDViewModelCnst.STR_EMPTY : aSrcDataType.Trim();

                    // Only the source type is mandatory here, and the assignment also sets
                    // m_isValid.
                    if (m_isValid = m_srcDataType.Length > 0)
                    {
                        return;  // The DataFieldViewModel object has been successfully constructed. No further steps are taken.
                    }
                }
            }

            throw new ArgumentException("ERROR: One or more invalid input parameters.");
        }  // End of DataFieldViewModel constructor implementation for unprocessed data streams.
        #endregion  // End of DataFieldViewModel Class Constructor Implementations.

        #region DataFieldViewModel Class Properties
        /// <summary>
        /// Read only property used to determine if a data field contains binary data ... .
        /// </summary>
        public bool BinaryData
        {
            get
            {
                return m_containsBinaryData;
            }

            private set
            {
                // Empty implementation ...
            }
        }
        public string DataFieldName
        {
            get
            {
                return FieldName;
            }

            private set
            {
                // Empty implementation ...
            }
        }
        /// <summary>
        /// Read only property used to access an attached data field child example.
        /// </summary>
        public List<IDataFieldViewModel> DataFieldViewModelSubdataset
        {
            get
            {
                return null;
            }

            private set
            {
                // Empty implementation ... 
            }
        }
        /// <summary>
        /// Read only property used to get the default ToolTip description represented by this DataFieldViewModel.
        /// </summary>
        public string DefaultToolTip
        {
            get
            {
                // Falls back to the description until a non-blank tip is set; blank values set
                // later are ignored and leave the earlier tip in place.
                return m_toolTip == null ? m_fieldDescription : m_toolTip;
            }

            internal set
            {
                string tipStr = value == null ? ISDViewModelCnst.STR_EMPTY : value.Trim();

                if (tipStr.Length > 0)
                {
                    m_toolTip = tipStr;
                }
            }
        }
        /// <summary>
        /// Read only property used to get a description of the data this instance of DataFieldViewModel represents.
        /// </summary>
        public string FieldDescription
        {
            get
            {
                return m_fieldDescription;
            }

            private set
            {
                // Empty implementation ...
            }
        }
        public string FieldDesc
        {
            // Splits on newlines and trims spaces from each line. Each empty line becomes a
            // paragraph break, while non-empty lines are joined with no separator. Example:
            // "a\n\nb" gives "a" + two NewLines + "b". This throws once Cleanup has set the
            // description to null.
            get
            {
                System.Text.StringBuilder m_sb = new System.Text.StringBuilder();
                foreach(string s in m_fieldDescription.Split(new[]{"\n"}, System.StringSplitOptions.None))
                {
                    m_sb.Append(s == string.Empty ? System.Environment.NewLine + System.Environment.NewLine : s.Trim(new char[]{' '}));
                }
                return m_sb.ToString();
            }
        }
        /// <summary>
        /// Read only property used to get the index reference of a data field ... .
        /// </summary>
        public Int32 FieldIndex
        {
            get
            {
                return m_assignedFieldIndex;
            }

            private set
            {
                // Empty implementation ... 
            }
        }
        /// <summary>
        /// Read only property used to get the name/label associated with the specific data field.
        /// </summary>
        public string FieldName
        {
            get
            {
                return m_fieldName;
            }

            private set
            {
                // Empty implementation ...
            }
        }
        /// <summary>
        /// Read only property used to get the size of the data field represented by this DataFieldViewModel.
        /// This value can be 0 and is specified in characters.
        /// </summary>
        public Int32 FieldSize
        {
            get
            {
                return m_fieldSize;
            }

            private set
            {
                // Empty implementation ...
            }
        }
        /// <summary>
        /// Read only property used to get the XML Field/Tag associated with the specific data field.
        /// </summary>
        public string FieldTag
        {
            get
            {
                return m_fieldTag;
            }

            private set
            {
                // Empty implementation ...
            }
        }
        /// <summary>
        /// Property used to get or set the value of the specific data field.
        /// </summary>
        public string FieldValue
        {
            get
            {
                return m_fieldValue;
            }
            set
            {
                // Raises the change notice even when the value is the same, which also happens
                // after Cleanup.
                m_fieldValue = value;
                NotifyPropertyChanged("FieldValue");
            }
        }
        /// <summary>
        /// Read only property used to determine if a data field is editable ... .
        /// </summary>
        public bool IsEditable
        {
            get
            {
                return m_isEditable;
            }

            private set
            {
                // Empty implementation ...
            }
        }
        /// <summary>
        /// Read only property used to determine if data represented by the data field is an unprocessed data stream ... .
        /// </summary>
        public bool IsUnprocessedDataStream
        {
            get
            {
                return m_isUnprocessedDataStream;
            }

            private set
            {
                // Empty implementation ...
            }
        }
        /// <summary>
        /// This read only property is used to get the maximum number of characters in this data field if it
        /// is to be written/displayed as an Image Support Data/NITF Segment subheader entry.
        /// </summary>
        public Int32 MaxFieldSize
        {
            get
            {
                return m_maxFieldSize;
            }

            private set
            {
                // Empty implementation ...
            }
        }
        /// <summary>
        /// Read only property used to get an XML serialized representation of a DataFieldViewModel.
        /// </summary>
        public virtual string Serialization
        {
            get
            {
                // Returns an empty string after Cleanup or when the field is invalid. An empty
                // value is written as STR_DISP_EMPTY_STR so the attribute is never blank.
                return !m_DataFieldViewModelCleaned && m_isValid ? ISDViewModelCnst.STR_DISP_OUTPUT_FIELD + System.Security.SecurityElement.Escape(m_fieldTag) + "\" " +
                            ISDViewModelCnst.STR_DISP_OUTPUT_NAME + System.Security.SecurityElement.Escape(m_fieldName) + "\" " + ISDViewModelCnst.STR_DISP_OUTPUT_SIZE +
                            m_fieldSize.ToString() + "\" " + ISDViewModelCnst.STR_DISP_OUTPUT_VALUE + ((m_fieldValue != null &&
                            m_fieldValue.Length > 0) ? System.Security.SecurityElement.Escape(m_fieldValue) : ISDViewModelCnst.STR_DISP_EMPTY_STR) + "\"" : ISDViewModelCnst.STR_EMPTY; 
            }

            private set
            {
                // Empty implementation ...
            }
        }
        /// <summary>
        /// Read only property used to get the SAR source product type used to locate Sensor Model data 
        /// fields in a given SAR image.
        /// </summary>
        public string SrcDataType
        {
            get
            {
                return m_srcDataType;
            }

            private set
            {
                // Empty implementation ...
            }
        }
        /// <summary>
        /// Read only property used to get string representation of the unique identifier associated with this
        /// instance of DataFieldViewModel.
        /// </summary>
        public string UniqueIdentifier
        {
            get
            {
                return m_dataFieldViewModelUniqueID.ToString();
            }

            private set
            {
                // Empty implementation ...
            }
        }
        #endregion  // End of DataFieldViewModel Class Properties.
        #region DataFieldViewModel Class Method Implementations.
        /// <summary>
        /// This method initiates clean-up of data associated with this DataFieldViewModel instance and invokes garbage
        /// collection. This method can/should be called before the host application terminates to ensure all data
        /// associated with DataFieldViewModel instances are properly cleaned-up.
        /// </summary>
        public virtual void Cleanup()
        {
            // If NOT already cleaned-up, dispose of data ...
            if (m_DataFieldViewModelCleaned == false)
            {
                m_fieldDescription = null;
                m_fieldName = null;
                m_fieldSize = 0;
                m_fieldTag = null;
                m_fieldValue = null;
                m_isEditable = false;
                m_isValid = false;
                m_maxFieldSize = 0;
                m_srcDataType = null;
                m_toolTip = null;

                m_DataFieldViewModelCleaned = true;
            }
        }  // End of Cleanup method implementation.

        /// <summary>
        /// Returns an XML formatted string of the serialized DataFieldViewModel. The string format is used
        /// to simplify the creation of a temporary XML file. Note that no attempt is made to validate the
        /// XML file on-disk.
        /// </summary>
        /// <returns>Returns a reference to a string serialization of the DataFieldViewModel.</returns>
        public override string ToString()
        {
            return Serialization;
        }  // End of ToString method implementation.
        #endregion  // End of DataFieldViewModel Class Method Implementations.
        public bool[] IsMatch
        {
            get
            {
                return this.m_isMatch;
            }
            set
            {
                this.m_isMatch = value;
                NotifyPropertyChanged("IsMatch");

            }
        }
        public string MatchText
        {
            get
            {
                return this.m_matchText;
            }
            set
            {
                this.m_matchText = value; 
                NotifyPropertyChanged("MatchText");
            }
        }

        public bool IsEdited
        {
            get
            {
                return this.m_isEdited;
            }
            set
            {
                this.m_isEdited = value;
                NotifyPropertyChanged("IsEdited");
            }
        }
        /// <summary>
        /// Reads a '|'-separated choice list from the first [...] in the field name. Brackets
        /// containing '-' or '=' give an empty array, because those describe ranges or key/value
        /// pairs.
        /// </summary>
        private string[] FieldDomain
        {
            get
            {
                List<string> fieldValueRange= new List<string>();

                Match fieldDomainMatch = Regex.Match(this.DataFieldName, "(?<=\\[)(\\w.+)(?=\\])");
                if (fieldDomainMatch.Success == true)
                {
                    string test = fieldDomainMatch.Groups[0].Value;
                    if (!test.Contains("-") && !test.Contains("="))
                        foreach (string fieldDomainValue in test.Split('|'))
                            fieldValueRange.Add(fieldDomainValue);
                }

                return fieldValueRange.ToArray();
            }
        }
        /// <summary>
        /// Property used to get or set the allowed domain of values for this data field.
        /// </summary>
        public object EditDomain
        {
            get
            {
                return this.m_editDomain;
            }
            set
            {
                this.m_editDomain = value;
                NotifyPropertyChanged("EditDomain");
            }
        }
        /// <summary>
        /// Works out the edit type from the field name. (...) or {...} means a date format and is
        /// checked before [...]. Reading the property also sets EditDomain for key/value and
        /// choice-list types, and clears it when the field is not editable.
        /// </summary>
        public EditType EditConstraint
        {
            get
            {
                if (this.IsEditable == false)
                {
                    this.EditDomain = null;
                    return EditType.Unknown;
                }
                else
                {
                    Match[] is_match_arr = new string[]
                    {
                        "(?<=\\[)(\\w.+)(?=\\])",   // index = 0; square brackets with key=value, choice list, or range specification
                        "(?<=\\()(\\w.+)(?=\\))",   // index = 1; parenthases are used to indicate datetype, i.e. yyyyMMddhhmm
                        "(?<=\\{)(\\w.+)(?=\\})"    // index = 2; curly braces used to indicate fixed length in bytes, formerly E, Number of bytes, N
                    }.Select(
                        (f) => Regex.Match(this.DataFieldName, f)).ToArray();


                    if (is_match_arr[1].Success == true || is_match_arr[2].Success == true)
                    {
                        return EditType.DateFormat;
                    }
                    else if(is_match_arr[0].Success == true)
                    {
                        string square_brackets_content = is_match_arr[0].Groups[0].Value;
                        bool[] check_bool_array = new bool[]{square_brackets_content.Contains("-"), square_brackets_content.Contains("|"), square_brackets_content.Contains("=")};

                        // Any '=' makes the field key/value. Example: "[A=Alpha|BLANK]" gives
                        // ("A","Alpha") and ("", "BLANK"); an entry without '=' that does not
                        // contain BLANK maps to itself.
                        if (check_bool_array.All((f) => f == true) || check_bool_array.Skip(1).All((f) => f == true) || check_bool_array[2] == true)
                        {
                            this.EditDomain = square_brackets_content.Split('|')
                                .Select((f) => f.Split('='))
                                .Select((g) => g.Length == 2 ? new KeyValuePair<string, string>(g[0], g[1]) : g[0].ToUpper().Contains("BLANK") ? new KeyValuePair<string, string>(string.Empty, g[0]) : new KeyValuePair<string, string>(g[0], g[0]))
                                .ToArray();
                            return EditType.KeyValuePair;
                        }
                        else if(check_bool_array.Take(2).All((f) => f == true) == false && check_bool_array[0] == false)
                        {
                            // Content without '-', '|' or '=' is a single-choice list holding the
                            // whole bracket text.
                            if (check_bool_array.All((f) => f == false))
                            {
                                this.EditDomain = new string[]{square_brackets_content};
                                return EditType.ChoiceList;
                            }
                        }

                        // Content with '-' and no '=' is a range. EditDomain is left as it was,
                        // and ProcessValueRange parses the range.
                        if(check_bool_array[0] == true)
                        {
                            return EditType.ValueRange;
                        }

                        this.EditDomain = square_brackets_content.Split('|').ToArray();
                        return EditType.ChoiceList;
                    }
                    return EditType.RawText;
                }
            }
        }
        /// <summary>
        /// Splits on '-' and keeps each integer part as an int and any other part as a string.
        /// Example: "1-99" gives {1, 99}. A leading minus sign yields an empty first element,
        /// because '-' is also the separator.
        /// </summary>
        public object[] ProcessValueRange(string value)
        {
            string[] split_value_range = value.Split('-');
            List<object> process_value_range = new List<object>();

            foreach (string value_range_value in split_value_range)
            {
                if (this.ToInt(value_range_value) is int as_int)
                {
                    process_value_range.Add(as_int);
                }
                else
                    process_value_range.Add(value_range_value);
                     
            }
            return process_value_range.ToArray();
        }

        public int? ToInt(string value)
        {
            if(int.TryParse(value, out int as_int))
                return as_int;
            return null;
        }
        public Panel EditTip
        {
            get
            {
                return null;
            }
            private set
            {

            }
        }
    }
}
