// Stand-in for the GIS host's plug-in interfaces: only the members that the plug-in calls.
namespace MapWindow.Interfaces
{
    /// <summary>A plug-in that the host loads.</summary>
    public interface IPlugin
    {
        /// <summary>Called once the host loads it.</summary>
        void Initialize(IMapWin MapWin, int ParentHandle);

        /// <summary>A menu item was clicked.</summary>
        void ItemClicked(string ItemName, ref bool Handled);

        /// <summary>A mouse-down on the map.</summary>
        void MapMouseDown(int Button, int Shift, int x, int y, ref bool Handled);

        /// <summary>A project is opened.</summary>
        void ProjectLoading(string ProjectFile, string SettingsString);
    }

    /// <summary>The host as the plug-in sees it.</summary>
    public interface IMapWin
    {
        /// <summary>The menu bar.</summary>
        Menus Menus { get; }

        /// <summary>The layers.</summary>
        Layers Layers { get; }

        /// <summary>The view.</summary>
        View View { get; }
    }

    /// <summary>The host's menu bar.</summary>
    public interface Menus
    {
        /// <summary>Adds a menu item; a click calls ItemClicked with its name.</summary>
        void AddMenu(string Name, string ParentMenu, string Text, string After);
    }

    /// <summary>The map's layers.</summary>
    public interface Layers
    {
        /// <summary>The number of layers.</summary>
        int NumLayers { get; }

        /// <summary>The layer at the index.</summary>
        Layer this[int Index] { get; }

        /// <summary>Adds the file's layer.</summary>
        void Add(string FileName, string LayerName, bool Visible);
    }

    /// <summary>One map layer.</summary>
    public interface Layer
    {
        /// <summary>The name.</summary>
        string Name { get; }

        /// <summary>The file.</summary>
        string FileName { get; }

        /// <summary>Sets the view's extents to the layer's box.</summary>
        void ZoomTo();
    }

    /// <summary>The map view.</summary>
    public interface View
    {
        /// <summary>Map panel pixel to map coordinates.</summary>
        void PixelToProj(double x, double y, ref double projX, ref double projY);
    }
}
