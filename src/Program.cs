using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace outlook2jira
{
    /// <summary>
    /// Plays the mail client's part: PROJECT_ID ISSUE_TYPE_ID SUMMARY DESCRIPTION [CUSTOMFIELD_ID=VALUE ...] [FILE ...]
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            Application.Run(CreateDialog(args));
        }

        public static CreateIssueDialog CreateDialog(string[] args)
        {
            RemoteClient.IssueFields fields = new RemoteClient.IssueFields { Summary = args[2], Description = args[3] };
            List<string> files = new List<string>();
            foreach (string arg in args.Skip(4))
            {
                int equals = arg.IndexOf('=');
                if (equals > 0)
                {
                    fields.CustomField.Add(new RemoteClient.CustomField { Id = arg.Substring(0, equals), Value = arg.Substring(equals + 1) });
                }
                else
                {
                    files.Add(arg);
                }
            }
            CreateIssueDialog dialog = new CreateIssueDialog(0, files);
            dialog.Shown += (sender, e) => new CreateIssueBrowser(0, args[0], args[1], fields, true).Show(dialog);
            return dialog;
        }
    }
}
