/*
 * Decides whether the connected database is recent enough. A BranchNumber containing an underscore
 * is judged by the branch rule; otherwise the DBVersion parameter is compared with a fixed
 * threshold. Both reads take the first cell of a GlobalParameters query, so those parameter rows
 * must exist.
 */
using System;
using System.Data.SqlClient;
using System.Linq;


namespace ELTADOR.BPS.TranslationImportExport
{
    /// <summary>
    /// Work only with main and branch numbers
    /// </summary>
    public static class DBVersionProvider
    {
        public static bool IsSupportedVersion(SqlConnection conn)
        {
            string branch = GetBranchVersion(conn);

            if (!String.IsNullOrEmpty(branch))
                return IsSupportedBranchVersion(branch);
            else
               return IsSupportedMainVersion(conn);
        }
        private static string GetBranchVersion(SqlConnection conn)
        {
            string commandText = "select PRM_Value from GlobalParameters where PRM_Name = 'BranchNumber'";
            string BranchNumber = SQLHelper.GetDataTableFromSQL(conn, commandText).Rows[0][0].ToString();

            if (BranchNumber.Contains('_'))
                return BranchNumber;
            else
                return String.Empty;

         }
        private static bool IsSupportedBranchVersion(string branch)
        {
            // The underscores are stripped before parsing, so "8_31" becomes 831; any other
            // non-digit makes the branch unsupported.
            branch = branch.Replace("_", String.Empty);
            // After stripping, "8_40" gives 840 and passes, while "7_99" gives 799 and fails; the
            // 831 bound is inclusive.
            if (int.TryParse(branch, out var number) && number >= 831)
                return true;
            else
                return false;
        }
        private static bool IsSupportedMainVersion(SqlConnection conn)
        {
            string commandText = "select PRM_Value from GlobalParameters where PRM_Name = 'DBVersion'";
            // The test is strictly greater than 1380, so 1380 itself is unsupported. A non-numeric
            // value makes Convert.ToInt32 throw rather than return false.
            if (Convert.ToInt32(SQLHelper.GetDataTableFromSQL(conn, commandText).Rows[0][0].ToString()) > 1380)
                return true;
            else
                return false;
        }
    }
}
