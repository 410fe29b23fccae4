using System.Windows.Forms;

namespace outlook2jira
{
    /// <summary>
    /// Window for a page that the browser opens in a new window.
    /// </summary>
    public class Popup : Form
    {
        public WebBrowser WebBrowser1 = new WebBrowser { Dock = DockStyle.Fill };

        public Popup()
        {
            Controls.Add(WebBrowser1);
        }
    }
}
