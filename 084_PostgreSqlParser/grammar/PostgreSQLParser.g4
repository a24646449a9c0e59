// Parser grammar for the PostgreSQL statements that the program reads. The rules stand in the
// order of IPostgreSQLParserListener, so that rule indexes follow it (stmt is rule 1).
// Statements whose inner parts no caller reads take their tail through todo_fill_in.
// Generate with grammar/generate.sh; the listener and visitor are the part's own files.
parser grammar PostgreSQLParser;

options { tokenVocab = PostgreSQLLexer; }

root
    : SEMI* (stmt (SEMI+ stmt)* SEMI*)? EOF
    ;

stmt
    : select_stmt
    | select_into_stmt
    | values_stmt
    | insert_stmt
    | update_stmt
    | delete_stmt
    | create_stmt
    | alter_stmt
    | drop_stmt
    | abort_stmt
    | analyze_stmt
    | close_stmt
    | cluster_stmt
    | comment_stmt
    | commit_stmt
    | commit_prepared_stmt
    | copy_stmt
    | deallocate_stmt
    | declare_stmt
    | discard_stmt
    | execute_stmt
    | explain_stmt
    | fetch_stmt
    | grant_stmt
    | import_foreign_schema_stmt
    | listen_stmt
    | load_stmt
    | lock_stmt
    | move_stmt
    | notify_stmt
    | prepare_stmt
    | prepare_transaction_stmt
    | reassign_owned_stmt
    | refresh_materialized_view_stmt
    | reindex_stmt
    | release_savepoint_stmt
    | reset_stmt
    | revoke_stmt
    | rollback_stmt
    | rollback_prepared_stmt
    | rollback_to_savepoint_stmt
    | savepoint_stmt
    | security_label_stmt
    | set_stmt
    | set_constraints_stmt
    | set_role_stmt
    | set_session_authorization_stmt
    | set_transaction_stmt
    | show_stmt
    | truncate_stmt
    | unlisten_stmt
    | vacuum_stmt
    ;

abort_stmt
    : ABORT (WORK | TRANSACTION)? (AND NO? CHAIN)?
    ;

alter_stmt
    : alter_aggregate_stmt
    | alter_collation_stmt
    | alter_conversion_stmt
    | alter_database_stmt
    | alter_default_privileges_stmt
    | alter_domain_stmt
    | alter_event_trigger_stmt
    | alter_extension_stmt
    | alter_foreign_data_wrapper_stmt
    | alter_foreign_table_stmt
    | alter_function_stmt
    | alter_group_stmt
    | alter_index_stmt
    | alter_language_stmt
    | alter_large_object_stmt
    | alter_materialize_view_stmt
    | alter_operator_class_stmt
    | alter_operator_family_stmt
    | alter_operator_stmt
    | alter_policy_stmt
    | alter_publication_stmt
    | alter_role_stmt
    | alter_rule_stmt
    | alter_schema_stmt
    | alter_sequence_stmt
    | alter_server_stmt
    | alter_statistics_stmt
    | alter_subscription_stmt
    | alter_system_stmt
    | alter_table_stmt
    | alter_tablespace_stmt
    | alter_text_search_config_stmt
    | alter_text_search_dict_stmt
    | alter_text_search_parser_stmt
    | alter_text_search_template_stmt
    | alter_trigger_stmt
    | alter_type_stmt
    | alter_user_mapping_stmt
    | alter_user_stmt
    | alter_view_stmt
    ;

alter_aggregate_stmt
    : ALTER AGGREGATE aggregate_signature todo_fill_in
    ;

alter_collation_stmt
    : ALTER COLLATION name_ todo_fill_in
    ;

alter_conversion_stmt
    : ALTER CONVERSION name_ todo_fill_in
    ;

alter_database_stmt
    : ALTER DATABASE identifier todo_fill_in
    ;

alter_default_privileges_stmt
    : ALTER DEFAULT PRIVILEGES todo_fill_in
    ;

alter_domain_stmt
    : ALTER DOMAIN name_ todo_fill_in
    ;

alter_event_trigger_stmt
    : ALTER EVENT TRIGGER identifier todo_fill_in
    ;

alter_extension_stmt
    : ALTER EXTENSION identifier todo_fill_in
    ;

alter_foreign_data_wrapper_stmt
    : ALTER FOREIGN DATA WRAPPER identifier todo_fill_in
    ;

alter_foreign_table_action
    : ADD COLUMN? column_definition
    | DROP COLUMN? (IF EXISTS)? column_name (RESTRICT | CASCADE)?
    | (ALTER | ENABLE | DISABLE | VALIDATE | SET | RESET | INHERIT | NO | OWNER | OPTIONS | CLUSTER) todo_implement
    ;

alter_foreign_table_action_list
    : alter_foreign_table_action (COMMA alter_foreign_table_action)*
    ;

alter_foreign_table_stmt
    : ALTER FOREIGN TABLE (IF EXISTS)? ONLY? name_ STAR?
      (RENAME todo_fill_in | SET SCHEMA identifier | alter_foreign_table_action_list)
    ;

alter_function_stmt
    : ALTER (FUNCTION | PROCEDURE) func_sig todo_fill_in
    ;

alter_group_stmt
    : ALTER GROUP role_name todo_fill_in
    ;

alter_index_stmt
    : ALTER INDEX todo_fill_in
    ;

alter_language_stmt
    : ALTER PROCEDURAL? LANGUAGE identifier todo_fill_in
    ;

alter_large_object_stmt
    : ALTER LARGE OBJECT todo_fill_in
    ;

alter_materialize_view_stmt
    : ALTER MATERIALIZED VIEW todo_fill_in
    ;

alter_operator_stmt
    : ALTER OPERATOR (identifier DOT)? oper OPEN_PAREN todo_implement (COMMA todo_implement)* CLOSE_PAREN todo_fill_in
    ;

alter_operator_class_stmt
    : ALTER OPERATOR CLASS name_ USING index_method todo_fill_in
    ;

alter_operator_family_stmt
    : ALTER OPERATOR FAMILY name_ USING index_method todo_fill_in
    ;

alter_policy_stmt
    : ALTER POLICY identifier ON name_ todo_fill_in
    ;

alter_publication_stmt
    : ALTER PUBLICATION identifier todo_fill_in
    ;

alter_role_options
    : ( SUPERUSER | NOSUPERUSER | CREATEDB | NOCREATEDB | CREATEROLE | NOCREATEROLE
      | INHERIT | NOINHERIT | LOGIN | NOLOGIN | REPLICATION | NOREPLICATION
      | BYPASSRLS | NOBYPASSRLS | CONNECTION LIMIT (PLUS | MINUS)? INTEGER_LITERAL
      | ENCRYPTED? PASSWORD (STRING_LITERAL | NULL) | VALID UNTIL STRING_LITERAL
      | IN (ROLE | GROUP) role_name_list | ROLE role_name_list | ADMIN role_name_list
      | USER role_name_list | SYSID INTEGER_LITERAL
      )+
    ;

