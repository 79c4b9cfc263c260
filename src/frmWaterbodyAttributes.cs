namespace org.renlarex.waterbodyattributes.spatial.forms
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;

    using BitFactory.Logging;

    using org.renlarex.utility;
    using org.renlarex.utility.forms;
    using org.renlarex.waterbodyattributes.spatial;

    /// <summary>
    /// The waterbody attributes step: the project's waterbodies with their areas; Next saves the checked ones.
    /// </summary>
    public class frmWaterbodyAttributes : frmStep
    {
        private readonly DataGridView grid;

        /// <summary>Initializes a new instance of the <see cref="frmWaterbodyAttributes"/> class.</summary>
        public frmWaterbodyAttributes(BelriViaSpatial spatial, DB db, Logger logger)
            : base("Waterbody Attributes")
        {
            this.grid = this.addGrid(
                new DataGridViewTextBoxColumn { HeaderText = "ID" },
                new DataGridViewTextBoxColumn { HeaderText = "Area" },
                new DataGridViewCheckBoxColumn { HeaderText = "Use" });
            foreach (var (id, area) in spatial.loadWaterbodies())
            {
                this.grid.Rows.Add(id, area, false);
            }

            this.addNextListener((s, e) =>
            {
                this.grid.EndEdit();
                db.saveWaterbodies(this.grid.Rows.Cast<DataGridViewRow>().Where(r => true.Equals(r.Cells[2].Value))
                    .Select(r => new KeyValuePair<object, double>(r.Cells[0].Value, (double)r.Cells[1].Value)));
            });
        }

        /// <summary>Checks and selects the row of the waterbody at the given index.</summary>
        public void checkRow(int index)
        {
            this.grid.Rows[index].Cells[2].Value = true;
            this.grid.ClearSelection();
            this.grid.Rows[index].Selected = true;
        }
    }
}
