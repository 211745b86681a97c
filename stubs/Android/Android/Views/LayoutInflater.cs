// Stand-in for the Android host's Android.Views.LayoutInflater: builds view trees from the app's layouts.
using Android.Content;
using Android.Host;

namespace Android.Views
{
    public partial class LayoutInflater : Java.Lang.Object
    {
        private readonly Context mContext;

        internal LayoutInflater(Context context)
        {
            mContext = context;
        }

        public static LayoutInflater From(Context context)
        {
            // Each call builds a new inflater, where Android returns the context's system service.
            return new LayoutInflater(context);
        }

        public View Inflate(int resource, ViewGroup root)
        {
            return Inflate(resource, root, root != null);
        }

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            return LayoutBuilder.Inflate(mContext, resource, root, attachToRoot);
        }
    }
}
