namespace org.renlarex.waterbodyattributes
{
    using System;
    using System.Collections;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;

    using BitFactory.Logging;

    using MapWindow.Interfaces;

    using org.renlarex.useCase;
    using org.renlarex.useCase.events;
    using org.renlarex.useCase.forms;
    using org.renlarex.utility;
    using org.renlarex.utility.forms;
    using org.renlarex.utility.mapwindow;
    using org.renlarex.waterbodyattributes.spatial;
    using org.renlarex.waterbodyattributes.spatial.forms;

    /// <summary>
    /// The waterbody attributes use case plug-in.
    /// </summary>
    public class BelriVia : RENLAREXMapWindowDefaultPlugIn
    {
        #region Fields

        /// <summary>
        /// The use case's events object.
        /// </summary>
        private readonly Events m_events = new Events();

        /// <summary>
        /// The my geo utility.
        /// </summary>
        private GeoUtility myGeoUtility;

        /// <summary>
        /// The db.
        /// </summary>
        private DB myDB;

        /// <summary>
        /// The my logger.
        /// </summary>
        private Logger myLogger;

        /// <summary>
        /// The conn hashtable.
        /// </summary>
        private Hashtable connHashtable;

        /// <summary>
        /// The db type.
        /// </summary>
        private string _dbType = string.Empty;

        /// <summary>
        /// The location.
        /// </summary>
        private string _location = string.Empty;

        /// <summary>
        /// The project name.
        /// </summary>
        private string m_myProjectName = string.Empty;

        /// <summary>
        /// The supp data path.
        /// </summary>
        private string _suppData = string.Empty;

        /// <summary>
        /// The catalog path.
        /// </summary>
        private string _catalogPath = string.Empty;

        /// <summary>
        /// The frm dd.
        /// </summary>
        private frmDataDownload _frmDD;

        /// <summary>
        /// The frm end use case.
        /// </summary>
        private frmEndUseCase _frmEUC;

        /// <summary>
        /// The frm non spatial.
        /// </summary>
        private frmNonSpatial _frmNS;

        /// <summary>
        /// The spatial.
        /// </summary>
        private BelriViaSpatial spatial;

        /// <summary>
        /// The waterbody attributes menu name.
        /// </summary>
        private const string WaterMenuName = "WaterbodyAttributes";

        /// <summary>
        /// The waterbody attributes menu string.
        /// </summary>
        private const string WaterMenuString = "&WaterbodyAttributes";

        /// <summary>
        /// The constructed use case name.
        /// </summary>
        private string constructedUCName;

        #endregion

