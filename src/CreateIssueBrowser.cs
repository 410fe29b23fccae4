/*
 * Drives an embedded browser through the Jira create-issue page for one configured server and
 * hands the created issue key back to the owning dialog. The constructor reads that server's
 * settings and navigates at once. A chain of DocumentCompleted handlers then takes over: fill the
 * description and submit, then fill summary, custom fields and assignee, then watch the URL after
 * the user's submit. When the form cannot be read, cloud deployments run a timer-driven login
 * sequence and server deployments reload the page once. Each handler detaches itself before
 * working, so a later page load does not rerun it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using mshtml;
using NLog;
using outlook2jira.Settings;

namespace outlook2jira
{

    /// <summary>
    /// Window hosting the browser; its Owner must be a CreateIssueDialog, because a successful
    /// creation casts Owner to that type to pass on the issue key.
    /// </summary>
    public class CreateIssueBrowser : Form
    {
        #region Fields and Properties

        /// <summary>
        /// Shared settings; every per-server lookup in this class passes _index to pick the
        /// configured server.
        /// </summary>
        private static O2JSettings _userProperties = O2JSettings.Settings;
        private static Logger _logger = LogManager.GetCurrentClassLogger();
        private string _jiraUsername;
        private string _jiraPassword;
        private string _jiraUrl;
        private string _projectId;
        private string _issueTypeId;
        private RemoteClient.IssueFields _fields;
        private bool _assignToUser;
        private bool _logging;
        private bool _debug;
        private SHDocVw.WebBrowser _newWindowBrowser;
        /// <summary>
        /// Set once the create page has been reopened after an unreadable form, which limits
        /// ReloadCreateIssueDialogOnce to one extra navigation per window.
        /// </summary>
        private bool _reloadedCreateIssueDialog;
        /// <summary>
        /// One timer reused across all cloud login steps; each tick handler stops it and removes
        /// itself before attaching the next step, so only one step is pending at a time.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer _dispatcherTimer;
        /// <summary>
        /// Base delay between login steps, in seconds; the final failure check waits three times
        /// this, 6 seconds.
        /// </summary>
        private const int DISPATCHER_TIMESPAN = 2; //seconds
        private readonly int _index;
        private System.ComponentModel.IContainer components;
        private O2JWebBrowser webBrowser1;
        private System.Resources.ResourceManager _resMan = new System.Resources.ResourceManager("outlook2jira.WinFormStrings", System.Reflection.Assembly.GetExecutingAssembly());
        #endregion Fields and Properties

        #region Constructor
        /// <summary>
        /// Navigation starts inside the constructor, so the first DocumentCompleted handler is
        /// attached before the form is even shown.
        /// </summary>
        public CreateIssueBrowser(int index, string projectId, string issueTypeId, RemoteClient.IssueFields fields, bool assignToUser)
        {
            _index = index;
            _logging = _userProperties.isLogging();
            _debug = _userProperties.isDebug();
            // Lowercased so that DispatcherTimerCheckForCloudLoginFailure, which lowercases the
            // current URL, can compare prefixes reliably.
            _jiraUrl = _userProperties.getJiraUrl(_index).ToLower();
            _jiraUsername = _userProperties.getJiraUsername(_index);
            _jiraPassword = _userProperties.getJiraPassword(_index);
            _issueTypeId = issueTypeId;
            _projectId = projectId;
            _fields = fields;
            _assignToUser = assignToUser;

            InitializeComponent();
            this.webBrowser1.WebBrowserShortcutsEnabled = true;
            this.webBrowser1.ScriptErrorsSuppressed = true;
            OpenCreateIssueDialog();
        }

        #endregion Constructor

        #region Webbrowser Events

        /// <summary>
        /// NewWindow2 handler: returning a Popup's ActiveXInstance through ppDisp makes a window
        /// opened by the page load into that Popup's browser instead of a separate browser window.
        /// </summary>
        private void Web_V1_NewWindow2(ref object ppDisp, ref bool Cancel)
        {
            Popup popup = new Popup();
            popup.Show(this);
            popup.BringToFront();
            ppDisp = popup.WebBrowser1.ActiveXInstance;
        }

        #endregion Webbrowser Events

        #region Browser Helper methods

        /// <summary>
        /// Entry point of the chain, also reused after cloud login and for the single reload; it
        /// always re-attaches SetDescription.
        /// </summary>
        public void OpenCreateIssueDialog()
        {
            // The browser stays hidden while the form is filled automatically, unless debug mode
            // is on.
            if (_debug)
            {
                webBrowser1.Visible = true;
            }
            else
            {
                webBrowser1.Visible = false;
            }
            webBrowser1.DocumentCompleted += SetDescription;
            // With project id 10000 and issue type 3, the server URL gets
            // /secure/CreateIssue.jspa?pid=10000&issuetype=3 appended.
            string url = _jiraUrl + "/secure/CreateIssue.jspa?pid=" + _projectId + "&issuetype=" + _issueTypeId;
            // Cloud navigation sends no credentials; it relies on the browser session created by
            // the login sequence below.
            if ((_userProperties.getJiraDeploymentType(_index)).Equals(Constants.DEPLOYMENT_TYPE_CLOUD))
            {
                webBrowser1.Navigate(url);
            }
            else
            {
                // Server deployments get HTTP Basic credentials as an extra request header: user
                // and password joined by a colon, UTF-8 encoded, then Base64; the trailing newline
                // ends the header line in the headers string passed to Navigate.
                string authorization_header = "Authorization: Basic " + Convert.ToBase64String(System.Text.UTF8Encoding.UTF8.GetBytes(_jiraUsername + ":" + _jiraPassword)) + Environment.NewLine;
                webBrowser1.Navigate(url, "", null, authorization_header);
            }
            
        }

        /// <summary>
        /// Starts the cloud login sequence with the username passed in the query string, escaped
        /// for use in a URI.
        /// </summary>
        private void OpenJiraCloudLoginPage()
        {
            webBrowser1.Visible = false;
            webBrowser1.DocumentCompleted += LoginToJiraCloud;
            webBrowser1.Navigate("https://id.atlassian.com/login?email=" + Uri.EscapeUriString(_jiraUsername));
        }

        /// <summary>
        /// First login step: submits the prefilled email, then arms the timer to wait for the
        /// password field.
        /// </summary>
        private void LoginToJiraCloud(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // prevent being run twice
            webBrowser1.DocumentCompleted -= LoginToJiraCloud;

            if (webBrowser1.Document.GetElementById("login-submit") != null)
            {
                // The click is only attempted when the button exists; the timer is started either
                // way.
                webBrowser1.Document.GetElementById("login-submit").InvokeMember("click");
            }
            
            _dispatcherTimer = new System.Windows.Threading.DispatcherTimer();
            _dispatcherTimer.Tick += DispatcherTimerEnterPassword;
            _dispatcherTimer.Interval = TimeSpan.FromSeconds(DISPATCHER_TIMESPAN);
            _dispatcherTimer.Start();
        }

        /// <summary>
        /// Second step, 2 seconds later. If no password field has appeared, the timer is not
        /// restarted and the login sequence ends here without a message.
        /// </summary>
        private void DispatcherTimerEnterPassword(object sender, EventArgs e)
        {
            _dispatcherTimer.Stop();
            _dispatcherTimer.Tick -= DispatcherTimerEnterPassword;

            if (webBrowser1.Document.GetElementById("password") != null)
            {
                webBrowser1.Document.GetElementById("password").InnerText = _jiraPassword;
                _dispatcherTimer.Tick += DispatcherTimerClickLogin;
                _dispatcherTimer.Interval = TimeSpan.FromSeconds(DISPATCHER_TIMESPAN);
                _dispatcherTimer.Start();
            }
        }

        /// <summary>
        /// Third step: submits the password, then races two outcomes. A completed page load goes to
        /// WaitForCloudLoginCompleted, and a 6-second tick goes to the failure check.
        /// </summary>
        private void DispatcherTimerClickLogin(object sender, EventArgs e)
        {
            _dispatcherTimer.Stop();
            _dispatcherTimer.Tick -= DispatcherTimerClickLogin;

            if (webBrowser1.Document.GetElementById("login-submit") != null)
            {
                webBrowser1.Document.GetElementById("login-submit").InvokeMember("click");
            }

            webBrowser1.DocumentCompleted += WaitForCloudLoginCompleted;
            _dispatcherTimer.Tick += DispatcherTimerCheckForCloudLoginFailure;
            _dispatcherTimer.Interval = TimeSpan.FromSeconds(DISPATCHER_TIMESPAN * 3);
            _dispatcherTimer.Start();
        }

        /// <summary>
        /// Runs only if the timer was not stopped first. Still being away from the Jira server URL
        /// after 6 seconds counts as a failed login: the user gets an error box and the window
        /// closes.
        /// </summary>
        private void DispatcherTimerCheckForCloudLoginFailure(object sender, EventArgs e)
        {
            _dispatcherTimer.Stop();
            _dispatcherTimer.Tick -= DispatcherTimerCheckForCloudLoginFailure;
            if (!webBrowser1.Url.ToString().ToLower().StartsWith(_jiraUrl))
            {
                if (_logging)
                {
                    _logger.Debug("CheckForCloudLoginIssues: Could not login to Jira Cloud.");
                }
                System.Windows.Forms.MessageBox.Show(_resMan.GetString("cloudWebLoginFailed"), _resMan.GetString("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                CleanupAndClose();
            }
        }


        /// <summary>
        /// Stops the pending failure check on any completed document. The handler stays attached
        /// until the post-login landing page arrives, then reopens the create page, which now loads
        /// with the browser's session.
        /// </summary>
        private void WaitForCloudLoginCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            _dispatcherTimer.Stop();
            if (webBrowser1.Url.ToString().StartsWith("https://start.atlassian"))
            {
                if (_logging)
                {
                    _logger.Debug("WaitForCloudLoginCompleted: Jira Cloud Login completed");
                }
                webBrowser1.DocumentCompleted -= WaitForCloudLoginCompleted;
                // Stop cancels any further loading of the landing page before the create page is
                // requested.
                webBrowser1.Stop();
                OpenCreateIssueDialog();
            }

        }

        /// <summary>
        ///Sets the description on the "Create Issue Page" in the browser widget, so that the current dialog contents are transfered to the browser, if they are used.
        /// </summary>
        public void SetDescription(Object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            if (_logging)
            {
                _logger.Debug("SetDescription: Navigating to: " + webBrowser1.Url.ToString());
            }
            webBrowser1.DocumentCompleted -= SetDescription;
            HtmlElement description = webBrowser1.Document.GetElementById("description");
            HtmlElement submitCreateIssue = webBrowser1.Document.GetElementById("issue-create-submit");
            // The form is submitted with only the description set. The page that comes back is
            // handled by SetSummaryAndCustomfields, which also hides the error divs on that page.
            if (description != null && submitCreateIssue != null)
            {                
                webBrowser1.DocumentCompleted += SetSummaryAndCustomfields;
                description.SetAttribute("value", _fields.Description);
                submitCreateIssue.InvokeMember("click");
            }
            else
            {
                // No usable form: cloud deployments try to log in, and server deployments reopen
                // the page at most once.
                if ((_userProperties.getJiraDeploymentType(_index)).Equals(Constants.DEPLOYMENT_TYPE_CLOUD))
                {
                    if (_logging)
                    {
                        _logger.Debug("SetDescription: Go to Cloud Login Page");                       
                    }
                    OpenJiraCloudLoginPage();
                }
                else
                {
                    if (_logging)
                    {
                        _logger.Debug("SetDescription: Reload Create Issue Dialog");
                    }
                    ReloadCreateIssueDialogOnce("SetDescription");
                }
            }
        }

        /// <summary>
        /// Sets the summary and the customfields (if the customfield page had to be reloaded)
        /// </summary>
        public void SetSummaryAndCustomfields(Object sender, WebBrowserDocumentCompletedEventArgs e)
        {            
            if (_logging)
            {
                _logger.Debug("SetSummaryAndCustomsfields: Navigating to: " + webBrowser1.Url.ToString());
            }
            // prevent being run twice
            webBrowser1.DocumentCompleted -= SetSummaryAndCustomfields;
            try
            {
                if (webBrowser1.Document.GetElementById("summary") != null)
                {
                    webBrowser1.Document.GetElementById("summary").SetAttribute("value", _fields.Summary);
                }
                foreach (HtmlElement div in webBrowser1.Document.GetElementsByTagName("div"))
                {
                    // Hides every div whose class contains "error", so validation messages from
                    // the automatic submit are not shown to the user.
                    if (div.GetAttribute("className").ToLower().Contains("error"))
                    {
                        div.Style = "display: none;";
                    }
                }
            }
            catch
            {
                ReloadCreateIssueDialogOnce("SetSummaryAndCustomfields");
                return;
            }

            // Each custom field is set on its own; a field that fails, for example because its
            // element id is missing and GetElementById returns null, is logged and skipped.
            foreach (RemoteClient.CustomField entry in _fields.CustomField)
            {
                try
                {
                    // The custom field configured to receive the date is converted from ISO 8601
                    // to the format of the page's date picker.
                    if (entry.Id.Equals(_userProperties.getCopyDateToCFDate(_index)) && !string.IsNullOrEmpty(entry.Value))
                    {
                        // Puts a colon before the last two characters so an offset such as +0100
                        // becomes +01:00, which matches zzz in the parse format below.
                        string fieldAsIso8601 = entry.Value.Insert((entry.Value.Length - 2), ":");
                        string iso8601Format = "yyyy-MM-ddTHH\\:mm\\:ss.fffzzz";
                        string formEntryDateFormat = GetDatePickerFormat();
                        // Every "a" in the page format becomes "tt", the .NET specifier for the
                        // AM/PM designator.
                        formEntryDateFormat = formEntryDateFormat.Replace("a", "tt"); // a is PM/AM in jira, but tt is PM/AM in c#

                        DateTime fieldAsDateTime = DateTime.ParseExact(fieldAsIso8601, iso8601Format, System.Globalization.CultureInfo.InvariantCulture);
                        webBrowser1.Document.GetElementById(entry.Id).SetAttribute("value", fieldAsDateTime.ToString(formEntryDateFormat, System.Globalization.CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        webBrowser1.Document.GetElementById(entry.Id).SetAttribute("value", entry.Value);
                    }
                }
                catch
                {
                    if (_logging)
                    {
                        _logger.Debug("SetSummaryAndCustomsfields: Could not set field with ID " + entry.Id);
                    }
                }
            }
            if (_assignToUser)
            {
                // Cloud pages get the assign-to-me trigger clicked; server pages get the username
                // written into both the assignee and the assignee-field elements, whichever exist.
                if ((_userProperties.getJiraDeploymentType(_index)).Equals(Constants.DEPLOYMENT_TYPE_CLOUD))
                {
                    if (webBrowser1.Document.GetElementById("assign-to-me-trigger") != null)
                    {
                        webBrowser1.Document.GetElementById("assign-to-me-trigger").InvokeMember("click");
                    }
                }
                else
                {
                    if (webBrowser1.Document.GetElementById("assignee") != null)
                    {
                        webBrowser1.Document.GetElementById("assignee").SetAttribute("value", _jiraUsername);
                    }
                    if (webBrowser1.Document.GetElementById("assignee-field") != null)
                    {
                        webBrowser1.Document.GetElementById("assignee-field").SetAttribute("value", _jiraUsername);
                    }
                }
            }
            // After filling, clutter is hidden and the form is shown for the user to check and
            // submit; that submit's page load goes to CheckPageAfterFormSubmit.
            HideContent();
            webBrowser1.Visible = true;
            webBrowser1.ScriptErrorsSuppressed = true;
            // Script errors on the shown page are marked handled by Window_Error instead of
            // surfacing.
            webBrowser1.Document.Window.Error += new HtmlElementErrorEventHandler(Window_Error);
            webBrowser1.DocumentCompleted += CheckPageAfterFormSubmit;

        }

        /// <summary>
        /// The last meta tag named ajs-date-complete wins; without one the constant default format
        /// is returned.
        /// </summary>
        private string GetDatePickerFormat()
        {
            string datePickerFormat = Constants.DEFAULT_DATE_PICKER_FORMAT;
            foreach (HtmlElement meta in webBrowser1.Document.GetElementsByTagName("meta"))
            {
                if (meta.GetAttribute("name").Equals("ajs-date-complete"))
                {
                    datePickerFormat = meta.GetAttribute("content");
                }
            }
            return datePickerFormat;
        }

        /// <summary>
        /// Reload Create Issue Dialog, since HTML cannot be read (due to SSL, Jira Page could not be displayed, ...)
        /// </summary>
        /// <param name="methodName"></param>
        private void ReloadCreateIssueDialogOnce(string methodName)
        {
            // The flag is set before navigating, so a second failure on the reloaded page does not
            // reload again.
            if (!_reloadedCreateIssueDialog)
            {
                _reloadedCreateIssueDialog = true;
                OpenCreateIssueDialog();
            }
            // The debug line is written on every call, including calls that no longer reload.
            if (_logging)
            {
                _logger.Debug(methodName + ": Could not set description. Probably CreateIssue page could not be displayed (SSL issue, Jira license, ...)");
            }
        }

        /// <summary>
        /// Hides clutter which is not needed for creating the jira issue
        /// </summary>
        private void HideContent()
        {
            // In debug mode the full page is left visible.
            if (!_debug)
            {
                // hide header, footer, buttons for creating issue, navigation fields
                List<string> elementIdsToRemove = new List<string>();
                elementIdsToRemove.Add("header");
                elementIdsToRemove.Add("footer");
                elementIdsToRemove.Add("issue-create-cancel");
                elementIdsToRemove.Add("navigation-app");
                foreach (string remove in elementIdsToRemove)
                {
                    HtmlElement elem = webBrowser1.Document.GetElementById(remove);
                    if (elem != null)
                    {
                        elem.Style = "display: none;";
                    }
                }
                // Only header elements whose class attribute is exactly aui-page-header are
                // hidden.
                foreach (HtmlElement element in webBrowser1.Document.GetElementsByTagName("header"))
                {
                    string clazzName = element.GetAttribute("className");
                    if (!string.IsNullOrEmpty(clazzName) && clazzName.Equals("aui-page-header"))
                    {
                        element.Style = "display:none";
                    }
                }
                // Anchors are matched on their whole class attribute, so an anchor with extra
                // classes besides one of these three stays visible.
                List<string> elementClasses = new List<string> { "popup-trigger", "issue-picker-popup", "help-lnk" };
                HtmlElementCollection anchors = webBrowser1.Document.GetElementsByTagName("a");
                if (anchors != null)
                {
                    foreach (HtmlElement element in anchors)
                    {
                        string clazzName = element.GetAttribute("className");
                        if (!string.IsNullOrEmpty(clazzName) && elementClasses.Contains(clazzName))
                        {
                            element.Style = "display:none";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Hide elements by class name
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="className"></param>
        private void HideElementsByClass(HtmlDocument doc, string className)
        {
            // Substring match on the class attribute, so a class name also hides elements whose
            // classes merely contain it.
            foreach (HtmlElement element in doc.All)
            {
                string clazzName = element.GetAttribute("className");
                if (clazzName.Contains(className))
                {
                    element.Style = "display: none;";
                }
            }
        }

        /// <summary>
        /// Checks if issue was created successfully (URL for jira server), otherwise shows dialog again
        /// </summary>
        public void CheckPageAfterFormSubmit(Object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // The handler detaches itself first and re-attaches only in the create-page branch, so
            // it keeps watching for as long as the user stays on the form.
            webBrowser1.DocumentCompleted -= CheckPageAfterFormSubmit;            
            if (_logging)
            {
                _logger.Debug("CheckPageAfterFormSubmit: " + webBrowser1.Url.ToString());
            }
            webBrowser1.Visible = false;
            //Form input error since create dialog is show
            // or sub fields get asked for when entering the dialog
            if (webBrowser1.Url.ToString().StartsWith(_jiraUrl + "/secure/CreateIssue", StringComparison.OrdinalIgnoreCase))
            {
                if (_logging)
                {
                    _logger.Debug("CheckPageAfterFormSubmit: URL starts with /secure/CreateIssue");
                }
                HideContent();
                webBrowser1.Visible = true;
                webBrowser1.DocumentCompleted += CheckPageAfterFormSubmit;
            }
            //Issue Created, closing window
            else if (webBrowser1.Url.ToString().StartsWith(_jiraUrl + "/browse/", StringComparison.OrdinalIgnoreCase))
            {
                if (_logging)
                {
                    _logger.Debug("CheckPageAfterFormSubmit: URL starts with /browse, close window and cleanup");
                }
                // The key is the last path segment: a URL ending in /browse/ABC-12 yields ABC-12.
                NotifyCreateIssueDialogAboutIssueCreation(webBrowser1.Url.ToString().Split('/').Last());
                CleanupAndClose();
            }
            //Issue Created, closing window
            else if (webBrowser1.Url.ToString().StartsWith(_jiraUrl + "/i#browse/", StringComparison.OrdinalIgnoreCase))
            {
                if (_logging)
                {
                    _logger.Debug("CheckPageAfterFormSubmit: URL starts with /i#browse, close window and cleanup");
                }
                // The same key extraction applies. The window closes only after GoBack has
                // navigated, via WebBrowser1_Navigated.
                NotifyCreateIssueDialogAboutIssueCreation(webBrowser1.Url.ToString().Split('/').Last());
                webBrowser1.Navigated += WebBrowser1_Navigated;
                webBrowser1.GoBack();
            }
            else
            {
                if (_logging)
                {
                    _logger.Debug("CheckCurrentPage: URL is " + webBrowser1.Url.ToString() + ", closing window and cleanup");
                }
                CleanupAndClose();
            }
        }

        /// <summary>
        /// Detaches itself before closing, so this handler fires only once.
        /// </summary>
        private void WebBrowser1_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            webBrowser1.Navigated -= WebBrowser1_Navigated;
            CleanupAndClose();
        }

        /// <summary>
        /// Marking the error handled stops the browser from reporting the script error; the page
        /// keeps running.
        /// </summary>
        private void Window_Error(object sender, HtmlElementErrorEventArgs e)
        {
            if (_logging)
            {
                _logger.Error(" Window_Error: JavaScript error occured, supressing it and continue.");
            }
            e.Handled = true;
        }
        #endregion Browser Helper methods


        /// <summary>
        /// Passes the issue key to the owner so attachments can be added; the cast and the call
        /// fail if Owner is not a CreateIssueDialog.
        /// </summary>
        private void NotifyCreateIssueDialogAboutIssueCreation(string issueLink)
        {
            CreateIssueDialog createIssueDialog = (CreateIssueDialog)this.Owner;
            createIssueDialog.AddAttachmentsAfterIssueCreation(issueLink);
        }

        /// <summary>
        /// Stops any loading first, so no further DocumentCompleted handler runs while the form
        /// hides and closes.
        /// </summary>
        private void CleanupAndClose()
        {
            this.webBrowser1.Stop();
            this.Hide();
            this.Close();
        }

        /// <summary>
        /// A close started by the user goes through the same stop-and-hide steps.
        /// </summary>
        private void CreateIssueBrowser_FormClosed(object sender, FormClosedEventArgs e)
        {
            CleanupAndClose();
        }

        /// <summary>
        /// Appends the given script text as a new script element in the first head element of the
        /// current document; nothing happens when no document is loaded.
        /// </summary>
        private void RegisterJsFunction(string function)
        {
            var document = this.webBrowser1.Document;
            if (document != null)
            {
                var head = document.GetElementsByTagName("head")[0];
                var scriptEl = document.CreateElement("script");
                if (scriptEl != null)
                {
                    ((IHTMLScriptElement)scriptEl.DomElement).text = function;
                    head.AppendChild(scriptEl);
                }
            }
        }
        /// <summary>
        /// Runs a page script function on the UI thread, marshalling through Invoke when called
        /// from another thread, because the browser document may only be touched from the thread
        /// that created the control.
        /// </summary>
        private void InvokeJsFunction(string functionName)
        {
            Action invokeScriptAction = () =>
            {
                var document = this.webBrowser1.Document;
                if (document != null)
                {
                    document.InvokeScript(functionName);
                }
            };

            if (this.InvokeRequired)
            {
                Invoke(invokeScriptAction);
            }
            else
            {
                invokeScriptAction();
            }
        }

        /// <summary>
        /// Disposes the designer container together with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-style setup; layout and text for the form and the browser come from the form's
        /// resources.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateIssueBrowser));
            this.webBrowser1 = new O2JWebBrowser();
            this.SuspendLayout();
            // 
            // webBrowser1
            // 
            resources.ApplyResources(this.webBrowser1, "webBrowser1");
            this.webBrowser1.Name = "webBrowser1";
            // 
            // CreateIssueBrowser
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.webBrowser1);
            this.Name = "CreateIssueBrowser";
            this.ResumeLayout(false);
        }
    }
}
