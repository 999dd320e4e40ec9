namespace TortaVik.Class
{
    public static class ClassVariableControl
    {
        /// <summary>
        /// Results of ClassII_Server.VersionCheck, switched on by WindowII01Home.VersionCheck.
        /// </summary>
        public enum ServVersionStatus
        {
            AppVer0 = 0,
            IsInternet0 = 1,
            AppVer2 = 2,
            AppVer3 = 3,
        }
    }
}
