/*
 * Reads the project's waterbody shapefile into an array and gives each feature's COMID attribute
 * with its geometry's area. The constructor hooks map mouse-downs; while the attributes form is
 * visible, a click is turned into map coordinates and the first waterbody covering it has its row
 * checked. Array index i stands for grid row i, since the form adds rows in the order
 * loadWaterbodies returns them.
 */
namespace org.renlarex.waterbodyattributes.spatial
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    using BitFactory.Logging;

    using MapWindow.Interfaces;

    using NetTopologySuite.Features;
    using NetTopologySuite.Geometries;
    using NetTopologySuite.IO.Esri;

    using org.renlarex.useCase;
    using org.renlarex.useCase.events;
    using org.renlarex.utility;
    using org.renlarex.waterbodyattributes.spatial.forms;

    /// <summary>
    /// The spatial side of the waterbody attributes step: the project's waterbodies, and map clicks that pick them.
    /// </summary>
    public class BelriViaSpatial
    {
        private readonly IMapWin mapWin;
        private readonly string projectPath;
        private readonly Logger logger;
        /// <summary>
        /// Empty until loadWaterbodies runs, so clicks before then match nothing.
        /// </summary>
        private IFeature[] waterbodies = new IFeature[0];

        /// <summary>Initializes a new instance of the <see cref="BelriViaSpatial"/> class.</summary>
        public BelriViaSpatial(IMapWin mapWin, Events events, string projectPath, DB db, Logger logger)
        {
            this.mapWin = mapWin;
            this.projectPath = projectPath;
            this.logger = logger;
            events.MapMouseDown += this.mapMouseDown;
        }

        /// <summary>Gets or sets the waterbody attributes form.</summary>
        public frmWaterbodyAttributes WaterbodyAttributes { get; set; }

        /// <summary>Reads the project's waterbody layer and gives each waterbody's ID (COMID) and area.</summary>
        public IEnumerable<(object ID, double Area)> loadWaterbodies()
        {
            var path = Path.Combine(this.projectPath, threeMRAGlobals.WaterbodyPath);
            // A missing file yields an empty array, logged below, instead of an exception.
            this.waterbodies = File.Exists(path) ? Shapefile.ReadAllFeatures(path) : new IFeature[0];
            if (this.waterbodies.Length == 0)
            {
                this.logger.LogError("Spatial", "No waterbodies at " + path);
            }

            return this.waterbodies.Select(w => (w.Attributes["COMID"], w.Geometry.Area)).ToList();
        }

        private void mapMouseDown(int Button, int Shift, int x, int y, ref bool Handled)
        {
            // With no visible form the click is left alone and Handled keeps its value.
            if (this.WaterbodyAttributes == null || !this.WaterbodyAttributes.Visible)
            {
                return;
            }

            double projX = 0, projY = 0;
            this.mapWin.View.PixelToProj(x, y, ref projX, ref projY);
            var point = new Point(projX, projY);
            // The first waterbody in file order wins; Covers also counts a point on the boundary.
            for (var i = 0; i < this.waterbodies.Length; i++)
            {
                if (this.waterbodies[i].Geometry.Covers(point))
                {
                    this.WaterbodyAttributes.checkRow(i);
                    // Marks the click as consumed for whoever raised the event.
                    Handled = true;
                    return;
                }
            }
        }
    }
}
