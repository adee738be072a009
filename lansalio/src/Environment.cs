namespace lansalio
{
    // The values of this build that a client's device info (dinfo, versioncheck v) and version (ver) must match.
    public static class Environment
    {
        public const string device_info = "lansalio-pc";
        public const string build_db_version = "1.0.0";
    }
}