alter_role_stmt
    : ALTER ROLE role_name
      (WITH? alter_role_options | RENAME TO identifier | (IN DATABASE identifier)? (SET | RESET) todo_fill_in)
    ;

alter_rule_stmt
    : ALTER RULE identifier ON name_ RENAME TO identifier
    ;

alter_schema_stmt
    : ALTER SCHEMA identifier (RENAME TO identifier | OWNER TO role_name)
    ;

alter_sequence_stmt
    : ALTER SEQUENCE (IF EXISTS)? name_ todo_fill_in
    ;

alter_server_options_list
    : OPTIONS OPEN_PAREN (ADD | SET | DROP)? identifier param_value?
      (COMMA (ADD | SET | DROP)? identifier param_value?)* CLOSE_PAREN
    ;

alter_server_stmt
    : ALTER SERVER identifier
      ((VERSION STRING_LITERAL)? alter_server_options_list? | OWNER TO role_name | RENAME TO identifier)
    ;

alter_statistics_stmt
    : ALTER STATISTICS name_ todo_fill_in
    ;

alter_subscription_stmt
    : ALTER SUBSCRIPTION identifier todo_fill_in
    ;

alter_system_stmt
    : ALTER SYSTEM (SET identifier (TO | EQUAL) (DEFAULT | param_value (COMMA param_value)*) | RESET (ALL | identifier))
    ;

alter_table_stmt
    : ALTER TABLE (IF EXISTS)? ONLY? name_ STAR? todo_fill_in
    ;

alter_tablespace_stmt
    : ALTER TABLESPACE identifier todo_fill_in
    ;

alter_text_search_config_stmt
    : ALTER TEXT SEARCH CONFIGURATION name_ todo_fill_in
    ;

alter_text_search_dict_stmt
    : ALTER TEXT SEARCH DICTIONARY name_ todo_fill_in
    ;

alter_text_search_parser_stmt
    : ALTER TEXT SEARCH PARSER name_ todo_fill_in
    ;

alter_text_search_template_stmt
    : ALTER TEXT SEARCH TEMPLATE name_ todo_fill_in
    ;

alter_trigger_stmt
    : ALTER TRIGGER identifier ON name_ (RENAME TO identifier | NO? DEPENDS ON EXTENSION identifier)
    ;

alter_type_stmt
    : ALTER TYPE name_ todo_fill_in
    ;

alter_user_stmt
    : ALTER USER role_name
      (WITH? alter_role_options | RENAME TO identifier | (SET | RESET) todo_fill_in)
    ;

alter_user_mapping_stmt
    : ALTER USER MAPPING FOR (role_name | USER) SERVER identifier alter_server_options_list
    ;

alter_view_stmt
    : ALTER VIEW (IF EXISTS)? name_ todo_fill_in
    ;

analyze_stmt
    : (ANALYZE | ANALYSE) VERBOSE? (table_name_ (OPEN_PAREN column_list CLOSE_PAREN)?)?
    ;

close_stmt
    : CLOSE (ALL | identifier)
    ;

cluster_stmt
    : CLUSTER VERBOSE? (table_name_ (USING identifier)? | identifier ON table_name_)?
    ;

comment_stmt
    : COMMENT ON todo_fill_in
    ;

commit_stmt
    : (COMMIT | END) (WORK | TRANSACTION)? (AND NO? CHAIN)?
    ;

commit_prepared_stmt
    : COMMIT PREPARED STRING_LITERAL
    ;

copy_stmt
    : COPY ( table_name_ (OPEN_PAREN column_list CLOSE_PAREN)?
           | OPEN_PAREN (select_stmt | insert_stmt | update_stmt | delete_stmt) CLOSE_PAREN
           )
      (FROM | TO) todo_fill_in
    ;

create_stmt
    : create_access_method_stmt
    | create_aggregate_stmt
    | create_cast_stmt
    | create_collation_stmt
    | create_conversion_stmt
    | create_database_stmt
    | create_domain_stmt
    | create_event_trigger_stmt
    | create_foreign_data_stmt
    | create_foreign_table_stmt
    | create_function_stmt
    | create_group_stmt
    | create_index_stmt
    | create_language_stmt
    | create_materialized_view_stmt
    | create_operator_class_stmt
    | create_operator_family_stmt
    | create_operator_stmt
    | create_policy_stmt
    | create_role_stmt
    | create_rule_stmt
    | create_schema_stmt
    | create_sequence_stmt
    | create_server_stmt
    | create_statistics_stmt
    | create_subscription_stmt
    | create_table_stmt
    | create_table_as_stmt
    | create_tablespace_stmt
    | create_text_search_config_stmt
    | create_text_search_dict_stmt
    | create_text_search_parser_stmt
    | create_text_search_template_stmt
    | create_transform_stmt
    | create_trigger_stmt
    | create_type_stmt
    | create_user_mapping_stmt
    | create_user_stmt
    | create_view_stmt
    ;

create_access_method_stmt
    : CREATE ACCESS METHOD identifier TYPE (TABLE | INDEX) HANDLER name_
    ;

create_aggregate_stmt
    : CREATE (OR REPLACE)? AGGREGATE aggregate_signature OPEN_PAREN todo_implement (COMMA todo_implement)* CLOSE_PAREN
    ;

create_cast_stmt
    : CREATE CAST OPEN_PAREN data_type AS data_type CLOSE_PAREN todo_fill_in
    ;

create_collation_opt
    : identifier EQUAL param_value
    ;

create_collation_opt_list
    : create_collation_opt (COMMA create_collation_opt)*
    ;

create_collation_stmt
    : CREATE COLLATION (IF NOT EXISTS)? name_ (OPEN_PAREN create_collation_opt_list CLOSE_PAREN | FROM name_)
    ;

create_conversion_stmt
    : CREATE DEFAULT? CONVERSION name_ FOR STRING_LITERAL TO STRING_LITERAL FROM name_
    ;

create_database_stmt
    : CREATE DATABASE identifier todo_fill_in
    ;

domain_constraint
    : (CONSTRAINT identifier)? (NOT NULL | NULL | CHECK OPEN_PAREN bool_expr CLOSE_PAREN)
    ;

create_domain_stmt
    : CREATE DOMAIN name_ AS? data_type (COLLATE name_)? (DEFAULT expr)? domain_constraint*
    ;

create_event_trigger_cond
    : identifier IN OPEN_PAREN STRING_LITERAL (COMMA STRING_LITERAL)* CLOSE_PAREN
    ;

create_event_trigger_stmt
    : CREATE EVENT TRIGGER identifier ON identifier
      (WHEN create_event_trigger_cond (AND create_event_trigger_cond)*)?
      EXECUTE (FUNCTION | PROCEDURE) func_name OPEN_PAREN CLOSE_PAREN
    ;

create_foreign_data_options
    : OPTIONS OPEN_PAREN option_list CLOSE_PAREN
    ;

