/*
 * Declares an Android service whose OnBind returns null, so clients cannot bind to it.
 */
namespace TrignoAvantiAndroid.Util
{
    public class HelloService : Android.App.Service
    {
        Android.OS.Looper mServiceLooper;


        public override Android.OS.IBinder OnBind(Android.Content.Intent intent)
        {
            //Bound Service is not supported
            return null;
        }

    }
}
