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
        private AgentLogger logger;

        public AurenaAgentTrayApp(AgentLogger logger)
        {
            this.logger = logger;
            MainForm = new HiddenForm();
            var menu = new ContextMenuStrip();
            menu.Items.Add("Exit", null, (s, e) => ExitThread());
            notifyIcon = new NotifyIcon
            {
                Icon = SystemIcons.Application,
                Text = "WELTADOR Aurena Agent",
                ContextMenuStrip = menu,
                Visible = true
            };
        }

        public void setProblem(string problem)
        {
            logger.log(problem);
            notifyIcon.Text = problem.Length > 63 ? problem.Substring(0, 63) : problem;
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