create_foreign_data_stmt
    : CREATE FOREIGN DATA WRAPPER identifier (HANDLER name_ | NO HANDLER | VALIDATOR name_ | NO VALIDATOR)*
      create_foreign_data_options?
    ;

create_foreign_table_stmt
    : CREATE FOREIGN TABLE (IF NOT EXISTS)? name_
      OPEN_PAREN ((column_definition | table_constraint) (COMMA (column_definition | table_constraint))*)? CLOSE_PAREN
      (INHERITS OPEN_PAREN name_list CLOSE_PAREN)? SERVER identifier create_foreign_data_options?
    ;

create_function_stmt
    : CREATE (OR REPLACE)? (FUNCTION | PROCEDURE) func_sig todo_fill_in
    ;

create_group_stmt
    : CREATE GROUP role_name (WITH? alter_role_options)?
    ;

create_index_stmt
    : CREATE UNIQUE? INDEX CONCURRENTLY? ((IF NOT EXISTS)? identifier)? ON table_name_ (USING index_method)?
      OPEN_PAREN exclude_element (COMMA exclude_element)* CLOSE_PAREN
      (INCLUDE OPEN_PAREN column_list CLOSE_PAREN)? (WITH OPEN_PAREN option_list CLOSE_PAREN)?
      (TABLESPACE identifier)? where_clause?
    ;

create_language_stmt
    : CREATE (OR REPLACE)? TRUSTED? PROCEDURAL? LANGUAGE identifier todo_fill_in
    ;

create_materialized_view_stmt
    : CREATE MATERIALIZED VIEW (IF NOT EXISTS)? tableName=identifier
      (OPEN_PAREN columns=identifier_list CLOSE_PAREN)? (USING index_method)?
      (WITH OPEN_PAREN option_list CLOSE_PAREN)? (TABLESPACE tablespace_name=identifier)?
      AS select_stmt (WITH NO? DATA)?
    ;

create_operator_stmt
    : CREATE OPERATOR (identifier DOT)? oper OPEN_PAREN todo_implement (COMMA todo_implement)* CLOSE_PAREN
    ;

create_operator_class_opt
    : OPERATOR INTEGER_LITERAL oper (OPEN_PAREN data_type COMMA data_type CLOSE_PAREN)?
      (FOR (SEARCH | ORDER BY name_))?
    | FUNCTION INTEGER_LITERAL (OPEN_PAREN data_type_list CLOSE_PAREN)? func_sig
    | STORAGE data_type
    ;

create_operator_class_stmt
    : CREATE OPERATOR CLASS name_ DEFAULT? FOR TYPE data_type USING index_method (FAMILY name_)?
      AS create_operator_class_opt (COMMA create_operator_class_opt)*
    ;

create_operator_family_stmt
    : CREATE OPERATOR FAMILY name_ USING index_method
    ;

create_policy_stmt
    : CREATE POLICY identifier ON name_ (AS (PERMISSIVE | RESTRICTIVE))?
      (FOR (ALL | SELECT | INSERT | UPDATE | DELETE))? (TO role_name_list)?
      (USING OPEN_PAREN bool_expr CLOSE_PAREN)? (WITH CHECK OPEN_PAREN bool_expr CLOSE_PAREN)?
    ;

create_role_stmt
    : CREATE ROLE role_name (WITH? alter_role_options)?
    ;

create_rule_event
    : SELECT
    | INSERT
    | UPDATE
    | DELETE
    ;

create_rule_stmt
    : CREATE (OR REPLACE)? RULE identifier AS ON create_rule_event TO name_ where_clause?
      DO (ALSO | INSTEAD)? (NOTHING | stmt | OPEN_PAREN stmt (SEMI stmt)* CLOSE_PAREN)
    ;

create_schema_stmt
    : CREATE SCHEMA (IF NOT EXISTS)? (identifier (AUTHORIZATION role_name)? | AUTHORIZATION role_name) todo_fill_in
    ;

create_sequence_stmt
    : CREATE (TEMPORARY | TEMP | UNLOGGED)? SEQUENCE (IF NOT EXISTS)? name_ todo_fill_in
    ;

create_server_stmt
    : CREATE SERVER (IF NOT EXISTS)? identifier (TYPE STRING_LITERAL)? (VERSION STRING_LITERAL)?
      FOREIGN DATA WRAPPER identifier create_foreign_data_options?
    ;

create_statistics_stmt
    : CREATE STATISTICS (IF NOT EXISTS)? name_ (OPEN_PAREN identifier_list CLOSE_PAREN)? ON expr_list FROM name_
    ;

create_subscription_stmt
    : CREATE SUBSCRIPTION identifier CONNECTION STRING_LITERAL PUBLICATION identifier_list todo_fill_in
    ;

create_table_stmt
    : CREATE ((GLOBAL | LOCAL)? (TEMPORARY | TEMP) | UNLOGGED)? TABLE (IF NOT EXISTS)? name_
      OPEN_PAREN ((column_definition | table_constraint) (COMMA (column_definition | table_constraint))*)? CLOSE_PAREN
      (INHERITS OPEN_PAREN name_list CLOSE_PAREN)? (PARTITION BY todo_implement)? (USING index_method)?
      (WITH OPEN_PAREN option_list CLOSE_PAREN | WITHOUT OIDS)?
      (ON COMMIT (PRESERVE ROWS | DELETE ROWS | DROP))? (TABLESPACE identifier)?
    ;

create_table_as_stmt
    : CREATE ((GLOBAL | LOCAL)? (TEMPORARY | TEMP) | UNLOGGED)? TABLE (IF NOT EXISTS)? name_
      (OPEN_PAREN column_list CLOSE_PAREN)? (WITH OPEN_PAREN option_list CLOSE_PAREN | WITHOUT OIDS)?
      (ON COMMIT (PRESERVE ROWS | DELETE ROWS | DROP))? (TABLESPACE identifier)?
      AS (select_stmt | values_stmt | execute_stmt) (WITH NO? DATA)?
    ;

create_tablespace_stmt
    : CREATE TABLESPACE identifier (OWNER role_name)? LOCATION STRING_LITERAL (WITH OPEN_PAREN option_list CLOSE_PAREN)?
    ;

create_text_search_config_stmt
    : CREATE TEXT SEARCH CONFIGURATION name_ OPEN_PAREN (PARSER | COPY) EQUAL name_ CLOSE_PAREN
    ;

create_text_search_dict_stmt
    : CREATE TEXT SEARCH DICTIONARY name_ OPEN_PAREN option_list CLOSE_PAREN
    ;

create_text_search_parser_stmt
    : CREATE TEXT SEARCH PARSER name_ OPEN_PAREN option_list CLOSE_PAREN
    ;

create_text_search_template_stmt
    : CREATE TEXT SEARCH TEMPLATE name_ OPEN_PAREN option_list CLOSE_PAREN
    ;

