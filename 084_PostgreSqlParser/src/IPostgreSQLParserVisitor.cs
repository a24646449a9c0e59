namespace PostgreSqlParser {
using Antlr4.Runtime.Misc;
using Antlr4.Runtime.Tree;

/// <summary>
/// This interface defines a complete generic visitor for a parse tree produced
/// by <see cref="PostgreSQLParser"/>.
/// </summary>
/// <typeparam name="Result">The return type of the visit operation.</typeparam>
[System.CodeDom.Compiler.GeneratedCode("ANTLR", "4.12.0")]
[System.CLSCompliant(false)]
public interface IPostgreSQLParserVisitor<Result> : IParseTreeVisitor<Result> {
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.root"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitRoot([NotNull] PostgreSQLParser.RootContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitStmt([NotNull] PostgreSQLParser.StmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.abort_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitAbort_stmt([NotNull] PostgreSQLParser.Abort_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.alter_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitAlter_stmt([NotNull] PostgreSQLParser.Alter_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.alter_aggregate_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitAlter_aggregate_stmt([NotNull] PostgreSQLParser.Alter_aggregate_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.alter_collation_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitAlter_collation_stmt([NotNull] PostgreSQLParser.Alter_collation_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.alter_conversion_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitAlter_conversion_stmt([NotNull] PostgreSQLParser.Alter_conversion_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.alter_database_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitAlter_database_stmt([NotNull] PostgreSQLParser.Alter_database_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.alter_default_privileges_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitAlter_default_privileges_stmt([NotNull] PostgreSQLParser.Alter_default_privileges_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.alter_domain_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitAlter_domain_stmt([NotNull] PostgreSQLParser.Alter_domain_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.alter_event_trigger_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitAlter_event_trigger_stmt([NotNull] PostgreSQLParser.Alter_event_trigger_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.alter_extension_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitAlter_extension_stmt([NotNull] PostgreSQLParser.Alter_extension_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.alter_foreign_data_wrapper_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitAlter_foreign_data_wrapper_stmt([NotNull] PostgreSQLParser.Alter_foreign_data_wrapper_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.alter_foreign_table_action"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitAlter_foreign_table_action([NotNull] PostgreSQLParser.Alter_foreign_table_actionContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.alter_foreign_table_action_list"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitAlter_foreign_table_action_list([NotNull] PostgreSQLParser.Alter_foreign_table_action_listContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.alter_foreign_table_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitAlter_foreign_table_stmt([NotNull] PostgreSQLParser.Alter_foreign_table_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.alter_function_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitAlter_function_stmt([NotNull] PostgreSQLParser.Alter_function_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.alter_group_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitAlter_group_stmt([NotNull] PostgreSQLParser.Alter_group_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.alter_index_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitAlter_index_stmt([NotNull] PostgreSQLParser.Alter_index_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.alter_language_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitAlter_language_stmt([NotNull] PostgreSQLParser.Alter_language_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.alter_large_object_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitAlter_large_object_stmt([NotNull] PostgreSQLParser.Alter_large_object_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.alter_materialize_view_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitAlter_materialize_view_stmt([NotNull] PostgreSQLParser.Alter_materialize_view_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.alter_operator_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitAlter_operator_stmt([NotNull] PostgreSQLParser.Alter_operator_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.alter_operator_class_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitAlter_operator_class_stmt([NotNull] PostgreSQLParser.Alter_operator_class_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.alter_operator_family_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitAlter_operator_family_stmt([NotNull] PostgreSQLParser.Alter_operator_family_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.alter_policy_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitAlter_policy_stmt([NotNull] PostgreSQLParser.Alter_policy_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.alter_publication_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitAlter_publication_stmt([NotNull] PostgreSQLParser.Alter_publication_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.alter_role_options"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitAlter_role_options([NotNull] PostgreSQLParser.Alter_role_optionsContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.alter_role_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitAlter_role_stmt([NotNull] PostgreSQLParser.Alter_role_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.alter_rule_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitAlter_rule_stmt([NotNull] PostgreSQLParser.Alter_rule_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.alter_schema_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitAlter_schema_stmt([NotNull] PostgreSQLParser.Alter_schema_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.alter_sequence_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitAlter_sequence_stmt([NotNull] PostgreSQLParser.Alter_sequence_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.alter_server_options_list"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitAlter_server_options_list([NotNull] PostgreSQLParser.Alter_server_options_listContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.alter_server_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitAlter_server_stmt([NotNull] PostgreSQLParser.Alter_server_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.alter_statistics_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitAlter_statistics_stmt([NotNull] PostgreSQLParser.Alter_statistics_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.alter_subscription_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitAlter_subscription_stmt([NotNull] PostgreSQLParser.Alter_subscription_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.alter_system_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitAlter_system_stmt([NotNull] PostgreSQLParser.Alter_system_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.alter_table_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitAlter_table_stmt([NotNull] PostgreSQLParser.Alter_table_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.alter_tablespace_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitAlter_tablespace_stmt([NotNull] PostgreSQLParser.Alter_tablespace_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.alter_text_search_config_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitAlter_text_search_config_stmt([NotNull] PostgreSQLParser.Alter_text_search_config_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.alter_text_search_dict_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitAlter_text_search_dict_stmt([NotNull] PostgreSQLParser.Alter_text_search_dict_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.alter_text_search_parser_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitAlter_text_search_parser_stmt([NotNull] PostgreSQLParser.Alter_text_search_parser_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.alter_text_search_template_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitAlter_text_search_template_stmt([NotNull] PostgreSQLParser.Alter_text_search_template_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.alter_trigger_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitAlter_trigger_stmt([NotNull] PostgreSQLParser.Alter_trigger_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.alter_type_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitAlter_type_stmt([NotNull] PostgreSQLParser.Alter_type_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.alter_user_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitAlter_user_stmt([NotNull] PostgreSQLParser.Alter_user_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.alter_user_mapping_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitAlter_user_mapping_stmt([NotNull] PostgreSQLParser.Alter_user_mapping_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.alter_view_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitAlter_view_stmt([NotNull] PostgreSQLParser.Alter_view_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.analyze_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitAnalyze_stmt([NotNull] PostgreSQLParser.Analyze_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.close_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitClose_stmt([NotNull] PostgreSQLParser.Close_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.cluster_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitCluster_stmt([NotNull] PostgreSQLParser.Cluster_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.comment_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitComment_stmt([NotNull] PostgreSQLParser.Comment_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.commit_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitCommit_stmt([NotNull] PostgreSQLParser.Commit_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.commit_prepared_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitCommit_prepared_stmt([NotNull] PostgreSQLParser.Commit_prepared_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.copy_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitCopy_stmt([NotNull] PostgreSQLParser.Copy_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.create_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitCreate_stmt([NotNull] PostgreSQLParser.Create_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.create_access_method_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitCreate_access_method_stmt([NotNull] PostgreSQLParser.Create_access_method_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.create_aggregate_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitCreate_aggregate_stmt([NotNull] PostgreSQLParser.Create_aggregate_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.create_cast_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitCreate_cast_stmt([NotNull] PostgreSQLParser.Create_cast_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.create_collation_opt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitCreate_collation_opt([NotNull] PostgreSQLParser.Create_collation_optContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.create_collation_opt_list"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitCreate_collation_opt_list([NotNull] PostgreSQLParser.Create_collation_opt_listContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.create_collation_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitCreate_collation_stmt([NotNull] PostgreSQLParser.Create_collation_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.create_conversion_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitCreate_conversion_stmt([NotNull] PostgreSQLParser.Create_conversion_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.create_database_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitCreate_database_stmt([NotNull] PostgreSQLParser.Create_database_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.domain_constraint"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitDomain_constraint([NotNull] PostgreSQLParser.Domain_constraintContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.create_domain_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitCreate_domain_stmt([NotNull] PostgreSQLParser.Create_domain_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.create_event_trigger_cond"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitCreate_event_trigger_cond([NotNull] PostgreSQLParser.Create_event_trigger_condContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.create_event_trigger_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitCreate_event_trigger_stmt([NotNull] PostgreSQLParser.Create_event_trigger_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.create_foreign_data_options"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitCreate_foreign_data_options([NotNull] PostgreSQLParser.Create_foreign_data_optionsContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.create_foreign_data_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitCreate_foreign_data_stmt([NotNull] PostgreSQLParser.Create_foreign_data_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.create_foreign_table_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitCreate_foreign_table_stmt([NotNull] PostgreSQLParser.Create_foreign_table_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.create_function_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitCreate_function_stmt([NotNull] PostgreSQLParser.Create_function_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.create_group_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitCreate_group_stmt([NotNull] PostgreSQLParser.Create_group_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.create_index_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitCreate_index_stmt([NotNull] PostgreSQLParser.Create_index_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.create_language_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitCreate_language_stmt([NotNull] PostgreSQLParser.Create_language_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.create_materialized_view_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitCreate_materialized_view_stmt([NotNull] PostgreSQLParser.Create_materialized_view_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.create_operator_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitCreate_operator_stmt([NotNull] PostgreSQLParser.Create_operator_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.create_operator_class_opt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitCreate_operator_class_opt([NotNull] PostgreSQLParser.Create_operator_class_optContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.create_operator_class_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitCreate_operator_class_stmt([NotNull] PostgreSQLParser.Create_operator_class_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.create_operator_family_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitCreate_operator_family_stmt([NotNull] PostgreSQLParser.Create_operator_family_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.create_policy_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitCreate_policy_stmt([NotNull] PostgreSQLParser.Create_policy_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.create_role_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitCreate_role_stmt([NotNull] PostgreSQLParser.Create_role_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.create_rule_event"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitCreate_rule_event([NotNull] PostgreSQLParser.Create_rule_eventContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.create_rule_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitCreate_rule_stmt([NotNull] PostgreSQLParser.Create_rule_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.create_schema_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitCreate_schema_stmt([NotNull] PostgreSQLParser.Create_schema_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.create_sequence_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitCreate_sequence_stmt([NotNull] PostgreSQLParser.Create_sequence_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.create_server_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitCreate_server_stmt([NotNull] PostgreSQLParser.Create_server_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.create_statistics_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitCreate_statistics_stmt([NotNull] PostgreSQLParser.Create_statistics_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.create_subscription_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitCreate_subscription_stmt([NotNull] PostgreSQLParser.Create_subscription_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.create_table_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitCreate_table_stmt([NotNull] PostgreSQLParser.Create_table_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.create_table_as_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitCreate_table_as_stmt([NotNull] PostgreSQLParser.Create_table_as_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.create_tablespace_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitCreate_tablespace_stmt([NotNull] PostgreSQLParser.Create_tablespace_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.create_text_search_config_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitCreate_text_search_config_stmt([NotNull] PostgreSQLParser.Create_text_search_config_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.create_text_search_dict_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitCreate_text_search_dict_stmt([NotNull] PostgreSQLParser.Create_text_search_dict_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.create_text_search_parser_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitCreate_text_search_parser_stmt([NotNull] PostgreSQLParser.Create_text_search_parser_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.create_text_search_template_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitCreate_text_search_template_stmt([NotNull] PostgreSQLParser.Create_text_search_template_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.create_transform_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitCreate_transform_stmt([NotNull] PostgreSQLParser.Create_transform_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.create_trigger_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitCreate_trigger_stmt([NotNull] PostgreSQLParser.Create_trigger_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.create_type_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitCreate_type_stmt([NotNull] PostgreSQLParser.Create_type_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.create_user_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitCreate_user_stmt([NotNull] PostgreSQLParser.Create_user_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.create_user_mapping_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitCreate_user_mapping_stmt([NotNull] PostgreSQLParser.Create_user_mapping_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.create_view_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitCreate_view_stmt([NotNull] PostgreSQLParser.Create_view_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.deallocate_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitDeallocate_stmt([NotNull] PostgreSQLParser.Deallocate_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.declare_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitDeclare_stmt([NotNull] PostgreSQLParser.Declare_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.delete_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitDelete_stmt([NotNull] PostgreSQLParser.Delete_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.discard_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitDiscard_stmt([NotNull] PostgreSQLParser.Discard_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.drop_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitDrop_stmt([NotNull] PostgreSQLParser.Drop_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.drop_access_method_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitDrop_access_method_stmt([NotNull] PostgreSQLParser.Drop_access_method_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.drop_aggregate_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitDrop_aggregate_stmt([NotNull] PostgreSQLParser.Drop_aggregate_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.drop_cast_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitDrop_cast_stmt([NotNull] PostgreSQLParser.Drop_cast_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.drop_collation_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitDrop_collation_stmt([NotNull] PostgreSQLParser.Drop_collation_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.drop_conversion_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitDrop_conversion_stmt([NotNull] PostgreSQLParser.Drop_conversion_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.drop_database_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitDrop_database_stmt([NotNull] PostgreSQLParser.Drop_database_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.drop_domain_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitDrop_domain_stmt([NotNull] PostgreSQLParser.Drop_domain_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.drop_event_trigger_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitDrop_event_trigger_stmt([NotNull] PostgreSQLParser.Drop_event_trigger_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.drop_extension_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitDrop_extension_stmt([NotNull] PostgreSQLParser.Drop_extension_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.drop_foreign_data_wrapper_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitDrop_foreign_data_wrapper_stmt([NotNull] PostgreSQLParser.Drop_foreign_data_wrapper_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.drop_foreign_table_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitDrop_foreign_table_stmt([NotNull] PostgreSQLParser.Drop_foreign_table_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.drop_function_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitDrop_function_stmt([NotNull] PostgreSQLParser.Drop_function_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.drop_group_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitDrop_group_stmt([NotNull] PostgreSQLParser.Drop_group_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.drop_index_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitDrop_index_stmt([NotNull] PostgreSQLParser.Drop_index_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.drop_language_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitDrop_language_stmt([NotNull] PostgreSQLParser.Drop_language_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.drop_materialized_view_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitDrop_materialized_view_stmt([NotNull] PostgreSQLParser.Drop_materialized_view_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.drop_operator_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitDrop_operator_stmt([NotNull] PostgreSQLParser.Drop_operator_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.drop_operator_class_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitDrop_operator_class_stmt([NotNull] PostgreSQLParser.Drop_operator_class_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.drop_operator_family_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitDrop_operator_family_stmt([NotNull] PostgreSQLParser.Drop_operator_family_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.drop_owned_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitDrop_owned_stmt([NotNull] PostgreSQLParser.Drop_owned_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.drop_policy_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitDrop_policy_stmt([NotNull] PostgreSQLParser.Drop_policy_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.drop_publication_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitDrop_publication_stmt([NotNull] PostgreSQLParser.Drop_publication_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.drop_role_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitDrop_role_stmt([NotNull] PostgreSQLParser.Drop_role_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.drop_rule_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitDrop_rule_stmt([NotNull] PostgreSQLParser.Drop_rule_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.drop_schema_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitDrop_schema_stmt([NotNull] PostgreSQLParser.Drop_schema_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.drop_sequence_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitDrop_sequence_stmt([NotNull] PostgreSQLParser.Drop_sequence_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.drop_server_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitDrop_server_stmt([NotNull] PostgreSQLParser.Drop_server_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.drop_statistics_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitDrop_statistics_stmt([NotNull] PostgreSQLParser.Drop_statistics_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.drop_subscription_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitDrop_subscription_stmt([NotNull] PostgreSQLParser.Drop_subscription_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.drop_table_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitDrop_table_stmt([NotNull] PostgreSQLParser.Drop_table_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.drop_tablespace_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitDrop_tablespace_stmt([NotNull] PostgreSQLParser.Drop_tablespace_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.drop_text_search_config_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitDrop_text_search_config_stmt([NotNull] PostgreSQLParser.Drop_text_search_config_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.drop_text_search_dict_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitDrop_text_search_dict_stmt([NotNull] PostgreSQLParser.Drop_text_search_dict_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.drop_text_search_parser_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitDrop_text_search_parser_stmt([NotNull] PostgreSQLParser.Drop_text_search_parser_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.drop_text_search_template_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitDrop_text_search_template_stmt([NotNull] PostgreSQLParser.Drop_text_search_template_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.drop_transform_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitDrop_transform_stmt([NotNull] PostgreSQLParser.Drop_transform_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.drop_trigger_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitDrop_trigger_stmt([NotNull] PostgreSQLParser.Drop_trigger_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.drop_type_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitDrop_type_stmt([NotNull] PostgreSQLParser.Drop_type_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.drop_user_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitDrop_user_stmt([NotNull] PostgreSQLParser.Drop_user_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.drop_user_mapping_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitDrop_user_mapping_stmt([NotNull] PostgreSQLParser.Drop_user_mapping_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.drop_view_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitDrop_view_stmt([NotNull] PostgreSQLParser.Drop_view_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.execute_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitExecute_stmt([NotNull] PostgreSQLParser.Execute_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.explain_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitExplain_stmt([NotNull] PostgreSQLParser.Explain_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.fetch_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitFetch_stmt([NotNull] PostgreSQLParser.Fetch_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.grant_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitGrant_stmt([NotNull] PostgreSQLParser.Grant_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.import_foreign_schema_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitImport_foreign_schema_stmt([NotNull] PostgreSQLParser.Import_foreign_schema_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.insert_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitInsert_stmt([NotNull] PostgreSQLParser.Insert_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.listen_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitListen_stmt([NotNull] PostgreSQLParser.Listen_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.load_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitLoad_stmt([NotNull] PostgreSQLParser.Load_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.lock_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitLock_stmt([NotNull] PostgreSQLParser.Lock_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.move_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitMove_stmt([NotNull] PostgreSQLParser.Move_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.notify_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitNotify_stmt([NotNull] PostgreSQLParser.Notify_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.prepare_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitPrepare_stmt([NotNull] PostgreSQLParser.Prepare_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.prepare_transaction_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitPrepare_transaction_stmt([NotNull] PostgreSQLParser.Prepare_transaction_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.reassign_owned_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitReassign_owned_stmt([NotNull] PostgreSQLParser.Reassign_owned_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.refresh_materialized_view_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitRefresh_materialized_view_stmt([NotNull] PostgreSQLParser.Refresh_materialized_view_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.reindex_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitReindex_stmt([NotNull] PostgreSQLParser.Reindex_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.release_savepoint_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitRelease_savepoint_stmt([NotNull] PostgreSQLParser.Release_savepoint_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.reset_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitReset_stmt([NotNull] PostgreSQLParser.Reset_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.revoke_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitRevoke_stmt([NotNull] PostgreSQLParser.Revoke_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.rollback_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitRollback_stmt([NotNull] PostgreSQLParser.Rollback_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.rollback_prepared_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitRollback_prepared_stmt([NotNull] PostgreSQLParser.Rollback_prepared_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.rollback_to_savepoint_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitRollback_to_savepoint_stmt([NotNull] PostgreSQLParser.Rollback_to_savepoint_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.savepoint_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitSavepoint_stmt([NotNull] PostgreSQLParser.Savepoint_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.security_label_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitSecurity_label_stmt([NotNull] PostgreSQLParser.Security_label_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.select_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitSelect_stmt([NotNull] PostgreSQLParser.Select_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.select_into_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitSelect_into_stmt([NotNull] PostgreSQLParser.Select_into_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.with_clause"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitWith_clause([NotNull] PostgreSQLParser.With_clauseContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.with_expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitWith_expr([NotNull] PostgreSQLParser.With_exprContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.set_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitSet_stmt([NotNull] PostgreSQLParser.Set_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.set_constraints_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitSet_constraints_stmt([NotNull] PostgreSQLParser.Set_constraints_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.set_role_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitSet_role_stmt([NotNull] PostgreSQLParser.Set_role_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.set_session_authorization_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitSet_session_authorization_stmt([NotNull] PostgreSQLParser.Set_session_authorization_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.transaction_mode"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitTransaction_mode([NotNull] PostgreSQLParser.Transaction_modeContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.transaction_mode_list"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitTransaction_mode_list([NotNull] PostgreSQLParser.Transaction_mode_listContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.set_transaction_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitSet_transaction_stmt([NotNull] PostgreSQLParser.Set_transaction_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.show_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitShow_stmt([NotNull] PostgreSQLParser.Show_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.truncate_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitTruncate_stmt([NotNull] PostgreSQLParser.Truncate_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.unlisten_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitUnlisten_stmt([NotNull] PostgreSQLParser.Unlisten_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.update_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitUpdate_stmt([NotNull] PostgreSQLParser.Update_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.vacuum_opt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitVacuum_opt([NotNull] PostgreSQLParser.Vacuum_optContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.vacuum_opt_list"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitVacuum_opt_list([NotNull] PostgreSQLParser.Vacuum_opt_listContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.vacuum_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitVacuum_stmt([NotNull] PostgreSQLParser.Vacuum_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.values_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitValues_stmt([NotNull] PostgreSQLParser.Values_stmtContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.selector_clause"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitSelector_clause([NotNull] PostgreSQLParser.Selector_clauseContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.from_clause"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitFrom_clause([NotNull] PostgreSQLParser.From_clauseContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.where_clause"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitWhere_clause([NotNull] PostgreSQLParser.Where_clauseContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.group_by_clause"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitGroup_by_clause([NotNull] PostgreSQLParser.Group_by_clauseContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.grouping_elem"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitGrouping_elem([NotNull] PostgreSQLParser.Grouping_elemContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.grouping_elem_list"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitGrouping_elem_list([NotNull] PostgreSQLParser.Grouping_elem_listContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.having_clause"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitHaving_clause([NotNull] PostgreSQLParser.Having_clauseContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.column_list"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitColumn_list([NotNull] PostgreSQLParser.Column_listContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.explain_parameter"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitExplain_parameter([NotNull] PostgreSQLParser.Explain_parameterContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.frame"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitFrame([NotNull] PostgreSQLParser.FrameContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.frame_start"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitFrame_start([NotNull] PostgreSQLParser.Frame_startContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.frame_end"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitFrame_end([NotNull] PostgreSQLParser.Frame_endContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.frame_clause"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitFrame_clause([NotNull] PostgreSQLParser.Frame_clauseContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.window_definition"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitWindow_definition([NotNull] PostgreSQLParser.Window_definitionContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.window_clause"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitWindow_clause([NotNull] PostgreSQLParser.Window_clauseContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.combine_clause"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitCombine_clause([NotNull] PostgreSQLParser.Combine_clauseContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.order_by_clause"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitOrder_by_clause([NotNull] PostgreSQLParser.Order_by_clauseContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.order_by_item"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitOrder_by_item([NotNull] PostgreSQLParser.Order_by_itemContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.limit_clause"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitLimit_clause([NotNull] PostgreSQLParser.Limit_clauseContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.offset_clause"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitOffset_clause([NotNull] PostgreSQLParser.Offset_clauseContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.fetch_clause"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitFetch_clause([NotNull] PostgreSQLParser.Fetch_clauseContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.for_clause"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitFor_clause([NotNull] PostgreSQLParser.For_clauseContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.updater_clause"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitUpdater_clause([NotNull] PostgreSQLParser.Updater_clauseContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.updater_expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitUpdater_expr([NotNull] PostgreSQLParser.Updater_exprContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.returning_clause"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitReturning_clause([NotNull] PostgreSQLParser.Returning_clauseContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitExpr([NotNull] PostgreSQLParser.ExprContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.bool_expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitBool_expr([NotNull] PostgreSQLParser.Bool_exprContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.case_expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitCase_expr([NotNull] PostgreSQLParser.Case_exprContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.expr_list"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitExpr_list([NotNull] PostgreSQLParser.Expr_listContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.expr_list_list"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitExpr_list_list([NotNull] PostgreSQLParser.Expr_list_listContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.func_sig_arg"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitFunc_sig_arg([NotNull] PostgreSQLParser.Func_sig_argContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.func_sig_arg_list"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitFunc_sig_arg_list([NotNull] PostgreSQLParser.Func_sig_arg_listContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.func_sig"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitFunc_sig([NotNull] PostgreSQLParser.Func_sigContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.func_sig_list"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitFunc_sig_list([NotNull] PostgreSQLParser.Func_sig_listContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.type_name"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitType_name([NotNull] PostgreSQLParser.Type_nameContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.timezone"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitTimezone([NotNull] PostgreSQLParser.TimezoneContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.oper"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitOper([NotNull] PostgreSQLParser.OperContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.aggregate"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitAggregate([NotNull] PostgreSQLParser.AggregateContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.name_"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitName_([NotNull] PostgreSQLParser.Name_Context context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.name_list"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitName_list([NotNull] PostgreSQLParser.Name_listContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.identifier_list"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitIdentifier_list([NotNull] PostgreSQLParser.Identifier_listContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.option_expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitOption_expr([NotNull] PostgreSQLParser.Option_exprContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.option_list"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitOption_list([NotNull] PostgreSQLParser.Option_listContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.table_name_"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitTable_name_([NotNull] PostgreSQLParser.Table_name_Context context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.data_type"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitData_type([NotNull] PostgreSQLParser.Data_typeContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.data_type_list"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitData_type_list([NotNull] PostgreSQLParser.Data_type_listContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.index_method"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitIndex_method([NotNull] PostgreSQLParser.Index_methodContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.func_name"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitFunc_name([NotNull] PostgreSQLParser.Func_nameContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.func_call"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitFunc_call([NotNull] PostgreSQLParser.Func_callContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.array_cons_expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitArray_cons_expr([NotNull] PostgreSQLParser.Array_cons_exprContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.from_item"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitFrom_item([NotNull] PostgreSQLParser.From_itemContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.with_column_alias"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitWith_column_alias([NotNull] PostgreSQLParser.With_column_aliasContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.join_type"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitJoin_type([NotNull] PostgreSQLParser.Join_typeContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.join_clause"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitJoin_clause([NotNull] PostgreSQLParser.Join_clauseContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.predicate"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitPredicate([NotNull] PostgreSQLParser.PredicateContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.aggregate_signature"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitAggregate_signature([NotNull] PostgreSQLParser.Aggregate_signatureContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.column_constraint"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitColumn_constraint([NotNull] PostgreSQLParser.Column_constraintContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.column_constraints"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitColumn_constraints([NotNull] PostgreSQLParser.Column_constraintsContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.index_parameters"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitIndex_parameters([NotNull] PostgreSQLParser.Index_parametersContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.exclude_element"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitExclude_element([NotNull] PostgreSQLParser.Exclude_elementContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.table_constraint"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitTable_constraint([NotNull] PostgreSQLParser.Table_constraintContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.role_name"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitRole_name([NotNull] PostgreSQLParser.Role_nameContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.role_name_list"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitRole_name_list([NotNull] PostgreSQLParser.Role_name_listContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.param_value"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitParam_value([NotNull] PostgreSQLParser.Param_valueContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.non_reserved_keyword"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitNon_reserved_keyword([NotNull] PostgreSQLParser.Non_reserved_keywordContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.identifier"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitIdentifier([NotNull] PostgreSQLParser.IdentifierContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.todo_fill_in"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitTodo_fill_in([NotNull] PostgreSQLParser.Todo_fill_inContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.todo_implement"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitTodo_implement([NotNull] PostgreSQLParser.Todo_implementContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.correlation_name"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitCorrelation_name([NotNull] PostgreSQLParser.Correlation_nameContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.column_name"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitColumn_name([NotNull] PostgreSQLParser.Column_nameContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.alias"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitAlias([NotNull] PostgreSQLParser.AliasContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.column_alias"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitColumn_alias([NotNull] PostgreSQLParser.Column_aliasContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.column_definition"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitColumn_definition([NotNull] PostgreSQLParser.Column_definitionContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="PostgreSQLParser.window_name"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitWindow_name([NotNull] PostgreSQLParser.Window_nameContext context);
}
} // namespace PostgreSqlParser
