namespace outlook2jira
{
    public static class Constants
    {
        public const string DEPLOYMENT_TYPE_CLOUD = "cloud";
        // Jira's default date-time picker pattern, in Java notation
        public const string DEFAULT_DATE_PICKER_FORMAT = "dd/MMM/yy h:mm a";
    }
}