create_transform_stmt
    : CREATE (OR REPLACE)? TRANSFORM FOR data_type LANGUAGE identifier
      OPEN_PAREN todo_implement (COMMA todo_implement)* CLOSE_PAREN
    ;

create_trigger_stmt
    : CREATE (OR REPLACE)? CONSTRAINT? TRIGGER identifier (BEFORE | AFTER | INSTEAD OF) todo_fill_in
    ;

create_type_stmt
    : CREATE TYPE name_
      ( AS OPEN_PAREN (column_definition (COMMA column_definition)*)? CLOSE_PAREN
      | AS ENUM OPEN_PAREN (STRING_LITERAL (COMMA STRING_LITERAL)*)? CLOSE_PAREN
      | AS RANGE OPEN_PAREN option_list CLOSE_PAREN
      | OPEN_PAREN option_list CLOSE_PAREN
      )?
    ;

create_user_stmt
    : CREATE USER role_name (WITH? alter_role_options)?
    ;

create_user_mapping_stmt
    : CREATE USER MAPPING (IF NOT EXISTS)? FOR (role_name | USER) SERVER identifier create_foreign_data_options?
    ;

create_view_stmt
    : CREATE (OR REPLACE)? (TEMP | TEMPORARY)? RECURSIVE? VIEW name_ (OPEN_PAREN name_list CLOSE_PAREN)?
      (WITH OPEN_PAREN option_list CLOSE_PAREN)? AS select_stmt (WITH (CASCADED | LOCAL)? CHECK OPTION)?
    ;

deallocate_stmt
    : DEALLOCATE PREPARE? (ALL | identifier)
    ;

declare_stmt
    : DECLARE identifier BINARY? INSENSITIVE? (NO? SCROLL)? CURSOR ((WITH | WITHOUT) HOLD)? FOR (select_stmt | values_stmt)
    ;

delete_stmt
    : with_clause? DELETE FROM table_name_ (AS? alias)? (USING from_item (COMMA from_item)*)?
      (where_clause | WHERE CURRENT OF identifier)? returning_clause?
    ;

discard_stmt
    : DISCARD (ALL | PLANS | SEQUENCES | TEMPORARY | TEMP)
    ;

drop_stmt
    : drop_access_method_stmt
    | drop_aggregate_stmt
    | drop_cast_stmt
    | drop_collation_stmt
    | drop_conversion_stmt
    | drop_database_stmt
    | drop_domain_stmt
    | drop_event_trigger_stmt
    | drop_extension_stmt
    | drop_foreign_data_wrapper_stmt
    | drop_foreign_table_stmt
    | drop_function_stmt
    | drop_group_stmt
    | drop_index_stmt
    | drop_language_stmt
    | drop_materialized_view_stmt
    | drop_operator_class_stmt
    | drop_operator_family_stmt
    | drop_operator_stmt
    | drop_owned_stmt
    | drop_policy_stmt
    | drop_publication_stmt
    | drop_role_stmt
    | drop_rule_stmt
    | drop_schema_stmt
    | drop_sequence_stmt
    | drop_server_stmt
    | drop_statistics_stmt
    | drop_subscription_stmt
    | drop_table_stmt
    | drop_tablespace_stmt
    | drop_text_search_config_stmt
    | drop_text_search_dict_stmt
    | drop_text_search_parser_stmt
    | drop_text_search_template_stmt
    | drop_transform_stmt
    | drop_trigger_stmt
    | drop_type_stmt
    | drop_user_mapping_stmt
    | drop_user_stmt
    | drop_view_stmt
    ;

drop_access_method_stmt
    : DROP ACCESS METHOD (IF EXISTS)? identifier (CASCADE | RESTRICT)?
    ;

drop_aggregate_stmt
    : DROP AGGREGATE (IF EXISTS)? aggregate_signature (COMMA aggregate_signature)* (CASCADE | RESTRICT)?
    ;

drop_cast_stmt
    : DROP CAST (IF EXISTS)? OPEN_PAREN data_type AS data_type CLOSE_PAREN (CASCADE | RESTRICT)?
    ;

drop_collation_stmt
    : DROP COLLATION (IF EXISTS)? name_list (CASCADE | RESTRICT)?
    ;

drop_conversion_stmt
    : DROP CONVERSION (IF EXISTS)? name_list (CASCADE | RESTRICT)?
    ;

drop_database_stmt
    : DROP DATABASE (IF EXISTS)? identifier
    ;

drop_domain_stmt
    : DROP DOMAIN (IF EXISTS)? name_list (CASCADE | RESTRICT)?
    ;

drop_event_trigger_stmt
    : DROP EVENT TRIGGER (IF EXISTS)? identifier (CASCADE | RESTRICT)?
    ;

drop_extension_stmt
    : DROP EXTENSION (IF EXISTS)? name_list (CASCADE | RESTRICT)?
    ;

drop_foreign_data_wrapper_stmt
    : DROP FOREIGN DATA WRAPPER (IF EXISTS)? name_list (CASCADE | RESTRICT)?
    ;

drop_foreign_table_stmt
    : DROP FOREIGN TABLE (IF EXISTS)? name_list (CASCADE | RESTRICT)?
    ;

drop_function_stmt
    : DROP (FUNCTION | PROCEDURE) (IF EXISTS)? func_sig_list (CASCADE | RESTRICT)?
    ;

drop_group_stmt
    : DROP GROUP (IF EXISTS)? role_name_list
    ;

drop_index_stmt
    : DROP INDEX CONCURRENTLY? (IF EXISTS)? name_list (CASCADE | RESTRICT)?
    ;

drop_language_stmt
    : DROP PROCEDURAL? LANGUAGE (IF EXISTS)? identifier (CASCADE | RESTRICT)?
    ;

drop_materialized_view_stmt
    : DROP MATERIALIZED VIEW (IF EXISTS)? name_list (CASCADE | RESTRICT)?
    ;

drop_operator_stmt
    : DROP OPERATOR (IF EXISTS)? (identifier DOT)? oper OPEN_PAREN (data_type | NONE) COMMA (data_type | NONE) CLOSE_PAREN
      (COMMA (identifier DOT)? oper OPEN_PAREN (data_type | NONE) COMMA (data_type | NONE) CLOSE_PAREN)*
      (CASCADE | RESTRICT)?
    ;

drop_operator_class_stmt
    : DROP OPERATOR CLASS (IF EXISTS)? name_ USING index_method (CASCADE | RESTRICT)?
    ;

drop_operator_family_stmt
    : DROP OPERATOR FAMILY (IF EXISTS)? name_ USING index_method (CASCADE | RESTRICT)?
    ;

drop_owned_stmt
    : DROP OWNED BY role_name_list (CASCADE | RESTRICT)?
    ;

drop_policy_stmt
    : DROP POLICY (IF EXISTS)? identifier ON name_ (CASCADE | RESTRICT)?
    ;

drop_publication_stmt
    : DROP PUBLICATION (IF EXISTS)? name_list (CASCADE | RESTRICT)?
    ;

