namespace org.renlarex.utility.forms
{
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// A step of a use case: a window with the Previous and Next buttons directly on it.
    /// </summary>
    public class frmStep : Form
    {
        /// <summary>The Previous button.</summary>
        public readonly Button btnPrevious = new Button { Text = "Previous", Bounds = new Rectangle(330, 330, 85, 25) };

        /// <summary>The Next button.</summary>
        public readonly Button btnNext = new Button { Text = "Next", Bounds = new Rectangle(425, 330, 85, 25) };

        /// <summary>Initializes a new instance of the <see cref="frmStep"/> class.</summary>
        public frmStep(string title)
        {
            this.Text = title;
            this.ClientSize = new Size(520, 365);
            this.Controls.AddRange(new Control[] { this.btnPrevious, this.btnNext });
        }

        /// <summary>Calls the listener when Previous is clicked.</summary>
        public void addPrevListener(MouseEventHandler listener) => this.btnPrevious.MouseClick += listener;

        /// <summary>Calls the listener when Next is clicked.</summary>
        public void addNextListener(MouseEventHandler listener) => this.btnNext.MouseClick += listener;

        /// <summary>Adds a grid with the given columns above the buttons; all but the last are read-only.</summary>
        protected DataGridView addGrid(params DataGridViewColumn[] columns)
        {
            var grid = new DataGridView { Bounds = new Rectangle(10, 10, 500, 310), AllowUserToAddRows = false };
            grid.Columns.AddRange(columns);
            columns.Take(columns.Length - 1).ToList().ForEach(c => c.ReadOnly = true);

            this.Controls.Add(grid);
            return grid;
        }
    }
}
