namespace org.renlarex.utility.forms
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;

    using BitFactory.Logging;

    using MapWindow.Interfaces;

    using NetTopologySuite.Features;
    using NetTopologySuite.Geometries;
    using NetTopologySuite.IO.Esri;

    using org.renlarex.utility.mapwindow;

    /// <summary>
    /// The data download step: writes the supplementary data that intersects the area of interest into
    /// the project and adds each layer written to the map.
    /// </summary>
    public class frmDataDownload : frmStep
    {
        /// <summary>The download buttons: Admin (counties, places, roads), TerraServer, NHDPlus and Soils (statsgo).</summary>
        public readonly Button btnAdmin, btnTerraServer, btnNHDPlus, btnSoils;

        /// <summary>The paths and settings that the plug-in sets before it shows the form.</summary>
        public string ProjectPath, UseCase, PathToCatalogXML, DefaultVectorPath, DefaultRasterPath, DefaultProjection, FormCalledFrom,
            PathToSuppData_HUC, PathToCountyData, PathToPlacesData, PathToRoadsData, PathToSoilsData, HucIDField, PathToCatchment,
            PathToFlowline, PathToWaterbody, PathToNHDArea, PathToHuc, DRGImagePath, DOQImagePath, UrbanImagePath, PathToAOI;

        private readonly GeoUtility geoUtility;
        private readonly Logger logger;

        /// <summary>Initializes a new instance of the <see cref="frmDataDownload"/> class.</summary>
        public frmDataDownload(IMapWin mapWin, Logger logger, string defaultVectorPath, string defaultRasterPath)
            : base("Data Download")
        {
            this.logger = logger;
            this.geoUtility = new GeoUtility(mapWin, logger);
            this.DefaultVectorPath = defaultVectorPath;
            this.DefaultRasterPath = defaultRasterPath;
            this.btnAdmin = this.addButton("Admin", 0, () => this.copyIntersecting(this.PathToCountyData, this.PathToPlacesData, this.PathToRoadsData));
            this.btnTerraServer = this.addButton("TerraServer", 1, () => { });
            this.btnNHDPlus = this.addButton("NHDPlus", 2, this.downloadNHDPlus);
            this.btnSoils = this.addButton("Soils", 3, () => this.copyIntersecting(this.PathToSoilsData));
        }

        /// <summary>Sets whether Admin is enabled.</summary>
        public bool btnAdminEnable { set => this.btnAdmin.Enabled = value; }

        /// <summary>Sets whether TerraServer is enabled.</summary>
        public bool btnTerraServerEnable { set => this.btnTerraServer.Enabled = value; }

        /// <summary>Sets whether NHDPlus is enabled.</summary>
        public bool btnNHDPlusEnable { set => this.btnNHDPlus.Enabled = value; }

        /// <summary>Sets whether Soils is enabled.</summary>
        public bool btnSoilsEnable { set => this.btnSoils.Enabled = value; }

        private Button addButton(string text, int row, Action download)
        {
            var button = new Button { Text = text, Bounds = new Rectangle(10, 10 + (row * 35), 150, 25) };
            button.Click += (s, e) => download();
            this.Controls.Add(button);
            return button;
        }

        // The HUCs that intersect the area of interest, then from each HUC's folder its layers' intersecting features.
        private void downloadNHDPlus()
        {
            var aoi = this.readAOI();
            var hucs = this.intersecting(this.PathToSuppData_HUC, aoi);
            this.write(hucs, this.PathToHuc);
            foreach (var target in new[] { this.PathToCatchment, this.PathToFlowline, this.PathToWaterbody, this.PathToNHDArea })
            {
                this.write(
                    hucs.SelectMany(huc => this.intersecting(
                        Path.Combine(Path.GetDirectoryName(this.PathToSuppData_HUC), Convert.ToString(huc.Attributes[this.HucIDField]), Path.GetFileName(target)),
                        aoi)).ToList(),
                    target);
            }
        }

        private void copyIntersecting(params string[] sources)
        {
            var aoi = this.readAOI();
            foreach (var source in sources)
            {
                this.write(this.intersecting(source, aoi), Path.Combine(this.DefaultVectorPath, Path.GetFileName(source)));
            }
        }

        private Geometry readAOI() => Shapefile.ReadAllFeatures(this.PathToAOI).Select(f => f.Geometry).Aggregate((a, b) => a.Union(b));

        private List<IFeature> intersecting(string source, Geometry area)
        {
            if (!File.Exists(source))
            {
                this.logger.LogError("DataDownload", "Missing source layer " + source);
                return new List<IFeature>();
            }

            return Shapefile.ReadAllFeatures(source).Where(f => f.Geometry.Intersects(area)).ToList<IFeature>();
        }

        private void write(List<IFeature> features, string target)
        {
            if (features.Count > 0)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                Shapefile.WriteAllFeatures(features, target);
                this.geoUtility.addMapLayer(target, Path.GetFileNameWithoutExtension(target), true);
            }
        }
    }
}