drop_role_stmt
    : DROP ROLE (IF EXISTS)? role_name_list
    ;

drop_rule_stmt
    : DROP RULE (IF EXISTS)? identifier ON name_ (CASCADE | RESTRICT)?
    ;

drop_schema_stmt
    : DROP SCHEMA (IF EXISTS)? name_list (CASCADE | RESTRICT)?
    ;

drop_sequence_stmt
    : DROP SEQUENCE (IF EXISTS)? name_list (CASCADE | RESTRICT)?
    ;

drop_server_stmt
    : DROP SERVER (IF EXISTS)? name_list (CASCADE | RESTRICT)?
    ;

drop_statistics_stmt
    : DROP STATISTICS (IF EXISTS)? name_list
    ;

drop_subscription_stmt
    : DROP SUBSCRIPTION (IF EXISTS)? identifier (CASCADE | RESTRICT)?
    ;

drop_table_stmt
    : DROP TABLE (IF EXISTS)? name_list (CASCADE | RESTRICT)?
    ;

drop_tablespace_stmt
    : DROP TABLESPACE (IF EXISTS)? identifier
    ;

drop_text_search_config_stmt
    : DROP TEXT SEARCH CONFIGURATION (IF EXISTS)? name_ (CASCADE | RESTRICT)?
    ;

drop_text_search_dict_stmt
    : DROP TEXT SEARCH DICTIONARY (IF EXISTS)? name_ (CASCADE | RESTRICT)?
    ;

drop_text_search_parser_stmt
    : DROP TEXT SEARCH PARSER (IF EXISTS)? name_ (CASCADE | RESTRICT)?
    ;

drop_text_search_template_stmt
    : DROP TEXT SEARCH TEMPLATE (IF EXISTS)? name_ (CASCADE | RESTRICT)?
    ;

drop_transform_stmt
    : DROP TRANSFORM (IF EXISTS)? FOR data_type LANGUAGE identifier (CASCADE | RESTRICT)?
    ;

drop_trigger_stmt
    : DROP TRIGGER (IF EXISTS)? identifier ON name_ (CASCADE | RESTRICT)?
    ;

drop_type_stmt
    : DROP TYPE (IF EXISTS)? name_list (CASCADE | RESTRICT)?
    ;

drop_user_stmt
    : DROP USER (IF EXISTS)? role_name_list
    ;

drop_user_mapping_stmt
    : DROP USER MAPPING (IF EXISTS)? FOR (role_name | USER) SERVER identifier
    ;

drop_view_stmt
    : DROP VIEW (IF EXISTS)? name_list (CASCADE | RESTRICT)?
    ;

execute_stmt
    : EXECUTE identifier (OPEN_PAREN expr_list CLOSE_PAREN)?
    ;

explain_stmt
    : EXPLAIN (OPEN_PAREN explain_parameter (COMMA explain_parameter)* CLOSE_PAREN | (ANALYZE | ANALYSE)? VERBOSE?) stmt
    ;

fetch_stmt
    : FETCH todo_fill_in
    ;

grant_stmt
    : GRANT todo_fill_in
    ;

import_foreign_schema_stmt
    : IMPORT FOREIGN SCHEMA identifier ((LIMIT TO | EXCEPT) OPEN_PAREN name_list CLOSE_PAREN)?
      FROM SERVER identifier INTO identifier create_foreign_data_options?
    ;

insert_stmt
    : with_clause? INSERT INTO name_ (AS alias)? (OPEN_PAREN column_list CLOSE_PAREN)?
      (OVERRIDING (SYSTEM | USER) VALUE)? (DEFAULT VALUES | values_stmt | select_stmt)
      (ON CONFLICT (OPEN_PAREN todo_implement CLOSE_PAREN where_clause? | ON CONSTRAINT identifier)?
       DO (NOTHING | UPDATE updater_clause where_clause?))?
      returning_clause?
    ;

listen_stmt
    : LISTEN identifier
    ;

load_stmt
    : LOAD STRING_LITERAL
    ;

lock_stmt
    : LOCK TABLE? table_name_ (COMMA table_name_)* (IN todo_implement MODE)? NOWAIT?
    ;

move_stmt
    : MOVE todo_fill_in
    ;

notify_stmt
    : NOTIFY identifier (COMMA STRING_LITERAL)?
    ;

prepare_stmt
    : PREPARE identifier (OPEN_PAREN data_type_list CLOSE_PAREN)? AS stmt
    ;

prepare_transaction_stmt
    : PREPARE TRANSACTION STRING_LITERAL
    ;

reassign_owned_stmt
    : REASSIGN OWNED BY role_name_list TO role_name
    ;

refresh_materialized_view_stmt
    : REFRESH MATERIALIZED VIEW CONCURRENTLY? name_ (WITH NO? DATA)?
    ;

reindex_stmt
    : REINDEX (OPEN_PAREN VERBOSE CLOSE_PAREN)? (INDEX | TABLE | SCHEMA | DATABASE | SYSTEM) CONCURRENTLY? name_
    ;

release_savepoint_stmt
    : RELEASE SAVEPOINT? identifier
    ;

reset_stmt
    : RESET (ALL | TIME ZONE | SESSION AUTHORIZATION | TRANSACTION ISOLATION LEVEL | identifier)
    ;

revoke_stmt
    : REVOKE todo_fill_in
    ;

rollback_stmt
    : ROLLBACK (WORK | TRANSACTION)? (AND NO? CHAIN)?
    ;

rollback_prepared_stmt
    : ROLLBACK PREPARED STRING_LITERAL
    ;

rollback_to_savepoint_stmt
    : ROLLBACK (WORK | TRANSACTION)? TO SAVEPOINT? identifier
    ;

savepoint_stmt
    : SAVEPOINT identifier
    ;

security_label_stmt
    : SECURITY LABEL (FOR identifier)? ON todo_fill_in
    ;

select_stmt
    : with_clause?
      ( selector_clause from_clause? where_clause? group_by_clause? having_clause? window_clause?
      | OPEN_PAREN select_stmt CLOSE_PAREN
      | values_stmt
      )
      combine_clause? order_by_clause? limit_clause? offset_clause? fetch_clause? for_clause?
    ;

select_into_stmt
    : with_clause? selector_clause INTO (TEMPORARY | TEMP | UNLOGGED)? TABLE? name_
      from_clause? where_clause? group_by_clause? having_clause? window_clause?
      combine_clause? order_by_clause? limit_clause? offset_clause? fetch_clause? for_clause?
    ;

with_clause
    : WITH RECURSIVE? with_expr (COMMA with_expr)*
    ;

with_expr
    : identifier (OPEN_PAREN column_list CLOSE_PAREN)? AS (NOT? MATERIALIZED)?
      OPEN_PAREN (select_stmt | insert_stmt | update_stmt | delete_stmt) CLOSE_PAREN
    ;

