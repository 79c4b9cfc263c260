namespace org.renlarex.useCase
{
    using System.IO;

    /// <summary>
    /// The names that the use cases share: the project folder's files and the supplementary data.
    /// </summary>
    public static class threeMRAGlobals
    {
        /// <summary>The catalog and folders, relative to the project folder.</summary>
        public static readonly string CatalogXMLPath = "catalog.xml", VectorPath = "vector", RasterPath = "raster";

        /// <summary>The vector layers, relative to the project folder.</summary>
        public static readonly string AOIPath = Path.Combine(VectorPath, "aoi.shp"), HUCPath = Path.Combine(VectorPath, "huc.shp"),
            CatchmentPath = Path.Combine(VectorPath, "catchment.shp"), FlowlinePath = Path.Combine(VectorPath, "flowline.shp"),
            WaterbodyPath = Path.Combine(VectorPath, "waterbody.shp"), NHDAreaPath = Path.Combine(VectorPath, "nhdarea.shp");

        /// <summary>The images, relative to the project folder.</summary>
        public static readonly string DRGImagePath = Path.Combine(RasterPath, "drg.tif"), DOQImagePath = Path.Combine(RasterPath, "doq.tif"),
            UrbanAreaImagePath = Path.Combine(RasterPath, "urban.tif");

        /// <summary>The layers of the supplementary data folder, and the HUC layer's id field.</summary>
        public static readonly string SuppHucData = Path.Combine("nhdplus", "huc.shp"), SuppCountyData = "county.shp",
            SuppPlacesData = "places.shp", SuppRoadsData = "roads.shp", SuppStatsgoData = "statsgo.shp", HucIDField = "HUC_8";

        /// <summary>The project type of a source project.</summary>
        public static readonly string SourceProjType = "Source";

        /// <summary>The default projection: USA contiguous Albers equal area.</summary>
        public static readonly string DefaultProjection =
            "+proj=aea +lat_1=29.5 +lat_2=45.5 +lat_0=37.5 +lon_0=-96 +x_0=0 +y_0=0 +datum=NAD83 +units=m +no_defs";
    }
}
