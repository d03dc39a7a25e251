// Stand-in for DockPanelSuite (WeifenLuo.WinFormsUI.Docking), written for TempPatrol from its callers;
// not the real library. No docking, tabs or floating: a DockContent simply fills its DockPanel.
using System.Windows.Forms;

namespace WeifenLuo.WinFormsUI.Docking
{
    public class DockPanel : Panel
    {
    }

    public class DockContent : Form
    {
        public bool CloseButton { get; set; } = true;
        public bool CloseButtonVisible { get; set; } = true;

        /// <summary>Puts this form inside the panel, borderless and filling it, and shows it.</summary>
        public void Show(DockPanel dockPanel)
        {
            TopLevel = false;
            FormBorderStyle = FormBorderStyle.None;
            Dock = DockStyle.Fill;
            dockPanel.Controls.Add(this);
            Show();
        }
    }
}