set_stmt
    : SET (SESSION | LOCAL)?
      ( TIME ZONE (LOCAL | DEFAULT | param_value)
      | (SCHEMA | NAMES) STRING_LITERAL
      | identifier (TO | EQUAL) (DEFAULT | param_value (COMMA param_value)*)
      )
    ;

set_constraints_stmt
    : SET CONSTRAINTS (ALL | name_list) (DEFERRED | IMMEDIATE)
    ;

set_role_stmt
    : SET (SESSION | LOCAL)? ROLE (NONE | role_name)
    | RESET ROLE
    ;

set_session_authorization_stmt
    : SET (SESSION | LOCAL)? SESSION AUTHORIZATION (DEFAULT | role_name)
    | RESET SESSION AUTHORIZATION
    ;

transaction_mode
    : ISOLATION LEVEL (SERIALIZABLE | REPEATABLE READ | READ COMMITTED | READ UNCOMMITTED)
    | READ WRITE
    | READ ONLY
    | NOT? DEFERRABLE
    ;

transaction_mode_list
    : transaction_mode (COMMA? transaction_mode)*
    ;

set_transaction_stmt
    : SET TRANSACTION (SNAPSHOT STRING_LITERAL | transaction_mode_list)
    | SET SESSION CHARACTERISTICS AS TRANSACTION transaction_mode_list
    ;

show_stmt
    : SHOW (ALL | TIME ZONE | TRANSACTION ISOLATION LEVEL | SESSION AUTHORIZATION | identifier)
    ;

truncate_stmt
    : TRUNCATE TABLE? table_name_ (COMMA table_name_)* ((RESTART | CONTINUE) IDENTITY)? (CASCADE | RESTRICT)?
    ;

unlisten_stmt
    : UNLISTEN (STAR | identifier)
    ;

update_stmt
    : with_clause? UPDATE table_name_ (AS? alias)? updater_clause from_clause?
      (where_clause | WHERE CURRENT OF identifier)? returning_clause?
    ;

vacuum_opt
    : (FULL | FREEZE | VERBOSE | ANALYZE | ANALYSE | identifier) param_value?
    ;

vacuum_opt_list
    : vacuum_opt (COMMA vacuum_opt)*
    ;

vacuum_stmt
    : VACUUM (OPEN_PAREN vacuum_opt_list CLOSE_PAREN | FULL? FREEZE? VERBOSE? (ANALYZE | ANALYSE)?)
      (table_name_ (OPEN_PAREN column_list CLOSE_PAREN)? (COMMA table_name_ (OPEN_PAREN column_list CLOSE_PAREN)?)*)?
    ;

values_stmt
    : VALUES expr_list_list
    ;

selector_clause
    : SELECT (ALL | DISTINCT (ON OPEN_PAREN expr_list CLOSE_PAREN)?)?
      ((STAR | expr (AS? column_alias)?) (COMMA (STAR | expr (AS? column_alias)?))*)?
    ;

from_clause
    : FROM from_item (COMMA from_item)*
    ;

where_clause
    : WHERE bool_expr
    ;

group_by_clause
    : GROUP BY (ALL | DISTINCT)? grouping_elem_list
    ;

grouping_elem
    : OPEN_PAREN CLOSE_PAREN
    | (ROLLUP | CUBE) OPEN_PAREN expr_list CLOSE_PAREN
    | GROUPING SETS OPEN_PAREN grouping_elem_list CLOSE_PAREN
    | expr
    ;

grouping_elem_list
    : grouping_elem (COMMA grouping_elem)*
    ;

having_clause
    : HAVING bool_expr
    ;

column_list
    : column_name (COMMA column_name)*
    ;

explain_parameter
    : (ANALYZE | ANALYSE | VERBOSE | identifier) param_value?
    ;

frame
    : BETWEEN frame_start AND frame_end
    | frame_start
    ;

frame_start
    : UNBOUNDED (PRECEDING | FOLLOWING)
    | CURRENT ROW
    | expr (PRECEDING | FOLLOWING)
    ;

frame_end
    : UNBOUNDED (PRECEDING | FOLLOWING)
    | CURRENT ROW
    | expr (PRECEDING | FOLLOWING)
    ;

frame_clause
    : (RANGE | ROWS | GROUPS) frame (EXCLUDE (CURRENT ROW | GROUP | TIES | NO OTHERS))?
    ;

window_definition
    : window_name? (PARTITION BY expr_list)? order_by_clause? frame_clause?
    ;

window_clause
    : WINDOW window_name AS OPEN_PAREN window_definition CLOSE_PAREN
      (COMMA window_name AS OPEN_PAREN window_definition CLOSE_PAREN)*
    ;

combine_clause
    : (UNION | INTERSECT | EXCEPT) (ALL | DISTINCT)? select_stmt
    ;

order_by_clause
    : ORDER BY order_by_item (COMMA order_by_item)*
    ;

order_by_item
    : expr (ASC | DESC | USING oper)? (NULLS (FIRST | LAST))?
    ;

limit_clause
    : LIMIT (ALL | expr)
    ;

offset_clause
    : OFFSET expr (ROW | ROWS)?
    ;

fetch_clause
    : FETCH (FIRST | NEXT) expr? (ROW | ROWS) (ONLY | WITH TIES)
    ;

for_clause
    : FOR (UPDATE | NO KEY UPDATE | SHARE | KEY SHARE) (OF name_list)? (NOWAIT | SKIP_ LOCKED)?
    ;

updater_clause
    : SET updater_expr (COMMA updater_expr)*
    ;

updater_expr
    : column_name (OPEN_BRACKET expr CLOSE_BRACKET)? EQUAL expr
    | OPEN_PAREN column_list CLOSE_PAREN EQUAL ROW? OPEN_PAREN expr_list CLOSE_PAREN
    | OPEN_PAREN column_list CLOSE_PAREN EQUAL OPEN_PAREN select_stmt CLOSE_PAREN
    ;

returning_clause
    : RETURNING (STAR | expr (AS? column_alias)?) (COMMA (STAR | expr (AS? column_alias)?))*
    ;

