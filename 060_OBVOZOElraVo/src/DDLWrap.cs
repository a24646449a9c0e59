using System.Linq;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Core.Data.Mapping;
using ArcGIS.Core.Geometry;
/// <summary>
/// To use these functions, the esri .Net framework libraries are needed.  These must
/// be downloaded separately.
/// </summary>
namespace OBVOZO.ElraVo
{
    /// <summary>
    /// ジオデータベース、フィーチャデータセット、フィーチャクラス、テーブル、ドメインを作成するユーティリティ
    /// </summary>
    public static class DDLWrap
    {
        /// <summary>
        /// ジオデータベースを作成する
        /// </summary>
        /// <param name="con">接続</param>
        /// <returns>作成したジオデータベース</returns>
        public static Geodatabase CreateGDB(dynamic con)
        {
            // con is dynamic, so the CreateGeodatabase overload is chosen at run time from its
            // actual type, and a type with no matching overload fails only when called. The caller
            // owns the returned Geodatabase and must dispose it.
            return SchemaBuilder.CreateGeodatabase(con);
        }

        /// <summary>
        /// ドメインを作成する処理を追加
        /// </summary>
        /// <param name="con"></param>
        /// <param name="tmpcon"></param>
        public static void CreateDomain(dynamic con, dynamic tmpcon)
        {
            // tmpcon is the source of the domains and con is the target. Both stay open until
            // Build finishes, because each description is built from a live source domain.
            using (var geodatabase = new Geodatabase(tmpcon))
                using (var otherGeodatabase = new Geodatabase(con))
                {
                    // Names are compared with ordinary string equality, so a domain whose name
                    // differs only in case counts as new.
                    var existNames = otherGeodatabase.GetDomains().Select(x => x.GetName());
                    var newDomains = geodatabase.GetDomains().Where(x => existNames.Contains(x.GetName()) == false);
                    // When every source domain already exists, return before a SchemaBuilder is
                    // made, so Build never runs with nothing queued.
                    if (newDomains.Count() == 0) return;
                    var newDomainNames = newDomains.Select(x => x.GetName()).ToList();
                    var schemaBuilder = new SchemaBuilder(otherGeodatabase);
                    foreach (var domain in newDomains)
                    {
                        // Only coded-value and range domains are copied; any other kind is skipped
                        // without error.
                        if (domain is CodedValueDomain)
                            schemaBuilder.Create(new CodedValueDomainDescription(domain as CodedValueDomain));
                        else if (domain is RangeDomain)
                            schemaBuilder.Create(new RangeDomainDescription(domain as RangeDomain));
                    }
                    // All queued domains are created in one Build. On failure, its messages are
                    // joined with no separator into the exception text.
                    bool isSuccess = schemaBuilder.Build();
                    if (!isSuccess)  //Execute the DDL
                    {
                        // iterate through errors
                        throw new System.Exception(schemaBuilder.ErrorMessages.Aggregate((x, y) => x + y));
                    }
                }

        }

