// Stand-in for the desktop GIS host program (no renderer): a menu bar, a legend listing the layers
// and a map panel that draws nothing. Usage: MapWindow.exe <plug-in dll> [project file]
namespace MapWindow
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;

    using MapWindow.Interfaces;

    using View = MapWindow.Interfaces.View;

    /// <summary>The host's main window; to the plug-in it is the host with its menus, layers and view.</summary>
    public class MainForm : Form, IMapWin, Menus, Layers, View
    {
        /// <summary>The menu bar.</summary>
        public readonly MenuStrip MenuBar = new MenuStrip();

        /// <summary>The legend: the layers' names.</summary>
        public readonly ListBox Legend = new ListBox { Dock = DockStyle.Left };

        /// <summary>The map panel.</summary>
        public readonly Panel MapPanel = new Panel { Dock = DockStyle.Fill };

        /// <summary>The view's extents: minimum x, minimum y, maximum x, maximum y.</summary>
        public double[] Extents = { 0, 0, 1, 1 };

        private readonly IPlugin plugin;
        private readonly List<Layer> layers = new List<Layer>();

        /// <summary>Initializes a new instance of the <see cref="MainForm"/> class and the plug-in.</summary>
        public MainForm(IPlugin plugin, string projectFile)
        {
            this.plugin = plugin;
            this.Controls.AddRange(new Control[] { this.MapPanel, this.Legend, this.MenuBar });
            this.MapPanel.MouseDown += (s, e) =>
            {
                var handled = false;
                plugin.MapMouseDown((int)e.Button, (int)ModifierKeys, e.X, e.Y, ref handled);
            };
            if (projectFile != null)
            {
                this.Shown += (s, e) => plugin.ProjectLoading(projectFile, string.Empty);
            }

            plugin.Initialize(this, (int)this.Handle);
        }

        /// <inheritdoc/>
        public Menus Menus => this;

        /// <inheritdoc/>
        public Layers Layers => this;

        /// <inheritdoc/>
        public View View => this;

        /// <inheritdoc/>
        public int NumLayers => this.layers.Count;

        /// <inheritdoc/>
        public Layer this[int Index] => this.layers[Index];

        /// <summary>Starts the host with the plug-in class found in the given dll.</summary>
        [STAThread]
        public static void Main(string[] args)
        {
            var type = Assembly.LoadFrom(args[0]).GetTypes().First(t => typeof(IPlugin).IsAssignableFrom(t) && !t.IsAbstract);
            Application.Run(new MainForm((IPlugin)Activator.CreateInstance(type), args.ElementAtOrDefault(1)));
        }

        /// <inheritdoc/>
        public void AddMenu(string Name, string ParentMenu, string Text, string After) =>
            this.MenuBar.Items.Add(Text, null, (s, e) =>
            {
                var handled = false;
                this.plugin.ItemClicked(Name, ref handled);
            });

        /// <inheritdoc/>
        public void Add(string FileName, string LayerName, bool Visible)
        {
            this.layers.Add(new MapLayer { Host = this, FileName = FileName, Name = LayerName });
            this.Legend.Items.Add(LayerName);
        }

        /// <inheritdoc/>
        public void PixelToProj(double x, double y, ref double projX, ref double projY)
        {
            projX = this.Extents[0] + (x * (this.Extents[2] - this.Extents[0]) / this.MapPanel.Width);
            projY = this.Extents[3] - (y * (this.Extents[3] - this.Extents[1]) / this.MapPanel.Height);
        }

        private class MapLayer : Layer
        {
            public MainForm Host;

            public string Name { get; set; }

            public string FileName { get; set; }

            public void ZoomTo()
            {
                using (var reader = new BinaryReader(File.OpenRead(this.FileName)))
                {
                    reader.BaseStream.Position = 36;
                    this.Host.Extents = new[] { reader.ReadDouble(), reader.ReadDouble(), reader.ReadDouble(), reader.ReadDouble() };
                }
            }
        }
    }
}
