namespace ServiceContracts
{
	/// <summary>
	/// The predicates of a query builder clause. The first eighteen are the data source's SQL
	/// predicates, one bit each as the supported predicates mask of <see cref="FlavorSQLSyntax"/>
	/// carries them (the numbers of ArcGIS.Core.Data.SQLPredicate); the forms that only the builder
	/// offers (begins, ends, top ten, average) take the next bits.
	/// </summary>
	public enum QueryBuilderPredicates
	{
		esriSQL_EQ = 1,
		esriSQL_NOT_EQ = 2,
		esriSQL_LT = 4,
		esriSQL_GT = 8,
		esriSQL_LE = 16,
		esriSQL_GE = 32,
		esriSQL_BETWEEN = 64,
		esriSQL_NOT_BETWEEN = 128,
		esriSQL_IN = 256,
		esriSQL_NOT_IN = 512,
		esriSQL_LIKE = 1024,
		esriSQL_NOT_LIKE = 2048,
		esriSQL_IS_NULL = 4096,
		esriSQL_IS_NOT_NULL = 8192,
		esriSQL_EXISTS = 16384,
		esriSQL_NOT_EXISTS = 32768,
		esriSQL_SIMILAR_TO = 65536,
		esriSQL_NOT_SIMILAR_TO = 131072,
		esriSQL_LIKE_BEGINS = 262144,
		esriSQL_NOT_LIKE_BEGINS = 524288,
		esriSQL_LIKE_ENDS = 1048576,
		esriSQL_NOT_LIKE_ENDS = 2097152,
		esriSQL_IN_TOP_10 = 4194304,
		esriSQL_IN_TOP_10_PCT = 8388608,
		esriSQL_GT_AVG = 16777216,
		esriSQL_LT_AVG = 33554432
	}
}
