using System.Collections.Generic;
using System.Windows.Forms;

namespace outlook2jira
{
    /// <summary>
    /// Owner of CreateIssueBrowser: holds the mail's attachments and adds them to the issue once it exists.
    /// </summary>
    public class CreateIssueDialog : Form
    {
        private readonly int _index;
        private readonly List<string> _attachments;

        public CreateIssueDialog(int index, List<string> attachments)
        {
            _index = index;
            _attachments = attachments;
        }

        public void AddAttachmentsAfterIssueCreation(string issueKey)
        {
            RemoteClient client = new RemoteClient(_index);
            foreach (string file in _attachments)
            {
                client.AddAttachment(issueKey, file);
            }
            Close();
        }
    }
}
