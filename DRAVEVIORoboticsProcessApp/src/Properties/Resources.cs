namespace DRAVEVIO.Robotics.Process.Properties
{
    /// <summary>Version and language markers of the add-in (the same values as Process.App.Resources).</summary>
    public static class Resources
    {
        public static string CURRENT_VERSION_NUMBER => "6.03.01";
        public static string Delete => "Delete";
    }
}
