/*
 * Holds the fixed field sets that annotation, dimension and layer-catalog feature classes need,
 * and uses them to seed, check, split and convert the field list of the create-feature-class
 * wizard. Most matching goes through AreFieldsEqual, which compares data type, required flag and a
 * case-insensitive name, so one rule decides validation, selection and exclusion. The Initialize
 * methods append the defaults to a CreateFeatureClassWizardModel's FieldList. For annotation they
 * first place the link field that ties annotation to features by FeatureID or FeatureGlobalID. The
 * Get methods split a field list into fields that match a default set, converted to CIM fields by
 * WizardFieldToCIMField, and the remaining fields, kept as wizard fields. The default lists are
 * static and shared by every caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Catalog.LocalResources;

namespace ArcGIS.Desktop.Internal.Catalog.Wizards.CreateFeatureClass.AnnoAndDimsUtil
{
    /// <summary>
    /// Every member is static and works either on lists passed in or on the static default field
    /// definitions declared below.
    /// </summary>
    internal class AnnoDimsAndLCFieldUtils
    {
        /// <summary>
        /// Compares two fields for equality.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns>true if equal, else false</returns>
        private static bool AreFieldsEqual(Field a, Field b)
        {
            // A null on either side counts as no match. Only data type, required flag and name
            // take part, while alias, length, default and read-only state are ignored, so a field
            // whose alias differs still matches its default. Example: an Integer field named
            // "zorder" with IsRequiredField true matches the ZOrder default, but the same field
            // with IsRequiredField false does not.
            if (a == null || b == null)
            {
                return false;
            }
            if (a.DataType != b.DataType)
            {
                return false;
            }
            if (a.IsRequiredField != b.IsRequiredField)
            {
                return false;
            }
            // Names compare case-insensitively with invariant culture, so "FeatureID" and
            // "FEATUREID" are the same field here.
            if (!a.Name.Equals(b.Name, StringComparison.InvariantCultureIgnoreCase))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Anno Fields Contains RequiredDefaultFields
        /// </summary>
        /// <param name="fields"></param>
        /// <param name="isAnnotationLinkedWithGlobalID"></param>
        /// <returns></returns>
        internal static bool ValidateAnnoFields(IList<Field> fields, bool isAnnotationLinkedWithGlobalID)
        {
            // Each annotation default flagged required must appear with matching type and required
            // flag, and the first one missing ends the check with false. ZOrder,
            // AnnotationClassID, Element, SymbolID and Status set IsRequiredField below; the other
            // entries set no IsRequiredField here.
            foreach (var requiredField in _annotationDefaultFields.Where(x => x.IsRequiredField))
            {
                if (!fields.Any(x => AreFieldsEqual(requiredField, x)))
                {
                    return false;
                }
            }

            // One link field is also checked, and which one depends on how annotation links to
            // features. A GlobalID link also needs a field of GlobalID type.
            if (isAnnotationLinkedWithGlobalID)
            {
                // _annoFeatureGlobalIDField has GUID type, so it can never satisfy the second test
                // itself; the list needs both a FeatureGlobalID GUID field and a separate field of
                // GlobalID type.
                if (!fields.Any(x => AreFieldsEqual(_annoFeatureGlobalIDField, x)) ||
                    !fields.Any(x => x.DataType == ArcGIS.Core.CIM.esriFieldType.esriFieldTypeGlobalID))
                {
                    return false;
                }
            }
            else
            {
                // FeatureID must be an Integer field with IsRequiredField true; in this mode a
                // GlobalID-type field is neither required nor rejected.
                if (!fields.Any(x => AreFieldsEqual(_annoFeatureIDField, x)))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Wizard field to sdk feild.
        /// </summary>
        /// <param name="field"></param>
        /// <returns></returns>
        internal static ArcGIS.Core.Internal.CIM.Field WizardFieldToCIMField(Field field)
        {
            // Builds a CIM field from the wizard field's name, data type and required flag, plus
            // whatever its Properties carry. The Get methods only pass fields that matched
            // AreFieldsEqual, which rejects null, so they never reach this null branch.
            if (field == null)
            {
                return null;
            }

            // These are the values used when no matching property is present: no alias, no
            // default, length 0, nullable, and precision and scale 0.
            string alias = null;
            object defaultValue = null;
            int length = 0;
            bool isNullable = true;

            int precision = 0;
            int scale = 0;
            // Properties are read in order and each case just assigns, so if one property type
            // occurs twice the later value wins.
            foreach (FieldProperty prop in field.Properties)
            {
                switch (prop.FieldPropertyType)
                {
                    case fieldPropertyType.fpAlias:
                        // An alias value that is not a string becomes null through the as cast.
                        alias = prop.PropertyValue as string;
                        break;
                    case fieldPropertyType.fpDefault:
                        if (field.DataType != ArcGIS.Core.CIM.esriFieldType.esriFieldTypeGUID &&
                            field.DataType != ArcGIS.Core.CIM.esriFieldType.esriFieldTypeGlobalID &&
                            field.DataType != ArcGIS.Core.CIM.esriFieldType.esriFieldTypeRaster)
                        {
                            // Raster/Guid/GlobalID cannot have a default
                            defaultValue = prop.PropertyValue;
                        }
                        break;
                    case fieldPropertyType.fpLength:
                        // Length is taken only for String fields and only when the value is a
                        // boxed int; a value such as the string "50" or a long is ignored and
                        // leaves length at 0.
                        if (field.DataType == ArcGIS.Core.CIM.esriFieldType.esriFieldTypeString &&
                            prop.PropertyValue is int)
                        {
                            length = (int)prop.PropertyValue;
                        }
                        break;
                    case fieldPropertyType.fpAllowNull:
                        // A value that is not a bool leaves the field nullable.
                        if (field.DataType != ArcGIS.Core.CIM.esriFieldType.esriFieldTypeGUID &&
                            field.DataType != ArcGIS.Core.CIM.esriFieldType.esriFieldTypeGlobalID &&
                            field.DataType != ArcGIS.Core.CIM.esriFieldType.esriFieldTypeRaster &&
                            prop.PropertyValue is bool)
                        {
                            // Raster/Guid/GlobalID are always nullable		
                            isNullable = (bool)prop.PropertyValue;
                        }
                        break;
                    case fieldPropertyType.fpPrecision:
                        // Precision is read only for Single and Double fields and goes through
                        // ToString, so an int 8 or the string "8" both give 8, while null, "abc"
                        // or "8.5" give 0. TryParse already sets 0 on failure, so the reassignment
                        // only makes that explicit.
                        if (field.DataType is ArcGIS.Core.CIM.esriFieldType.esriFieldTypeSingle or ArcGIS.Core.CIM.esriFieldType.esriFieldTypeDouble)
                            if (!int.TryParse(prop.PropertyValue?.ToString(), out precision))
                                precision = 0;
                        break;
                    case fieldPropertyType.fpScale:
                        // Scale follows the same rule as precision, for Single and Double fields
                        // only.
                        if (field.DataType is ArcGIS.Core.CIM.esriFieldType.esriFieldTypeSingle or ArcGIS.Core.CIM.esriFieldType.esriFieldTypeDouble)
                            if (!int.TryParse(prop.PropertyValue?.ToString(), out scale))
                                scale = 0;
                        break;
                }
            }

            // Required comes from the wizard field's IsRequiredField rather than from any
            // property, and IsReadOnly is not carried over.
            return new ArcGIS.Core.Internal.CIM.Field()
            {
                Name = field.Name,
                Type = field.DataType,
                DefaultValue = defaultValue,
                AliasName = alias,
                IsNullable = isNullable,
                Length = length,
                Required = field.IsRequiredField,
                Precision = precision,
                Scale = scale,
            };
        }

        /// <summary>
        /// initCreateAnnotationFeatureClassFields 1 Anno Featrue Class Fields
        /// </summary>
        /// <param name="isGlobalIDRelationShip"></param>
        /// <param name="fields"></param>
        /// <returns></returns>
        internal static List<ArcGIS.Core.Internal.CIM.Field> GetAnnoFields(bool isGlobalIDRelationShip, IList<Field> fields)
        {
            // The result keeps the input order and holds only CIM conversions; fields that match
            // nothing are dropped.
            List<ArcGIS.Core.Internal.CIM.Field> annoFields = new List<ArcGIS.Core.Internal.CIM.Field>();

            // Each input field is checked against all annotation defaults, not only the required
            // ones, so optional defaults such as TextString or FontSize are kept when name, type
            // and required flag match.
            foreach (var field in fields)
            {
                // anno required fields
                if (_annotationDefaultFields.Find(x => AreFieldsEqual(field, x)) != null)
                {
                    annoFields.Add(WizardFieldToCIMField(field));
                }
                // Only the link field of the chosen mode is kept. In GlobalID mode,
                // FeatureGlobalID and every field of GlobalID type pass, whatever their names;
                // otherwise only FeatureID passes and GlobalID-type fields are dropped. No default
                // shares a name or the GlobalID type with a link field, so a field is added at
                // most once.
                if (isGlobalIDRelationShip)
                {
                    if (AreFieldsEqual(field, _annoFeatureGlobalIDField) || field.DataType == ArcGIS.Core.CIM.esriFieldType.esriFieldTypeGlobalID)
                    {
                        annoFields.Add(WizardFieldToCIMField(field));
                    }
                }
                else
                {
                    if (AreFieldsEqual(field, _annoFeatureIDField))
                    {
                        annoFields.Add(WizardFieldToCIMField(field));
                    }
                }
            }
            
            return annoFields;
        }

        /// <summary>
        /// initCreateDimensionFeatureClassFields
        /// </summary>
        /// <param name="fields"></param>
        /// <returns></returns>
        internal static List<ArcGIS.Core.Internal.CIM.Field> GetDimensionFields(IList<Field> fields)
        {
            // Keeps, in input order and converted to CIM, each field that matches one of the 18
            // dimension defaults. AreFieldsEqual is symmetric and GetNonDimensionFields uses the
            // same test negated, so the two results split the input exactly.
            List<ArcGIS.Core.Internal.CIM.Field> dimFields = new List<ArcGIS.Core.Internal.CIM.Field>();

            foreach (var field in fields)
            {
                if (_dimensionsDefaultFields.Find(x => AreFieldsEqual(field, x)) != null)
                {
                    dimFields.Add(WizardFieldToCIMField(field));
                }
            }

            return dimFields;
        }

        /// <summary>
        /// initCreateLayerCatalogFeatureClassFields
        /// </summary>
        /// <param name="fields"></param>
        /// <returns></returns>
        internal static List<ArcGIS.Core.Internal.CIM.Field> GetLayerCatalogFields(List<Field> fields)
        {
            // This is the same selection for the seven layer-catalog defaults; it takes a List
            // rather than an IList, and GetNonLayerCatalogFields returns exactly the fields this
            // drops.
            List<ArcGIS.Core.Internal.CIM.Field> lcFields = new List<ArcGIS.Core.Internal.CIM.Field>();

            foreach (var field in fields)
            {
                if (_layerCatalogDefaultFields.Find(x => AreFieldsEqual(field, x)) != null)
                {
                    lcFields.Add(WizardFieldToCIMField(field));
                }
            }

            return lcFields;
        }

        /// <summary>
        /// initAddNonAnnoFields
        /// </summary>
        /// <param name="fields"></param>
        /// <returns></returns>
        internal static List<Field> GetNonAnnoFields(IList<Field> fields)
        {
            // Returns wizard fields, not CIM fields, in input order.
            List<Field> nonFields = new List<Field>();
                                            
            foreach (var field in fields)
            {
                // A field is excluded when it matches either link field or any annotation default,
                // whichever link mode is in use. GlobalID-type fields are not excluded, so in
                // GlobalID mode such a field is in both this result and the result of
                // GetAnnoFields.
                if (AreFieldsEqual(field, _annoFeatureGlobalIDField) || AreFieldsEqual(field, _annoFeatureIDField)
                    || _annotationDefaultFields.Find(x => AreFieldsEqual(x, field)) != null)
                    continue;

                nonFields.Add(field);
            }

            return nonFields;
        }

        /// <summary>
        /// Get fields which are not dimension default field
        /// </summary>
        /// <param name="fields"></param>
        /// <returns></returns>
        internal static List<Field> GetNonDimensionFields(IList<Field> fields)
        {
            // Returns unconverted wizard fields, in input order, that match none of the dimension
            // defaults.
            List<Field> nonFields = new List<Field>();

            foreach (var field in fields)
            {
                if (_dimensionsDefaultFields.Find(x => AreFieldsEqual(x, field)) == null)
                {
                    nonFields.Add(field);
                }
            }

            return nonFields;
        }

        /// <summary>
        /// Get fields which are not layer catalog available.
        /// </summary>
        /// <param name="fields"></param>
        /// <returns></returns>
        internal static List<Field> GetNonLayerCatalogFields(IList<Field> fields)
        {
            // Returns unconverted wizard fields, in input order, that match none of the
            // layer-catalog defaults.
            List<Field> nonFields = new List<Field>();

            foreach (var field in fields)
            {
                if (_layerCatalogDefaultFields.Find(x => AreFieldsEqual(x, field)) == null)
                {
                    nonFields.Add(field);
                }
            }

            return nonFields;
        }

        /// <summary>
        /// initIsCatLayerAttributeField
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        internal static bool IsDefaultCatalogDatasetField(string fieldName)
        {
            // If the list is null, this guard returns false instead of throwing.
            if (_layerCatalogDefaultFields == null)
            {
                return false;
            }

            // Unlike AreFieldsEqual, this matches on name alone and case-insensitively, so
            // "CD_ITEMNAME" of any type counts; a null fieldName matches nothing and gives false.
            return _layerCatalogDefaultFields.Any(x => x.Name.Equals(fieldName, StringComparison.InvariantCultureIgnoreCase));
        }

        #region Annotation

        /// <summary>
        /// This is the link field for GlobalID-linked annotation. Its type is GUID, not GlobalID,
        /// so AreFieldsEqual keeps it distinct from the feature class's GlobalID field.
        /// AnnoSetLinkedFeatureField inserts this shared instance itself into a model's FieldList.
        /// </summary>
        internal static Field _annoFeatureGlobalIDField = new Field(
            "FeatureGlobalID",
            ArcGIS.Core.CIM.esriFieldType.esriFieldTypeGUID,
            CreateFeatureClassWizardRes.AnnotationFeatureGlobalIDAlias, "", true, -1, null, null)
        { IsRequiredField = true, IsReadOnly = true };

        /// <summary>
        /// This is the link field for ID-linked annotation: a required, read-only Integer named
        /// FeatureID. AnnoSetLinkedFeatureField inserts this same static instance, so every model
        /// linked by ID holds the one object.
        /// </summary>
        private static Field _annoFeatureIDField = new Field(
           "FeatureID",
           ArcGIS.Core.CIM.esriFieldType.esriFieldTypeInteger,
           CreateFeatureClassWizardRes.AnnotationFeatureIDAlias, "", true, -1, null, null)
        { IsRequiredField = true, IsReadOnly = true };

        /// <summary>
        /// These are the annotation defaults, which InitializeAnnoFields appends in this order.
        /// Only the first five set IsRequiredField here, which is the flag ValidateAnnoFields and
        /// ContainsAnnoFields filter on. Every entry takes part in GetAnnoFields and
        /// GetNonAnnoFields.
        /// </summary>
        private static List<Field> _annotationDefaultFields = new List<Field>()
        {
            new Field("ZOrder", ArcGIS.Core.CIM.esriFieldType.esriFieldTypeInteger, CreateFeatureClassWizardRes.AnnotationZOrderAlias, "", true, -1, null, null){ IsRequiredField = true, IsReadOnly = true },
            new Field("AnnotationClassID", ArcGIS.Core.CIM.esriFieldType.esriFieldTypeInteger, CreateFeatureClassWizardRes.AnnotationClassIDAlias, "", true, -1, null, null){ IsRequiredField = true, IsReadOnly = true },
            new Field("Element", ArcGIS.Core.CIM.esriFieldType.esriFieldTypeBlob, CreateFeatureClassWizardRes.AnnotationElementAlias, "", true, -1, null, null) { IsRequiredField = true, IsReadOnly = true },
            new Field("SymbolID", ArcGIS.Core.CIM.esriFieldType.esriFieldTypeInteger, CreateFeatureClassWizardRes.AnnotationSymbolIDAlias, "", true, -1, null, null) { IsRequiredField = true, IsReadOnly = true },
            new Field("Status", ArcGIS.Core.CIM.esriFieldType.esriFieldTypeSmallInteger, CreateFeatureClassWizardRes.AnnotationStatusAlias, "", true, -1, null, null) { IsRequiredField = true, IsReadOnly = true },
            new Field("TextString", ArcGIS.Core.CIM.esriFieldType.esriFieldTypeString, CreateFeatureClassWizardRes.AnnotationTextStringAlias, "", true, -1, null, null),
            new Field("FontName", ArcGIS.Core.CIM.esriFieldType.esriFieldTypeString, CreateFeatureClassWizardRes.AnnotationFontNameAlias, "", true, -1, null, null),
            new Field("FontStyle", ArcGIS.Core.CIM.esriFieldType.esriFieldTypeString, CreateFeatureClassWizardRes.AnnotationFontStyleAlias, "", true, -1, null, null),
            new Field("FontSize", ArcGIS.Core.CIM.esriFieldType.esriFieldTypeDouble, CreateFeatureClassWizardRes.AnnotationFontSizeAlias, "", true, -1, null, null),
            new Field("Underline", ArcGIS.Core.CIM.esriFieldType.esriFieldTypeSmallInteger, CreateFeatureClassWizardRes.AnnotationUnderlineAlias, "", true, -1, null, null),
            new Field("VerticalAlignment", ArcGIS.Core.CIM.esriFieldType.esriFieldTypeSmallInteger, CreateFeatureClassWizardRes.AnnotationVerticalAlignmentAlias, "", true, -1, null, null),
            new Field("HorizontalAlignment", ArcGIS.Core.CIM.esriFieldType.esriFieldTypeSmallInteger, CreateFeatureClassWizardRes.AnnotationHorizontalAlignmentAlias, "", true, -1, null, null),
            new Field("XOffset", ArcGIS.Core.CIM.esriFieldType.esriFieldTypeDouble, CreateFeatureClassWizardRes.AnnotationXOffsetAlias, "", true, -1, null, null),
            new Field("YOffset", ArcGIS.Core.CIM.esriFieldType.esriFieldTypeDouble, CreateFeatureClassWizardRes.AnnotationYOffsetAlias, "", true, -1, null, null),
            new Field("Angle", ArcGIS.Core.CIM.esriFieldType.esriFieldTypeDouble, CreateFeatureClassWizardRes.AnnotationAngleAlias, "", true, -1, null, null),
            new Field("FontLeading", ArcGIS.Core.CIM.esriFieldType.esriFieldTypeDouble, CreateFeatureClassWizardRes.AnnotationFontLeadingAlias, "", true, -1, null, null),
            new Field("WordSpacing", ArcGIS.Core.CIM.esriFieldType.esriFieldTypeDouble, CreateFeatureClassWizardRes.AnnotationWordSpacingAlias, "", true, -1, null, null),
            new Field("CharacterWidth", ArcGIS.Core.CIM.esriFieldType.esriFieldTypeDouble, CreateFeatureClassWizardRes.AnnotationCharacterWidthAlias, "", true, -1, null, null),
            new Field("CharacterSpacing", ArcGIS.Core.CIM.esriFieldType.esriFieldTypeDouble, CreateFeatureClassWizardRes.AnnotationCharacterSpacingAlias, "", true, -1, null, null),
            new Field("FlipAngle", ArcGIS.Core.CIM.esriFieldType.esriFieldTypeDouble, CreateFeatureClassWizardRes.AnnottaionFlipAngleAlias, "", true, -1, null, null),
            new Field("Override", ArcGIS.Core.CIM.esriFieldType.esriFieldTypeInteger, CreateFeatureClassWizardRes.AnnotationOverrideAlias, "", true, -1, null, null)
        };


        /// <summary>
        /// Anno Field add linked-feature field
        /// </summary>
        /// <param name="vm"></param>
        /// <param name="isAnnotationLinkedWithGlobalID"></param>
        internal static void AnnoSetLinkedFeatureField(CreateFeatureClassWizardModel vm, bool isAnnotationLinkedWithGlobalID)
        {
            // A null model is ignored. Otherwise the model's FieldList is edited in place so that
            // it carries the link field of the chosen mode.
            if (vm == null)
            {
                return;
            }

            // fields is a snapshot of FieldList taken on entry; every lookup below reads the
            // snapshot, while every change goes to vm.FieldList.
            List<Field> fields = vm.FieldList.ToList();
            if (isAnnotationLinkedWithGlobalID)
            {
                // Any field of GlobalID type counts, whatever its name.
                Field globalIDField = fields.Find(x => x.DataType == ArcGIS.Core.CIM.esriFieldType.esriFieldTypeGlobalID);
                if (globalIDField == null)
                {
                    // The created field sets only its type and flags. It goes right after the last
                    // required field of the snapshot. For example, with required fields at 0 and 1
                    // and an optional one at 2, it lands at 2 and the optional field moves to 3.
                    // With no required field, FindLastIndex gives -1, so it goes first.
                    globalIDField = new Field() { DataType = ArcGIS.Core.CIM.esriFieldType.esriFieldTypeGlobalID, IsRequiredField = true, IsReadOnly = true };
                    int lastRequiredIndex = fields.FindLastIndex(x => x.IsRequiredField);
                    vm.FieldList.Insert(lastRequiredIndex + 1, globalIDField);
                }

                // A FeatureGlobalID field is already present, so no link field is changed or
                // added.
                if (fields.Find(x => AreFieldsEqual(_annoFeatureGlobalIDField, x)) != null)
                {
                    return;
                }

                // An existing FeatureID link is replaced at its own position so the link keeps its
                // place in the list; otherwise FeatureGlobalID is appended at the end.
                int idFieldIndex = fields.FindIndex(x => AreFieldsEqual(_annoFeatureIDField, x));

                if (idFieldIndex != -1)
                {
                    vm.FieldList.RemoveAt(idFieldIndex);
                    vm.FieldList.Insert(idFieldIndex, _annoFeatureGlobalIDField);
                }
                else
                {
                    vm.FieldList.Add(_annoFeatureGlobalIDField);
                }
            }
            else
            {
                // Switching to ID links keeps any GlobalID-type field but makes it optional and
                // editable instead of removing it.
                Field globalIDField = fields.Find(x => x.DataType == ArcGIS.Core.CIM.esriFieldType.esriFieldTypeGlobalID);
                if (globalIDField != null)
                {
                    globalIDField.IsRequiredField = false;
                    globalIDField.IsReadOnly = false;
                }

                // This test uses case-sensitive name equality only, so any field named exactly
                // FeatureID, of any type or required flag, ends the method; "featureid" would not.
                if (fields.Find(x => x.Name == _annoFeatureIDField.Name) != null)
                {
                    return;
                }

                // A FeatureGlobalID link is swapped for FeatureID at the same index; with no such
                // link present, FeatureID is appended.
                int globalIDFieldIndex = fields.FindIndex(x => AreFieldsEqual(_annoFeatureGlobalIDField, x));

                if (globalIDFieldIndex != -1)
                {
                    vm.FieldList.RemoveAt(globalIDFieldIndex);
                    vm.FieldList.Insert(globalIDFieldIndex, _annoFeatureIDField);
                }
                else
                {
                    vm.FieldList.Add(_annoFeatureIDField);
                }
            }
        }

        /// <summary>
        /// Init AnnotationFeatureClass Fields
        /// </summary>
        /// <param name="vm"></param>
        /// <param name="isAnnotationLinkedWithGlobalID"></param>
        internal static void InitializeAnnoFields(CreateFeatureClassWizardModel vm, bool isAnnotationLinkedWithGlobalID)
        {
            // The link field is settled before the defaults are appended. With no prior link
            // field, it therefore sits just ahead of ZOrder and the other defaults at the end of
            // the list.
            if (vm == null)
            {
                return;
            }

            AnnoSetLinkedFeatureField(vm, isAnnotationLinkedWithGlobalID);
            InitializeFields(vm, _annotationDefaultFields);
        }

        #endregion Annotation

        #region Dimension

        /// <summary>
        /// Anno Field Contains RequiredDefaultFields
        /// </summary>
        /// <param name="fields"></param>
        /// <returns></returns>
        internal static bool ContainsAnnoFields(IList<Field> fields)
        {
            // This checks only the required annotation defaults and, unlike ValidateAnnoFields, no
            // link field.
            return ContainsRequiredDefaultFields(fields, _annotationDefaultFields);
        }

        /// <summary>
        /// These are the dimension defaults. All 18 set IsRequiredField and IsReadOnly, so
        /// ContainsDimensionsFields needs every one of them, and InitializeDimensionFields appends
        /// them in this order.
        /// </summary>
        private static List<Field> _dimensionsDefaultFields = new List<Field>()
        {
            new Field("DIMLENGTH", ArcGIS.Core.CIM.esriFieldType.esriFieldTypeDouble, CreateFeatureClassWizardRes.DimensionDimLengthAlias, "", false, -1, null, null){ IsRequiredField = true, IsReadOnly = true },
            new Field("BEGINX", ArcGIS.Core.CIM.esriFieldType.esriFieldTypeDouble, CreateFeatureClassWizardRes.DimensionBeginXAlias, "", true, -1, null, null){ IsRequiredField = true, IsReadOnly = true },
            new Field("BEGINY", ArcGIS.Core.CIM.esriFieldType.esriFieldTypeDouble, CreateFeatureClassWizardRes.DimensionBeginYAlias, "", true, -1, null, null){ IsRequiredField = true, IsReadOnly = true },
            new Field("ENDX", ArcGIS.Core.CIM.esriFieldType.esriFieldTypeDouble, CreateFeatureClassWizardRes.DimensionEndXAlias, "", true, -1, null, null){ IsRequiredField = true, IsReadOnly = true },
            new Field("ENDY", ArcGIS.Core.CIM.esriFieldType.esriFieldTypeDouble, CreateFeatureClassWizardRes.DimensionEndYAlias, "", true, -1, null, null){ IsRequiredField = true, IsReadOnly = true },
            new Field("DIMX", ArcGIS.Core.CIM.esriFieldType.esriFieldTypeDouble, CreateFeatureClassWizardRes.DimensionDimXAlias, "", true, -1, null, null) { IsRequiredField = true, IsReadOnly = true },
            new Field("DIMY", ArcGIS.Core.CIM.esriFieldType.esriFieldTypeDouble, CreateFeatureClassWizardRes.DimensionDimYAlias, "", true, -1, null, null) { IsRequiredField = true, IsReadOnly = true },
            new Field("TEXTX", ArcGIS.Core.CIM.esriFieldType.esriFieldTypeDouble, CreateFeatureClassWizardRes.DimensionTextXAlias, "", true, -1, null, null) { IsRequiredField = true, IsReadOnly = true },
            new Field("TEXTY", ArcGIS.Core.CIM.esriFieldType.esriFieldTypeDouble, CreateFeatureClassWizardRes.DimensionTextYAlias, "", true, -1, null, null) { IsRequiredField = true, IsReadOnly = true },
            new Field("DIMTYPE", ArcGIS.Core.CIM.esriFieldType.esriFieldTypeDouble, CreateFeatureClassWizardRes.DimensionDimTypeAlias, "", true, -1, null, null) { IsRequiredField = true, IsReadOnly = true },
            new Field("EXTANGLE", ArcGIS.Core.CIM.esriFieldType.esriFieldTypeDouble, CreateFeatureClassWizardRes.DimensionExtAngleAlias, "", true, -1, null, null) { IsRequiredField = true, IsReadOnly = true },
            new Field("STYLEID", ArcGIS.Core.CIM.esriFieldType.esriFieldTypeInteger, CreateFeatureClassWizardRes.DimensionStyleIDAlias, "", true, -1, null, null) { IsRequiredField = true, IsReadOnly = true },
            new Field("USECUSTOMLENGTH", ArcGIS.Core.CIM.esriFieldType.esriFieldTypeSmallInteger, CreateFeatureClassWizardRes.DimensionUseCustLengthAlias, "", false, -1, null, null){ IsRequiredField = true, IsReadOnly = true },
            new Field("CUSTOMLENGTH", ArcGIS.Core.CIM.esriFieldType.esriFieldTypeDouble, CreateFeatureClassWizardRes.DimensionCustLengthAlias, "", false, -1, null, null){ IsRequiredField = true, IsReadOnly = true },
            new Field("DIMDISPLAY", ArcGIS.Core.CIM.esriFieldType.esriFieldTypeSmallInteger, CreateFeatureClassWizardRes.DimensionDimDisplayAlias, "", true, -1, null, null){ IsRequiredField = true, IsReadOnly = true },
            new Field("EXTDISPLAY", ArcGIS.Core.CIM.esriFieldType.esriFieldTypeSmallInteger, CreateFeatureClassWizardRes.DimensionExtDisplayAlias, "", true, -1, null, null){ IsRequiredField = true, IsReadOnly = true },
            new Field("MARKERDISPLAY", ArcGIS.Core.CIM.esriFieldType.esriFieldTypeSmallInteger, CreateFeatureClassWizardRes.DimensionMarkerDisplayAlias, "", true, -1, null, null){ IsRequiredField = true, IsReadOnly = true },
            new Field("TEXTANGLE", ArcGIS.Core.CIM.esriFieldType.esriFieldTypeDouble, CreateFeatureClassWizardRes.DimensionTextAngleAlias, "", true, -1, null, null){ IsRequiredField = true, IsReadOnly = true }
        };

        /// <summary>
        /// init dim field
        /// </summary>
        /// <param name="vm"></param>
        internal static void InitializeDimensionFields(CreateFeatureClassWizardModel vm)
        {
            // Appends the dimension defaults without checking for fields already present.
            InitializeFields(vm, _dimensionsDefaultFields);
        }

        #endregion Dimension

        #region Layer Catalog

        /// <summary>
        /// Dimension Field Contains RequiredDefaultFields
        /// </summary>
        /// <param name="fields"></param>
        /// <returns></returns>
        internal static bool ContainsDimensionsFields(IList<Field> fields)
        {
            // Every dimension default is flagged required, so this is false as soon as any of the
            // 18 is missing or differs in type or required flag.
            return ContainsRequiredDefaultFields(fields, _dimensionsDefaultFields);
        }

        /// <summary>
        /// These are the layer-catalog defaults: seven required, read-only fields whose aliases are
        /// literal strings rather than resource lookups. cd_itemsource is the only entry passing
        /// 4096 instead of -1 in the sixth constructor position. IsDefaultCatalogDatasetField also
        /// reads this list, by name only.
        /// </summary>
        private static List<Field> _layerCatalogDefaultFields = new List<Field>()
        {
            new Field("cd_itemname", ArcGIS.Core.CIM.esriFieldType.esriFieldTypeString, "Item Name", string.Empty, true, -1, null, null) { IsRequiredField = true, IsReadOnly = true },
            new Field("cd_itemsource", ArcGIS.Core.CIM.esriFieldType.esriFieldTypeString, "Item Source", string.Empty, false, 4096, null, null){ IsRequiredField = true, IsReadOnly = true },
            new Field("cd_itemtype", ArcGIS.Core.CIM.esriFieldType.esriFieldTypeString, "Item Type", string.Empty, false, -1, null, null){ IsRequiredField = true, IsReadOnly = true },
            new Field("cd_minscale", ArcGIS.Core.CIM.esriFieldType.esriFieldTypeDouble, "Minimum Scale", "", true, -1, null, null){ IsRequiredField = true, IsReadOnly = true },
            new Field("cd_maxscale", ArcGIS.Core.CIM.esriFieldType.esriFieldTypeDouble, "Maximum Scale", "", true, -1, null, null){ IsRequiredField = true, IsReadOnly = true },
            new Field("cd_draworder", ArcGIS.Core.CIM.esriFieldType.esriFieldTypeInteger, "Draw Order Weight", string.Empty, true, -1, null, null) { IsRequiredField = true, IsReadOnly = true },
            new Field("cd_shapeheight", ArcGIS.Core.CIM.esriFieldType.esriFieldTypeDouble, "Footprint Height", string.Empty, true, -1, null, null) { IsRequiredField = true, IsReadOnly = true },
        };

        /// <summary>
        /// init layercatalog field
        /// </summary>
        /// <param name="vm"></param>
        internal static void InitializeLayerCatalogFields(CreateFeatureClassWizardModel vm)
        {
            // Appends the seven layer-catalog defaults after whatever FieldList already holds.
            InitializeFields(vm, _layerCatalogDefaultFields);
        }

        #endregion Layer Catalog

        /// <summary>
        /// Checks that every required default field is in the fields.
        /// </summary>
        /// <param name="fields"></param>
        /// <param name="defaultFields"></param>
        /// <returns></returns>
        private static bool ContainsRequiredDefaultFields(IList<Field> fields, IList<Field> defaultFields)
        {
            // Only defaults with IsRequiredField true are tested. A defaults list with none
            // required gives true, and an empty fields list gives false as soon as one required
            // default exists.
            foreach (var defaultField in defaultFields.Where(x => x.IsRequiredField))
            {
                if (!fields.Any(x => AreFieldsEqual(defaultField, x)))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// add required field 
        /// </summary>
        /// <param name="vm"></param>
        /// <param name="requiredFields"></param>
        private static void InitializeFields(CreateFeatureClassWizardModel vm, List<Field> requiredFields)
        {
            // A null model is ignored.
            if (vm == null)
            {
                return;
            }
            // Defaults are appended at the end of FieldList in list order, each built by new
            // Field(field, vm.ProjectItem) rather than added as the static instance. Nothing
            // checks for an existing match, so calling this twice appends the defaults twice.
            foreach (var field in requiredFields)
            {
                vm.FieldList.Add(new Field(field, vm.ProjectItem));
            }
        }
    }
}