        /// <summary>
        /// Create FeatureDatasetWith the SchemaBuilder and descriptions. FeatureClasses and Tables
        /// can be added to this FeatureDatasetDescription.
        /// featuredataset を作成する
        /// </summary>
        /// <param name="con"></param>
        /// <param name="fdname"></param>
        /// <param name="sr"></param>
        public static void CreateFD(dynamic con, string fdname, SpatialReference sr)
        {
            using (var geodatabase = new Geodatabase(con))
            {
                SchemaBuilder schemaBuilder = new SchemaBuilder(geodatabase);
                // fdname names the new dataset; CreateFC and CreateAnnotationFC can later place
                // classes in it by this name.
                FeatureDatasetDescription featureDatasetDescription = new FeatureDatasetDescription(fdname, sr);

                //Add the featureDatasetDescription to the list of operations to complete
                schemaBuilder.Create(featureDatasetDescription);

                //Execute the DDL
                bool isSuccess = schemaBuilder.Build();
                if (!isSuccess)
                {
                    // 諸々エラーの原因を取得する
                    throw new System.Exception(schemaBuilder.ErrorMessages.Aggregate((x, y) => x + y));
                }
            }
        }
        /// <summary>
        /// Create FeatureClass
        /// With the SchemaBuilder and descriptions.
        /// fc を作成する
        /// </summary>
        /// <param name="con"></param>
        /// <param name="fcname"></param>
        /// <param name="tmpfcdef"></param>
        /// <param name="sr"></param>
        /// <param name="fdname"></param>
        /// <param name="alias"></param>
        /// <param name="hasZ"></param>
        public static void CreateFC(dynamic con, string fcname, FeatureClassDefinition tmpfcdef, SpatialReference sr, string fdname = null, string alias = null, bool hasZ = false)
        {
            using (var geodatabase = new Geodatabase(con))
            {
                // The template's geometry field is dropped and shapeDesc supplies the shape
                // instead. Only the geometry type comes from the template; sr and hasZ replace its
                // spatial reference and Z setting.
                var fieldDescs = tmpfcdef.GetFields().Where(x => x.FieldType != FieldType.Geometry).Select(v => new ArcGIS.Core.Data.DDL.FieldDescription(v)).ToList();
                ShapeDescription shapeDesc = new ShapeDescription(tmpfcdef.GetShapeType(), sr) { HasZ = hasZ };
                FeatureClassDescription featureClassDescription = new FeatureClassDescription(fcname, fieldDescs, shapeDesc);
                // A null alias leaves the alias name as the description sets it.
                if (alias != null) featureClassDescription.AliasName = alias;

                //Put FeatureClass Description into DDL Format
                SchemaBuilder schemaBuilder = new SchemaBuilder(geodatabase);
                // The class is queued first; when fdname is given, AddFeatureClass then puts this
                // same description into the dataset.
                schemaBuilder.Create(featureClassDescription);

                if (fdname != null)//fdnameが指定されている場合はfeatureclass descriptionをfeaturedataset descriptionに追加する
                {
                    // fdname must name a feature dataset that already exists in this geodatabase,
                    // such as one made by CreateFD, since its definition is read here.
                    var desc = geodatabase.GetDefinition<FeatureDatasetDefinition>(fdname);
                    FeatureDatasetDescription featureDatasetDescription = new FeatureDatasetDescription(desc);
                    schemaBuilder.AddFeatureClass(featureDatasetDescription, featureClassDescription);
                }

                //Execute the DDL
                bool isSuccess = schemaBuilder.Build();
                if (!isSuccess)
                {
                    // 諸々エラーの原因を取得する
                    throw new System.Exception(schemaBuilder.ErrorMessages.Aggregate((x, y) => x + y));
                }
            }
        }
        /// <summary>
        /// Create AnnotationFeatureClass
        /// With the SchemaBuilder and descriptions.
        /// annotation fc を作成する
        /// </summary>
        /// <param name="con"></param>
        /// <param name="fcname"></param>
        /// <param name="tmpfcdef"></param>
        /// <param name="sr"></param>
        /// <param name="fdname"></param>
        /// <param name="alias"></param>
        /// <param name="hasZ"></param>
        /// <param name="ref_scale"></param>
        public static void CreateAnnotationFC(dynamic con, string fcname, AnnotationFeatureClassDefinition tmpfcdef, SpatialReference sr, string fdname = null, string alias = null, bool hasZ = false, double ref_scale = 0)
        {
            using (var geodatabase = new Geodatabase(con))
            {
                // As in CreateFC, the shape comes from shapeDesc and not from the template's
                // geometry field.
                var fieldDescs = tmpfcdef.GetFields().Where(x => x.FieldType != FieldType.Geometry).Select(v => new ArcGIS.Core.Data.DDL.FieldDescription(v)).ToList();
                ShapeDescription shapeDesc = new ShapeDescription(tmpfcdef.GetShapeType(), sr) { HasZ = hasZ };
                // Placement properties and label classes are taken unchanged from the template
                // annotation class.
                var generalPlacementProperties = tmpfcdef.GetGeneralPlacementProperties();
                var labelClassCollection = tmpfcdef.GetLabelClassCollection();
                AnnotationFeatureClassDescription featureClassDescription = new AnnotationFeatureClassDescription(fcname, fieldDescs, shapeDesc, generalPlacementProperties, labelClassCollection)
                {
                    IsAutoCreate = true,
                    IsSymbolIDRequired = false,
                    IsUpdatedOnShapeChange = true
                };
                if (alias != null) featureClassDescription.AliasName = alias;
                // A ref_scale of 0 or less leaves the reference scale as the description sets it;
                // 5000 sets a 1:5000 reference scale.
                if (ref_scale > 0) featureClassDescription.ReferenceScale = ref_scale;


                //Put FeatureClass Description into DDL Format
                SchemaBuilder schemaBuilder = new SchemaBuilder(geodatabase);
                schemaBuilder.Create(featureClassDescription);

                if (fdname != null)//fdnameが指定されている場合はfeatureclass descriptionをfeaturedataset descriptionに追加する
                {
                    // Same rule as CreateFC: fdname must be an existing feature dataset.
                    var desc = geodatabase.GetDefinition<FeatureDatasetDefinition>(fdname);
                    FeatureDatasetDescription featureDatasetDescription = new FeatureDatasetDescription(desc);
                    schemaBuilder.AddFeatureClass(featureDatasetDescription, featureClassDescription);

                }

                //Execute the DDL
                bool isSuccess = schemaBuilder.Build();
                if (!isSuccess)
                {
                    // 諸々エラーの原因を取得する
                    throw new System.Exception(schemaBuilder.ErrorMessages.Aggregate((x, y) => x + y));
                }
            }
        }
        /// <summary>
        /// Non-spatial table を作成する
        /// </summary>
        /// <param name="con"></param>
        /// <param name="tblname"></param>
        /// <param name="tmptbldef"></param>
        public static void CreateTable(dynamic con, string tblname, TableDefinition tmptbldef)
        {
            using (var geodatabase = new Geodatabase(con))
            {
                //Put Table Description into DDL Format
                SchemaBuilder schemaBuilder = new SchemaBuilder(geodatabase);
                // All fields come from the template definition. Unlike CreateFC, there is no alias
                // or feature dataset option.
                TableDescription tableDescription = new TableDescription(tblname, tmptbldef);
                schemaBuilder.Create(tableDescription);

                //Execute the DDL
                bool isSuccess = schemaBuilder.Build();
                if (!isSuccess)
                {
                    throw new System.Exception(schemaBuilder.ErrorMessages.Aggregate((x, y) => x + y));
                }
            }
        }
    }  // end of class

}   // end of namespace
