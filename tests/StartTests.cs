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
            db.Execute("insert into WFDefinitions (DEF_ID, DEF_Name) values (5, N'Urlopy'); insert into WFApplications (APP_ID, APP_Name) values (7, N'Kadry')");
            var messages = new List<string>();

            using var form = db.OpenWindow(messages);

            Assert.Empty(messages);
            Assert.True(form.exportProcessButton.Enabled);
            Assert.Equal(new[] { "Polish", "English (US)" }, ((DataTable)form.languageComboBox.DataSource).Rows.Cast<DataRow>().Select(r => r["LAN_Name"]));
            Assert.Equal("Urlopy", form.processComboBox.Text);
            Assert.Equal("Kadry", form.applicationComboBox.Text);
        }
    }
}
