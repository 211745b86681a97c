/*
 * Lets the user open any file through the system picker and logs whether a choice was made.
 * OnCreate wires FileButton on the Blank layout to ShareFile, which launches a chooser for
 * ACTION_GET_CONTENT under SEND_REQUEST_CODE. OnActivityResult matches that code and only writes
 * to the console, leaving the returned Intent unread.
 */
using System;
using Android.App;
using Android.Widget;
using Android.OS;
using Android.Content;
using Android.Runtime;

namespace TrignoAvantiAndroid.TrignoActivity
{
    [Activity(Label = "FileActivity")]
    public class FileActivity : Activity
    {
        Button _FileButton;
        /// <summary>
        /// OnActivityResult compares against this request code. Results arriving with any other
        /// code go to the base and are otherwise ignored.
        /// </summary>
        int SEND_REQUEST_CODE = 3;
        /// <summary>
        /// _FileButton opens the file picker through ShareFile.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Set our view from the layout resource
            SetContentView(Resource.Layout.Blank);
            _FileButton = FindViewById<Button>(Resource.Id.FileButton);
            _FileButton.Click += _FileButton_Click;
        }

        private void _FileButton_Click(object sender, EventArgs e)
        {
            ShareFile();
        }

        private void ShareFile()
        {
            Intent intent = new Intent(Intent.ActionGetContent);
            // CategoryOpenable limits the picker to items that can be opened as a stream, and the
            // wildcard type set next admits any MIME type.
            intent.AddCategory(Intent.CategoryOpenable);
            intent.SetType("*/*");
            StartActivityForResult(Intent.CreateChooser(intent, "Sending files..."), SEND_REQUEST_CODE);
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (requestCode == SEND_REQUEST_CODE)
            {
                if (resultCode == Result.Canceled)
                {
                    Console.WriteLine("cancelled,  no folder selected");
                }
                else if (resultCode == Result.Ok)
                {
                    Console.WriteLine("folder selected");
                }
            }
        }
    }
}
