/*
 * Shows SummaryItemDB records in a list, each row giving the record's name and creation time plus
 * a more button. Rows follow the view holder pattern: a row is inflated once, its
 * SummaryListViewHolder is stored in the row's Tag, and on reuse only the displayed data and the
 * button's Tag change. Pressing the more button opens a popup menu, and picking an entry raises
 * MoreButtonPressedEventHandler with the record's database Id and the entry's title, leaving the
 * action to subscribers.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Database;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using TrignoAvantiAndroid.TrignoDB;
using TrignoAvantiAndroid.TrignoSensor;
using TrignoAvantiAndroid.TrignoHolder;
using TrignoAvantiAndroid.TrignoFileBrowser;
using TrignoAvantiAndroid.TrignoTrigger;
using Java.Lang;
using Android.Support.V4.Widget;
using System.Collections;

namespace TrignoAvantiAndroid.TrignoAdapter
{
    public class SummaryArchiveListAdapter : ArrayAdapter<SummaryItemDB>
    {
        readonly Context _context;
        /// <summary>
        /// One selection flag per item, reset to all false on construction and whenever non-empty
        /// contents replace the items.
        /// </summary>
        List<bool> _IsSelect;

        public event EventHandler<moreButtonEventArgs> MoreButtonPressedEventHandler;

        public SummaryArchiveListAdapter(Context context, IList<SummaryItemDB> fsi) :
                base(context, Resource.Layout.archive_list_item, Android.Resource.Id.Text1, fsi)
        {
            _context = context;
            _IsSelect = new List<bool>();
            _IsSelect.AddRange(Enumerable.Repeat(false, fsi.Count));
        }

        /// <summary>
        /// Replaces all items: a non-empty sequence is added in one AddAll call, the flags are
        /// resized to match and observers get a change notice, while an empty sequence leaves the
        /// adapter cleared and sends an invalidation notice instead.
        /// </summary>
        public void AddDirectoryContents(IEnumerable<SummaryTemplate> directoryContents)
        {
            Clear();
            if (directoryContents.Any())
            {
                AddAll(directoryContents.ToArray());
                _IsSelect = new List<bool>();
                _IsSelect.AddRange(Enumerable.Repeat(false, directoryContents.ToList().Count));
                this.NotifyDataSetChanged();
            }
            else
            {
                NotifyDataSetInvalidated();
            }
        }

        public override Android.Views.View GetView(int position, Android.Views.View convertView, ViewGroup parent)
        {
            var fileItem = GetItem(position);

            TrignoHolder.SummaryListViewHolder viewHolder;
            Android.Views.View row;
            if (convertView == null)
            {
                // create new view
                row = TrignoFileBrowser.Helpers.GetLayoutInflater(_context)
                                    .Inflate(Resource.Layout.summary_list_item,
                                        parent, false);

                viewHolder = new SummaryListViewHolder(
                    row.FindViewById<TextView>(Resource.Id.ItemName),
                    row.FindViewById<TextView>(Resource.Id.ItemCreateTime),
                    row.FindViewById<TextView>(Resource.Id.ItemDescription),
                    row.FindViewById<ImageView>(Resource.Id.iconIV),
                    row.FindViewById<ImageView>(Resource.Id.MoreButton));


                // The tag and click handler are set when a row is first created; a recycled
                // row gets its tag updated to the Id of the item it now shows.
                viewHolder.MoreBtn.Tag = fileItem.Id;
                // Removing before adding keeps the button at exactly one subscription to
                // MoreBtn_Click.
                viewHolder.MoreBtn.Click -= MoreBtn_Click;
                viewHolder.MoreBtn.Click += MoreBtn_Click;
                row.Tag = viewHolder;
            }
            else
            {
                // reuse view
                row = convertView;
                viewHolder = (SummaryListViewHolder)row.Tag;
                // The Tag holds the record's Id, not its list position, so the menu action refers
                // to the database row regardless of where it sits in the list.
                viewHolder.MoreBtn.Tag = fileItem.Id;

            }
            // The description slot is left blank, and the time is CreateDateTime's ToString, which
            // is parsed from CreatedAt.
            viewHolder.UpdateText(fileItem.Name, fileItem.CreateDateTime.ToString(), string.Empty);
            return row;
        }



        /// <summary>
        /// Opens the more-button menu for the record whose Id is stored in the tapped button's Tag.
        /// </summary>
        void MoreBtn_Click(object sender, EventArgs e)
        {
            var btn = sender as ImageView;

            PopupMenu popup = new PopupMenu(_context, btn);
            // Java reflection reaches the PopupMenu's private mPopup helper and calls its
            // setForceShowIcon(true) so menu entries show their icons; this depends on that field
            // and method existing under exactly these names.
            Java.Lang.Reflect.Field field = popup.Class.GetDeclaredField("mPopup");
            field.Accessible = true;
            Java.Lang.Object menuPopupHelper = field.Get(popup);
            Java.Lang.Reflect.Method setForceIcons = menuPopupHelper.Class.GetDeclaredMethod("setForceShowIcon", new Java.Lang.Class[] { Java.Lang.Boolean.Type });
            setForceIcons.Invoke(menuPopupHelper, true);
            // The Id is read once here and captured by the click lambda, so the event carries the
            // tapped record even if the row is reused afterwards.
            var id = (int)btn.Tag;
            System.Console.WriteLine("clck id:{0}", id);
            popup.Inflate(Resource.Menu.more_button_menu);
            popup.Show();
            popup.MenuItemClick += (s1, arg1) =>
            {
                // The chosen entry's title text becomes the action string, so subscribers have to
                // match on the titles defined in more_button_menu.
                MoreButtonPressedEventHandler?.Invoke(this, new moreButtonEventArgs(id, arg1.Item.TitleFormatted.ToString()));
            };
            popup.DismissEvent += (s2, arg2) =>
            {
                System.Console.WriteLine("menu dismissed");
            };
        }

        /// <summary>
        /// Carries the tapped record's Id and the chosen menu title to
        /// MoreButtonPressedEventHandler subscribers.
        /// </summary>
        public class moreButtonEventArgs : EventArgs
        {

            public int ID { get; protected set; }
            private string maction;
            public string action
            {
                get { return maction; }
                set { maction = value; }
            }

            public moreButtonEventArgs(int id, string action)
            {
                ID = id;
                maction = action;
            }
        }

    }
}
