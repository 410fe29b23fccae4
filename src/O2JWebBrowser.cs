using System.Windows.Forms;

namespace outlook2jira
{
    public class O2JWebBrowser : WebBrowser
    {
    }
}
