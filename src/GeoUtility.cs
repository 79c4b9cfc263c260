namespace org.renlarex.utility.mapwindow
{
    using System.Linq;

    using BitFactory.Logging;

    using MapWindow.Interfaces;

    /// <summary>
    /// Adds layers to the host's map and zooms to them.
    /// </summary>
    public class GeoUtility
    {
        private readonly IMapWin mapWin;

        /// <summary>Initializes a new instance of the <see cref="GeoUtility"/> class.</summary>
        public GeoUtility(IMapWin mapWin, Logger logger)
        {
            this.mapWin = mapWin;
        }

        /// <summary>Adds the layer in the given file to the map under the given name.</summary>
        public void addMapLayer(string path, string name, bool visible) => this.mapWin.Layers.Add(path, name, visible);

        /// <summary>Zooms the map to the first layer of the given name.</summary>
        public void zoomToMapLayer(string name) =>
            Enumerable.Range(0, this.mapWin.Layers.NumLayers).Select(i => this.mapWin.Layers[i]).FirstOrDefault(l => l.Name == name)?.ZoomTo();
    }
}
