namespace QuickGolf
{
    public static class Constants
    {
        public const string _themesSettings = "ThemesSettings";
        public const string _resources = "Resources/";
        public const string _dot = ".";
        public const string _initData = "InitData";
    }
}
