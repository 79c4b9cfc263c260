/*
 * Drives the waterbody-attributes use case end to end as xUnit facts, and nearly every test
 * follows the same pattern. Open builds a fresh project folder holding a catalog, supplementary
 * shapefiles and an optional AOI, then starts the plug-in inside a MainForm. Each test then clicks
 * buttons or sends map mouse-downs and reads the results back from the catalog's useCase status,
 * the w.log file and the database. PathOf, Log and Status all resolve against the project field
 * that Open sets, so Open must run first, and a second Open repoints them to the new folder.
 */
namespace org.renlarex.waterbodyattributes.tests
{
    using System;
    using System.Collections;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;
    using System.Xml.Linq;

    using MapWindow;

    using NetTopologySuite.Features;
    using NetTopologySuite.Geometries;
    using NetTopologySuite.IO.Esri;

    using org.renlarex.useCase.forms;
    using org.renlarex.utility;
    using org.renlarex.utility.forms;
    using org.renlarex.waterbodyattributes.spatial.forms;

    using Xunit;

    /// <summary>
    /// The use case's jobs through the plug-in, with the host stand-in as its host and the database of .ci/run.
    /// </summary>
    public class UseCaseTests
    {
        /// <summary>
        /// Shared by every test, including the frmNonSpatial instances built in the value check;
        /// queries filter by project file name, and each Open makes a new GUID name.
        /// </summary>
        private static readonly DB Db = new DB("MySQL", null, "localhost", null, null, new Hashtable { ["database"] = "renlarex", ["user"] = "renlarex", ["password"] = "renlarex" });

        /// <summary>
        /// Full path of the .mwprj from the latest Open; its directory is the root for catalog.xml,
        /// w.log and vector output.
        /// </summary>
        private string project;

        /// <summary>
        /// Square with x and y both running from..to; Box(3, 4) has corners (3,3) and (4,4) and
        /// area 1.
        /// </summary>
        private static Geometry Box(double from, double to) => new GeometryFactory().ToGeometry(new Envelope(from, to, from, to));

        /// <summary>
        /// Writes one attribute column named field and one feature per (Id, Shape) pair; the
        /// directory is created first so nested paths such as nhdplus/h1 can be written.
        /// </summary>
        private static void Write(string path, string field, params (object Id, Geometry Shape)[] features)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            Shapefile.WriteAllFeatures(features.Select(f => new Feature(f.Shape, new AttributesTable { { field, f.Id } })), path);
        }

        // A project whose AOI is the square 0..10; each supplementary layer has a feature inside it and one outside.
        private (MainForm Host, BelriVia Plugin) Open(bool aoi = true, string connection = "<connection dbType='MySQL' loc='localhost' database='renlarex' user='renlarex' password='renlarex'/>")
        {
            // A GUID folder under the temp path keeps each test's files apart.
            var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            var supp = Path.Combine(dir, "supp");
            this.project = Path.Combine(dir, Guid.NewGuid().ToString("N") + ".mwprj");
            Directory.CreateDirectory(dir);
            // An empty connection string leaves the database element out of the catalog, which is
            // the case ProjectLoadLogsAMissingAOIOrConnection checks.
            File.WriteAllText(this.PathOf("catalog.xml"), $"<catalog><suppData>{supp}</suppData><logger file='w.log'/>{connection}<useCases/></catalog>");
            foreach (var name in new[] { "county", "places", "roads", "statsgo", "nhdplus/h1/catchment", "nhdplus/h1/flowline", "nhdplus/h1/nhdarea" })
            {
                // Clipping to the AOI should keep exactly one feature, COMID 1, per layer.
                Write(Path.Combine(supp, name + ".shp"), "COMID", (1, Box(1, 2)), (2, Box(20, 21)));
            }

            // HUC h1 at 0..5 touches the AOI and h2 at 30..40 does not; the download test expects
            // waterbody.shp to hold two features, matching 11 and 12 from h1, so waterbody 21 is
            // left out even though 5..6 lies inside the AOI.
            Write(Path.Combine(supp, "nhdplus/huc.shp"), "HUC_8", ("h1", Box(0, 5)), ("h2", Box(30, 40)));
            Write(Path.Combine(supp, "nhdplus/h1/waterbody.shp"), "COMID", (11, Box(1, 2)), (12, Box(3, 4)), (13, Box(20, 21)));
            Write(Path.Combine(supp, "nhdplus/h2/waterbody.shp"), "COMID", (21, Box(5, 6)));
            if (aoi)
            {
                Write(this.PathOf("vector/aoi.shp"), "ID", (1, Box(0, 10)));
            }

            // Forms left visible by earlier tests are hidden, so Shown, which demands exactly one
            // visible frmStep, finds only this test's step.
            Application.OpenForms.Cast<Form>().ToList().ForEach(f => f.Hide());
            var plugin = new BelriVia();
            var host = new MainForm(plugin, this.project);
            host.Show();
            // Processes pending window messages once after showing, so work queued by Show has run
            // before the caller asserts.
            Application.DoEvents();
            return (host, plugin);
        }

