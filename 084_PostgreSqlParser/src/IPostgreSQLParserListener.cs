using System;
using System.CodeDom.Compiler;
using Antlr4.Runtime.Misc;
using IParseTreeListener = Antlr4.Runtime.Tree.IParseTreeListener;
using IToken = Antlr4.Runtime.IToken;

namespace PostgreSqlParser {
/// <summary>
/// This interface defines a complete listener for a parse tree produced by
/// <see cref="PostgreSQLParser"/>.
/// </summary>
[GeneratedCode("ANTLR", "4.12.0")]
[CLSCompliant(false)]
public interface IPostgreSQLParserListener : IParseTreeListener {
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.root"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterRoot([NotNull] PostgreSQLParser.RootContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.root"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitRoot([NotNull] PostgreSQLParser.RootContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterStmt([NotNull] PostgreSQLParser.StmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitStmt([NotNull] PostgreSQLParser.StmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.abort_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterAbort_stmt([NotNull] PostgreSQLParser.Abort_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.abort_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitAbort_stmt([NotNull] PostgreSQLParser.Abort_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alter_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterAlter_stmt([NotNull] PostgreSQLParser.Alter_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alter_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitAlter_stmt([NotNull] PostgreSQLParser.Alter_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.alter_aggregate_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterAlter_aggregate_stmt([NotNull] PostgreSQLParser.Alter_aggregate_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.alter_aggregate_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitAlter_aggregate_stmt([NotNull] PostgreSQLParser.Alter_aggregate_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.alter_collation_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterAlter_collation_stmt([NotNull] PostgreSQLParser.Alter_collation_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.alter_collation_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitAlter_collation_stmt([NotNull] PostgreSQLParser.Alter_collation_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.alter_conversion_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterAlter_conversion_stmt([NotNull] PostgreSQLParser.Alter_conversion_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.alter_conversion_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitAlter_conversion_stmt([NotNull] PostgreSQLParser.Alter_conversion_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.alter_database_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterAlter_database_stmt([NotNull] PostgreSQLParser.Alter_database_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.alter_database_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitAlter_database_stmt([NotNull] PostgreSQLParser.Alter_database_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.alter_default_privileges_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterAlter_default_privileges_stmt([NotNull] PostgreSQLParser.Alter_default_privileges_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.alter_default_privileges_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitAlter_default_privileges_stmt([NotNull] PostgreSQLParser.Alter_default_privileges_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alter_domain_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterAlter_domain_stmt([NotNull] PostgreSQLParser.Alter_domain_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alter_domain_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitAlter_domain_stmt([NotNull] PostgreSQLParser.Alter_domain_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.alter_event_trigger_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterAlter_event_trigger_stmt([NotNull] PostgreSQLParser.Alter_event_trigger_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.alter_event_trigger_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitAlter_event_trigger_stmt([NotNull] PostgreSQLParser.Alter_event_trigger_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.alter_extension_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterAlter_extension_stmt([NotNull] PostgreSQLParser.Alter_extension_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.alter_extension_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitAlter_extension_stmt([NotNull] PostgreSQLParser.Alter_extension_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.alter_foreign_data_wrapper_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterAlter_foreign_data_wrapper_stmt([NotNull] PostgreSQLParser.Alter_foreign_data_wrapper_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.alter_foreign_data_wrapper_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitAlter_foreign_data_wrapper_stmt([NotNull] PostgreSQLParser.Alter_foreign_data_wrapper_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.alter_foreign_table_action"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterAlter_foreign_table_action([NotNull] PostgreSQLParser.Alter_foreign_table_actionContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.alter_foreign_table_action"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitAlter_foreign_table_action([NotNull] PostgreSQLParser.Alter_foreign_table_actionContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.alter_foreign_table_action_list"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterAlter_foreign_table_action_list([NotNull] PostgreSQLParser.Alter_foreign_table_action_listContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.alter_foreign_table_action_list"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitAlter_foreign_table_action_list([NotNull] PostgreSQLParser.Alter_foreign_table_action_listContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.alter_foreign_table_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterAlter_foreign_table_stmt([NotNull] PostgreSQLParser.Alter_foreign_table_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.alter_foreign_table_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitAlter_foreign_table_stmt([NotNull] PostgreSQLParser.Alter_foreign_table_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alter_function_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterAlter_function_stmt([NotNull] PostgreSQLParser.Alter_function_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alter_function_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitAlter_function_stmt([NotNull] PostgreSQLParser.Alter_function_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alter_group_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterAlter_group_stmt([NotNull] PostgreSQLParser.Alter_group_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alter_group_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitAlter_group_stmt([NotNull] PostgreSQLParser.Alter_group_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alter_index_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterAlter_index_stmt([NotNull] PostgreSQLParser.Alter_index_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alter_index_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitAlter_index_stmt([NotNull] PostgreSQLParser.Alter_index_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.alter_language_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterAlter_language_stmt([NotNull] PostgreSQLParser.Alter_language_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.alter_language_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitAlter_language_stmt([NotNull] PostgreSQLParser.Alter_language_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.alter_large_object_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterAlter_large_object_stmt([NotNull] PostgreSQLParser.Alter_large_object_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.alter_large_object_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitAlter_large_object_stmt([NotNull] PostgreSQLParser.Alter_large_object_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.alter_materialize_view_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterAlter_materialize_view_stmt([NotNull] PostgreSQLParser.Alter_materialize_view_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.alter_materialize_view_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitAlter_materialize_view_stmt([NotNull] PostgreSQLParser.Alter_materialize_view_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alter_operator_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterAlter_operator_stmt([NotNull] PostgreSQLParser.Alter_operator_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alter_operator_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitAlter_operator_stmt([NotNull] PostgreSQLParser.Alter_operator_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.alter_operator_class_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterAlter_operator_class_stmt([NotNull] PostgreSQLParser.Alter_operator_class_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.alter_operator_class_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitAlter_operator_class_stmt([NotNull] PostgreSQLParser.Alter_operator_class_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.alter_operator_family_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterAlter_operator_family_stmt([NotNull] PostgreSQLParser.Alter_operator_family_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.alter_operator_family_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitAlter_operator_family_stmt([NotNull] PostgreSQLParser.Alter_operator_family_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alter_policy_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterAlter_policy_stmt([NotNull] PostgreSQLParser.Alter_policy_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alter_policy_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitAlter_policy_stmt([NotNull] PostgreSQLParser.Alter_policy_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.alter_publication_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterAlter_publication_stmt([NotNull] PostgreSQLParser.Alter_publication_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.alter_publication_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitAlter_publication_stmt([NotNull] PostgreSQLParser.Alter_publication_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alter_role_options"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterAlter_role_options([NotNull] PostgreSQLParser.Alter_role_optionsContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alter_role_options"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitAlter_role_options([NotNull] PostgreSQLParser.Alter_role_optionsContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alter_role_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterAlter_role_stmt([NotNull] PostgreSQLParser.Alter_role_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alter_role_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitAlter_role_stmt([NotNull] PostgreSQLParser.Alter_role_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alter_rule_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterAlter_rule_stmt([NotNull] PostgreSQLParser.Alter_rule_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alter_rule_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitAlter_rule_stmt([NotNull] PostgreSQLParser.Alter_rule_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alter_schema_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterAlter_schema_stmt([NotNull] PostgreSQLParser.Alter_schema_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alter_schema_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitAlter_schema_stmt([NotNull] PostgreSQLParser.Alter_schema_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alter_sequence_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterAlter_sequence_stmt([NotNull] PostgreSQLParser.Alter_sequence_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alter_sequence_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitAlter_sequence_stmt([NotNull] PostgreSQLParser.Alter_sequence_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.alter_server_options_list"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterAlter_server_options_list([NotNull] PostgreSQLParser.Alter_server_options_listContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.alter_server_options_list"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitAlter_server_options_list([NotNull] PostgreSQLParser.Alter_server_options_listContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alter_server_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterAlter_server_stmt([NotNull] PostgreSQLParser.Alter_server_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alter_server_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitAlter_server_stmt([NotNull] PostgreSQLParser.Alter_server_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.alter_statistics_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterAlter_statistics_stmt([NotNull] PostgreSQLParser.Alter_statistics_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.alter_statistics_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitAlter_statistics_stmt([NotNull] PostgreSQLParser.Alter_statistics_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.alter_subscription_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterAlter_subscription_stmt([NotNull] PostgreSQLParser.Alter_subscription_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.alter_subscription_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitAlter_subscription_stmt([NotNull] PostgreSQLParser.Alter_subscription_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alter_system_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterAlter_system_stmt([NotNull] PostgreSQLParser.Alter_system_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alter_system_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitAlter_system_stmt([NotNull] PostgreSQLParser.Alter_system_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alter_table_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterAlter_table_stmt([NotNull] PostgreSQLParser.Alter_table_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alter_table_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitAlter_table_stmt([NotNull] PostgreSQLParser.Alter_table_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.alter_tablespace_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterAlter_tablespace_stmt([NotNull] PostgreSQLParser.Alter_tablespace_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.alter_tablespace_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitAlter_tablespace_stmt([NotNull] PostgreSQLParser.Alter_tablespace_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.alter_text_search_config_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterAlter_text_search_config_stmt([NotNull] PostgreSQLParser.Alter_text_search_config_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.alter_text_search_config_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitAlter_text_search_config_stmt([NotNull] PostgreSQLParser.Alter_text_search_config_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.alter_text_search_dict_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterAlter_text_search_dict_stmt([NotNull] PostgreSQLParser.Alter_text_search_dict_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.alter_text_search_dict_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitAlter_text_search_dict_stmt([NotNull] PostgreSQLParser.Alter_text_search_dict_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.alter_text_search_parser_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterAlter_text_search_parser_stmt([NotNull] PostgreSQLParser.Alter_text_search_parser_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.alter_text_search_parser_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitAlter_text_search_parser_stmt([NotNull] PostgreSQLParser.Alter_text_search_parser_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.alter_text_search_template_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterAlter_text_search_template_stmt([NotNull] PostgreSQLParser.Alter_text_search_template_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.alter_text_search_template_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitAlter_text_search_template_stmt([NotNull] PostgreSQLParser.Alter_text_search_template_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.alter_trigger_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterAlter_trigger_stmt([NotNull] PostgreSQLParser.Alter_trigger_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.alter_trigger_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitAlter_trigger_stmt([NotNull] PostgreSQLParser.Alter_trigger_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alter_type_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterAlter_type_stmt([NotNull] PostgreSQLParser.Alter_type_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alter_type_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitAlter_type_stmt([NotNull] PostgreSQLParser.Alter_type_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alter_user_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterAlter_user_stmt([NotNull] PostgreSQLParser.Alter_user_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alter_user_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitAlter_user_stmt([NotNull] PostgreSQLParser.Alter_user_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.alter_user_mapping_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterAlter_user_mapping_stmt([NotNull] PostgreSQLParser.Alter_user_mapping_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.alter_user_mapping_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitAlter_user_mapping_stmt([NotNull] PostgreSQLParser.Alter_user_mapping_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alter_view_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterAlter_view_stmt([NotNull] PostgreSQLParser.Alter_view_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alter_view_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitAlter_view_stmt([NotNull] PostgreSQLParser.Alter_view_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.analyze_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterAnalyze_stmt([NotNull] PostgreSQLParser.Analyze_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.analyze_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitAnalyze_stmt([NotNull] PostgreSQLParser.Analyze_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.close_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterClose_stmt([NotNull] PostgreSQLParser.Close_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.close_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitClose_stmt([NotNull] PostgreSQLParser.Close_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.cluster_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCluster_stmt([NotNull] PostgreSQLParser.Cluster_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.cluster_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCluster_stmt([NotNull] PostgreSQLParser.Cluster_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.comment_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterComment_stmt([NotNull] PostgreSQLParser.Comment_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.comment_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitComment_stmt([NotNull] PostgreSQLParser.Comment_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.commit_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCommit_stmt([NotNull] PostgreSQLParser.Commit_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.commit_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCommit_stmt([NotNull] PostgreSQLParser.Commit_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.commit_prepared_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCommit_prepared_stmt([NotNull] PostgreSQLParser.Commit_prepared_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.commit_prepared_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCommit_prepared_stmt([NotNull] PostgreSQLParser.Commit_prepared_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.copy_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCopy_stmt([NotNull] PostgreSQLParser.Copy_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.copy_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCopy_stmt([NotNull] PostgreSQLParser.Copy_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.create_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCreate_stmt([NotNull] PostgreSQLParser.Create_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.create_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCreate_stmt([NotNull] PostgreSQLParser.Create_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.create_access_method_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCreate_access_method_stmt([NotNull] PostgreSQLParser.Create_access_method_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.create_access_method_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCreate_access_method_stmt([NotNull] PostgreSQLParser.Create_access_method_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.create_aggregate_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCreate_aggregate_stmt([NotNull] PostgreSQLParser.Create_aggregate_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.create_aggregate_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCreate_aggregate_stmt([NotNull] PostgreSQLParser.Create_aggregate_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.create_cast_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCreate_cast_stmt([NotNull] PostgreSQLParser.Create_cast_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.create_cast_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCreate_cast_stmt([NotNull] PostgreSQLParser.Create_cast_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.create_collation_opt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCreate_collation_opt([NotNull] PostgreSQLParser.Create_collation_optContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.create_collation_opt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCreate_collation_opt([NotNull] PostgreSQLParser.Create_collation_optContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.create_collation_opt_list"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCreate_collation_opt_list([NotNull] PostgreSQLParser.Create_collation_opt_listContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.create_collation_opt_list"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCreate_collation_opt_list([NotNull] PostgreSQLParser.Create_collation_opt_listContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.create_collation_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCreate_collation_stmt([NotNull] PostgreSQLParser.Create_collation_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.create_collation_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCreate_collation_stmt([NotNull] PostgreSQLParser.Create_collation_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.create_conversion_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCreate_conversion_stmt([NotNull] PostgreSQLParser.Create_conversion_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.create_conversion_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCreate_conversion_stmt([NotNull] PostgreSQLParser.Create_conversion_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.create_database_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCreate_database_stmt([NotNull] PostgreSQLParser.Create_database_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.create_database_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCreate_database_stmt([NotNull] PostgreSQLParser.Create_database_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.domain_constraint"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDomain_constraint([NotNull] PostgreSQLParser.Domain_constraintContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.domain_constraint"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDomain_constraint([NotNull] PostgreSQLParser.Domain_constraintContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.create_domain_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCreate_domain_stmt([NotNull] PostgreSQLParser.Create_domain_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.create_domain_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCreate_domain_stmt([NotNull] PostgreSQLParser.Create_domain_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.create_event_trigger_cond"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCreate_event_trigger_cond([NotNull] PostgreSQLParser.Create_event_trigger_condContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.create_event_trigger_cond"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCreate_event_trigger_cond([NotNull] PostgreSQLParser.Create_event_trigger_condContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.create_event_trigger_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCreate_event_trigger_stmt([NotNull] PostgreSQLParser.Create_event_trigger_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.create_event_trigger_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCreate_event_trigger_stmt([NotNull] PostgreSQLParser.Create_event_trigger_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.create_foreign_data_options"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCreate_foreign_data_options([NotNull] PostgreSQLParser.Create_foreign_data_optionsContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.create_foreign_data_options"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCreate_foreign_data_options([NotNull] PostgreSQLParser.Create_foreign_data_optionsContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.create_foreign_data_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCreate_foreign_data_stmt([NotNull] PostgreSQLParser.Create_foreign_data_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.create_foreign_data_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCreate_foreign_data_stmt([NotNull] PostgreSQLParser.Create_foreign_data_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.create_foreign_table_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCreate_foreign_table_stmt([NotNull] PostgreSQLParser.Create_foreign_table_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.create_foreign_table_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCreate_foreign_table_stmt([NotNull] PostgreSQLParser.Create_foreign_table_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.create_function_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCreate_function_stmt([NotNull] PostgreSQLParser.Create_function_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.create_function_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCreate_function_stmt([NotNull] PostgreSQLParser.Create_function_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.create_group_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCreate_group_stmt([NotNull] PostgreSQLParser.Create_group_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.create_group_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCreate_group_stmt([NotNull] PostgreSQLParser.Create_group_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.create_index_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCreate_index_stmt([NotNull] PostgreSQLParser.Create_index_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.create_index_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCreate_index_stmt([NotNull] PostgreSQLParser.Create_index_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.create_language_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCreate_language_stmt([NotNull] PostgreSQLParser.Create_language_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.create_language_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCreate_language_stmt([NotNull] PostgreSQLParser.Create_language_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.create_materialized_view_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCreate_materialized_view_stmt([NotNull] PostgreSQLParser.Create_materialized_view_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.create_materialized_view_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCreate_materialized_view_stmt([NotNull] PostgreSQLParser.Create_materialized_view_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.create_operator_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCreate_operator_stmt([NotNull] PostgreSQLParser.Create_operator_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.create_operator_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCreate_operator_stmt([NotNull] PostgreSQLParser.Create_operator_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.create_operator_class_opt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCreate_operator_class_opt([NotNull] PostgreSQLParser.Create_operator_class_optContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.create_operator_class_opt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCreate_operator_class_opt([NotNull] PostgreSQLParser.Create_operator_class_optContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.create_operator_class_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCreate_operator_class_stmt([NotNull] PostgreSQLParser.Create_operator_class_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.create_operator_class_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCreate_operator_class_stmt([NotNull] PostgreSQLParser.Create_operator_class_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.create_operator_family_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCreate_operator_family_stmt([NotNull] PostgreSQLParser.Create_operator_family_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.create_operator_family_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCreate_operator_family_stmt([NotNull] PostgreSQLParser.Create_operator_family_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.create_policy_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCreate_policy_stmt([NotNull] PostgreSQLParser.Create_policy_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.create_policy_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCreate_policy_stmt([NotNull] PostgreSQLParser.Create_policy_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.create_role_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCreate_role_stmt([NotNull] PostgreSQLParser.Create_role_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.create_role_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCreate_role_stmt([NotNull] PostgreSQLParser.Create_role_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.create_rule_event"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCreate_rule_event([NotNull] PostgreSQLParser.Create_rule_eventContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.create_rule_event"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCreate_rule_event([NotNull] PostgreSQLParser.Create_rule_eventContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.create_rule_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCreate_rule_stmt([NotNull] PostgreSQLParser.Create_rule_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.create_rule_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCreate_rule_stmt([NotNull] PostgreSQLParser.Create_rule_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.create_schema_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCreate_schema_stmt([NotNull] PostgreSQLParser.Create_schema_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.create_schema_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCreate_schema_stmt([NotNull] PostgreSQLParser.Create_schema_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.create_sequence_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCreate_sequence_stmt([NotNull] PostgreSQLParser.Create_sequence_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.create_sequence_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCreate_sequence_stmt([NotNull] PostgreSQLParser.Create_sequence_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.create_server_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCreate_server_stmt([NotNull] PostgreSQLParser.Create_server_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.create_server_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCreate_server_stmt([NotNull] PostgreSQLParser.Create_server_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.create_statistics_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCreate_statistics_stmt([NotNull] PostgreSQLParser.Create_statistics_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.create_statistics_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCreate_statistics_stmt([NotNull] PostgreSQLParser.Create_statistics_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.create_subscription_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCreate_subscription_stmt([NotNull] PostgreSQLParser.Create_subscription_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.create_subscription_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCreate_subscription_stmt([NotNull] PostgreSQLParser.Create_subscription_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.create_table_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCreate_table_stmt([NotNull] PostgreSQLParser.Create_table_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.create_table_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCreate_table_stmt([NotNull] PostgreSQLParser.Create_table_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.create_table_as_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCreate_table_as_stmt([NotNull] PostgreSQLParser.Create_table_as_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.create_table_as_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCreate_table_as_stmt([NotNull] PostgreSQLParser.Create_table_as_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.create_tablespace_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCreate_tablespace_stmt([NotNull] PostgreSQLParser.Create_tablespace_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.create_tablespace_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCreate_tablespace_stmt([NotNull] PostgreSQLParser.Create_tablespace_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.create_text_search_config_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCreate_text_search_config_stmt([NotNull] PostgreSQLParser.Create_text_search_config_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.create_text_search_config_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCreate_text_search_config_stmt([NotNull] PostgreSQLParser.Create_text_search_config_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.create_text_search_dict_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCreate_text_search_dict_stmt([NotNull] PostgreSQLParser.Create_text_search_dict_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.create_text_search_dict_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCreate_text_search_dict_stmt([NotNull] PostgreSQLParser.Create_text_search_dict_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.create_text_search_parser_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCreate_text_search_parser_stmt([NotNull] PostgreSQLParser.Create_text_search_parser_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.create_text_search_parser_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCreate_text_search_parser_stmt([NotNull] PostgreSQLParser.Create_text_search_parser_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.create_text_search_template_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCreate_text_search_template_stmt([NotNull] PostgreSQLParser.Create_text_search_template_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.create_text_search_template_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCreate_text_search_template_stmt([NotNull] PostgreSQLParser.Create_text_search_template_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.create_transform_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCreate_transform_stmt([NotNull] PostgreSQLParser.Create_transform_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.create_transform_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCreate_transform_stmt([NotNull] PostgreSQLParser.Create_transform_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.create_trigger_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCreate_trigger_stmt([NotNull] PostgreSQLParser.Create_trigger_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.create_trigger_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCreate_trigger_stmt([NotNull] PostgreSQLParser.Create_trigger_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.create_type_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCreate_type_stmt([NotNull] PostgreSQLParser.Create_type_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.create_type_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCreate_type_stmt([NotNull] PostgreSQLParser.Create_type_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.create_user_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCreate_user_stmt([NotNull] PostgreSQLParser.Create_user_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.create_user_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCreate_user_stmt([NotNull] PostgreSQLParser.Create_user_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.create_user_mapping_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCreate_user_mapping_stmt([NotNull] PostgreSQLParser.Create_user_mapping_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.create_user_mapping_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCreate_user_mapping_stmt([NotNull] PostgreSQLParser.Create_user_mapping_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.create_view_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCreate_view_stmt([NotNull] PostgreSQLParser.Create_view_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.create_view_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCreate_view_stmt([NotNull] PostgreSQLParser.Create_view_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.deallocate_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDeallocate_stmt([NotNull] PostgreSQLParser.Deallocate_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.deallocate_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDeallocate_stmt([NotNull] PostgreSQLParser.Deallocate_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.declare_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDeclare_stmt([NotNull] PostgreSQLParser.Declare_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.declare_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDeclare_stmt([NotNull] PostgreSQLParser.Declare_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.delete_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDelete_stmt([NotNull] PostgreSQLParser.Delete_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.delete_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDelete_stmt([NotNull] PostgreSQLParser.Delete_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.discard_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDiscard_stmt([NotNull] PostgreSQLParser.Discard_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.discard_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDiscard_stmt([NotNull] PostgreSQLParser.Discard_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.drop_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDrop_stmt([NotNull] PostgreSQLParser.Drop_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.drop_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDrop_stmt([NotNull] PostgreSQLParser.Drop_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.drop_access_method_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDrop_access_method_stmt([NotNull] PostgreSQLParser.Drop_access_method_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.drop_access_method_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDrop_access_method_stmt([NotNull] PostgreSQLParser.Drop_access_method_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.drop_aggregate_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDrop_aggregate_stmt([NotNull] PostgreSQLParser.Drop_aggregate_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.drop_aggregate_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDrop_aggregate_stmt([NotNull] PostgreSQLParser.Drop_aggregate_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.drop_cast_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDrop_cast_stmt([NotNull] PostgreSQLParser.Drop_cast_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.drop_cast_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDrop_cast_stmt([NotNull] PostgreSQLParser.Drop_cast_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.drop_collation_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDrop_collation_stmt([NotNull] PostgreSQLParser.Drop_collation_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.drop_collation_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDrop_collation_stmt([NotNull] PostgreSQLParser.Drop_collation_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.drop_conversion_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDrop_conversion_stmt([NotNull] PostgreSQLParser.Drop_conversion_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.drop_conversion_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDrop_conversion_stmt([NotNull] PostgreSQLParser.Drop_conversion_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.drop_database_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDrop_database_stmt([NotNull] PostgreSQLParser.Drop_database_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.drop_database_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDrop_database_stmt([NotNull] PostgreSQLParser.Drop_database_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.drop_domain_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDrop_domain_stmt([NotNull] PostgreSQLParser.Drop_domain_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.drop_domain_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDrop_domain_stmt([NotNull] PostgreSQLParser.Drop_domain_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.drop_event_trigger_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDrop_event_trigger_stmt([NotNull] PostgreSQLParser.Drop_event_trigger_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.drop_event_trigger_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDrop_event_trigger_stmt([NotNull] PostgreSQLParser.Drop_event_trigger_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.drop_extension_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDrop_extension_stmt([NotNull] PostgreSQLParser.Drop_extension_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.drop_extension_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDrop_extension_stmt([NotNull] PostgreSQLParser.Drop_extension_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.drop_foreign_data_wrapper_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDrop_foreign_data_wrapper_stmt([NotNull] PostgreSQLParser.Drop_foreign_data_wrapper_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.drop_foreign_data_wrapper_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDrop_foreign_data_wrapper_stmt([NotNull] PostgreSQLParser.Drop_foreign_data_wrapper_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.drop_foreign_table_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDrop_foreign_table_stmt([NotNull] PostgreSQLParser.Drop_foreign_table_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.drop_foreign_table_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDrop_foreign_table_stmt([NotNull] PostgreSQLParser.Drop_foreign_table_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.drop_function_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDrop_function_stmt([NotNull] PostgreSQLParser.Drop_function_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.drop_function_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDrop_function_stmt([NotNull] PostgreSQLParser.Drop_function_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.drop_group_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDrop_group_stmt([NotNull] PostgreSQLParser.Drop_group_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.drop_group_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDrop_group_stmt([NotNull] PostgreSQLParser.Drop_group_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.drop_index_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDrop_index_stmt([NotNull] PostgreSQLParser.Drop_index_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.drop_index_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDrop_index_stmt([NotNull] PostgreSQLParser.Drop_index_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.drop_language_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDrop_language_stmt([NotNull] PostgreSQLParser.Drop_language_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.drop_language_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDrop_language_stmt([NotNull] PostgreSQLParser.Drop_language_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.drop_materialized_view_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDrop_materialized_view_stmt([NotNull] PostgreSQLParser.Drop_materialized_view_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.drop_materialized_view_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDrop_materialized_view_stmt([NotNull] PostgreSQLParser.Drop_materialized_view_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.drop_operator_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDrop_operator_stmt([NotNull] PostgreSQLParser.Drop_operator_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.drop_operator_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDrop_operator_stmt([NotNull] PostgreSQLParser.Drop_operator_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.drop_operator_class_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDrop_operator_class_stmt([NotNull] PostgreSQLParser.Drop_operator_class_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.drop_operator_class_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDrop_operator_class_stmt([NotNull] PostgreSQLParser.Drop_operator_class_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.drop_operator_family_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDrop_operator_family_stmt([NotNull] PostgreSQLParser.Drop_operator_family_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.drop_operator_family_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDrop_operator_family_stmt([NotNull] PostgreSQLParser.Drop_operator_family_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.drop_owned_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDrop_owned_stmt([NotNull] PostgreSQLParser.Drop_owned_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.drop_owned_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDrop_owned_stmt([NotNull] PostgreSQLParser.Drop_owned_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.drop_policy_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDrop_policy_stmt([NotNull] PostgreSQLParser.Drop_policy_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.drop_policy_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDrop_policy_stmt([NotNull] PostgreSQLParser.Drop_policy_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.drop_publication_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDrop_publication_stmt([NotNull] PostgreSQLParser.Drop_publication_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.drop_publication_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDrop_publication_stmt([NotNull] PostgreSQLParser.Drop_publication_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.drop_role_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDrop_role_stmt([NotNull] PostgreSQLParser.Drop_role_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.drop_role_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDrop_role_stmt([NotNull] PostgreSQLParser.Drop_role_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.drop_rule_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDrop_rule_stmt([NotNull] PostgreSQLParser.Drop_rule_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.drop_rule_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDrop_rule_stmt([NotNull] PostgreSQLParser.Drop_rule_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.drop_schema_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDrop_schema_stmt([NotNull] PostgreSQLParser.Drop_schema_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.drop_schema_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDrop_schema_stmt([NotNull] PostgreSQLParser.Drop_schema_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.drop_sequence_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDrop_sequence_stmt([NotNull] PostgreSQLParser.Drop_sequence_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.drop_sequence_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDrop_sequence_stmt([NotNull] PostgreSQLParser.Drop_sequence_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.drop_server_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDrop_server_stmt([NotNull] PostgreSQLParser.Drop_server_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.drop_server_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDrop_server_stmt([NotNull] PostgreSQLParser.Drop_server_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.drop_statistics_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDrop_statistics_stmt([NotNull] PostgreSQLParser.Drop_statistics_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.drop_statistics_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDrop_statistics_stmt([NotNull] PostgreSQLParser.Drop_statistics_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.drop_subscription_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDrop_subscription_stmt([NotNull] PostgreSQLParser.Drop_subscription_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.drop_subscription_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDrop_subscription_stmt([NotNull] PostgreSQLParser.Drop_subscription_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.drop_table_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDrop_table_stmt([NotNull] PostgreSQLParser.Drop_table_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.drop_table_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDrop_table_stmt([NotNull] PostgreSQLParser.Drop_table_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.drop_tablespace_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDrop_tablespace_stmt([NotNull] PostgreSQLParser.Drop_tablespace_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.drop_tablespace_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDrop_tablespace_stmt([NotNull] PostgreSQLParser.Drop_tablespace_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.drop_text_search_config_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDrop_text_search_config_stmt([NotNull] PostgreSQLParser.Drop_text_search_config_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.drop_text_search_config_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDrop_text_search_config_stmt([NotNull] PostgreSQLParser.Drop_text_search_config_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.drop_text_search_dict_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDrop_text_search_dict_stmt([NotNull] PostgreSQLParser.Drop_text_search_dict_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.drop_text_search_dict_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDrop_text_search_dict_stmt([NotNull] PostgreSQLParser.Drop_text_search_dict_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.drop_text_search_parser_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDrop_text_search_parser_stmt([NotNull] PostgreSQLParser.Drop_text_search_parser_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.drop_text_search_parser_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDrop_text_search_parser_stmt([NotNull] PostgreSQLParser.Drop_text_search_parser_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.drop_text_search_template_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDrop_text_search_template_stmt([NotNull] PostgreSQLParser.Drop_text_search_template_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.drop_text_search_template_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDrop_text_search_template_stmt([NotNull] PostgreSQLParser.Drop_text_search_template_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.drop_transform_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDrop_transform_stmt([NotNull] PostgreSQLParser.Drop_transform_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.drop_transform_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDrop_transform_stmt([NotNull] PostgreSQLParser.Drop_transform_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.drop_trigger_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDrop_trigger_stmt([NotNull] PostgreSQLParser.Drop_trigger_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.drop_trigger_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDrop_trigger_stmt([NotNull] PostgreSQLParser.Drop_trigger_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.drop_type_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDrop_type_stmt([NotNull] PostgreSQLParser.Drop_type_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.drop_type_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDrop_type_stmt([NotNull] PostgreSQLParser.Drop_type_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.drop_user_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDrop_user_stmt([NotNull] PostgreSQLParser.Drop_user_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.drop_user_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDrop_user_stmt([NotNull] PostgreSQLParser.Drop_user_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.drop_user_mapping_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDrop_user_mapping_stmt([NotNull] PostgreSQLParser.Drop_user_mapping_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.drop_user_mapping_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDrop_user_mapping_stmt([NotNull] PostgreSQLParser.Drop_user_mapping_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.drop_view_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDrop_view_stmt([NotNull] PostgreSQLParser.Drop_view_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.drop_view_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDrop_view_stmt([NotNull] PostgreSQLParser.Drop_view_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.execute_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterExecute_stmt([NotNull] PostgreSQLParser.Execute_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.execute_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitExecute_stmt([NotNull] PostgreSQLParser.Execute_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.explain_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterExplain_stmt([NotNull] PostgreSQLParser.Explain_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.explain_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitExplain_stmt([NotNull] PostgreSQLParser.Explain_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.fetch_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterFetch_stmt([NotNull] PostgreSQLParser.Fetch_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.fetch_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitFetch_stmt([NotNull] PostgreSQLParser.Fetch_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.grant_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterGrant_stmt([NotNull] PostgreSQLParser.Grant_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.grant_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitGrant_stmt([NotNull] PostgreSQLParser.Grant_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.import_foreign_schema_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterImport_foreign_schema_stmt([NotNull] PostgreSQLParser.Import_foreign_schema_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.import_foreign_schema_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitImport_foreign_schema_stmt([NotNull] PostgreSQLParser.Import_foreign_schema_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.insert_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterInsert_stmt([NotNull] PostgreSQLParser.Insert_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.insert_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitInsert_stmt([NotNull] PostgreSQLParser.Insert_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.listen_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterListen_stmt([NotNull] PostgreSQLParser.Listen_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.listen_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitListen_stmt([NotNull] PostgreSQLParser.Listen_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.load_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterLoad_stmt([NotNull] PostgreSQLParser.Load_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.load_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitLoad_stmt([NotNull] PostgreSQLParser.Load_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.lock_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterLock_stmt([NotNull] PostgreSQLParser.Lock_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.lock_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitLock_stmt([NotNull] PostgreSQLParser.Lock_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.move_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterMove_stmt([NotNull] PostgreSQLParser.Move_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.move_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitMove_stmt([NotNull] PostgreSQLParser.Move_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.notify_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterNotify_stmt([NotNull] PostgreSQLParser.Notify_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.notify_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitNotify_stmt([NotNull] PostgreSQLParser.Notify_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.prepare_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterPrepare_stmt([NotNull] PostgreSQLParser.Prepare_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.prepare_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitPrepare_stmt([NotNull] PostgreSQLParser.Prepare_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.prepare_transaction_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterPrepare_transaction_stmt([NotNull] PostgreSQLParser.Prepare_transaction_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.prepare_transaction_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitPrepare_transaction_stmt([NotNull] PostgreSQLParser.Prepare_transaction_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.reassign_owned_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterReassign_owned_stmt([NotNull] PostgreSQLParser.Reassign_owned_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.reassign_owned_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitReassign_owned_stmt([NotNull] PostgreSQLParser.Reassign_owned_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.refresh_materialized_view_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterRefresh_materialized_view_stmt([NotNull] PostgreSQLParser.Refresh_materialized_view_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.refresh_materialized_view_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitRefresh_materialized_view_stmt([NotNull] PostgreSQLParser.Refresh_materialized_view_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.reindex_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterReindex_stmt([NotNull] PostgreSQLParser.Reindex_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.reindex_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitReindex_stmt([NotNull] PostgreSQLParser.Reindex_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.release_savepoint_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterRelease_savepoint_stmt([NotNull] PostgreSQLParser.Release_savepoint_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.release_savepoint_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitRelease_savepoint_stmt([NotNull] PostgreSQLParser.Release_savepoint_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.reset_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterReset_stmt([NotNull] PostgreSQLParser.Reset_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.reset_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitReset_stmt([NotNull] PostgreSQLParser.Reset_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.revoke_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterRevoke_stmt([NotNull] PostgreSQLParser.Revoke_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.revoke_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitRevoke_stmt([NotNull] PostgreSQLParser.Revoke_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.rollback_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterRollback_stmt([NotNull] PostgreSQLParser.Rollback_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.rollback_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitRollback_stmt([NotNull] PostgreSQLParser.Rollback_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.rollback_prepared_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterRollback_prepared_stmt([NotNull] PostgreSQLParser.Rollback_prepared_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.rollback_prepared_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitRollback_prepared_stmt([NotNull] PostgreSQLParser.Rollback_prepared_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.rollback_to_savepoint_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterRollback_to_savepoint_stmt([NotNull] PostgreSQLParser.Rollback_to_savepoint_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.rollback_to_savepoint_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitRollback_to_savepoint_stmt([NotNull] PostgreSQLParser.Rollback_to_savepoint_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.savepoint_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterSavepoint_stmt([NotNull] PostgreSQLParser.Savepoint_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.savepoint_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitSavepoint_stmt([NotNull] PostgreSQLParser.Savepoint_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.security_label_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterSecurity_label_stmt([NotNull] PostgreSQLParser.Security_label_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.security_label_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitSecurity_label_stmt([NotNull] PostgreSQLParser.Security_label_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.select_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterSelect_stmt([NotNull] PostgreSQLParser.Select_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.select_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitSelect_stmt([NotNull] PostgreSQLParser.Select_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.select_into_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterSelect_into_stmt([NotNull] PostgreSQLParser.Select_into_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.select_into_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitSelect_into_stmt([NotNull] PostgreSQLParser.Select_into_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.with_clause"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterWith_clause([NotNull] PostgreSQLParser.With_clauseContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.with_clause"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitWith_clause([NotNull] PostgreSQLParser.With_clauseContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.with_expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterWith_expr([NotNull] PostgreSQLParser.With_exprContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.with_expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitWith_expr([NotNull] PostgreSQLParser.With_exprContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.set_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterSet_stmt([NotNull] PostgreSQLParser.Set_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.set_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitSet_stmt([NotNull] PostgreSQLParser.Set_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.set_constraints_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterSet_constraints_stmt([NotNull] PostgreSQLParser.Set_constraints_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.set_constraints_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitSet_constraints_stmt([NotNull] PostgreSQLParser.Set_constraints_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.set_role_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterSet_role_stmt([NotNull] PostgreSQLParser.Set_role_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.set_role_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitSet_role_stmt([NotNull] PostgreSQLParser.Set_role_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.set_session_authorization_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterSet_session_authorization_stmt([NotNull] PostgreSQLParser.Set_session_authorization_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.set_session_authorization_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitSet_session_authorization_stmt([NotNull] PostgreSQLParser.Set_session_authorization_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.transaction_mode"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterTransaction_mode([NotNull] PostgreSQLParser.Transaction_modeContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.transaction_mode"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitTransaction_mode([NotNull] PostgreSQLParser.Transaction_modeContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.transaction_mode_list"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterTransaction_mode_list([NotNull] PostgreSQLParser.Transaction_mode_listContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.transaction_mode_list"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitTransaction_mode_list([NotNull] PostgreSQLParser.Transaction_mode_listContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.set_transaction_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterSet_transaction_stmt([NotNull] PostgreSQLParser.Set_transaction_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.set_transaction_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitSet_transaction_stmt([NotNull] PostgreSQLParser.Set_transaction_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.show_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterShow_stmt([NotNull] PostgreSQLParser.Show_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.show_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitShow_stmt([NotNull] PostgreSQLParser.Show_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.truncate_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterTruncate_stmt([NotNull] PostgreSQLParser.Truncate_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.truncate_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitTruncate_stmt([NotNull] PostgreSQLParser.Truncate_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.unlisten_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterUnlisten_stmt([NotNull] PostgreSQLParser.Unlisten_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.unlisten_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitUnlisten_stmt([NotNull] PostgreSQLParser.Unlisten_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.update_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterUpdate_stmt([NotNull] PostgreSQLParser.Update_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.update_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitUpdate_stmt([NotNull] PostgreSQLParser.Update_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.vacuum_opt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterVacuum_opt([NotNull] PostgreSQLParser.Vacuum_optContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.vacuum_opt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitVacuum_opt([NotNull] PostgreSQLParser.Vacuum_optContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.vacuum_opt_list"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterVacuum_opt_list([NotNull] PostgreSQLParser.Vacuum_opt_listContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.vacuum_opt_list"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitVacuum_opt_list([NotNull] PostgreSQLParser.Vacuum_opt_listContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.vacuum_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterVacuum_stmt([NotNull] PostgreSQLParser.Vacuum_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.vacuum_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitVacuum_stmt([NotNull] PostgreSQLParser.Vacuum_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.values_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterValues_stmt([NotNull] PostgreSQLParser.Values_stmtContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.values_stmt"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitValues_stmt([NotNull] PostgreSQLParser.Values_stmtContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.selector_clause"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterSelector_clause([NotNull] PostgreSQLParser.Selector_clauseContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.selector_clause"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitSelector_clause([NotNull] PostgreSQLParser.Selector_clauseContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.from_clause"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterFrom_clause([NotNull] PostgreSQLParser.From_clauseContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.from_clause"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitFrom_clause([NotNull] PostgreSQLParser.From_clauseContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.where_clause"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterWhere_clause([NotNull] PostgreSQLParser.Where_clauseContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.where_clause"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitWhere_clause([NotNull] PostgreSQLParser.Where_clauseContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.group_by_clause"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterGroup_by_clause([NotNull] PostgreSQLParser.Group_by_clauseContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.group_by_clause"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitGroup_by_clause([NotNull] PostgreSQLParser.Group_by_clauseContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.grouping_elem"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterGrouping_elem([NotNull] PostgreSQLParser.Grouping_elemContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.grouping_elem"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitGrouping_elem([NotNull] PostgreSQLParser.Grouping_elemContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.grouping_elem_list"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterGrouping_elem_list([NotNull] PostgreSQLParser.Grouping_elem_listContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.grouping_elem_list"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitGrouping_elem_list([NotNull] PostgreSQLParser.Grouping_elem_listContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.having_clause"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterHaving_clause([NotNull] PostgreSQLParser.Having_clauseContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.having_clause"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitHaving_clause([NotNull] PostgreSQLParser.Having_clauseContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.column_list"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterColumn_list([NotNull] PostgreSQLParser.Column_listContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.column_list"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitColumn_list([NotNull] PostgreSQLParser.Column_listContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.explain_parameter"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterExplain_parameter([NotNull] PostgreSQLParser.Explain_parameterContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.explain_parameter"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitExplain_parameter([NotNull] PostgreSQLParser.Explain_parameterContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.frame"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterFrame([NotNull] PostgreSQLParser.FrameContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.frame"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitFrame([NotNull] PostgreSQLParser.FrameContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.frame_start"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterFrame_start([NotNull] PostgreSQLParser.Frame_startContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.frame_start"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitFrame_start([NotNull] PostgreSQLParser.Frame_startContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.frame_end"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterFrame_end([NotNull] PostgreSQLParser.Frame_endContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.frame_end"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitFrame_end([NotNull] PostgreSQLParser.Frame_endContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.frame_clause"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterFrame_clause([NotNull] PostgreSQLParser.Frame_clauseContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.frame_clause"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitFrame_clause([NotNull] PostgreSQLParser.Frame_clauseContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.window_definition"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterWindow_definition([NotNull] PostgreSQLParser.Window_definitionContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.window_definition"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitWindow_definition([NotNull] PostgreSQLParser.Window_definitionContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.window_clause"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterWindow_clause([NotNull] PostgreSQLParser.Window_clauseContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.window_clause"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitWindow_clause([NotNull] PostgreSQLParser.Window_clauseContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.combine_clause"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCombine_clause([NotNull] PostgreSQLParser.Combine_clauseContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.combine_clause"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCombine_clause([NotNull] PostgreSQLParser.Combine_clauseContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.order_by_clause"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterOrder_by_clause([NotNull] PostgreSQLParser.Order_by_clauseContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.order_by_clause"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitOrder_by_clause([NotNull] PostgreSQLParser.Order_by_clauseContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.order_by_item"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterOrder_by_item([NotNull] PostgreSQLParser.Order_by_itemContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.order_by_item"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitOrder_by_item([NotNull] PostgreSQLParser.Order_by_itemContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.limit_clause"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterLimit_clause([NotNull] PostgreSQLParser.Limit_clauseContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.limit_clause"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitLimit_clause([NotNull] PostgreSQLParser.Limit_clauseContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.offset_clause"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterOffset_clause([NotNull] PostgreSQLParser.Offset_clauseContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.offset_clause"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitOffset_clause([NotNull] PostgreSQLParser.Offset_clauseContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.fetch_clause"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterFetch_clause([NotNull] PostgreSQLParser.Fetch_clauseContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.fetch_clause"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitFetch_clause([NotNull] PostgreSQLParser.Fetch_clauseContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.for_clause"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterFor_clause([NotNull] PostgreSQLParser.For_clauseContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.for_clause"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitFor_clause([NotNull] PostgreSQLParser.For_clauseContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.updater_clause"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterUpdater_clause([NotNull] PostgreSQLParser.Updater_clauseContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.updater_clause"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitUpdater_clause([NotNull] PostgreSQLParser.Updater_clauseContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.updater_expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterUpdater_expr([NotNull] PostgreSQLParser.Updater_exprContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.updater_expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitUpdater_expr([NotNull] PostgreSQLParser.Updater_exprContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.returning_clause"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterReturning_clause([NotNull] PostgreSQLParser.Returning_clauseContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.returning_clause"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitReturning_clause([NotNull] PostgreSQLParser.Returning_clauseContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterExpr([NotNull] PostgreSQLParser.ExprContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitExpr([NotNull] PostgreSQLParser.ExprContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.bool_expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterBool_expr([NotNull] PostgreSQLParser.Bool_exprContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.bool_expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitBool_expr([NotNull] PostgreSQLParser.Bool_exprContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.case_expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCase_expr([NotNull] PostgreSQLParser.Case_exprContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.case_expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCase_expr([NotNull] PostgreSQLParser.Case_exprContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.expr_list"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterExpr_list([NotNull] PostgreSQLParser.Expr_listContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.expr_list"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitExpr_list([NotNull] PostgreSQLParser.Expr_listContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.expr_list_list"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterExpr_list_list([NotNull] PostgreSQLParser.Expr_list_listContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.expr_list_list"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitExpr_list_list([NotNull] PostgreSQLParser.Expr_list_listContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.func_sig_arg"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterFunc_sig_arg([NotNull] PostgreSQLParser.Func_sig_argContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.func_sig_arg"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitFunc_sig_arg([NotNull] PostgreSQLParser.Func_sig_argContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.func_sig_arg_list"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterFunc_sig_arg_list([NotNull] PostgreSQLParser.Func_sig_arg_listContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.func_sig_arg_list"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitFunc_sig_arg_list([NotNull] PostgreSQLParser.Func_sig_arg_listContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.func_sig"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterFunc_sig([NotNull] PostgreSQLParser.Func_sigContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.func_sig"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitFunc_sig([NotNull] PostgreSQLParser.Func_sigContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.func_sig_list"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterFunc_sig_list([NotNull] PostgreSQLParser.Func_sig_listContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.func_sig_list"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitFunc_sig_list([NotNull] PostgreSQLParser.Func_sig_listContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.type_name"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterType_name([NotNull] PostgreSQLParser.Type_nameContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.type_name"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitType_name([NotNull] PostgreSQLParser.Type_nameContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.timezone"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterTimezone([NotNull] PostgreSQLParser.TimezoneContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.timezone"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitTimezone([NotNull] PostgreSQLParser.TimezoneContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.oper"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterOper([NotNull] PostgreSQLParser.OperContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.oper"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitOper([NotNull] PostgreSQLParser.OperContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.aggregate"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterAggregate([NotNull] PostgreSQLParser.AggregateContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.aggregate"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitAggregate([NotNull] PostgreSQLParser.AggregateContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.name_"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterName_([NotNull] PostgreSQLParser.Name_Context context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.name_"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitName_([NotNull] PostgreSQLParser.Name_Context context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.name_list"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterName_list([NotNull] PostgreSQLParser.Name_listContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.name_list"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitName_list([NotNull] PostgreSQLParser.Name_listContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.identifier_list"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterIdentifier_list([NotNull] PostgreSQLParser.Identifier_listContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.identifier_list"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitIdentifier_list([NotNull] PostgreSQLParser.Identifier_listContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.option_expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterOption_expr([NotNull] PostgreSQLParser.Option_exprContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.option_expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitOption_expr([NotNull] PostgreSQLParser.Option_exprContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.option_list"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterOption_list([NotNull] PostgreSQLParser.Option_listContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.option_list"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitOption_list([NotNull] PostgreSQLParser.Option_listContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.table_name_"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterTable_name_([NotNull] PostgreSQLParser.Table_name_Context context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.table_name_"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitTable_name_([NotNull] PostgreSQLParser.Table_name_Context context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.data_type"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterData_type([NotNull] PostgreSQLParser.Data_typeContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.data_type"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitData_type([NotNull] PostgreSQLParser.Data_typeContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.data_type_list"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterData_type_list([NotNull] PostgreSQLParser.Data_type_listContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.data_type_list"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitData_type_list([NotNull] PostgreSQLParser.Data_type_listContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.index_method"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterIndex_method([NotNull] PostgreSQLParser.Index_methodContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.index_method"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitIndex_method([NotNull] PostgreSQLParser.Index_methodContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.func_name"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterFunc_name([NotNull] PostgreSQLParser.Func_nameContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.func_name"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitFunc_name([NotNull] PostgreSQLParser.Func_nameContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.func_call"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterFunc_call([NotNull] PostgreSQLParser.Func_callContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.func_call"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitFunc_call([NotNull] PostgreSQLParser.Func_callContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.array_cons_expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterArray_cons_expr([NotNull] PostgreSQLParser.Array_cons_exprContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.array_cons_expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitArray_cons_expr([NotNull] PostgreSQLParser.Array_cons_exprContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.from_item"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterFrom_item([NotNull] PostgreSQLParser.From_itemContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.from_item"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitFrom_item([NotNull] PostgreSQLParser.From_itemContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.with_column_alias"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterWith_column_alias([NotNull] PostgreSQLParser.With_column_aliasContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.with_column_alias"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitWith_column_alias([NotNull] PostgreSQLParser.With_column_aliasContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.join_type"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterJoin_type([NotNull] PostgreSQLParser.Join_typeContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.join_type"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitJoin_type([NotNull] PostgreSQLParser.Join_typeContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.join_clause"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterJoin_clause([NotNull] PostgreSQLParser.Join_clauseContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.join_clause"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitJoin_clause([NotNull] PostgreSQLParser.Join_clauseContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.predicate"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterPredicate([NotNull] PostgreSQLParser.PredicateContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.predicate"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitPredicate([NotNull] PostgreSQLParser.PredicateContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.aggregate_signature"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterAggregate_signature([NotNull] PostgreSQLParser.Aggregate_signatureContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.aggregate_signature"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitAggregate_signature([NotNull] PostgreSQLParser.Aggregate_signatureContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.column_constraint"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterColumn_constraint([NotNull] PostgreSQLParser.Column_constraintContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.column_constraint"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitColumn_constraint([NotNull] PostgreSQLParser.Column_constraintContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.column_constraints"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterColumn_constraints([NotNull] PostgreSQLParser.Column_constraintsContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.column_constraints"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitColumn_constraints([NotNull] PostgreSQLParser.Column_constraintsContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.index_parameters"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterIndex_parameters([NotNull] PostgreSQLParser.Index_parametersContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.index_parameters"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitIndex_parameters([NotNull] PostgreSQLParser.Index_parametersContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.exclude_element"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterExclude_element([NotNull] PostgreSQLParser.Exclude_elementContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.exclude_element"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitExclude_element([NotNull] PostgreSQLParser.Exclude_elementContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.table_constraint"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterTable_constraint([NotNull] PostgreSQLParser.Table_constraintContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.table_constraint"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitTable_constraint([NotNull] PostgreSQLParser.Table_constraintContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.role_name"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterRole_name([NotNull] PostgreSQLParser.Role_nameContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.role_name"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitRole_name([NotNull] PostgreSQLParser.Role_nameContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.role_name_list"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterRole_name_list([NotNull] PostgreSQLParser.Role_name_listContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.role_name_list"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitRole_name_list([NotNull] PostgreSQLParser.Role_name_listContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.param_value"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterParam_value([NotNull] PostgreSQLParser.Param_valueContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.param_value"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitParam_value([NotNull] PostgreSQLParser.Param_valueContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.non_reserved_keyword"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterNon_reserved_keyword([NotNull] PostgreSQLParser.Non_reserved_keywordContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.non_reserved_keyword"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitNon_reserved_keyword([NotNull] PostgreSQLParser.Non_reserved_keywordContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.identifier"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterIdentifier([NotNull] PostgreSQLParser.IdentifierContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.identifier"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitIdentifier([NotNull] PostgreSQLParser.IdentifierContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.todo_fill_in"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterTodo_fill_in([NotNull] PostgreSQLParser.Todo_fill_inContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.todo_fill_in"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitTodo_fill_in([NotNull] PostgreSQLParser.Todo_fill_inContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.todo_implement"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterTodo_implement([NotNull] PostgreSQLParser.Todo_implementContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.todo_implement"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitTodo_implement([NotNull] PostgreSQLParser.Todo_implementContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.correlation_name"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCorrelation_name([NotNull] PostgreSQLParser.Correlation_nameContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.correlation_name"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCorrelation_name([NotNull] PostgreSQLParser.Correlation_nameContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.column_name"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterColumn_name([NotNull] PostgreSQLParser.Column_nameContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.column_name"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitColumn_name([NotNull] PostgreSQLParser.Column_nameContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alias"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterAlias([NotNull] PostgreSQLParser.AliasContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alias"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitAlias([NotNull] PostgreSQLParser.AliasContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.column_alias"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterColumn_alias([NotNull] PostgreSQLParser.Column_aliasContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.column_alias"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitColumn_alias([NotNull] PostgreSQLParser.Column_aliasContext context);
	/// <summary>
	/// Enter a parse tree produced by
	/// <see cref="PostgreSQLParser.column_definition"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterColumn_definition([NotNull] PostgreSQLParser.Column_definitionContext context);
	/// <summary>
	/// Exit a parse tree produced by
	/// <see cref="PostgreSQLParser.column_definition"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitColumn_definition([NotNull] PostgreSQLParser.Column_definitionContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.window_name"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterWindow_name([NotNull] PostgreSQLParser.Window_nameContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.window_name"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitWindow_name([NotNull] PostgreSQLParser.Window_nameContext context);
}
} // namespace PostgreSqlParser
