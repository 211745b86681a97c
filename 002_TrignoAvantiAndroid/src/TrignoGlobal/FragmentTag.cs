/*
 * String keys that name the app's fragments, split into top-level page tags and nested groups for
 * plot and config screens, which BarPlotFragment imports statically.
 */
namespace TrignoAvantiAndroid.TrignoGlobal
{
    public static class FragmentTag
    {
        /// <summary>
        /// Static readonly rather than const, so callers read each value at run time instead of
        /// compiling it into their own code.
        /// </summary>
        public static readonly string HomepageTag = "HOMEPAGE_TAG";

        public static readonly string LineplotTag = "LINEPLOT_TAG";

        public static readonly string BarplotTag = "BARPLOT_TAG";

        public static readonly string BodymapTag = "BODYMAP_TAG";

        public static readonly string KineticsTag = "KINETICS_TAG";

        public static readonly string FileBrowserTag = "FILEBROWSER_TAG";

        public static readonly string AppSettingTag = "APPSETTING_TAG";

        /// <summary>
        /// String comparison is case-sensitive, so this mixed-case value must be matched exactly.
        /// </summary>
        public static readonly string SyncRealTimeTag = "SyncRealTime_TAG";

        /// <summary>
        /// Tags for the real-time plot screens.
        /// </summary>
        public static class PlotTag
        {
            public static readonly string CyclicRealTimeTag = "CYCLICREALTIME_TAG";

            public static readonly string RmsRealTimeTag = "RMSREALTIME_TAG";

            public static readonly string GameRealTimeTag = "GAMEREALTIME_TAG";

            public static readonly string CustomizedTriggerRealTimeTag = "CUSTOMIZED_TAG";

        }

        /// <summary>
        /// Tags for the configuration screens.
        /// </summary>
        public static class ConfigTag
        {
            public static readonly string CyclicConfigTag = "CYCLICCONFIG_TAG";

            public static readonly string RmsConfigTag = "RMSCONFIG_TAG";

            public static readonly string TriggerConfigTag = "TRIGGECONFIG_TAG";

            public static readonly string SubCyclicConfigTag = "SUBCYCLICCONFIG_TAG";
        }
    }
}
