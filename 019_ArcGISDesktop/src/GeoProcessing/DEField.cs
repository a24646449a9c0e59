/*
 * Models one field in the list a tool's output is built from, either wrapping an existing
 * FieldDescription or standing alone with its own name, type and origin. Name and NameToDisplay
 * put a rename first, then the wrapped description, then the stored name; FieldType and AliasName
 * prefer the description, so setters on stored values show only where nothing takes precedence.
 * The origin string decides persistence: Source marks an existing field, and any other origin,
 * such as the tool name the handlers pass, marks a field to compute. Setters raise change
 * notifications through PropertyChangedBase.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.GeoProcessing
{
    internal class DEField : PropertyChangedBase
    {
        /// <summary>
        /// Wrapping constructor: origin stays Source and _idToolQueue is set to null, whereas the
        /// other constructor keeps the initializer's empty list.
        /// </summary>
        public DEField(FieldDescription field)
        {
            this._field = field;
            this._internalNameForRename = "";
            this._idToolQueue = null;
        }

        private string _origin = "Source";
        private ArcGIS.Core.Data.FieldType _fieldType = ArcGIS.Core.Data.FieldType.Double;

        private FieldDescription _field;

        /// <summary>
        /// Standalone constructor; the origin is stored as given, so any value other than Source
        /// makes the field computed.
        /// </summary>
        public DEField(string name, ArcGIS.Core.Data.FieldType fieldType, string origin, string aliasName = "", bool pending = false, bool refenceMultiple= false)
        {
            this._name = name;
            this._fieldType = fieldType;
            this._origin = origin;
            this._aliasName = aliasName;
            this._internalNameForRename = "";
            this._pending = pending;
            this._referenceMultipleFields = refenceMultiple;
        }

        private string _name = "";
        private string _aliasName = "";
        private List<IIdToolQueue> _idToolQueue = new List<IIdToolQueue>();

        public List<IIdToolQueue> IdToolQueue
        {
            get
            {
                return _idToolQueue;
            }

            set
            {
                SetProperty(ref _idToolQueue, value, () => IdToolQueue);
            }
        }

        private bool _pending = false;
        /// <summary>
        /// When not empty this overrides both Name and NameToDisplay; SetInternalName and the
        /// NameToDisplay setter write it.
        /// </summary>
        private string _internalNameForRename = "";
        private bool _referenceMultipleFields = false;

        private int _level = 0;

        private bool _isDeleted = false;
        private bool _isSelected = false;
        private bool _isExpanded = true;

        public bool ReferenceMultipleFields
        {
            get
            {
                return _referenceMultipleFields;
            }

            set
            {
                SetProperty(ref _referenceMultipleFields, value, () => ReferenceMultipleFields);
            }
        }

        public string Name
        {

            get
            {
                // Example: a wrapped field POP reads POP, and after SetInternalName(2) reads
                // POP_2; _name is used only when nothing is wrapped.
                if (_internalNameForRename == "")
                {
                    if (this._field == null)
                    {
                        return _name;
                    }
                    return this._field.Name;
                }
                else
                {
                    return _internalNameForRename;
                }
                
            }
            set
            {
                // Writes _name, which the getter returns only when there is no rename and no
                // wrapped description.
                SetProperty(ref _name, value, () => Name);
            }
        }

        public string NameToDisplay
        {

            get
            {
                string tmp = "";

                // The star marks a field standing for several fields, so a rename POP_2 displays
                // as POP_2*.
                if (_referenceMultipleFields)
                {
                    tmp += "*";
                }

                if (_internalNameForRename == "")
                {
                    if (this._field == null)
                    {
                        return _name + tmp;
                    }
                    if (this._field.Alias == this._field.Name)
                    {
                        return this._field.Alias+ tmp;
                    }
                    else
                    {
                        return this._field.Alias+ tmp;
                    }
                }
                else
                {
                    return _internalNameForRename + tmp;
                }

            }

            set
            {
                // Writes the rename, so Name returns the same text afterwards.
                SetProperty(ref _internalNameForRename, value, () => NameToDisplay);
            }
        }

        public ArcGIS.Core.Data.FieldType FieldType
        {
            get
            {
                if (this._field == null)
                {
                    return _fieldType;
                }

                return this._field.Type;

            }
            set
            {
                // The getter ignores this value while a description is wrapped.
                SetProperty(ref _fieldType, value, () => FieldType);
            }
        }

        public bool IsDeleted
        {
            get
            {
                return _isDeleted;
            }
            set
            {
                SetProperty(ref _isDeleted, value, () => IsDeleted);
            }
        }

        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                SetProperty(ref _isSelected, value, () => IsSelected);
            }
        }

        public bool IsExpanded
        {
            get
            {
                return _isExpanded;
            }
            set
            {
                SetProperty(ref _isExpanded, value, () => IsExpanded);
            }
        }

        public string AliasName
        {
            get
            {
                if (this._field == null)
                {
                    // Standalone fields fall back to their name when no alias was given.
                    if (_aliasName == "")
                    {
                        return this._name;
                    }
                    else
                    {
                        return this._aliasName;
                    }
                    
                }
                return this._field.Alias;

            }
        }

        public bool IsPersistent
        {
            get
            {
                if (this._origin == "Source")
                {
                    return true;
                }
                return false;
            }
        }

        public string NameBySource
        {
            get
            {
                // Computed fields get a trailing star, so MEAN_X reads MEAN_X*.
                if (this._origin == "Source")
                {
                    return Name;
                }
                return Name + "*";
            }
        }

        public bool ToCompute
        {
            get
            {
                if (this._origin == "Source")
                {
                    return false;
                }
                return true;
            }
        }

        public bool IsChartable
        {
            get
            {
                // Only source fields of these six types qualify; computed fields never do,
                // whatever their type.
                if (this._origin == "Source")
                {
                    if (FieldType == ArcGIS.Core.Data.FieldType.SmallInteger || 
                        FieldType == ArcGIS.Core.Data.FieldType.Integer || 
                        FieldType == ArcGIS.Core.Data.FieldType.String || 
                        FieldType == ArcGIS.Core.Data.FieldType.Date || 
                        FieldType == ArcGIS.Core.Data.FieldType.Double || 
                        FieldType == ArcGIS.Core.Data.FieldType.Single )
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public void SetInternalName(int level)
        {
            _level = level;
            // Builds on the current Name, so calls stack: POP with level 2 gives POP_2, and a
            // later level 3 gives POP_2_3.
            _internalNameForRename = Name + "_" + level.ToString();
        }

        public DEField cloneUnlinkToolQueue()
        {
            // The copy gets a new empty IdToolQueue from the field initializer and keeps the
            // wrapped description and deleted flag, while rename, level, selection and expansion
            // return to their defaults.
            return new DEField(this._name, this._fieldType, this._origin, this._aliasName, this._pending, this._referenceMultipleFields)
            {
                _field = this._field,
                _isDeleted = this._isDeleted
            };
        }
    }
}