        #region Public Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="BelriVia"/> class.
        /// </summary>
        public BelriVia()
        {
            Name = "Waterbody Attributes Use Case";
            Description = "Run Waterbody Attributes Use Case";
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the events.
        /// </summary>
        public Events Events
        {
            get
            {
                return this.m_events;
            }
        }

        /// <summary>
        /// Gets the supp data path.
        /// </summary>
        public string SuppDataPath
        {
            get
            {
                return this._suppData;
            }
        }

        /// <summary>
        /// Gets or sets the data download.
        /// </summary>
        public frmDataDownload DataDownload
        {
            get
            {
                return this._frmDD;
            }

            set
            {
                this._frmDD = value;
            }
        }

        /// <summary>
        /// Gets or sets the end use case.
        /// </summary>
        public frmEndUseCase EndUseCase
        {
            get
            {
                return this._frmEUC;
            }

            set
            {
                this._frmEUC = value;
            }
        }

        /// <summary>
        /// Gets or sets the non spatial.
        /// </summary>
        public frmNonSpatial NonSpatial
        {
            get
            {
                return this._frmNS;
            }

            set
            {
                this._frmNS = value;
            }
        }

        /// <summary>
        /// The Project property.
        /// </summary>
        public string Project
        {
            get
            {
                return this.m_myProjectName;
            }

            set
            {
                this.m_myProjectName = value;
            }
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// The initialize.
        /// </summary>
        /// <param name="MapWin">
        /// The map win.
        /// </param>
        /// <param name="ParentHandle">
        /// The parent handle.
        /// </param>
        public override void Initialize(IMapWin MapWin, int ParentHandle)
        {
            MyMapWinInstance = MapWin;

            // add new menu
            MyMapWinInstance.Menus.AddMenu(WaterMenuName, "", WaterMenuString, "");
        }

        /// <summary>
        /// The item clicked.
        /// </summary>
        /// <param name="ItemName">
        /// The item name.
        /// </param>
        /// <param name="Handled">
        /// The handled.
        /// </param>
        public override void ItemClicked(string ItemName, ref bool Handled)
        {
            // Only this plug-in's own menu item starts the use case. Every other item is passed to
            // the subscribers of Events.
            if (ItemName == WaterMenuName)
            {
                determineAndLoadNextForm(null, null);
                Handled = true;
            }
            else
            {
                // Handled is passed by reference, so a subscriber can mark the click as consumed
                // for the host.
                m_events.FireItemClickedEvent(ItemName, ref Handled);
            }
        }

        /// <summary>
        /// The map mouse down.
        /// </summary>
        /// <param name="Button">
        /// The button.
        /// </param>
        /// <param name="Shift">
        /// The shift.
        /// </param>
        /// <param name="x">
        /// The x.
        /// </param>
        /// <param name="y">
        /// The y.
        /// </param>
        /// <param name="Handled">
        /// The handled.
        /// </param>
        public override void MapMouseDown(int Button, int Shift, int x, int y, ref bool Handled)
        {
            // Mouse-down handling is fully delegated to subscribers of Events. This class adds no
            // handling of its own.
            m_events.FireMapMouseDownEvent(Button, Shift, x, y, ref Handled);
        }

        /// <summary>
        /// The project loading.
        /// </summary>
        /// <param name="ProjectFile">
        /// The project file.
        /// </param>
        /// <param name="SettingsString">
        /// The settings string.
        /// </param>
        public override void ProjectLoading(string ProjectFile, string SettingsString)
        {
            // A null or empty project file, such as a new unsaved project, loads no settings and
            // starts no use case.
            if (!string.IsNullOrEmpty(ProjectFile))
            {
                loadProject(ProjectFile);

                PrepareUseCase();
            }
        }

        /// <summary>
        /// The prepare use case.
        /// </summary>
        public void PrepareUseCase()
        {
            // The area-of-interest layer must already exist under the project folder, made by an
            // earlier use case. Without it an error is logged and no form is shown.
            var AOI = ProjectPath + Path.DirectorySeparatorChar + (threeMRAGlobals.AOIPath);

            // check if AOI layer exists
            if (!File.Exists(AOI))
            {
                this.myLogger.LogError("GUI", "You must complete the AOI use case before you can run the Waterbody Attributes Use Case.");
                return;
            }

            var utils = new Utils(this.myLogger);
            // The layer is added and zoomed before the first form opens, so the data download step
            // starts with the area of interest in view.
            this.myGeoUtility.addMapLayer(AOI, "AOI", true);
            this.myGeoUtility.zoomToMapLayer("AOI");

            this.determineAndLoadNextForm(null, null);
        }

        #endregion

        #region Methods

        /// <summary>
        /// The load project.
        /// </summary>
        /// <param name="ProjectFile">
        /// The project file.
        /// </param>
        private void loadProject(string ProjectFile)
        {
            // ProjectPath and Project must be set first, because every path below and the DB
            // constructor are built from them.
            ProjectPath = Path.GetDirectoryName(ProjectFile);
            Project = Path.GetFileName(ProjectFile);
            this._catalogPath = ProjectPath + Path.DirectorySeparatorChar + (threeMRAGlobals.CatalogXMLPath);
            this._suppData = XML.GetSuppDataPathInCatalogXML(this._catalogPath, this.myLogger);
            // The logger is replaced with the one listed in the catalog. GeoUtility and everything
            // after it use this logger.
            this.myLogger = XML.GetLoggersFromCatalog(this._catalogPath);
            this.myGeoUtility = new GeoUtility(MyMapWinInstance, this.myLogger);

            // A fresh table is used on each project load, so connection settings from an earlier
            // project are not carried over.
            this.connHashtable = new Hashtable();
            bool res = XML.GetConnectionHashtable(this._catalogPath, this.myLogger, this.connHashtable);
            // If the connection settings cannot be read, no database or spatial object is built
            // for this load.
            if (!res)
            {
                this.myLogger.LogError("GUI", "ERROR: Failed to get information for database from XML file.");
                return;
            }

            // Convert.ToString gives an empty string for a missing key, so an absent dbType or loc
            // entry reaches DB as an empty string, not null.
            this._dbType = Convert.ToString(this.connHashtable["dbType"]);
            this._location = Convert.ToString(this.connHashtable["loc"]);

            this.myDB = new DB(this._dbType, this.myLogger, this._location, ProjectPath, Project, this.connHashtable);

            if (this.myDB != null)
            {
                // The project is recorded in the database under the source project type before any
                // use case name is built from it.
                this.myDB.addProjectVal(this.Project, threeMRAGlobals.SourceProjType);
            }
            else
            {
                this.myLogger.LogCritical("DB", "No database found for project. Unable to proceed.");
                return;
            }

            // The code "19" is also passed to frmNonSpatial in showNonSpatialForm. Both must match
            // for the same use case.
            this.constructedUCName = this.myDB.getConstructedUCName("19");
            // The catalog marks this use case as started as soon as a project loads, before the
            // user opens any form.
            XML.writeUseCaseTag(this._catalogPath, this.constructedUCName, "status", "Started", true, this.myLogger);

            // The spatial object is built last because it needs the database and the project path.
            // showWaterbodyAttributesForm depends on it being set.
            this.spatial = new BelriViaSpatial(MyMapWinInstance, this.Events, ProjectPath, this.myDB, this.myLogger);
        }

        /// <summary>
        /// The show data download form.
        /// </summary>
        private void showDataDownloadForm()
        {
            try
            {
                // The form is built and wired only once. Later calls reuse the instance, so back
                // and next navigation keep what the user entered. Listeners added here are not
                // added again on reuse.
                if (this.DataDownload == null)
                {
                    var defaultVector = ProjectPath + Path.DirectorySeparatorChar + (threeMRAGlobals.VectorPath)
                                        + Path.DirectorySeparatorChar;
                    var defaultRaster = ProjectPath + Path.DirectorySeparatorChar + (threeMRAGlobals.RasterPath)
                                        + Path.DirectorySeparatorChar;
                    this.DataDownload = new frmDataDownload(
                        MyMapWinInstance, this.myLogger, defaultVector, defaultRaster);
                    this.DataDownload.addNextListener(new MouseEventHandler(this.determineAndLoadNextForm));
                    // Closing this form with its window button skips the remaining steps and opens
                    // the closing step, because FormClosed is wired to goToEndOfUseCase. The
                    // waterbody attributes and non-spatial forms are wired the same way.
                    this.DataDownload.FormClosed += goToEndOfUseCase;
                    this.DataDownload.ProjectPath = ProjectPath;
                    this.DataDownload.UseCase = WaterMenuName;
                    this.DataDownload.PathToCatalogXML = ProjectPath + Path.DirectorySeparatorChar + (threeMRAGlobals.CatalogXMLPath); 
                    this.DataDownload.DefaultVectorPath = ProjectPath + Path.DirectorySeparatorChar + (threeMRAGlobals.VectorPath)
                                                          + Path.DirectorySeparatorChar;
                    this.DataDownload.DefaultRasterPath = ProjectPath + Path.DirectorySeparatorChar + (threeMRAGlobals.RasterPath)
                                                          + Path.DirectorySeparatorChar;
                    this.DataDownload.DefaultProjection = threeMRAGlobals.DefaultProjection;
                    this.DataDownload.FormCalledFrom = string.Empty;
                    this.DataDownload.PathToSuppData_HUC = this._suppData + Path.DirectorySeparatorChar + (threeMRAGlobals.SuppHucData);
                    this.DataDownload.PathToCountyData = this._suppData + Path.DirectorySeparatorChar + (threeMRAGlobals.SuppCountyData);
                    this.DataDownload.PathToPlacesData = this._suppData + Path.DirectorySeparatorChar + (threeMRAGlobals.SuppPlacesData);
                    this.DataDownload.PathToRoadsData = this._suppData + Path.DirectorySeparatorChar + (threeMRAGlobals.SuppRoadsData);
                    this.DataDownload.PathToSoilsData = this._suppData + Path.DirectorySeparatorChar + (threeMRAGlobals.SuppStatsgoData);
                    this.DataDownload.HucIDField = threeMRAGlobals.HucIDField;
                    this.DataDownload.PathToCatchment = ProjectPath + Path.DirectorySeparatorChar + (threeMRAGlobals.CatchmentPath);
                    this.DataDownload.PathToFlowline = ProjectPath + Path.DirectorySeparatorChar + (threeMRAGlobals.FlowlinePath);
                    this.DataDownload.PathToWaterbody = ProjectPath + Path.DirectorySeparatorChar + (threeMRAGlobals.WaterbodyPath);
                    this.DataDownload.PathToNHDArea = ProjectPath + Path.DirectorySeparatorChar + (threeMRAGlobals.NHDAreaPath);
                    this.DataDownload.PathToHuc = ProjectPath + Path.DirectorySeparatorChar + (threeMRAGlobals.HUCPath);
                    this.DataDownload.DRGImagePath = ProjectPath + Path.DirectorySeparatorChar + (threeMRAGlobals.DRGImagePath);
                    this.DataDownload.DOQImagePath = ProjectPath + Path.DirectorySeparatorChar + (threeMRAGlobals.DOQImagePath);
                    this.DataDownload.UrbanImagePath = ProjectPath + Path.DirectorySeparatorChar + (threeMRAGlobals.UrbanAreaImagePath);
                    this.DataDownload.PathToAOI = ProjectPath + Path.DirectorySeparatorChar + (threeMRAGlobals.AOIPath);
                    // Data download is the first step, so Previous stays disabled. The matching
                    // branch in determineAndLoadPreviousForm does nothing.
                    this.DataDownload.btnPrevious.Enabled = false;
                }

                // These button flags are set on every show, not only at creation, so a reused form
                // always gets this use case's button set.
                this.DataDownload.btnAdminEnable = true;
                this.DataDownload.btnTerraServerEnable = false;
                this.DataDownload.btnNHDPlusEnable = true;
                this.DataDownload.btnSoilsEnable = true;
                this.DataDownload.Show();
            }
            catch (ObjectDisposedException)
            {
                this.DataDownload = null;
                this.showDataDownloadForm();
            }
        }

        /// <summary>
        /// The show end use case form.
        /// </summary>
        private void showEndUseCaseForm()
        {
            try
            {
                if (this.EndUseCase == null)
                {
                    // The closing step is given this use case's constructed name.
                    this.EndUseCase = new frmEndUseCase(ProjectPath, this.constructedUCName);
                    this.EndUseCase.addPrevListener(new MouseEventHandler(this.determineAndLoadPreviousForm));
                    this.EndUseCase.addNextListener(new MouseEventHandler(this.determineAndLoadNextForm));
                }

                this.EndUseCase.Show();
            }
            catch (ObjectDisposedException)
            {
                this.EndUseCase = null;
                this.showEndUseCaseForm();
            }
        }

        /// <summary>
        /// The show waterbody attributes form.
        /// </summary>
        private void showWaterbodyAttributesForm()
        {
            try
            {
                if (this.spatial.WaterbodyAttributes == null)
                {
                    this.spatial.WaterbodyAttributes = new frmWaterbodyAttributes(
                        this.spatial, this.myDB, this.myLogger);
                   
                    this.spatial.WaterbodyAttributes.addNextListener(new MouseEventHandler(this.determineAndLoadNextForm));
                    this.spatial.WaterbodyAttributes.addPrevListener(new MouseEventHandler(this.determineAndLoadPreviousForm));
                    this.spatial.WaterbodyAttributes.FormClosed += goToEndOfUseCase;
                    this.spatial.WaterbodyAttributes.Show();
                }

              
                // On the first call the form has already been shown just above, so this second
                // Show affects only a reused form.
                this.spatial.WaterbodyAttributes.Show();
            }
            catch (ObjectDisposedException)
            {
                this.spatial.WaterbodyAttributes = null;
                this.showWaterbodyAttributesForm();
            }
        }

        /// <summary>
        /// The show non-spatial form.
        /// </summary>
        private void showNonSpatialForm()
        {
            try
            {
                if (this.NonSpatial == null)
                {
                    // The non-spatial form is tied to the project file name in Project, not to the
                    // full path.
                    this.NonSpatial = new frmNonSpatial(this.myDB, Project, "19");
                    this.NonSpatial.addNextListener(new MouseEventHandler(this.determineAndLoadNextForm));
                    this.NonSpatial.addPrevListener(new MouseEventHandler(this.determineAndLoadPreviousForm));
                    this.NonSpatial.FormClosed += goToEndOfUseCase;
                }

                this.NonSpatial.Show();
            }
            catch (ObjectDisposedException)
            {
                this.NonSpatial = null;
                this.showNonSpatialForm();
            }
        }

        #region Form Transition Methods

        /// <summary>
        /// Determines which form to load for the previous button event and loads that specific form
        /// </summary>
        /// <param name="sender">
        /// the previous button on the current form
        /// </param>
        /// <param name="e">
        /// the event for the button
        /// </param>
        public void determineAndLoadPreviousForm(object sender, EventArgs e)
        {
            Form currentForm = null;

            // Only a Button sender is resolved to a form. Its Parent is cast straight to Form, so
            // the back and next buttons must sit directly on the form. A button inside a panel or
            // other container makes this cast throw.
            if (sender is Button)
            {
                currentForm = (Form)((Button)sender).Parent;
            }

            // There is no step before data download, so nothing happens here.
            if (currentForm is frmDataDownload)
            {
            }
            else if (currentForm is frmWaterbodyAttributes)
            {
                this.spatial.WaterbodyAttributes.Hide();

                this.showDataDownloadForm();
            }
            else if (currentForm is frmNonSpatial)
            {
                NonSpatial.Hide();
                this.showWaterbodyAttributesForm();
            }
            else if (currentForm is frmEndUseCase)
            {
                EndUseCase.Hide();

                this.showNonSpatialForm();
            }
        }

        /// <summary>
        /// Determines which form to load for the next button event and loads that specific form
        /// </summary>
        /// <param name="sender">
        /// the next button on the current form
        /// </param>
        /// <param name="e">
        /// the event for the button
        /// </param>
        public void determineAndLoadNextForm(object sender, EventArgs e)
        {
            Form currentForm = null;

            // As in determineAndLoadPreviousForm, the current form is found from the button's
            // direct parent.
            if (sender is Button)
            {
                currentForm = (Form)((Button)sender).Parent;
            }

            // A null sender comes from the menu click or from PrepareUseCase. Once a project has
            // loaded, it starts the sequence at data download, whatever step was open before.
            if (sender == null && this.spatial != null)
            {
                this.showDataDownloadForm();
            }
            else if (currentForm is frmDataDownload)
            {
                this.DataDownload.Hide();
                this.showWaterbodyAttributesForm();
            }
            else if (currentForm is frmWaterbodyAttributes)
            {
                this.spatial.WaterbodyAttributes.Hide();

                this.showNonSpatialForm();
            }
            else if (currentForm is frmNonSpatial)
            {
                NonSpatial.Hide();

                this.showEndUseCaseForm();
            }
            else if (currentForm is frmEndUseCase)
            {
                // Next on the closing step ends the whole application, not just this use case.
                EndUseCase.Hide();

                this.closeMapWindow();
            }
        }

        /// <summary>
        /// The go to end of use case.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        public void goToEndOfUseCase(object sender, EventArgs e)
        {
            this.showEndUseCaseForm();
        }

        /// <summary>
        /// The close map window.
        /// </summary>
        public void closeMapWindow()
        {
            // Application.Exit closes every form and message loop in the process, including the
            // map window itself.
            Application.Exit();
        }

        #endregion

        #endregion
    }
}
