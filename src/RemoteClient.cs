using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using outlook2jira.Settings;

namespace outlook2jira
{
    /// <summary>
    /// Jira REST client of one connection index.
    /// </summary>
    public class RemoteClient
    {
        private readonly int _index;

        public RemoteClient(int index)
        {
            _index = index;
        }

        public class IssueFields
        {
            public string Summary { get; set; }
            public string Description { get; set; }
            public List<CustomField> CustomField { get; } = new List<CustomField>();
        }

        public class CustomField
        {
            public string Id { get; set; }
            public string Value { get; set; }
        }

        public void AddAttachment(string issueKey, string file)
        {
            O2JSettings settings = O2JSettings.Settings;
            using (WebClient client = new WebClient())
            {
                client.Headers.Add("X-Atlassian-Token", "no-check");
                client.Headers.Add(HttpRequestHeader.Authorization, "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(settings.getJiraUsername(_index) + ":" + settings.getJiraPassword(_index))));
                client.UploadFile(settings.getJiraUrl(_index) + "/rest/api/2/issue/" + issueKey + "/attachments", file);
            }
        }
    }
}
