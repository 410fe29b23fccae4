using System.Collections.Specialized;
using System.Configuration;

namespace outlook2jira.Settings
{
    /// <summary>
    /// The add-in's settings, read from the exe's App.config appSettings: one key per value and connection index (e.g. jiraUrl.0).
    /// </summary>
    public class O2JSettings
    {
        public static O2JSettings Settings { get; } = new O2JSettings();

        private readonly NameValueCollection _appSettings = new NameValueCollection(ConfigurationManager.AppSettings);

        private string Get(string key)
        {
            return _appSettings[key];
        }

        public bool isLogging() { return bool.Parse(Get("logging")); }
        public bool isDebug() { return bool.Parse(Get("debug")); }
        public string getJiraUrl(int index) { return Get("jiraUrl." + index); }
        public string getJiraUsername(int index) { return Get("jiraUsername." + index); }
        public string getJiraPassword(int index) { return Get("jiraPassword." + index); }
        public string getJiraDeploymentType(int index) { return Get("jiraDeploymentType." + index); }
        public string getCopyDateToCFDate(int index) { return Get("copyDateToCFDate." + index); }
    }
}
