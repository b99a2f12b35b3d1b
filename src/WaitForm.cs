/*
 * Shows two counters, links checked and parallel links found, in labels that start with no text,
 * plus a Cancel button that only sets CancelPress; the form neither closes nor stops anything
 * itself, so whatever runs the scan has to read that flag.
 */
using System.Windows.Forms;

namespace LANNOLOR.MU.toolSelectParallel
{
    /// <summary>Shows the counts of a running scan and lets the user cancel it.</summary>
    public class WaitForm : Form
    {
        public Label countlbl = new Label { Left = 150, Top = 10 };
        public Label Foundlbl = new Label { Left = 150, Top = 35 };
        public bool CancelPress = false;

        public WaitForm()
        {
            Text = "Select Parallel Pipes";
            ClientSize = new System.Drawing.Size(260, 100);
            Button pCancel = new Button { Text = "Cancel", Left = 90, Top = 65 };
            pCancel.Click += delegate { CancelPress = true; };
            Controls.AddRange(new Control[] {
                new Label { Text = "Links checked:", Left = 10, Top = 10, Width = 130 }, countlbl,
                new Label { Text = "Parallel links found:", Left = 10, Top = 35, Width = 130 }, Foundlbl, pCancel });
        }
    }
}