// Operators bind as in PostgreSQL: the earlier alternative binds tighter.
expr
    : OPEN_PAREN select_stmt CLOSE_PAREN
    | OPEN_PAREN expr CLOSE_PAREN (DOT (identifier | STAR))?
    | OPEN_PAREN expr COMMA expr_list CLOSE_PAREN
    | ROW OPEN_PAREN expr_list? CLOSE_PAREN
    | EXISTS OPEN_PAREN select_stmt CLOSE_PAREN
    | (ANY | SOME | ALL) OPEN_PAREN (select_stmt | expr) CLOSE_PAREN
    | CAST OPEN_PAREN expr AS data_type CLOSE_PAREN
    | case_expr
    | array_cons_expr
    | func_call
    | data_type STRING_LITERAL
    | identifier DOT STAR
    | identifier
    | INTEGER_LITERAL
    | NUMERIC_LITERAL
    | STRING_LITERAL+
    | PARAM
    | TRUE
    | FALSE
    | NULL
    | DEFAULT
    | CURRENT_DATE | CURRENT_TIME | CURRENT_TIMESTAMP | LOCALTIME | LOCALTIMESTAMP
    | CURRENT_USER | CURRENT_ROLE | SESSION_USER | USER | CURRENT_CATALOG | CURRENT_SCHEMA
    | expr DOUBLE_COLON data_type
    | expr OPEN_BRACKET expr (COLON expr)? CLOSE_BRACKET
    | expr COLLATE name_
    | expr AT TIME ZONE expr
    | <assoc = right> (PLUS | MINUS) expr
    | expr CARET expr
    | expr (STAR | SLASH | PERCENT) expr
    | expr (PLUS | MINUS) expr
    | expr oper expr
    | oper expr
    | expr NOT? (LIKE | ILIKE | SIMILAR TO) expr (ESCAPE expr)?
    | expr NOT? BETWEEN SYMMETRIC? expr AND expr
    | expr NOT? IN OPEN_PAREN (select_stmt | expr_list) CLOSE_PAREN
    | expr (LT | GT | EQUAL | LTE | GTE | NOT_EQUAL) expr
    | expr IS NOT? (NULL | TRUE | FALSE | UNKNOWN | DISTINCT FROM expr)
    | expr (ISNULL | NOTNULL)
    | <assoc = right> NOT expr
    | expr AND expr
    | expr OR expr
    ;

bool_expr
    : expr
    ;

case_expr
    : CASE expr? (WHEN bool_expr THEN expr)+ (ELSE expr)? END
    ;

expr_list
    : expr (COMMA expr)*
    ;

expr_list_list
    : OPEN_PAREN expr_list CLOSE_PAREN (COMMA OPEN_PAREN expr_list CLOSE_PAREN)*
    ;

func_sig_arg
    : (IN | OUT | INOUT | VARIADIC)? identifier? data_type ((DEFAULT | EQUAL) expr)?
    ;

func_sig_arg_list
    : func_sig_arg (COMMA func_sig_arg)*
    ;

func_sig
    : name_ (OPEN_PAREN func_sig_arg_list? CLOSE_PAREN)?
    ;

func_sig_list
    : func_sig (COMMA func_sig)*
    ;

type_name
    : DOUBLE PRECISION
    | (CHARACTER | CHAR | NCHAR | NATIONAL (CHARACTER | CHAR)) VARYING?
    | BIT VARYING?
    | TIMESTAMP
    | TIME
    | INTERVAL
    | identifier
    ;

timezone
    : (WITH | WITHOUT) TIME ZONE
    ;

oper
    : OPERATOR_SYMBOL
    | CONCAT
    | STAR | SLASH | PERCENT | CARET | PLUS | MINUS
    | LT | GT | EQUAL | LTE | GTE | NOT_EQUAL
    | OPERATOR OPEN_PAREN (identifier DOT)? oper CLOSE_PAREN
    ;

aggregate
    : func_name OPEN_PAREN (STAR | (ALL | DISTINCT | VARIADIC)? expr_list order_by_clause?)? CLOSE_PAREN
      (WITHIN GROUP OPEN_PAREN order_by_clause CLOSE_PAREN)?
      (FILTER OPEN_PAREN WHERE bool_expr CLOSE_PAREN)?
      (OVER (window_name | OPEN_PAREN window_definition CLOSE_PAREN))?
    ;

name_
    : identifier
    ;

name_list
    : name_ (COMMA name_)*
    ;

identifier_list
    : identifier (COMMA identifier)*
    ;

option_expr
    : identifier (EQUAL? param_value)?
    ;

option_list
    : option_expr (COMMA option_expr)*
    ;

table_name_
    : ONLY OPEN_PAREN name_ CLOSE_PAREN
    | ONLY? name_ STAR?
    ;

data_type
    : SETOF? type_name (OPEN_PAREN expr_list CLOSE_PAREN)? timezone?
      (ARRAY (OPEN_BRACKET INTEGER_LITERAL? CLOSE_BRACKET)? | (OPEN_BRACKET INTEGER_LITERAL? CLOSE_BRACKET)+)?
    ;

data_type_list
    : data_type (COMMA data_type)*
    ;

index_method
    : identifier
    ;

func_name
    : identifier
    | LEFT
    | RIGHT
    ;

func_call
    : EXTRACT OPEN_PAREN identifier FROM expr CLOSE_PAREN
    | POSITION OPEN_PAREN expr IN expr CLOSE_PAREN
    | SUBSTRING OPEN_PAREN expr (FROM expr)? (FOR expr)? CLOSE_PAREN
    | TRIM OPEN_PAREN (BOTH | LEADING | TRAILING)? expr? FROM expr_list CLOSE_PAREN
    | aggregate
    ;

array_cons_expr
    : ARRAY OPEN_PAREN select_stmt CLOSE_PAREN
    | ARRAY? OPEN_BRACKET expr_list? CLOSE_BRACKET
    ;

from_item
    : from_item join_clause
    | OPEN_PAREN from_item CLOSE_PAREN with_column_alias?
    | LATERAL? OPEN_PAREN select_stmt CLOSE_PAREN with_column_alias?
    | LATERAL? func_call (WITH ORDINALITY)? with_column_alias?
    | table_name_ with_column_alias? (TABLESAMPLE func_call (REPEATABLE OPEN_PAREN expr CLOSE_PAREN)?)?
    ;

with_column_alias
    : AS? correlation_name (OPEN_PAREN (column_definition | column_alias) (COMMA (column_definition | column_alias))* CLOSE_PAREN)?
    ;

join_type
    : INNER
    | (LEFT | RIGHT | FULL) OUTER?
    ;

join_clause
    : CROSS JOIN from_item
    | NATURAL join_type? JOIN from_item
    | join_type? JOIN from_item predicate
    ;

predicate
    : ON bool_expr
    | USING OPEN_PAREN column_list CLOSE_PAREN
    ;

aggregate_signature
    : name_ OPEN_PAREN (STAR | func_sig_arg_list? (ORDER BY func_sig_arg_list)?) CLOSE_PAREN
    ;

column_constraint
    : (CONSTRAINT identifier)?
      ( NOT NULL
      | NULL
      | CHECK OPEN_PAREN bool_expr CLOSE_PAREN (NO INHERIT)?
      | DEFAULT expr
      | GENERATED (ALWAYS | BY DEFAULT) AS (IDENTITY (OPEN_PAREN todo_implement CLOSE_PAREN)? | OPEN_PAREN expr CLOSE_PAREN STORED)
      | UNIQUE index_parameters
      | PRIMARY KEY index_parameters
      | REFERENCES name_ (OPEN_PAREN column_name CLOSE_PAREN)? (MATCH (FULL | PARTIAL | SIMPLE))?
        (ON (DELETE | UPDATE) (NO ACTION | RESTRICT | CASCADE | SET NULL | SET DEFAULT))*
      )
      (NOT? DEFERRABLE)? (INITIALLY (DEFERRED | IMMEDIATE))?
    ;

