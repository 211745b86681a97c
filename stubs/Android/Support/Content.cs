// Stand-in for the Android host's support library Android.Support.V4.Content: ContextCompat (colours from the app's
// resources) and FileProvider (content URIs naming a file of the stand-in's storage).
using Android.Content;

namespace Android.Support.V4.Content
{
    public static partial class ContextCompat
    {
        public static int GetColor(Context context, int id)
        {
            return Android.Host.AppResources.GetColor(id);
        }
    }

    public partial class FileProvider : Java.Lang.Object
    {
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file)
        {
            return Android.Net.Uri.Parse("content://" + authority + file.AbsolutePath);
        }
    }
}
