// Stand-in for the Android host's Android.App dialogs: Dialog, AlertDialog with its Builder, and
// ProgressDialog. A shown dialog is listed by the stand-in host (Android.Host.AndroidHost.Dialogs); its views
// (an alert's title, message, view and buttons, in that order) hang under Window.DecorView; an alert's button
// runs its handler when pressed (GetButton(...).PerformClick()).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Host;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public enum DialogButtonType
    {
        Positive = -1,
        Negative = -2
    }

    public partial class Dialog : Java.Lang.Object, IDialogInterface
    {
        private readonly Window mWindow;
        private bool mCancelable = true;
        private bool mShown;
        private bool mHidden;

        public Dialog(Context context)
        {
            Context = context;
            mWindow = new Window(context);
        }

        internal Context Context { get; }

        public Window Window
        {
            get { return mWindow; }
        }

        public bool IsShowing
        {
            get { return mShown && !mHidden; }
        }

        public event EventHandler DismissEvent;

        public bool RequestWindowFeature(int featureId)
        {
            // Ignores the feature id and always answers true in this stub. On Android the answer
            // depends on the feature, and calling it after content has been added throws.
            return true;
        }

        public void SetCancelable(bool flag)
        {
            // This stub only stores the flag, and nothing here reads it. On Android a dialog that
            // is not cancelable is not cancelled by the back key.
            mCancelable = flag;
        }

        public void SetContentView(View view)
        {
            mWindow.Content.RemoveAllViews();
            mWindow.Content.AddView(view);
        }

        public View FindViewById(int id)
        {
            return mWindow.Content.FindViewById(id);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return (T)FindViewById(id);
        }

        public virtual void Show()
        {
            if (IsShowing)
            {
                return;
            }
            mShown = true;
            mHidden = false;
            DialogHost.Shown(this);
        }

        // Takes the dialog off the screen without dismissing it.
        public void Hide()
        {
            if (mShown)
            {
                mHidden = true;
                DialogHost.Gone(this);
            }
        }

        public virtual void Dismiss()
        {
            if (!mShown)
            {
                return;
            }
            mShown = false;
            mHidden = false;
            DialogHost.Gone(this);
            // The event fires at once, inside Dismiss, in this stub. On Android the dismiss
            // listener is posted as a message and runs after the current work on the main thread.
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }
    }

    public partial class AlertDialog : Dialog
    {
        internal readonly AlertController mAlert;

        protected AlertDialog(Context context) : base(context)
        {
            mAlert = new AlertController(this);
        }

        // The button's view (null when the dialog has no such button).
        public Button GetButton(int whichButton)
        {
            return mAlert.GetButton(whichButton);
        }

        public partial class Builder : Java.Lang.Object
        {
            private readonly Context mContext;
            private readonly AlertController.Parameters mParams = new AlertController.Parameters();

            public Builder(Context context)
            {
                mContext = context;
            }

            public Builder SetTitle(string title)
            {
                mParams.Title = title;
                return this;
            }

            public Builder SetMessage(string message)
            {
                mParams.Message = message;
                return this;
            }

            public Builder SetMessage(int messageId)
            {
                mParams.Message = mContext.GetString(messageId);
                return this;
            }

            public Builder SetView(View view)
            {
                mParams.View = view;
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                mParams.Buttons[(int)DialogButtonType.Positive] = Tuple.Create(text, handler);
                return this;
            }

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                mParams.Buttons[(int)DialogButtonType.Negative] = Tuple.Create(text, handler);
                return this;
            }

            public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler)
            {
                return SetPositiveButton(mContext.GetString(textId), handler);
            }

            public Builder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler)
            {
                return SetNegativeButton(mContext.GetString(textId), handler);
            }

            public AlertDialog Create()
            {
                AlertDialog dialog = new AlertDialog(mContext);
                dialog.mAlert.Apply(mParams);
                return dialog;
            }

            public AlertDialog Show()
            {
                AlertDialog dialog = Create();
                dialog.Show();
                return dialog;
            }
        }
    }

    // The shared part of the framework's and the support library's alert dialogs: title, message, custom
    // view and buttons laid out in the dialog's window.
    internal sealed class AlertController
    {
        internal sealed class Parameters
        {
            internal string Title;
            internal string Message;
            internal View View;
            internal bool Cancelable = true;
            internal readonly SortedDictionary<int, Tuple<string, EventHandler<DialogClickEventArgs>>> Buttons =
                new SortedDictionary<int, Tuple<string, EventHandler<DialogClickEventArgs>>>();
        }

        private readonly Dialog mDialog;
        private readonly Dictionary<int, Button> mButtons = new Dictionary<int, Button>();

        internal AlertController(Dialog dialog)
        {
            mDialog = dialog;
        }

        internal void Apply(Parameters p)
        {
            mDialog.SetCancelable(p.Cancelable);
            ViewGroup content = mDialog.Window.Content;
            if (p.Title != null)
            {
                TextView title = new TextView(mDialog.Context);
                title.Text = p.Title;
                content.AddView(title);
            }
            if (p.Message != null)
            {
                TextView message = new TextView(mDialog.Context) { Id = global::Android.Resource.Id.Message };
                message.Text = p.Message;
                content.AddView(message);
            }
            if (p.View != null)
            {
                content.AddView(p.View);
            }
            foreach (KeyValuePair<int, Tuple<string, EventHandler<DialogClickEventArgs>>> entry in p.Buttons)
            {
                int which = entry.Key;
                EventHandler<DialogClickEventArgs> handler = entry.Value.Item2;
                Button button = new Button(mDialog.Context);
                button.Text = entry.Value.Item1;
                button.Click += (s, e) =>
                {
                    handler?.Invoke(mDialog, new DialogClickEventArgs(which));
                    mDialog.Dismiss();
                };
                mButtons[which] = button;
                content.AddView(button);
            }
        }

        internal Button GetButton(int which)
        {
            mButtons.TryGetValue(which, out Button button);
            return button;
        }
    }

    // Declared by the app's file screens; a plain dialog.
    public partial class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context context) : base(context)
        {
        }
    }
}
