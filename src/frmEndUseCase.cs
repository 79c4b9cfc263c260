namespace org.renlarex.useCase.forms
{
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;

    using org.renlarex.utility;
    using org.renlarex.utility.forms;

    /// <summary>
    /// The last step: says that the use case is complete; Next marks it Completed in the project's catalog.
    /// </summary>
    public class frmEndUseCase : frmStep
    {
        /// <summary>Initializes a new instance of the <see cref="frmEndUseCase"/> class.</summary>
        public frmEndUseCase(string projectPath, string useCaseName)
            : base("End of Use Case")
        {
            this.Controls.Add(new Label { Text = "The use case " + useCaseName + " is complete. Click Next to finish.", Bounds = new Rectangle(10, 10, 500, 40) });
            this.addNextListener((s, e) => XML.writeUseCaseTag(Path.Combine(projectPath, threeMRAGlobals.CatalogXMLPath), useCaseName, "status", "Completed", true, null));
        }
    }
}
