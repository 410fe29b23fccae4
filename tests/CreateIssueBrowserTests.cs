using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Jira;
using outlook2jira;
using outlook2jira.Settings;
using Xunit;

namespace CreateIssue.Tests
{
    /// <summary>
    /// Drives CreateIssueBrowser as Program joins it, against the Jira stand-in, acting as the user only through the browser's document.
    /// </summary>
    public class CreateIssueBrowserTests : IDisposable
    {
        private static readonly string Attachment = Path.GetTempFileName();
        private static readonly JiraServer Jira = StartJira();
        private CreateIssueDialog _dialog;
        private CreateIssueBrowser _form;
        private WebBrowser _browser;
        private Thread _ui;

        private static JiraServer StartJira()
        {
            O2JSettings settings = O2JSettings.Settings;
            JiraServer jira = new JiraServer(settings.getJiraUrl(0), settings.getJiraUsername(0), settings.getJiraPassword(0));
            jira.Start();
            File.WriteAllText(Attachment, "mail attachment");
            return jira;
        }

        private void Start(string projectId)
        {
            _ui = new Thread(() =>
            {
                _dialog = Program.CreateDialog(new[] { projectId, "1", "Printer on fire", "It smokes.\nSince 9:00", "customfield_10100=Building 7", "customfield_10101=2026-12-05T09:30:00.000+0000", Attachment });
                Application.Run(_dialog);
            });
            _ui.SetApartmentState(ApartmentState.STA);
            _ui.Start();
            WaitFor(() => (_form = _dialog?.OwnedForms.OfType<CreateIssueBrowser>().FirstOrDefault()) != null);
            _browser = _form.Controls.OfType<WebBrowser>().Single();
        }

        /// <summary>
        /// Polls the condition on the UI thread.
        /// </summary>
        private void WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 100 && !(_dialog != null && _dialog.IsHandleCreated && On(condition)); i++)
            {
                Thread.Sleep(100);
            }
            Assert.True(On(condition));
        }

        private T On<T>(Func<T> action)
        {
            return (T)_dialog.Invoke(action);
        }

        private string Attribute(string id, string name)
        {
            return On(() => _browser.Document.GetElementById(id).GetAttribute(name));
        }

        private string ErrorStyle()
        {
            return On(() => _browser.Document.GetElementsByTagName("div").Cast<HtmlElement>().Single(div => div.GetAttribute("className") == "error").Style ?? "");
        }

        private void Submit(string summary)
        {
            On(() =>
            {
                _browser.Document.GetElementById("summary").SetAttribute("value", summary);
                return _browser.Document.GetElementById("issue-create-submit").InvokeMember("click");
            });
        }

        private JiraServer.Issue SubmittedIssue()
        {
            Assert.True(_ui.Join(10000));
            Assert.True(_form.IsDisposed);
            return Jira.Issues.Last();
        }

        public void Dispose()
        {
            if (_ui.IsAlive)
            {
                On(() => { _dialog.Close(); return 0; });
                _ui.Join(10000);
            }
        }

        [Fact]
        public void DetailsPageIsFilledAndShownWithoutClutter()
        {
            Start("10000");
            WaitFor(() => _browser.Visible);
            Assert.Equal("It smokes.\nSince 9:00", Attribute("description", "value"));
            Assert.Equal("Printer on fire", Attribute("summary", "value"));
            Assert.Equal("Building 7", Attribute("customfield_10100", "value"));
            string date = new DateTimeOffset(2026, 12, 5, 9, 30, 0, TimeSpan.Zero).LocalDateTime.ToString("d/MMM/yy h:mm tt", CultureInfo.InvariantCulture);
            Assert.Equal(date, Attribute("customfield_10101", "value"));
            Assert.Equal("jdoe", Attribute("assignee", "value"));
            Assert.Equal("jdoe", Attribute("assignee-field", "value"));
            foreach (string id in new[] { "header", "footer", "issue-create-cancel", "navigation-app" })
            {
                Assert.Equal("display: none;", Attribute(id, "style"));
            }
            Assert.Equal("display:none", On(() => _browser.Document.GetElementsByTagName("header")[0].Style));
            Assert.Equal("display: none;", ErrorStyle());
        }

        [Fact]
        public void SubmittedIssueGetsTheAttachmentAndTheFormCloses()
        {
            Start("10000");
            WaitFor(() => _browser.Visible);
            Submit("Printer on fire");
            JiraServer.Issue issue = SubmittedIssue();
            Assert.Equal("Printer on fire", issue.Fields["summary"]);
            Assert.Equal("It smokes.\nSince 9:00", issue.Fields["description"]);
            Assert.Equal("Building 7", issue.Fields["customfield_10100"]);
            Assert.Equal("jdoe", issue.Fields["assignee"]);
            Assert.Equal(File.ReadAllBytes(Attachment), issue.Attachments[Path.GetFileName(Attachment)]);
        }

        [Fact]
        public void JiraErrorKeepsTheFormOpenUntilASubmitSucceeds()
        {
            Start("10000");
            WaitFor(() => _browser.Visible);
            Submit("");
            WaitFor(() => _browser.Visible && ErrorStyle() == "");
            Submit("Second try");
            Assert.Equal("Second try", SubmittedIssue().Fields["summary"]);
        }

        [Fact]
        public void PageWithoutCreateFormIsReloadedOnceAndStaysHidden()
        {
            Start("99999");
            WaitFor(() => Jira.Requests.Count(request => request.Contains("pid=99999")) == 2);
            Thread.Sleep(1000);
            Assert.Equal(2, Jira.Requests.Count(request => request.Contains("pid=99999")));
            Assert.False(On(() => _browser.Visible));
        }
    }
}
