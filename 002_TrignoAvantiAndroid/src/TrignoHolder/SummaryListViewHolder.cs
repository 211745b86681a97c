/*
 * Caches the five views of one summary-list row, all fixed in the constructor. Update fills the
 * three text views and sets the image from a resource id, while UpdateText changes only the texts.
 * Neither method touches MoreBtn.
 */
using Android.Widget;

namespace TrignoAvantiAndroid.TrignoHolder
{
    class SummaryListViewHolder : Java.Lang.Object
    {
        /// <summary>
        /// The image view comes before moreBtn in the parameter order, so callers must pass them in
        /// that order.
        /// </summary>
        public SummaryListViewHolder(TextView headerView, TextView detailView, TextView sizeView, ImageView imageView, ImageView moreBtn)
        {
            HeaderTextView = headerView;
            ImageView = imageView;
            DetailTextView = detailView;
            SizeTextView = sizeView;
            MoreBtn = moreBtn;
        }

        public ImageView ImageView  { get; private set; }
        public ImageView MoreBtn { get; private set; }
        public TextView HeaderTextView { get; private set; }
        public TextView DetailTextView { get; private set; }
        public TextView SizeTextView { get; private set; }

        public void Update(string fileName, string filedetail, string fileSize, int fileImageResourceId)
        {
            HeaderTextView.Text = fileName;
            DetailTextView.Text = filedetail;
            SizeTextView.Text = fileSize;
            ImageView.SetImageResource(fileImageResourceId);
        }

        /// <summary>
        /// Leaves the image as it was, so a recycled row keeps whatever image it showed last.
        /// </summary>
        public void UpdateText(string fileName, string filedetail, string fileSize)
        {
            HeaderTextView.Text = fileName;
            DetailTextView.Text = filedetail;
            SizeTextView.Text = fileSize;
        }
    }
}
