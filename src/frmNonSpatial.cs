namespace org.renlarex.useCase.forms
{
    using System;
    using System.Data;
    using System.Windows.Forms;

    using org.renlarex.utility;
    using org.renlarex.utility.forms;

    /// <summary>
    /// The non-spatial step: the use case's parameters with the project's values; Next saves them.
    /// </summary>
    public class frmNonSpatial : frmStep
    {
        /// <summary>Initializes a new instance of the <see cref="frmNonSpatial"/> class.</summary>
        public frmNonSpatial(DB db, string project, string code)
            : base("Non-spatial Data")
        {
            var grid = this.addGrid(
                new DataGridViewTextBoxColumn { HeaderText = "Name" },
                new DataGridViewTextBoxColumn { HeaderText = "Units" },
                new DataGridViewTextBoxColumn { HeaderText = "Value" });
            foreach (DataRow row in db.getNonSpatialValues(project, code).Rows)
            {
                grid.Rows[grid.Rows.Add(row["name"], row["units"], Convert.ToString(row["value"]))].Tag = row["id"];
            }

            // A value that is not a number stays in its cell until it is mended.
            grid.CellValidating += (s, e) => e.Cancel = e.ColumnIndex == 2 && !double.TryParse(Convert.ToString(e.FormattedValue), out _);
            this.addNextListener((s, e) =>
            {
                grid.EndEdit();
                foreach (DataGridViewRow row in grid.Rows)
                {
                    db.saveNonSpatialValue(project, row.Tag, Convert.ToDouble(row.Cells[2].Value));
                }
            });
        }
    }
}
