/*
 * Provides the SQL helpers used by the sheet generators. Two existence checks run through
 * ExportHelper.GetDataTableFromSQL, and each returns true exactly when its batch returns a row.
 * EscapeLiteral is applied by every generator here to values spliced into quoted SQL literals.
 */
using System;
using System.Data.SqlClient;

namespace ELTADOR.BPS.TranslationImportExport.ExportTranslation
{
    public static class SqlHelper
    {
        public static bool CheckIfTableExist(SqlConnection conn, string tableName)
        {
            // The batch selects 1 only when a matching name exists in INFORMATION_SCHEMA.TABLES,
            // which lists views as well as tables in any schema.
            var sqlstatement = $@" IF EXISTS (SELECT * FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = N'{EscapeLiteral(tableName)}')
                BEGIN
                   select 1 
                END
                ";

            var data = ExportHelper.GetDataTableFromSQL(conn, sqlstatement);
            if (data.Rows.Count > 0)
            {
                return true;
            }

            return false;
        }

        public static bool CheckIfColumnExist(SqlConnection conn, string tableName, string columnName)
        {
            // The column must belong to the object that Object_ID resolves tableName to. When
            // nothing resolves, no row comes back and the result is false.
            var sqlstatement = $@" declare @sql varchar(max)
                            IF EXISTS(
                                SELECT *
                                FROM sys.columns 
                                WHERE Name      = N'{EscapeLiteral(columnName)}'
                                  AND Object_ID = Object_ID(N'{EscapeLiteral(tableName)}'))
                            BEGIN
                             select 1
                            END";

            var data = ExportHelper.GetDataTableFromSQL(conn, sqlstatement);
            if (data.Rows.Count > 0)
            {
                return true;
            }

            return false;
        }

        internal static string EscapeLiteral(string value)
        {
            // Doubles each single quote so the value stays inside its quoted literal; for example,
            // it's becomes it''s. A null value comes back as null.
            return value?.Replace("'", "''");
        }
    }
}
