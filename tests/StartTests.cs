/*
 * Checks what happens when the main window connects: the lists it fills on success, the version
 * gate on BranchNumber and DBVersion in GlobalParameters, and the message for a server that cannot
 * be reached. Each test starts its own database with StandIn and opens the window through
 * OpenWindow, collecting any message box texts shown while connecting.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ELTADOR.BPS.TranslationImportExport.Properties;
using Xunit;

namespace ELTADOR.BPS.TranslationImportExport.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartConnectsAndFillsTheLists()
        {
            using var db = new StandIn();
            // One definition and one application are inserted so the process and application lists
            // each have a single entry to show.
            db.Execute("insert into WFDefinitions (DEF_ID, DEF_Name) values (5, N'Urlopy'); insert into WFApplications (APP_ID, APP_Name) values (7, N'Kadry')");
            var messages = new List<string>();

            using var form = db.OpenWindow(messages);

            Assert.Empty(messages);
            Assert.True(form.exportProcessButton.Enabled);
            // The languages arrive in this order, read from the LAN_Name column of the bound
            // table.
            Assert.Equal(new[] { "Polish", "English (US)" }, ((DataTable)form.languageComboBox.DataSource).Rows.Cast<DataRow>().Select(r => r["LAN_Name"]));
            Assert.Equal("Urlopy", form.processComboBox.Text);
            Assert.Equal("Kadry", form.applicationComboBox.Text);
        }

        /// <summary>
        /// Only 2021 with 1381 is accepted among these cases; 2019_5 with 1400 and 2021 with 1380
        /// are refused, as are develop and feature_x even with 1381.
        /// </summary>
        [Theory]
        [InlineData("2019_5", "1400", false)]
        [InlineData("2021", "1380", false)]
        [InlineData("2021", "1381", true)]
        [InlineData("develop", "1381", false)]
        [InlineData("feature_x", "1381", false)]
        public void VersionGateRefusesWhatBothChecksDoNotAccept(string branchNumber, string dbVersion, bool supported)
        {
            using var db = new StandIn();
            // Both values are written into GlobalParameters before the window connects, since the
            // gate runs while connecting.
            db.Execute($"update GlobalParameters set PRM_Value = N'{branchNumber}' where PRM_Name = N'BranchNumber'; update GlobalParameters set PRM_Value = N'{dbVersion}' where PRM_Name = N'DBVersion'");
            var messages = new List<string>();

            using var form = db.OpenWindow(messages);

            Assert.Equal(supported ? new string[0] : new[] { Resources.UnableToUseToolInCurrentBPSVersion }, messages);
            // A refused version leaves the three buttons not all enabled; an accepted one enables
            // them all.
            Assert.Equal(supported, form.exportProcessButton.Enabled && form.exportApplicationButton.Enabled && form.importButton.Enabled);
        }

        [Fact]
        public void UnreachableDatabaseShowsTheConnectionMessage()
        {
            using var db = new StandIn();
            var messages = new List<string>();

            // Port 1 with a two-second timeout makes the connection fail quickly while the StandIn
            // server itself still runs.
            using var form = db.OpenWindow(messages, "Data Source=127.0.0.1,1;Initial Catalog=BPS;User ID=sa;Password=sa;Connect Timeout=2");

            Assert.Equal(new[] { Resources.UnableToConnectDatabase }, messages);
            Assert.False(form.importButton.Enabled);
        }
    }
}
