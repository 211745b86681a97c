// Stand-in for the Android host's framework constants the app names: Android.Resource (framework ids and
// layouts, built into the stand-in's inflater) and Android.Manifest.Permission.
namespace Android
{
    public sealed partial class Resource
    {
        public sealed partial class Id
        {
            public const int Message = 0x0102000b;
            public const int Text1 = 0x01020014;
            public const int Home = 0x0102002c;
        }

        public sealed partial class Layout
        {
            public const int SimpleListItem1 = 0x01090003;
            public const int SimpleExpandableListItem1 = 0x01090006;
            public const int SimpleSpinnerItem = 0x01090008;
            public const int SimpleSpinnerDropDownItem = 0x01090009;
            public const int SimpleListItemChecked = 0x01090010;
        }
    }

    public sealed partial class Manifest
    {
        public sealed partial class Permission
        {
            public const string AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION";
            public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
            public const string BluetoothAdmin = "android.permission.BLUETOOTH_ADMIN";
            public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
        }
    }
}
