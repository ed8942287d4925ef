/*
 * Gives each test its own database server process on a free loopback port, with the database file
 * in a temporary folder, plus helpers to run SQL against it. OpenWindow writes
 * translationSettings.json beside the test assembly, opens Form1 and selects that connection and a
 * language. Messages runs a window call while closing and recording each message box it shows.
 * Dispose stops the process and removes the folder, so every instance must be disposed, which the
 * tests do with using declarations.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ELTADOR.BPS.TranslationImportExport.Tests
{
    /// <summary>
    /// The SQL Server stand-in on a free port with a fresh database, and the main window connected
    /// to it the way a user connects.
    /// </summary>
    public sealed class StandIn : IDisposable
    {
        /// <summary>
        /// Started in the constructor and killed in Dispose.
        /// </summary>
        private readonly Process server;
        /// <summary>
        /// A unique folder per instance holds the database file and every workbook a test writes.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "tie-" + Guid.NewGuid().ToString("N"));

        public StandIn()
        {
            Directory.CreateDirectory(folder);
            // Binding to port 0 lets the system choose a free port, which is read back and
            // released before the server takes it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var root = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the test output directory until a folder containing stubs is found,
            // where the server build is searched for.
            while (!Directory.Exists(Path.Combine(root, "stubs")))
            {
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            }

            var serverDll = Directory.GetFiles(Path.Combine(root, "stubs", "SqlServer", "bin"), "SqlServer.dll", SearchOption.AllDirectories).First();
            server = Process.Start(new ProcessStartInfo("dotnet", $"\"{serverDll}\" {port} \"{Path.Combine(folder, "bps.db")}\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            // Blocks until the server writes its first line of output, taken as the signal that it
            // accepts connections.
            server.StandardOutput.ReadLine();
            // Pooling=false makes every SqlConnection open a new connection instead of reusing one
            // from a pool.
            ConnectionString = $"Data Source=127.0.0.1,{port};Initial Catalog=BPS;User ID=sa;Password=sa;Encrypt=false;Pooling=false";
        }

        public string ConnectionString { get; }

        /// <summary>
        /// A file path in this test's own folder.
        /// </summary>
        public string File(string name) => Path.Combine(folder, name);

        /// <summary>
        /// Runs one batch with no result; several statements may be joined with semicolons, as the
        /// tests do.
        /// </summary>
        public void Execute(string sql)
        {
            using var conn = new SqlConnection(ConnectionString);
            conn.Open();
            new SqlCommand(sql, conn).ExecuteNonQuery();
        }

        /// <summary>
        /// Fills a DataTable with SQLHelper.GetDataTableFromSQL on a connection opened and closed
        /// for this one call.
        /// </summary>
        public DataTable Query(string sql)
        {
            using var conn = new SqlConnection(ConnectionString);
            conn.Open();
            return SQLHelper.GetDataTableFromSQL(conn, sql);
        }

        /// <summary>
        /// Returns the first cell of the first row; a query with no rows throws.
        /// </summary>
        public object Scalar(string sql) => Query(sql).Rows[0][0];

        /// <summary>
        /// Opens the main window with translationSettings.json naming the given connection, picks
        /// that connection and then the language.
        /// </summary>
        public Form1 OpenWindow(List<string> messages, string connectionString = null, long languageId = 2)
        {
            // The settings file sits in the base directory shared by all tests, which is why test
            // parallelization is disabled for the assembly.
            System.IO.File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "translationSettings.json"),
                "{\"ConnectionStrings\": {\"test\": \"" + (connectionString ?? ConnectionString) + "\"}}");
            var form = new Form1();
            form.Show();
            // Selecting the connection is what connects and loads the lists; messages shown during
            // it, such as a failed connection or a refused version, go into the caller's list.
            messages.AddRange(Messages(() => form.connectionComboBox.SelectedItem = "test"));
            // The language is set only when the list has a data source, so an unbound list is left
            // alone.
            if (form.languageComboBox.DataSource != null)
            {
                form.languageComboBox.SelectedValue = languageId;
            }

            return form;
        }

        /// <summary>
        /// Runs the action while closing every message box it shows; returns their texts.
        /// </summary>
        public static List<string> Messages(Action action)
        {
            var texts = new List<string>();
            // A Windows Forms timer ticks on the UI thread; while a modal box is open its message
            // loop keeps the ticks running, so the box is found and closed and the action can
            // return.
            using var timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                // Matches forms by the type name MessageBoxForm and copies the list first, because
                // closing a form changes Application.OpenForms.
                foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                {
                    // The text is read from the private msgbox_text field through reflection.
                    texts.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                    box.Close();
                }
            };
            timer.Start();
            action();
            // Texts come back in the order the boxes were closed; the list is empty when none was
            // shown.
            return texts;
        }

        public void Dispose()
        {
            // Waits for exit so the process no longer holds bps.db open before the folder is
            // deleted recursively.
            server.Kill();
            server.WaitForExit();
            Directory.Delete(folder, true);
        }
    }
}
