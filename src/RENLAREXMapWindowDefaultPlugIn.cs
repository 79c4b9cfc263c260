namespace org.renlarex.utility.mapwindow
{
    using MapWindow.Interfaces;

    /// <summary>
    /// A default plug-in: it does nothing on the host's calls; use case plug-ins override what they need.
    /// </summary>
    public abstract class RENLAREXMapWindowDefaultPlugIn : IPlugin
    {
        /// <summary>Gets or sets the plug-in's name.</summary>
        public string Name { get; set; }

        /// <summary>Gets or sets the plug-in's description.</summary>
        public string Description { get; set; }

        /// <summary>Gets or sets the host.</summary>
        public IMapWin MyMapWinInstance { get; set; }

        /// <summary>Gets or sets the project's folder.</summary>
        public string ProjectPath { get; set; }

        /// <inheritdoc/>
        public virtual void Initialize(IMapWin MapWin, int ParentHandle) { }

        /// <inheritdoc/>
        public virtual void ItemClicked(string ItemName, ref bool Handled) { }

        /// <inheritdoc/>
        public virtual void MapMouseDown(int Button, int Shift, int x, int y, ref bool Handled) { }

        /// <inheritdoc/>
        public virtual void ProjectLoading(string ProjectFile, string SettingsString) { }
    }
}
