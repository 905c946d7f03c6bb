using System.Drawing;
using System.Windows.Forms;

namespace LansaBex
{
    /// <summary>
    /// The agent's tray presence: a hidden main form and the tray icon that shows problems.
    /// </summary>
    public class AurenaAgentTrayApp : ApplicationContext
    {
        internal NotifyIcon notifyIcon;

        public AurenaAgentTrayApp()
        {
            MainForm = new HiddenForm();
            notifyIcon = new NotifyIcon
            {
                Icon = SystemIcons.Application,
                Text = "WELTADOR Aurena Agent",
                Visible = true
            };
        }

        public void setProblem(string problem)
        {
            notifyIcon.Text = problem;
            notifyIcon.ShowBalloonTip(5000, "WELTADOR Aurena Agent", problem, ToolTipIcon.Error);
        }

        protected override void ExitThreadCore()
        {
            notifyIcon.Visible = false;
            notifyIcon.Dispose();
            base.ExitThreadCore();
        }
    }
}
