// Stand-in for Microsoft SQL Server: listens on 127.0.0.1 at the port given on the command line,
// speaks the part of TDS 7.4 that Mono's System.Data.SqlClient uses and runs every batch on a
// SQLite database file (created from schema.sql when it is absent).
using System.Net;
using System.Net.Sockets;
using System.Text;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    public static class Program
    {
        /// <summary>
        /// Usage: SqlServer PORT [DATABASE_FILE]
        /// </summary>
        public static void Main(string[] args)
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            var port = int.Parse(args[0]);
            var databaseFile = Path.GetFullPath(args.Length > 1 ? args[1] : "translations.db");
            if (!File.Exists(databaseFile))
            {
                using var db = new SqliteConnection("Data Source=" + databaseFile);
                db.Open();
                using var command = db.CreateCommand();
                command.CommandText = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "schema.sql"));
                command.ExecuteNonQuery();
            }

            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine($"Listening on 127.0.0.1:{port}, database {databaseFile}");
            while (true)
            {
                var client = listener.AcceptTcpClient();
                var thread = new Thread(() => new TdsSession(client, databaseFile).Run()) { IsBackground = true };
                thread.Start();
            }
        }
    }
}