column_constraints
    : column_constraint+
    ;

index_parameters
    : (INCLUDE OPEN_PAREN column_list CLOSE_PAREN)? (WITH OPEN_PAREN option_list CLOSE_PAREN)?
      (USING INDEX TABLESPACE identifier)?
    ;

exclude_element
    : (OPEN_PAREN expr CLOSE_PAREN | func_call | column_name) (COLLATE name_)? index_method? (ASC | DESC)? (NULLS (FIRST | LAST))?
    ;

table_constraint
    : (CONSTRAINT identifier)?
      ( CHECK OPEN_PAREN bool_expr CLOSE_PAREN (NO INHERIT)?
      | UNIQUE OPEN_PAREN column_list CLOSE_PAREN index_parameters
      | PRIMARY KEY OPEN_PAREN column_list CLOSE_PAREN index_parameters
      | EXCLUDE (USING index_method)? OPEN_PAREN exclude_element WITH oper (COMMA exclude_element WITH oper)* CLOSE_PAREN
        index_parameters where_clause?
      | FOREIGN KEY OPEN_PAREN column_list CLOSE_PAREN REFERENCES name_ (OPEN_PAREN column_list CLOSE_PAREN)?
        (MATCH (FULL | PARTIAL | SIMPLE))? (ON (DELETE | UPDATE) (NO ACTION | RESTRICT | CASCADE | SET NULL | SET DEFAULT))*
      )
      (NOT? DEFERRABLE)? (INITIALLY (DEFERRED | IMMEDIATE))?
    ;

role_name
    : PUBLIC
    | CURRENT_USER
    | CURRENT_ROLE
    | SESSION_USER
    | identifier
    ;

role_name_list
    : role_name (COMMA role_name)*
    ;

param_value
    : (PLUS | MINUS)? (INTEGER_LITERAL | NUMERIC_LITERAL)
    | STRING_LITERAL
    | TRUE
    | FALSE
    | ON
    | NULL
    | identifier
    ;

non_reserved_keyword
    : ABORT | ACCESS | ACTION | ADD | ADMIN | AFTER | AGGREGATE | ALSO | ALTER | ALWAYS | AT | AUTHORIZATION
    | BEFORE | BINARY | BIT | BY | BYPASSRLS | CASCADE | CASCADED | CHAIN | CHAR | CHARACTER | CHARACTERISTICS
    | CLASS | CLOSE | CLUSTER | COLLATION | COMMENT | COMMIT | COMMITTED | CONFIGURATION | CONFLICT
    | CONNECTION | CONSTRAINTS | CONTINUE | CONVERSION | COPY | CREATEDB | CREATEROLE | CUBE | CURRENT
    | CURSOR | DATA | DATABASE | DEALLOCATE | DECLARE | DEFERRED | DELETE | DEPENDS | DICTIONARY | DISABLE
    | DISCARD | DOMAIN | DOUBLE | DROP | ENABLE | ENCRYPTED | ENUM | ESCAPE | EVENT | EXCLUDE | EXECUTE
    | EXPLAIN | EXTENSION | EXTRACT | FAMILY | FILTER | FIRST | FOLLOWING | FUNCTION | GENERATED | GLOBAL
    | GROUPING | GROUPS | HANDLER | HOLD | IDENTITY | IF | IMMEDIATE | IMPORT | INCLUDE | INDEX | INHERIT
    | INHERITS | INOUT | INSENSITIVE | INSERT | INSTEAD | INTERVAL | ISOLATION | KEY | LABEL | LANGUAGE
    | LARGE | LAST | LEVEL | LISTEN | LOAD | LOCAL | LOCATION | LOCK | LOCKED | LOGIN | MAPPING | MATCH
    | MATERIALIZED | METHOD | MODE | MOVE | NAMES | NATIONAL | NCHAR | NEXT | NO | NOBYPASSRLS | NOCREATEDB
    | NOCREATEROLE | NOINHERIT | NOLOGIN | NONE | NOREPLICATION | NOSUPERUSER | NOTHING | NOTIFY | NOWAIT
    | NULLS | OBJECT | OF | OIDS | OPERATOR | OPTION | OPTIONS | ORDINALITY | OTHERS | OUT | OVER | OVERRIDING
    | OWNED | OWNER | PARSER | PARTIAL | PARTITION | PASSWORD | PERMISSIVE | PLANS | POLICY | POSITION
    | PRECEDING | PRECISION | PREPARE | PREPARED | PRESERVE | PRIVILEGES | PROCEDURAL | PROCEDURE | PUBLIC
    | PUBLICATION | RANGE | READ | REASSIGN | RECURSIVE | REFRESH | REINDEX | RELEASE | RENAME | REPEATABLE
    | REPLACE | REPLICATION | RESET | RESTART | RESTRICT | RESTRICTIVE | REVOKE | ROLE | ROLLBACK | ROLLUP
    | ROW | ROWS | RULE | SAVEPOINT | SCHEMA | SCROLL | SEARCH | SECURITY | SEQUENCE | SEQUENCES
    | SERIALIZABLE | SERVER | SESSION | SET | SETOF | SETS | SHARE | SHOW | SIMPLE | SKIP_ | SNAPSHOT
    | STATISTICS | STORAGE | STORED | SUBSCRIPTION | SUBSTRING | SUPERUSER | SYSID | SYSTEM | TABLESPACE
    | TEMP | TEMPLATE | TEMPORARY | TEXT | TIES | TIME | TIMESTAMP | TRANSACTION | TRANSFORM | TRIGGER | TRIM
    | TRUNCATE | TRUSTED | TYPE | UNBOUNDED | UNCOMMITTED | UNKNOWN | UNLISTEN | UNLOGGED | UNTIL | UPDATE
    | VACUUM | VALID | VALIDATE | VALIDATOR | VALUE | VARYING | VERSION | VIEW | WITHIN | WITHOUT | WORK
    | WRAPPER | WRITE | ZONE
    ;

// A name, qualified or not: its parts are read through IdentifierContext.identifier().
identifier
    : (IDENTIFIER | QUOTED_IDENTIFIER | non_reserved_keyword)
      (DOT (IDENTIFIER | QUOTED_IDENTIFIER | non_reserved_keyword))*
    ;

// The rest of a statement whose parts no caller reads, up to the statement's end.
todo_fill_in
    : ~SEMI*
    ;

// One balanced item of a list whose inner parts no caller reads: stops at a comma or a
// closing parenthesis outside its own parentheses.
todo_implement
    : (~(OPEN_PAREN | CLOSE_PAREN | SEMI | COMMA) | OPEN_PAREN todo_implement (COMMA todo_implement)* CLOSE_PAREN)*
    ;

correlation_name
    : identifier
    ;

column_name
    : identifier
    ;

alias
    : identifier
    ;

column_alias
    : identifier
    ;

column_definition
    : column_name data_type (COLLATE name_)? column_constraints?
    ;

window_name
    : identifier
    ;