        private string PathOf(string name) => Path.Combine(Path.GetDirectoryName(this.project), name);

        private string Log() => File.ReadAllText(this.PathOf("w.log"));

        private static frmStep Shown() => Application.OpenForms.OfType<frmStep>().Single(f => f.Visible);

        private static DataGridView Grid(Form form) => form.Controls.OfType<DataGridView>().Single();

        /// <summary>
        /// PerformClick raises Click, not MouseClick, so the protected OnMouseClick is invoked
        /// through reflection to reach MouseClick handlers; the tests drive every Next and Previous
        /// button this way.
        /// </summary>
        private static void MouseClick(Button button) =>
            typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(button, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0) });

        /// <summary>
        /// Single throws if the Source_WaterbodyAttributes entry is missing or repeated.
        /// </summary>
        private string Status() => XDocument.Load(this.PathOf("catalog.xml")).Descendants("useCase").Single(u => (string)u.Attribute("name") == "Source_WaterbodyAttributes").Element("status").Value;

        [Fact]
        public void ProjectLoadRecordsTheProjectMarksItStartedAndOpensDataDownload()
        {
            var (host, plugin) = this.Open();
            Assert.Equal("&WaterbodyAttributes", host.MenuBar.Items[0].Text);
            Assert.Equal("Started", this.Status());
            // The projects row is looked up by the .mwprj file name, not the full path.
            Assert.Equal("Source", Db.Query("SELECT type FROM projects WHERE name = @p0", Path.GetFileName(this.project)).Rows[0][0]);
            Assert.Equal("AOI", host.Legend.Items.Cast<string>().Single());
            Assert.True(plugin.DataDownload.Visible);
        }

        [Fact]
        public void ProjectLoadLogsAMissingAOIOrConnection()
        {
            Assert.Null(this.Open(aoi: false).Plugin.DataDownload);
            Assert.Contains("You must complete the AOI use case before you can run the Waterbody Attributes Use Case.", this.Log());
            // This second Open replaces project, so Log now reads the new folder's w.log.
            Assert.Null(this.Open(connection: string.Empty).Plugin.DataDownload);
            Assert.Contains("ERROR: Failed to get information for database from XML file.", this.Log());
        }

        [Fact]
        public void DataDownloadWritesOnlyTheFeaturesInTheAOIAndAddsTheirLayers()
        {
            var (host, plugin) = this.Open();
            Assert.False(plugin.DataDownload.btnTerraServer.Enabled);
            new[] { plugin.DataDownload.btnAdmin, plugin.DataDownload.btnNHDPlus, plugin.DataDownload.btnSoils }.ToList().ForEach(b => b.PerformClick());
            var names = "county places roads huc catchment flowline waterbody nhdarea statsgo";
            Assert.Equal("AOI " + names, string.Join(" ", host.Legend.Items.Cast<string>()));
            // Every layer keeps one feature; waterbody keeps two, 11 and 12.
            Assert.All(names.Split(' '), name => Assert.Equal(name == "waterbody" ? 2 : 1, Shapefile.ReadAllFeatures(this.PathOf("vector/" + name + ".shp")).Length));
        }

        [Fact]
        public void DataDownloadLogsAndSkipsAMissingSourceLayer()
        {
            var dataDownload = this.Open().Plugin.DataDownload;
            // Deleting the places source before clicking Admin makes that layer fail, while roads
            // from the same button must still be written.
            File.Delete(dataDownload.PathToPlacesData);
            dataDownload.btnAdmin.PerformClick();
            Assert.Contains("Missing source layer " + dataDownload.PathToPlacesData, this.Log());
            Assert.True(File.Exists(this.PathOf("vector/roads.shp")));
        }

        [Fact]
        public void MapClicksCheckTheWaterbodyUnderThemAndNextSavesTheCheckedOnes()
        {
            var (host, plugin) = this.Open();
            plugin.DataDownload.btnNHDPlus.PerformClick();
            MouseClick(plugin.DataDownload.btnNext);
            var form = Shown();
            var handled = false;
            // The first point, 80% across and 20% down, is expected to hit no waterbody and leave
            // handled false.
            plugin.MapMouseDown(1, 0, host.MapPanel.Width * 8 / 10, host.MapPanel.Height * 2 / 10, ref handled);
            Assert.False(handled);
            // Column 2 holds each row's check state, in grid row order.
            Func<string> checks = () => string.Join(" ", Grid(form).Rows.Cast<DataGridViewRow>().Select(r => r.Cells[2].Value));
            Assert.Equal("False False", checks());
            // The second point, 35% across and 65% down, is expected to land on the second grid
            // row's waterbody, check it and select that row.
            plugin.MapMouseDown(1, 0, host.MapPanel.Width * 35 / 100, host.MapPanel.Height * 65 / 100, ref handled);
            Assert.True(handled);
            Assert.Equal("False True", checks());
            Assert.True(Grid(form).Rows[1].Selected);
            MouseClick(form.btnNext);
            var saved = Db.Query("SELECT comid, area FROM waterbodies WHERE project = @p0", Path.GetFileName(this.project));
            // Only the checked waterbody is saved: comid comes back as the text "12", and area 1.0
            // is the 1-by-1 Box(3, 4).
            Assert.Equal(new object[] { "12", 1.0 }, saved.Rows.Cast<System.Data.DataRow>().Single().ItemArray);
        }

        [Fact]
        public void NonSpatialValuesAreSavedForTheProjectAndNumbersOnly()
        {
            var plugin = this.Open().Plugin;
            MouseClick(plugin.DataDownload.btnNext);
            MouseClick(Shown().btnNext);
            var grid = Grid(plugin.NonSpatial);
            // Row 1, column 2 is the second value; a non-numeric entry makes EndEdit return false,
            // while "6.5" is accepted.
            grid.CurrentCell = grid.Rows[1].Cells[2];
            grid.BeginEdit(true);
            grid.EditingControl.Text = "warm";
            Assert.False(grid.EndEdit());
            grid.EditingControl.Text = "6.5";
            Assert.True(grid.EndEdit());
            MouseClick(plugin.NonSpatial.btnNext);
            // Builds a fresh frmNonSpatial for a project name and joins its values column; the
            // "other.mwprj" result shows that the 6.5 edit did not change another project's
            // values.
            Func<string, string> values = name => string.Join(" ", Grid(new frmNonSpatial(Db, name, "19")).Rows.Cast<DataGridViewRow>().Select(r => r.Cells[2].Value));
            Assert.Equal("20 6.5 8 10", values(Path.GetFileName(this.project)));
            Assert.Equal("20 7 8 10", values("other.mwprj"));
        }

        [Fact]
        public void NextAndPreviousShowTheRightSteps()
        {
            this.Open();
            // Index 0 is the step Open shows; three Nexts reach frmEndUseCase and three Previous
            // clicks walk back to frmDataDownload.
            var steps = new[] { typeof(frmDataDownload), typeof(frmWaterbodyAttributes), typeof(frmNonSpatial), typeof(frmEndUseCase), typeof(frmNonSpatial), typeof(frmWaterbodyAttributes), typeof(frmDataDownload) };
            for (var i = 1; i < steps.Length; i++)
            {
                // For i 1 to 3 this clicks Next, and for i 4 to 6 it clicks Previous.
                MouseClick(i < 4 ? Shown().btnNext : Shown().btnPrevious);
                Assert.IsType(steps[i], Shown());
            }
        }

        [Fact]
        public void ClosingAStepOpensTheEndWhoseNextMarksTheUseCaseCompleted()
        {
            var plugin = this.Open().Plugin;
            // Closing the step without pressing Next still leads to EndUseCase, whose Next sets
            // the status to Completed.
            plugin.DataDownload.Close();
            MouseClick(plugin.EndUseCase.btnNext);
            Assert.Equal("Completed", this.Status());
        }
    }
}
