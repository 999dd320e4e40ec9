namespace TortaVik.Class
{
    /// <summary>
    /// Modes of Class_NotifyIcon(int): 0 = another CHIONE CAST is running, 1 = close the legacy window.
    /// </summary>
    public static class ENotify
    {
        public const int Logo = 0;
        public const int Main = 1;
    }
}
