/*
 * Runs a query on the given connection and returns every result row in a new DataTable. Fill opens
 * a closed connection for the call and closes it again.
 */
using System.Data;
using System.Data.SqlClient;

#nullable enable

namespace ELTADOR.BPS.TranslationImportExport
{
    public static class SQLHelper
    {
        public static DataTable GetDataTableFromSQL(SqlConnection conn, string query)
        {
            using var cmd2 = new SqlCommand(query, conn);

            DataTable? dtUsers;
            using (var da = new SqlDataAdapter(cmd2))
            {
                dtUsers = new DataTable();
                da.Fill(dtUsers);
            }

            return dtUsers;
        }
    }
}
