#pragma warning disable 0162
#pragma warning disable 1591
#pragma warning disable 419

using System;
using System.Diagnostics;
using Antlr4.Runtime;
using Antlr4.Runtime.Atn;
using Antlr4.Runtime.Misc;
using Antlr4.Runtime.Tree;
using DFA = Antlr4.Runtime.Dfa.DFA;


#pragma warning restore 419

namespace PostgreSqlParser {
[System.CodeDom.Compiler.GeneratedCode("ANTLR", "4.12.0")]
[System.Diagnostics.DebuggerNonUserCode]
[System.CLSCompliant(false)]
public class PostgreSQLParserBaseListener : IPostgreSQLParserListener {
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.root"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterRoot([NotNull] PostgreSQLParser.RootContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.root"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitRoot([NotNull] PostgreSQLParser.RootContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterStmt([NotNull] PostgreSQLParser.StmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitStmt([NotNull] PostgreSQLParser.StmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.abort_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterAbort_stmt([NotNull] PostgreSQLParser.Abort_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.abort_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitAbort_stmt([NotNull] PostgreSQLParser.Abort_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alter_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterAlter_stmt([NotNull] PostgreSQLParser.Alter_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alter_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitAlter_stmt([NotNull] PostgreSQLParser.Alter_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alter_aggregate_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterAlter_aggregate_stmt([NotNull] PostgreSQLParser.Alter_aggregate_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alter_aggregate_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitAlter_aggregate_stmt([NotNull] PostgreSQLParser.Alter_aggregate_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alter_collation_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterAlter_collation_stmt([NotNull] PostgreSQLParser.Alter_collation_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alter_collation_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitAlter_collation_stmt([NotNull] PostgreSQLParser.Alter_collation_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alter_conversion_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterAlter_conversion_stmt([NotNull] PostgreSQLParser.Alter_conversion_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alter_conversion_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitAlter_conversion_stmt([NotNull] PostgreSQLParser.Alter_conversion_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alter_database_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterAlter_database_stmt([NotNull] PostgreSQLParser.Alter_database_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alter_database_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitAlter_database_stmt([NotNull] PostgreSQLParser.Alter_database_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alter_default_privileges_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterAlter_default_privileges_stmt([NotNull] PostgreSQLParser.Alter_default_privileges_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alter_default_privileges_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitAlter_default_privileges_stmt([NotNull] PostgreSQLParser.Alter_default_privileges_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alter_domain_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterAlter_domain_stmt([NotNull] PostgreSQLParser.Alter_domain_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alter_domain_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitAlter_domain_stmt([NotNull] PostgreSQLParser.Alter_domain_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alter_event_trigger_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterAlter_event_trigger_stmt([NotNull] PostgreSQLParser.Alter_event_trigger_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alter_event_trigger_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitAlter_event_trigger_stmt([NotNull] PostgreSQLParser.Alter_event_trigger_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alter_extension_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterAlter_extension_stmt([NotNull] PostgreSQLParser.Alter_extension_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alter_extension_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitAlter_extension_stmt([NotNull] PostgreSQLParser.Alter_extension_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alter_foreign_data_wrapper_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterAlter_foreign_data_wrapper_stmt([NotNull] PostgreSQLParser.Alter_foreign_data_wrapper_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alter_foreign_data_wrapper_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitAlter_foreign_data_wrapper_stmt([NotNull] PostgreSQLParser.Alter_foreign_data_wrapper_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alter_foreign_table_action"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterAlter_foreign_table_action([NotNull] PostgreSQLParser.Alter_foreign_table_actionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alter_foreign_table_action"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitAlter_foreign_table_action([NotNull] PostgreSQLParser.Alter_foreign_table_actionContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alter_foreign_table_action_list"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterAlter_foreign_table_action_list([NotNull] PostgreSQLParser.Alter_foreign_table_action_listContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alter_foreign_table_action_list"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitAlter_foreign_table_action_list([NotNull] PostgreSQLParser.Alter_foreign_table_action_listContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alter_foreign_table_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterAlter_foreign_table_stmt([NotNull] PostgreSQLParser.Alter_foreign_table_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alter_foreign_table_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitAlter_foreign_table_stmt([NotNull] PostgreSQLParser.Alter_foreign_table_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alter_function_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterAlter_function_stmt([NotNull] PostgreSQLParser.Alter_function_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alter_function_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitAlter_function_stmt([NotNull] PostgreSQLParser.Alter_function_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alter_group_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterAlter_group_stmt([NotNull] PostgreSQLParser.Alter_group_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alter_group_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitAlter_group_stmt([NotNull] PostgreSQLParser.Alter_group_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alter_index_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterAlter_index_stmt([NotNull] PostgreSQLParser.Alter_index_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alter_index_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitAlter_index_stmt([NotNull] PostgreSQLParser.Alter_index_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alter_language_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterAlter_language_stmt([NotNull] PostgreSQLParser.Alter_language_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alter_language_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitAlter_language_stmt([NotNull] PostgreSQLParser.Alter_language_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alter_large_object_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterAlter_large_object_stmt([NotNull] PostgreSQLParser.Alter_large_object_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alter_large_object_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitAlter_large_object_stmt([NotNull] PostgreSQLParser.Alter_large_object_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alter_materialize_view_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterAlter_materialize_view_stmt([NotNull] PostgreSQLParser.Alter_materialize_view_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alter_materialize_view_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitAlter_materialize_view_stmt([NotNull] PostgreSQLParser.Alter_materialize_view_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alter_operator_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterAlter_operator_stmt([NotNull] PostgreSQLParser.Alter_operator_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alter_operator_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitAlter_operator_stmt([NotNull] PostgreSQLParser.Alter_operator_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alter_operator_class_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterAlter_operator_class_stmt([NotNull] PostgreSQLParser.Alter_operator_class_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alter_operator_class_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitAlter_operator_class_stmt([NotNull] PostgreSQLParser.Alter_operator_class_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alter_operator_family_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterAlter_operator_family_stmt([NotNull] PostgreSQLParser.Alter_operator_family_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alter_operator_family_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitAlter_operator_family_stmt([NotNull] PostgreSQLParser.Alter_operator_family_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alter_policy_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterAlter_policy_stmt([NotNull] PostgreSQLParser.Alter_policy_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alter_policy_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitAlter_policy_stmt([NotNull] PostgreSQLParser.Alter_policy_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alter_publication_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterAlter_publication_stmt([NotNull] PostgreSQLParser.Alter_publication_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alter_publication_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitAlter_publication_stmt([NotNull] PostgreSQLParser.Alter_publication_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alter_role_options"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterAlter_role_options([NotNull] PostgreSQLParser.Alter_role_optionsContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alter_role_options"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitAlter_role_options([NotNull] PostgreSQLParser.Alter_role_optionsContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alter_role_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterAlter_role_stmt([NotNull] PostgreSQLParser.Alter_role_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alter_role_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitAlter_role_stmt([NotNull] PostgreSQLParser.Alter_role_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alter_rule_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterAlter_rule_stmt([NotNull] PostgreSQLParser.Alter_rule_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alter_rule_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitAlter_rule_stmt([NotNull] PostgreSQLParser.Alter_rule_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alter_schema_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterAlter_schema_stmt([NotNull] PostgreSQLParser.Alter_schema_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alter_schema_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitAlter_schema_stmt([NotNull] PostgreSQLParser.Alter_schema_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alter_sequence_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterAlter_sequence_stmt([NotNull] PostgreSQLParser.Alter_sequence_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alter_sequence_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitAlter_sequence_stmt([NotNull] PostgreSQLParser.Alter_sequence_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alter_server_options_list"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterAlter_server_options_list([NotNull] PostgreSQLParser.Alter_server_options_listContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alter_server_options_list"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitAlter_server_options_list([NotNull] PostgreSQLParser.Alter_server_options_listContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alter_server_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterAlter_server_stmt([NotNull] PostgreSQLParser.Alter_server_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alter_server_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitAlter_server_stmt([NotNull] PostgreSQLParser.Alter_server_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alter_statistics_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterAlter_statistics_stmt([NotNull] PostgreSQLParser.Alter_statistics_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alter_statistics_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitAlter_statistics_stmt([NotNull] PostgreSQLParser.Alter_statistics_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alter_subscription_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterAlter_subscription_stmt([NotNull] PostgreSQLParser.Alter_subscription_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alter_subscription_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitAlter_subscription_stmt([NotNull] PostgreSQLParser.Alter_subscription_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alter_system_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterAlter_system_stmt([NotNull] PostgreSQLParser.Alter_system_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alter_system_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitAlter_system_stmt([NotNull] PostgreSQLParser.Alter_system_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alter_table_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterAlter_table_stmt([NotNull] PostgreSQLParser.Alter_table_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alter_table_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitAlter_table_stmt([NotNull] PostgreSQLParser.Alter_table_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alter_tablespace_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterAlter_tablespace_stmt([NotNull] PostgreSQLParser.Alter_tablespace_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alter_tablespace_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitAlter_tablespace_stmt([NotNull] PostgreSQLParser.Alter_tablespace_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alter_text_search_config_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterAlter_text_search_config_stmt([NotNull] PostgreSQLParser.Alter_text_search_config_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alter_text_search_config_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitAlter_text_search_config_stmt([NotNull] PostgreSQLParser.Alter_text_search_config_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alter_text_search_dict_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterAlter_text_search_dict_stmt([NotNull] PostgreSQLParser.Alter_text_search_dict_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alter_text_search_dict_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitAlter_text_search_dict_stmt([NotNull] PostgreSQLParser.Alter_text_search_dict_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alter_text_search_parser_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterAlter_text_search_parser_stmt([NotNull] PostgreSQLParser.Alter_text_search_parser_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alter_text_search_parser_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitAlter_text_search_parser_stmt([NotNull] PostgreSQLParser.Alter_text_search_parser_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alter_text_search_template_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterAlter_text_search_template_stmt([NotNull] PostgreSQLParser.Alter_text_search_template_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alter_text_search_template_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitAlter_text_search_template_stmt([NotNull] PostgreSQLParser.Alter_text_search_template_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alter_trigger_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterAlter_trigger_stmt([NotNull] PostgreSQLParser.Alter_trigger_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alter_trigger_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitAlter_trigger_stmt([NotNull] PostgreSQLParser.Alter_trigger_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alter_type_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterAlter_type_stmt([NotNull] PostgreSQLParser.Alter_type_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alter_type_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitAlter_type_stmt([NotNull] PostgreSQLParser.Alter_type_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alter_user_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterAlter_user_stmt([NotNull] PostgreSQLParser.Alter_user_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alter_user_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitAlter_user_stmt([NotNull] PostgreSQLParser.Alter_user_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alter_user_mapping_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterAlter_user_mapping_stmt([NotNull] PostgreSQLParser.Alter_user_mapping_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alter_user_mapping_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitAlter_user_mapping_stmt([NotNull] PostgreSQLParser.Alter_user_mapping_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alter_view_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterAlter_view_stmt([NotNull] PostgreSQLParser.Alter_view_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alter_view_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitAlter_view_stmt([NotNull] PostgreSQLParser.Alter_view_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.analyze_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterAnalyze_stmt([NotNull] PostgreSQLParser.Analyze_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.analyze_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitAnalyze_stmt([NotNull] PostgreSQLParser.Analyze_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.close_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterClose_stmt([NotNull] PostgreSQLParser.Close_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.close_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitClose_stmt([NotNull] PostgreSQLParser.Close_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.cluster_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterCluster_stmt([NotNull] PostgreSQLParser.Cluster_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.cluster_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitCluster_stmt([NotNull] PostgreSQLParser.Cluster_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.comment_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterComment_stmt([NotNull] PostgreSQLParser.Comment_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.comment_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitComment_stmt([NotNull] PostgreSQLParser.Comment_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.commit_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterCommit_stmt([NotNull] PostgreSQLParser.Commit_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.commit_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitCommit_stmt([NotNull] PostgreSQLParser.Commit_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.commit_prepared_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterCommit_prepared_stmt([NotNull] PostgreSQLParser.Commit_prepared_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.commit_prepared_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitCommit_prepared_stmt([NotNull] PostgreSQLParser.Commit_prepared_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.copy_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterCopy_stmt([NotNull] PostgreSQLParser.Copy_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.copy_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitCopy_stmt([NotNull] PostgreSQLParser.Copy_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.create_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterCreate_stmt([NotNull] PostgreSQLParser.Create_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.create_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitCreate_stmt([NotNull] PostgreSQLParser.Create_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.create_access_method_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterCreate_access_method_stmt([NotNull] PostgreSQLParser.Create_access_method_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.create_access_method_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitCreate_access_method_stmt([NotNull] PostgreSQLParser.Create_access_method_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.create_aggregate_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterCreate_aggregate_stmt([NotNull] PostgreSQLParser.Create_aggregate_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.create_aggregate_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitCreate_aggregate_stmt([NotNull] PostgreSQLParser.Create_aggregate_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.create_cast_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterCreate_cast_stmt([NotNull] PostgreSQLParser.Create_cast_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.create_cast_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitCreate_cast_stmt([NotNull] PostgreSQLParser.Create_cast_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.create_collation_opt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterCreate_collation_opt([NotNull] PostgreSQLParser.Create_collation_optContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.create_collation_opt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitCreate_collation_opt([NotNull] PostgreSQLParser.Create_collation_optContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.create_collation_opt_list"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterCreate_collation_opt_list([NotNull] PostgreSQLParser.Create_collation_opt_listContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.create_collation_opt_list"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitCreate_collation_opt_list([NotNull] PostgreSQLParser.Create_collation_opt_listContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.create_collation_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterCreate_collation_stmt([NotNull] PostgreSQLParser.Create_collation_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.create_collation_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitCreate_collation_stmt([NotNull] PostgreSQLParser.Create_collation_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.create_conversion_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterCreate_conversion_stmt([NotNull] PostgreSQLParser.Create_conversion_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.create_conversion_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitCreate_conversion_stmt([NotNull] PostgreSQLParser.Create_conversion_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.create_database_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterCreate_database_stmt([NotNull] PostgreSQLParser.Create_database_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.create_database_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitCreate_database_stmt([NotNull] PostgreSQLParser.Create_database_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.domain_constraint"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterDomain_constraint([NotNull] PostgreSQLParser.Domain_constraintContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.domain_constraint"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitDomain_constraint([NotNull] PostgreSQLParser.Domain_constraintContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.create_domain_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterCreate_domain_stmt([NotNull] PostgreSQLParser.Create_domain_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.create_domain_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitCreate_domain_stmt([NotNull] PostgreSQLParser.Create_domain_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.create_event_trigger_cond"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterCreate_event_trigger_cond([NotNull] PostgreSQLParser.Create_event_trigger_condContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.create_event_trigger_cond"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitCreate_event_trigger_cond([NotNull] PostgreSQLParser.Create_event_trigger_condContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.create_event_trigger_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterCreate_event_trigger_stmt([NotNull] PostgreSQLParser.Create_event_trigger_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.create_event_trigger_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitCreate_event_trigger_stmt([NotNull] PostgreSQLParser.Create_event_trigger_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.create_foreign_data_options"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterCreate_foreign_data_options([NotNull] PostgreSQLParser.Create_foreign_data_optionsContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.create_foreign_data_options"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitCreate_foreign_data_options([NotNull] PostgreSQLParser.Create_foreign_data_optionsContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.create_foreign_data_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterCreate_foreign_data_stmt([NotNull] PostgreSQLParser.Create_foreign_data_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.create_foreign_data_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitCreate_foreign_data_stmt([NotNull] PostgreSQLParser.Create_foreign_data_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.create_foreign_table_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterCreate_foreign_table_stmt([NotNull] PostgreSQLParser.Create_foreign_table_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.create_foreign_table_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitCreate_foreign_table_stmt([NotNull] PostgreSQLParser.Create_foreign_table_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.create_function_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterCreate_function_stmt([NotNull] PostgreSQLParser.Create_function_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.create_function_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitCreate_function_stmt([NotNull] PostgreSQLParser.Create_function_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.create_group_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterCreate_group_stmt([NotNull] PostgreSQLParser.Create_group_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.create_group_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitCreate_group_stmt([NotNull] PostgreSQLParser.Create_group_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.create_index_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterCreate_index_stmt([NotNull] PostgreSQLParser.Create_index_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.create_index_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitCreate_index_stmt([NotNull] PostgreSQLParser.Create_index_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.create_language_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterCreate_language_stmt([NotNull] PostgreSQLParser.Create_language_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.create_language_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitCreate_language_stmt([NotNull] PostgreSQLParser.Create_language_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.create_materialized_view_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterCreate_materialized_view_stmt([NotNull] PostgreSQLParser.Create_materialized_view_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.create_materialized_view_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitCreate_materialized_view_stmt([NotNull] PostgreSQLParser.Create_materialized_view_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.create_operator_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterCreate_operator_stmt([NotNull] PostgreSQLParser.Create_operator_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.create_operator_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitCreate_operator_stmt([NotNull] PostgreSQLParser.Create_operator_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.create_operator_class_opt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterCreate_operator_class_opt([NotNull] PostgreSQLParser.Create_operator_class_optContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.create_operator_class_opt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitCreate_operator_class_opt([NotNull] PostgreSQLParser.Create_operator_class_optContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.create_operator_class_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterCreate_operator_class_stmt([NotNull] PostgreSQLParser.Create_operator_class_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.create_operator_class_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitCreate_operator_class_stmt([NotNull] PostgreSQLParser.Create_operator_class_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.create_operator_family_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterCreate_operator_family_stmt([NotNull] PostgreSQLParser.Create_operator_family_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.create_operator_family_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitCreate_operator_family_stmt([NotNull] PostgreSQLParser.Create_operator_family_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.create_policy_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterCreate_policy_stmt([NotNull] PostgreSQLParser.Create_policy_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.create_policy_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitCreate_policy_stmt([NotNull] PostgreSQLParser.Create_policy_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.create_role_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterCreate_role_stmt([NotNull] PostgreSQLParser.Create_role_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.create_role_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitCreate_role_stmt([NotNull] PostgreSQLParser.Create_role_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.create_rule_event"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterCreate_rule_event([NotNull] PostgreSQLParser.Create_rule_eventContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.create_rule_event"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitCreate_rule_event([NotNull] PostgreSQLParser.Create_rule_eventContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.create_rule_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterCreate_rule_stmt([NotNull] PostgreSQLParser.Create_rule_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.create_rule_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitCreate_rule_stmt([NotNull] PostgreSQLParser.Create_rule_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.create_schema_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterCreate_schema_stmt([NotNull] PostgreSQLParser.Create_schema_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.create_schema_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitCreate_schema_stmt([NotNull] PostgreSQLParser.Create_schema_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.create_sequence_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterCreate_sequence_stmt([NotNull] PostgreSQLParser.Create_sequence_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.create_sequence_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitCreate_sequence_stmt([NotNull] PostgreSQLParser.Create_sequence_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.create_server_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterCreate_server_stmt([NotNull] PostgreSQLParser.Create_server_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.create_server_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitCreate_server_stmt([NotNull] PostgreSQLParser.Create_server_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.create_statistics_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterCreate_statistics_stmt([NotNull] PostgreSQLParser.Create_statistics_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.create_statistics_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitCreate_statistics_stmt([NotNull] PostgreSQLParser.Create_statistics_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.create_subscription_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterCreate_subscription_stmt([NotNull] PostgreSQLParser.Create_subscription_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.create_subscription_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitCreate_subscription_stmt([NotNull] PostgreSQLParser.Create_subscription_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.create_table_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterCreate_table_stmt([NotNull] PostgreSQLParser.Create_table_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.create_table_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitCreate_table_stmt([NotNull] PostgreSQLParser.Create_table_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.create_table_as_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterCreate_table_as_stmt([NotNull] PostgreSQLParser.Create_table_as_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.create_table_as_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitCreate_table_as_stmt([NotNull] PostgreSQLParser.Create_table_as_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.create_tablespace_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterCreate_tablespace_stmt([NotNull] PostgreSQLParser.Create_tablespace_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.create_tablespace_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitCreate_tablespace_stmt([NotNull] PostgreSQLParser.Create_tablespace_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.create_text_search_config_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterCreate_text_search_config_stmt([NotNull] PostgreSQLParser.Create_text_search_config_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.create_text_search_config_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitCreate_text_search_config_stmt([NotNull] PostgreSQLParser.Create_text_search_config_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.create_text_search_dict_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterCreate_text_search_dict_stmt([NotNull] PostgreSQLParser.Create_text_search_dict_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.create_text_search_dict_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitCreate_text_search_dict_stmt([NotNull] PostgreSQLParser.Create_text_search_dict_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.create_text_search_parser_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterCreate_text_search_parser_stmt([NotNull] PostgreSQLParser.Create_text_search_parser_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.create_text_search_parser_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitCreate_text_search_parser_stmt([NotNull] PostgreSQLParser.Create_text_search_parser_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.create_text_search_template_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterCreate_text_search_template_stmt([NotNull] PostgreSQLParser.Create_text_search_template_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.create_text_search_template_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitCreate_text_search_template_stmt([NotNull] PostgreSQLParser.Create_text_search_template_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.create_transform_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterCreate_transform_stmt([NotNull] PostgreSQLParser.Create_transform_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.create_transform_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitCreate_transform_stmt([NotNull] PostgreSQLParser.Create_transform_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.create_trigger_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterCreate_trigger_stmt([NotNull] PostgreSQLParser.Create_trigger_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.create_trigger_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitCreate_trigger_stmt([NotNull] PostgreSQLParser.Create_trigger_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.create_type_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterCreate_type_stmt([NotNull] PostgreSQLParser.Create_type_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.create_type_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitCreate_type_stmt([NotNull] PostgreSQLParser.Create_type_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.create_user_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterCreate_user_stmt([NotNull] PostgreSQLParser.Create_user_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.create_user_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitCreate_user_stmt([NotNull] PostgreSQLParser.Create_user_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.create_user_mapping_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterCreate_user_mapping_stmt([NotNull] PostgreSQLParser.Create_user_mapping_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.create_user_mapping_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitCreate_user_mapping_stmt([NotNull] PostgreSQLParser.Create_user_mapping_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.create_view_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterCreate_view_stmt([NotNull] PostgreSQLParser.Create_view_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.create_view_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitCreate_view_stmt([NotNull] PostgreSQLParser.Create_view_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.deallocate_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterDeallocate_stmt([NotNull] PostgreSQLParser.Deallocate_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.deallocate_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitDeallocate_stmt([NotNull] PostgreSQLParser.Deallocate_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.declare_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterDeclare_stmt([NotNull] PostgreSQLParser.Declare_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.declare_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitDeclare_stmt([NotNull] PostgreSQLParser.Declare_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.delete_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterDelete_stmt([NotNull] PostgreSQLParser.Delete_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.delete_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitDelete_stmt([NotNull] PostgreSQLParser.Delete_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.discard_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterDiscard_stmt([NotNull] PostgreSQLParser.Discard_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.discard_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitDiscard_stmt([NotNull] PostgreSQLParser.Discard_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.drop_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterDrop_stmt([NotNull] PostgreSQLParser.Drop_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.drop_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitDrop_stmt([NotNull] PostgreSQLParser.Drop_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.drop_access_method_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterDrop_access_method_stmt([NotNull] PostgreSQLParser.Drop_access_method_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.drop_access_method_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitDrop_access_method_stmt([NotNull] PostgreSQLParser.Drop_access_method_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.drop_aggregate_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterDrop_aggregate_stmt([NotNull] PostgreSQLParser.Drop_aggregate_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.drop_aggregate_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitDrop_aggregate_stmt([NotNull] PostgreSQLParser.Drop_aggregate_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.drop_cast_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterDrop_cast_stmt([NotNull] PostgreSQLParser.Drop_cast_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.drop_cast_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitDrop_cast_stmt([NotNull] PostgreSQLParser.Drop_cast_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.drop_collation_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterDrop_collation_stmt([NotNull] PostgreSQLParser.Drop_collation_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.drop_collation_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitDrop_collation_stmt([NotNull] PostgreSQLParser.Drop_collation_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.drop_conversion_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterDrop_conversion_stmt([NotNull] PostgreSQLParser.Drop_conversion_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.drop_conversion_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitDrop_conversion_stmt([NotNull] PostgreSQLParser.Drop_conversion_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.drop_database_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterDrop_database_stmt([NotNull] PostgreSQLParser.Drop_database_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.drop_database_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitDrop_database_stmt([NotNull] PostgreSQLParser.Drop_database_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.drop_domain_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterDrop_domain_stmt([NotNull] PostgreSQLParser.Drop_domain_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.drop_domain_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitDrop_domain_stmt([NotNull] PostgreSQLParser.Drop_domain_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.drop_event_trigger_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterDrop_event_trigger_stmt([NotNull] PostgreSQLParser.Drop_event_trigger_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.drop_event_trigger_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitDrop_event_trigger_stmt([NotNull] PostgreSQLParser.Drop_event_trigger_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.drop_extension_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterDrop_extension_stmt([NotNull] PostgreSQLParser.Drop_extension_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.drop_extension_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitDrop_extension_stmt([NotNull] PostgreSQLParser.Drop_extension_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.drop_foreign_data_wrapper_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterDrop_foreign_data_wrapper_stmt([NotNull] PostgreSQLParser.Drop_foreign_data_wrapper_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.drop_foreign_data_wrapper_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitDrop_foreign_data_wrapper_stmt([NotNull] PostgreSQLParser.Drop_foreign_data_wrapper_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.drop_foreign_table_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterDrop_foreign_table_stmt([NotNull] PostgreSQLParser.Drop_foreign_table_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.drop_foreign_table_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitDrop_foreign_table_stmt([NotNull] PostgreSQLParser.Drop_foreign_table_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.drop_function_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterDrop_function_stmt([NotNull] PostgreSQLParser.Drop_function_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.drop_function_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitDrop_function_stmt([NotNull] PostgreSQLParser.Drop_function_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.drop_group_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterDrop_group_stmt([NotNull] PostgreSQLParser.Drop_group_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.drop_group_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitDrop_group_stmt([NotNull] PostgreSQLParser.Drop_group_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.drop_index_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterDrop_index_stmt([NotNull] PostgreSQLParser.Drop_index_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.drop_index_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitDrop_index_stmt([NotNull] PostgreSQLParser.Drop_index_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.drop_language_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterDrop_language_stmt([NotNull] PostgreSQLParser.Drop_language_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.drop_language_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitDrop_language_stmt([NotNull] PostgreSQLParser.Drop_language_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.drop_materialized_view_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterDrop_materialized_view_stmt([NotNull] PostgreSQLParser.Drop_materialized_view_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.drop_materialized_view_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitDrop_materialized_view_stmt([NotNull] PostgreSQLParser.Drop_materialized_view_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.drop_operator_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterDrop_operator_stmt([NotNull] PostgreSQLParser.Drop_operator_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.drop_operator_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitDrop_operator_stmt([NotNull] PostgreSQLParser.Drop_operator_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.drop_operator_class_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterDrop_operator_class_stmt([NotNull] PostgreSQLParser.Drop_operator_class_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.drop_operator_class_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitDrop_operator_class_stmt([NotNull] PostgreSQLParser.Drop_operator_class_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.drop_operator_family_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterDrop_operator_family_stmt([NotNull] PostgreSQLParser.Drop_operator_family_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.drop_operator_family_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitDrop_operator_family_stmt([NotNull] PostgreSQLParser.Drop_operator_family_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.drop_owned_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterDrop_owned_stmt([NotNull] PostgreSQLParser.Drop_owned_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.drop_owned_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitDrop_owned_stmt([NotNull] PostgreSQLParser.Drop_owned_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.drop_policy_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterDrop_policy_stmt([NotNull] PostgreSQLParser.Drop_policy_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.drop_policy_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitDrop_policy_stmt([NotNull] PostgreSQLParser.Drop_policy_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.drop_publication_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterDrop_publication_stmt([NotNull] PostgreSQLParser.Drop_publication_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.drop_publication_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitDrop_publication_stmt([NotNull] PostgreSQLParser.Drop_publication_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.drop_role_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterDrop_role_stmt([NotNull] PostgreSQLParser.Drop_role_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.drop_role_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitDrop_role_stmt([NotNull] PostgreSQLParser.Drop_role_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.drop_rule_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterDrop_rule_stmt([NotNull] PostgreSQLParser.Drop_rule_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.drop_rule_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitDrop_rule_stmt([NotNull] PostgreSQLParser.Drop_rule_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.drop_schema_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterDrop_schema_stmt([NotNull] PostgreSQLParser.Drop_schema_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.drop_schema_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitDrop_schema_stmt([NotNull] PostgreSQLParser.Drop_schema_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.drop_sequence_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterDrop_sequence_stmt([NotNull] PostgreSQLParser.Drop_sequence_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.drop_sequence_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitDrop_sequence_stmt([NotNull] PostgreSQLParser.Drop_sequence_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.drop_server_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterDrop_server_stmt([NotNull] PostgreSQLParser.Drop_server_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.drop_server_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitDrop_server_stmt([NotNull] PostgreSQLParser.Drop_server_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.drop_statistics_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterDrop_statistics_stmt([NotNull] PostgreSQLParser.Drop_statistics_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.drop_statistics_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitDrop_statistics_stmt([NotNull] PostgreSQLParser.Drop_statistics_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.drop_subscription_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterDrop_subscription_stmt([NotNull] PostgreSQLParser.Drop_subscription_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.drop_subscription_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitDrop_subscription_stmt([NotNull] PostgreSQLParser.Drop_subscription_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.drop_table_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterDrop_table_stmt([NotNull] PostgreSQLParser.Drop_table_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.drop_table_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitDrop_table_stmt([NotNull] PostgreSQLParser.Drop_table_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.drop_tablespace_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterDrop_tablespace_stmt([NotNull] PostgreSQLParser.Drop_tablespace_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.drop_tablespace_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitDrop_tablespace_stmt([NotNull] PostgreSQLParser.Drop_tablespace_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.drop_text_search_config_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterDrop_text_search_config_stmt([NotNull] PostgreSQLParser.Drop_text_search_config_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.drop_text_search_config_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitDrop_text_search_config_stmt([NotNull] PostgreSQLParser.Drop_text_search_config_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.drop_text_search_dict_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterDrop_text_search_dict_stmt([NotNull] PostgreSQLParser.Drop_text_search_dict_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.drop_text_search_dict_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitDrop_text_search_dict_stmt([NotNull] PostgreSQLParser.Drop_text_search_dict_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.drop_text_search_parser_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterDrop_text_search_parser_stmt([NotNull] PostgreSQLParser.Drop_text_search_parser_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.drop_text_search_parser_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitDrop_text_search_parser_stmt([NotNull] PostgreSQLParser.Drop_text_search_parser_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.drop_text_search_template_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterDrop_text_search_template_stmt([NotNull] PostgreSQLParser.Drop_text_search_template_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.drop_text_search_template_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitDrop_text_search_template_stmt([NotNull] PostgreSQLParser.Drop_text_search_template_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.drop_transform_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterDrop_transform_stmt([NotNull] PostgreSQLParser.Drop_transform_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.drop_transform_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitDrop_transform_stmt([NotNull] PostgreSQLParser.Drop_transform_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.drop_trigger_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterDrop_trigger_stmt([NotNull] PostgreSQLParser.Drop_trigger_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.drop_trigger_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitDrop_trigger_stmt([NotNull] PostgreSQLParser.Drop_trigger_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.drop_type_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterDrop_type_stmt([NotNull] PostgreSQLParser.Drop_type_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.drop_type_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitDrop_type_stmt([NotNull] PostgreSQLParser.Drop_type_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.drop_user_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterDrop_user_stmt([NotNull] PostgreSQLParser.Drop_user_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.drop_user_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitDrop_user_stmt([NotNull] PostgreSQLParser.Drop_user_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.drop_user_mapping_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterDrop_user_mapping_stmt([NotNull] PostgreSQLParser.Drop_user_mapping_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.drop_user_mapping_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitDrop_user_mapping_stmt([NotNull] PostgreSQLParser.Drop_user_mapping_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.drop_view_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterDrop_view_stmt([NotNull] PostgreSQLParser.Drop_view_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.drop_view_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitDrop_view_stmt([NotNull] PostgreSQLParser.Drop_view_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.execute_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterExecute_stmt([NotNull] PostgreSQLParser.Execute_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.execute_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitExecute_stmt([NotNull] PostgreSQLParser.Execute_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.explain_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterExplain_stmt([NotNull] PostgreSQLParser.Explain_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.explain_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitExplain_stmt([NotNull] PostgreSQLParser.Explain_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.fetch_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterFetch_stmt([NotNull] PostgreSQLParser.Fetch_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.fetch_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitFetch_stmt([NotNull] PostgreSQLParser.Fetch_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.grant_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterGrant_stmt([NotNull] PostgreSQLParser.Grant_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.grant_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitGrant_stmt([NotNull] PostgreSQLParser.Grant_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.import_foreign_schema_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterImport_foreign_schema_stmt([NotNull] PostgreSQLParser.Import_foreign_schema_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.import_foreign_schema_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitImport_foreign_schema_stmt([NotNull] PostgreSQLParser.Import_foreign_schema_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.insert_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterInsert_stmt([NotNull] PostgreSQLParser.Insert_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.insert_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitInsert_stmt([NotNull] PostgreSQLParser.Insert_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.listen_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterListen_stmt([NotNull] PostgreSQLParser.Listen_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.listen_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitListen_stmt([NotNull] PostgreSQLParser.Listen_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.load_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterLoad_stmt([NotNull] PostgreSQLParser.Load_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.load_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitLoad_stmt([NotNull] PostgreSQLParser.Load_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.lock_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterLock_stmt([NotNull] PostgreSQLParser.Lock_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.lock_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitLock_stmt([NotNull] PostgreSQLParser.Lock_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.move_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterMove_stmt([NotNull] PostgreSQLParser.Move_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.move_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitMove_stmt([NotNull] PostgreSQLParser.Move_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.notify_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterNotify_stmt([NotNull] PostgreSQLParser.Notify_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.notify_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitNotify_stmt([NotNull] PostgreSQLParser.Notify_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.prepare_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterPrepare_stmt([NotNull] PostgreSQLParser.Prepare_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.prepare_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitPrepare_stmt([NotNull] PostgreSQLParser.Prepare_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.prepare_transaction_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterPrepare_transaction_stmt([NotNull] PostgreSQLParser.Prepare_transaction_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.prepare_transaction_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitPrepare_transaction_stmt([NotNull] PostgreSQLParser.Prepare_transaction_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.reassign_owned_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterReassign_owned_stmt([NotNull] PostgreSQLParser.Reassign_owned_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.reassign_owned_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitReassign_owned_stmt([NotNull] PostgreSQLParser.Reassign_owned_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.refresh_materialized_view_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterRefresh_materialized_view_stmt([NotNull] PostgreSQLParser.Refresh_materialized_view_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.refresh_materialized_view_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitRefresh_materialized_view_stmt([NotNull] PostgreSQLParser.Refresh_materialized_view_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.reindex_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterReindex_stmt([NotNull] PostgreSQLParser.Reindex_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.reindex_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitReindex_stmt([NotNull] PostgreSQLParser.Reindex_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.release_savepoint_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterRelease_savepoint_stmt([NotNull] PostgreSQLParser.Release_savepoint_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.release_savepoint_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitRelease_savepoint_stmt([NotNull] PostgreSQLParser.Release_savepoint_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.reset_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterReset_stmt([NotNull] PostgreSQLParser.Reset_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.reset_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitReset_stmt([NotNull] PostgreSQLParser.Reset_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.revoke_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterRevoke_stmt([NotNull] PostgreSQLParser.Revoke_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.revoke_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitRevoke_stmt([NotNull] PostgreSQLParser.Revoke_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.rollback_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterRollback_stmt([NotNull] PostgreSQLParser.Rollback_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.rollback_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitRollback_stmt([NotNull] PostgreSQLParser.Rollback_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.rollback_prepared_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterRollback_prepared_stmt([NotNull] PostgreSQLParser.Rollback_prepared_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.rollback_prepared_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitRollback_prepared_stmt([NotNull] PostgreSQLParser.Rollback_prepared_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.rollback_to_savepoint_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterRollback_to_savepoint_stmt([NotNull] PostgreSQLParser.Rollback_to_savepoint_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.rollback_to_savepoint_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitRollback_to_savepoint_stmt([NotNull] PostgreSQLParser.Rollback_to_savepoint_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.savepoint_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterSavepoint_stmt([NotNull] PostgreSQLParser.Savepoint_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.savepoint_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitSavepoint_stmt([NotNull] PostgreSQLParser.Savepoint_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.security_label_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterSecurity_label_stmt([NotNull] PostgreSQLParser.Security_label_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.security_label_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitSecurity_label_stmt([NotNull] PostgreSQLParser.Security_label_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.select_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterSelect_stmt([NotNull] PostgreSQLParser.Select_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.select_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitSelect_stmt([NotNull] PostgreSQLParser.Select_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.select_into_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterSelect_into_stmt([NotNull] PostgreSQLParser.Select_into_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.select_into_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitSelect_into_stmt([NotNull] PostgreSQLParser.Select_into_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.with_clause"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterWith_clause([NotNull] PostgreSQLParser.With_clauseContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.with_clause"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitWith_clause([NotNull] PostgreSQLParser.With_clauseContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.with_expr"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterWith_expr([NotNull] PostgreSQLParser.With_exprContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.with_expr"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitWith_expr([NotNull] PostgreSQLParser.With_exprContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.set_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterSet_stmt([NotNull] PostgreSQLParser.Set_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.set_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitSet_stmt([NotNull] PostgreSQLParser.Set_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.set_constraints_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterSet_constraints_stmt([NotNull] PostgreSQLParser.Set_constraints_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.set_constraints_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitSet_constraints_stmt([NotNull] PostgreSQLParser.Set_constraints_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.set_role_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterSet_role_stmt([NotNull] PostgreSQLParser.Set_role_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.set_role_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitSet_role_stmt([NotNull] PostgreSQLParser.Set_role_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.set_session_authorization_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterSet_session_authorization_stmt([NotNull] PostgreSQLParser.Set_session_authorization_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.set_session_authorization_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitSet_session_authorization_stmt([NotNull] PostgreSQLParser.Set_session_authorization_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.transaction_mode"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterTransaction_mode([NotNull] PostgreSQLParser.Transaction_modeContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.transaction_mode"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitTransaction_mode([NotNull] PostgreSQLParser.Transaction_modeContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.transaction_mode_list"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterTransaction_mode_list([NotNull] PostgreSQLParser.Transaction_mode_listContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.transaction_mode_list"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitTransaction_mode_list([NotNull] PostgreSQLParser.Transaction_mode_listContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.set_transaction_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterSet_transaction_stmt([NotNull] PostgreSQLParser.Set_transaction_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.set_transaction_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitSet_transaction_stmt([NotNull] PostgreSQLParser.Set_transaction_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.show_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterShow_stmt([NotNull] PostgreSQLParser.Show_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.show_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitShow_stmt([NotNull] PostgreSQLParser.Show_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.truncate_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterTruncate_stmt([NotNull] PostgreSQLParser.Truncate_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.truncate_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitTruncate_stmt([NotNull] PostgreSQLParser.Truncate_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.unlisten_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterUnlisten_stmt([NotNull] PostgreSQLParser.Unlisten_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.unlisten_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitUnlisten_stmt([NotNull] PostgreSQLParser.Unlisten_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.update_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterUpdate_stmt([NotNull] PostgreSQLParser.Update_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.update_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitUpdate_stmt([NotNull] PostgreSQLParser.Update_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.vacuum_opt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterVacuum_opt([NotNull] PostgreSQLParser.Vacuum_optContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.vacuum_opt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitVacuum_opt([NotNull] PostgreSQLParser.Vacuum_optContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.vacuum_opt_list"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterVacuum_opt_list([NotNull] PostgreSQLParser.Vacuum_opt_listContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.vacuum_opt_list"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitVacuum_opt_list([NotNull] PostgreSQLParser.Vacuum_opt_listContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.vacuum_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterVacuum_stmt([NotNull] PostgreSQLParser.Vacuum_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.vacuum_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitVacuum_stmt([NotNull] PostgreSQLParser.Vacuum_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.values_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterValues_stmt([NotNull] PostgreSQLParser.Values_stmtContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.values_stmt"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitValues_stmt([NotNull] PostgreSQLParser.Values_stmtContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.selector_clause"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterSelector_clause([NotNull] PostgreSQLParser.Selector_clauseContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.selector_clause"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitSelector_clause([NotNull] PostgreSQLParser.Selector_clauseContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.from_clause"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterFrom_clause([NotNull] PostgreSQLParser.From_clauseContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.from_clause"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitFrom_clause([NotNull] PostgreSQLParser.From_clauseContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.where_clause"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterWhere_clause([NotNull] PostgreSQLParser.Where_clauseContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.where_clause"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitWhere_clause([NotNull] PostgreSQLParser.Where_clauseContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.group_by_clause"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterGroup_by_clause([NotNull] PostgreSQLParser.Group_by_clauseContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.group_by_clause"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitGroup_by_clause([NotNull] PostgreSQLParser.Group_by_clauseContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.grouping_elem"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterGrouping_elem([NotNull] PostgreSQLParser.Grouping_elemContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.grouping_elem"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitGrouping_elem([NotNull] PostgreSQLParser.Grouping_elemContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.grouping_elem_list"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterGrouping_elem_list([NotNull] PostgreSQLParser.Grouping_elem_listContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.grouping_elem_list"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitGrouping_elem_list([NotNull] PostgreSQLParser.Grouping_elem_listContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.having_clause"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterHaving_clause([NotNull] PostgreSQLParser.Having_clauseContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.having_clause"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitHaving_clause([NotNull] PostgreSQLParser.Having_clauseContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.column_list"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterColumn_list([NotNull] PostgreSQLParser.Column_listContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.column_list"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitColumn_list([NotNull] PostgreSQLParser.Column_listContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.explain_parameter"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterExplain_parameter([NotNull] PostgreSQLParser.Explain_parameterContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.explain_parameter"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitExplain_parameter([NotNull] PostgreSQLParser.Explain_parameterContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.frame"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterFrame([NotNull] PostgreSQLParser.FrameContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.frame"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitFrame([NotNull] PostgreSQLParser.FrameContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.frame_start"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterFrame_start([NotNull] PostgreSQLParser.Frame_startContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.frame_start"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitFrame_start([NotNull] PostgreSQLParser.Frame_startContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.frame_end"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterFrame_end([NotNull] PostgreSQLParser.Frame_endContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.frame_end"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitFrame_end([NotNull] PostgreSQLParser.Frame_endContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.frame_clause"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterFrame_clause([NotNull] PostgreSQLParser.Frame_clauseContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.frame_clause"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitFrame_clause([NotNull] PostgreSQLParser.Frame_clauseContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.window_definition"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterWindow_definition([NotNull] PostgreSQLParser.Window_definitionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.window_definition"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitWindow_definition([NotNull] PostgreSQLParser.Window_definitionContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.window_clause"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterWindow_clause([NotNull] PostgreSQLParser.Window_clauseContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.window_clause"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitWindow_clause([NotNull] PostgreSQLParser.Window_clauseContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.combine_clause"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterCombine_clause([NotNull] PostgreSQLParser.Combine_clauseContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.combine_clause"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitCombine_clause([NotNull] PostgreSQLParser.Combine_clauseContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.order_by_clause"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterOrder_by_clause([NotNull] PostgreSQLParser.Order_by_clauseContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.order_by_clause"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitOrder_by_clause([NotNull] PostgreSQLParser.Order_by_clauseContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.order_by_item"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterOrder_by_item([NotNull] PostgreSQLParser.Order_by_itemContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.order_by_item"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitOrder_by_item([NotNull] PostgreSQLParser.Order_by_itemContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.limit_clause"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterLimit_clause([NotNull] PostgreSQLParser.Limit_clauseContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.limit_clause"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitLimit_clause([NotNull] PostgreSQLParser.Limit_clauseContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.offset_clause"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterOffset_clause([NotNull] PostgreSQLParser.Offset_clauseContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.offset_clause"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitOffset_clause([NotNull] PostgreSQLParser.Offset_clauseContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.fetch_clause"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterFetch_clause([NotNull] PostgreSQLParser.Fetch_clauseContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.fetch_clause"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitFetch_clause([NotNull] PostgreSQLParser.Fetch_clauseContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.for_clause"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterFor_clause([NotNull] PostgreSQLParser.For_clauseContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.for_clause"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitFor_clause([NotNull] PostgreSQLParser.For_clauseContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.updater_clause"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterUpdater_clause([NotNull] PostgreSQLParser.Updater_clauseContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.updater_clause"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitUpdater_clause([NotNull] PostgreSQLParser.Updater_clauseContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.updater_expr"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterUpdater_expr([NotNull] PostgreSQLParser.Updater_exprContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.updater_expr"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitUpdater_expr([NotNull] PostgreSQLParser.Updater_exprContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.returning_clause"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterReturning_clause([NotNull] PostgreSQLParser.Returning_clauseContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.returning_clause"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitReturning_clause([NotNull] PostgreSQLParser.Returning_clauseContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.expr"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterExpr([NotNull] PostgreSQLParser.ExprContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.expr"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitExpr([NotNull] PostgreSQLParser.ExprContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.bool_expr"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterBool_expr([NotNull] PostgreSQLParser.Bool_exprContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.bool_expr"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitBool_expr([NotNull] PostgreSQLParser.Bool_exprContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.case_expr"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterCase_expr([NotNull] PostgreSQLParser.Case_exprContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.case_expr"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitCase_expr([NotNull] PostgreSQLParser.Case_exprContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.expr_list"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterExpr_list([NotNull] PostgreSQLParser.Expr_listContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.expr_list"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitExpr_list([NotNull] PostgreSQLParser.Expr_listContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.expr_list_list"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterExpr_list_list([NotNull] PostgreSQLParser.Expr_list_listContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.expr_list_list"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitExpr_list_list([NotNull] PostgreSQLParser.Expr_list_listContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.func_sig_arg"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterFunc_sig_arg([NotNull] PostgreSQLParser.Func_sig_argContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.func_sig_arg"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitFunc_sig_arg([NotNull] PostgreSQLParser.Func_sig_argContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.func_sig_arg_list"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterFunc_sig_arg_list([NotNull] PostgreSQLParser.Func_sig_arg_listContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.func_sig_arg_list"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitFunc_sig_arg_list([NotNull] PostgreSQLParser.Func_sig_arg_listContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.func_sig"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterFunc_sig([NotNull] PostgreSQLParser.Func_sigContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.func_sig"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitFunc_sig([NotNull] PostgreSQLParser.Func_sigContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.func_sig_list"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterFunc_sig_list([NotNull] PostgreSQLParser.Func_sig_listContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.func_sig_list"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitFunc_sig_list([NotNull] PostgreSQLParser.Func_sig_listContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.type_name"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterType_name([NotNull] PostgreSQLParser.Type_nameContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.type_name"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitType_name([NotNull] PostgreSQLParser.Type_nameContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.timezone"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterTimezone([NotNull] PostgreSQLParser.TimezoneContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.timezone"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitTimezone([NotNull] PostgreSQLParser.TimezoneContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.oper"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterOper([NotNull] PostgreSQLParser.OperContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.oper"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitOper([NotNull] PostgreSQLParser.OperContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.aggregate"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterAggregate([NotNull] PostgreSQLParser.AggregateContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.aggregate"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitAggregate([NotNull] PostgreSQLParser.AggregateContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.name_"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterName_([NotNull] PostgreSQLParser.Name_Context context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.name_"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitName_([NotNull] PostgreSQLParser.Name_Context context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.name_list"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterName_list([NotNull] PostgreSQLParser.Name_listContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.name_list"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitName_list([NotNull] PostgreSQLParser.Name_listContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.identifier_list"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterIdentifier_list([NotNull] PostgreSQLParser.Identifier_listContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.identifier_list"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitIdentifier_list([NotNull] PostgreSQLParser.Identifier_listContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.option_expr"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterOption_expr([NotNull] PostgreSQLParser.Option_exprContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.option_expr"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitOption_expr([NotNull] PostgreSQLParser.Option_exprContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.option_list"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterOption_list([NotNull] PostgreSQLParser.Option_listContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.option_list"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitOption_list([NotNull] PostgreSQLParser.Option_listContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.table_name_"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterTable_name_([NotNull] PostgreSQLParser.Table_name_Context context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.table_name_"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitTable_name_([NotNull] PostgreSQLParser.Table_name_Context context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.data_type"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterData_type([NotNull] PostgreSQLParser.Data_typeContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.data_type"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitData_type([NotNull] PostgreSQLParser.Data_typeContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.data_type_list"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterData_type_list([NotNull] PostgreSQLParser.Data_type_listContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.data_type_list"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitData_type_list([NotNull] PostgreSQLParser.Data_type_listContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.index_method"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterIndex_method([NotNull] PostgreSQLParser.Index_methodContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.index_method"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitIndex_method([NotNull] PostgreSQLParser.Index_methodContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.func_name"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterFunc_name([NotNull] PostgreSQLParser.Func_nameContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.func_name"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitFunc_name([NotNull] PostgreSQLParser.Func_nameContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.func_call"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterFunc_call([NotNull] PostgreSQLParser.Func_callContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.func_call"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitFunc_call([NotNull] PostgreSQLParser.Func_callContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.array_cons_expr"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterArray_cons_expr([NotNull] PostgreSQLParser.Array_cons_exprContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.array_cons_expr"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitArray_cons_expr([NotNull] PostgreSQLParser.Array_cons_exprContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.from_item"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterFrom_item([NotNull] PostgreSQLParser.From_itemContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.from_item"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitFrom_item([NotNull] PostgreSQLParser.From_itemContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.with_column_alias"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterWith_column_alias([NotNull] PostgreSQLParser.With_column_aliasContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.with_column_alias"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitWith_column_alias([NotNull] PostgreSQLParser.With_column_aliasContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.join_type"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterJoin_type([NotNull] PostgreSQLParser.Join_typeContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.join_type"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitJoin_type([NotNull] PostgreSQLParser.Join_typeContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.join_clause"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterJoin_clause([NotNull] PostgreSQLParser.Join_clauseContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.join_clause"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitJoin_clause([NotNull] PostgreSQLParser.Join_clauseContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.predicate"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterPredicate([NotNull] PostgreSQLParser.PredicateContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.predicate"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitPredicate([NotNull] PostgreSQLParser.PredicateContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.aggregate_signature"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterAggregate_signature([NotNull] PostgreSQLParser.Aggregate_signatureContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.aggregate_signature"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitAggregate_signature([NotNull] PostgreSQLParser.Aggregate_signatureContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.column_constraint"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterColumn_constraint([NotNull] PostgreSQLParser.Column_constraintContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.column_constraint"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitColumn_constraint([NotNull] PostgreSQLParser.Column_constraintContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.column_constraints"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterColumn_constraints([NotNull] PostgreSQLParser.Column_constraintsContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.column_constraints"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitColumn_constraints([NotNull] PostgreSQLParser.Column_constraintsContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.index_parameters"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterIndex_parameters([NotNull] PostgreSQLParser.Index_parametersContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.index_parameters"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitIndex_parameters([NotNull] PostgreSQLParser.Index_parametersContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.exclude_element"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterExclude_element([NotNull] PostgreSQLParser.Exclude_elementContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.exclude_element"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitExclude_element([NotNull] PostgreSQLParser.Exclude_elementContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.table_constraint"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterTable_constraint([NotNull] PostgreSQLParser.Table_constraintContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.table_constraint"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitTable_constraint([NotNull] PostgreSQLParser.Table_constraintContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.role_name"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterRole_name([NotNull] PostgreSQLParser.Role_nameContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.role_name"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitRole_name([NotNull] PostgreSQLParser.Role_nameContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.role_name_list"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterRole_name_list([NotNull] PostgreSQLParser.Role_name_listContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.role_name_list"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitRole_name_list([NotNull] PostgreSQLParser.Role_name_listContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.param_value"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterParam_value([NotNull] PostgreSQLParser.Param_valueContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.param_value"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitParam_value([NotNull] PostgreSQLParser.Param_valueContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.non_reserved_keyword"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterNon_reserved_keyword([NotNull] PostgreSQLParser.Non_reserved_keywordContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.non_reserved_keyword"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitNon_reserved_keyword([NotNull] PostgreSQLParser.Non_reserved_keywordContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.identifier"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterIdentifier([NotNull] PostgreSQLParser.IdentifierContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.identifier"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitIdentifier([NotNull] PostgreSQLParser.IdentifierContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.todo_fill_in"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterTodo_fill_in([NotNull] PostgreSQLParser.Todo_fill_inContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.todo_fill_in"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitTodo_fill_in([NotNull] PostgreSQLParser.Todo_fill_inContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.todo_implement"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterTodo_implement([NotNull] PostgreSQLParser.Todo_implementContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.todo_implement"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitTodo_implement([NotNull] PostgreSQLParser.Todo_implementContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.correlation_name"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterCorrelation_name([NotNull] PostgreSQLParser.Correlation_nameContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.correlation_name"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitCorrelation_name([NotNull] PostgreSQLParser.Correlation_nameContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.column_name"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterColumn_name([NotNull] PostgreSQLParser.Column_nameContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.column_name"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitColumn_name([NotNull] PostgreSQLParser.Column_nameContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.alias"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterAlias([NotNull] PostgreSQLParser.AliasContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.alias"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitAlias([NotNull] PostgreSQLParser.AliasContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.column_alias"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterColumn_alias([NotNull] PostgreSQLParser.Column_aliasContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.column_alias"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitColumn_alias([NotNull] PostgreSQLParser.Column_aliasContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.column_definition"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterColumn_definition([NotNull] PostgreSQLParser.Column_definitionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.column_definition"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitColumn_definition([NotNull] PostgreSQLParser.Column_definitionContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="PostgreSQLParser.window_name"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void EnterWindow_name([NotNull] PostgreSQLParser.Window_nameContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="PostgreSQLParser.window_name"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	public virtual void ExitWindow_name([NotNull] PostgreSQLParser.Window_nameContext context) { }

	/// <inheritdoc/>
	/// <remarks>The default implementation does nothing.</remarks>
	public virtual void EnterEveryRule([NotNull] ParserRuleContext context) { }
	/// <inheritdoc/>
	/// <remarks>The default implementation does nothing.</remarks>
	public virtual void ExitEveryRule([NotNull] ParserRuleContext context) { }
	/// <inheritdoc/>
	/// <remarks>The default implementation does nothing.</remarks>
	public virtual void VisitTerminal([NotNull] ITerminalNode node) { }
	/// <inheritdoc/>
	/// <remarks>The default implementation does nothing.</remarks>
	public virtual void VisitErrorNode([NotNull] IErrorNode node) { }
}
} // namespace PostgreSqlParser
