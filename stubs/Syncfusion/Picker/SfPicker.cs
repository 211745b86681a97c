// Stand-in for Com.Syncfusion.SfPicker.SfPicker: a plain view keeping its items, selection, header, footer and
// colours. A user's choice of an item is PerformSelection; the footer buttons are PerformOkClick and
// PerformCancelClick.
using System;
using System.Collections;
using Android.Content;
using Android.Graphics;
using Android.Views;

namespace Com.Syncfusion.SfPicker
{
    public enum PickerMode
    {
        Default,
        Dialog
    }

    public partial class SfPicker : View
    {
        public SfPicker(Context context) : base(context)
        {
            SelectedIndex = -1;
        }

        /// <summary>
        /// The items to pick from, kept as given.
        /// </summary>
        public IEnumerable ItemsSource { get; set; }

        public int SelectedIndex { get; set; }

        public PickerMode PickerMode { get; set; }

        public string HeaderText { get; set; }

        public bool ShowHeader { get; set; }

        public string ColumnHeaderText { get; set; }

        public bool ShowColumnHeader { get; set; }

        public bool ShowFooter { get; set; }

        public Color BackgroundColor { get; set; }

        public Color BorderColor { get; set; }

        public Color UnSelectedItemTextColor { get; set; }

        public Color SelectedItemTextcolor { get; set; }

        public event EventHandler<SelectionChangedEventArgs> OnSelectionChanged;

        public event EventHandler<SelectionChangedEventArgs> OkButtonClicked;

        public event EventHandler<SelectionChangedEventArgs> CancelButtonClicked;

        /// <summary>
        /// What a user's choice of the item at index does: it becomes the selection and OnSelectionChanged is
        /// raised with the new item.
        /// </summary>
        public void PerformSelection(int index)
        {
            SelectedIndex = index;
            OnSelectionChanged?.Invoke(this, new SelectionChangedEventArgs(ItemAt(index)));
        }

        /// <summary>
        /// What a user's press of the OK button does: OkButtonClicked is raised with the selected item.
        /// </summary>
        public void PerformOkClick()
        {
            OkButtonClicked?.Invoke(this, new SelectionChangedEventArgs(ItemAt(SelectedIndex)));
        }

        /// <summary>
        /// What a user's press of the Cancel button does: CancelButtonClicked is raised with the selected item.
        /// </summary>
        public void PerformCancelClick()
        {
            CancelButtonClicked?.Invoke(this, new SelectionChangedEventArgs(ItemAt(SelectedIndex)));
        }

        private object ItemAt(int index)
        {
            if (ItemsSource == null || index < 0)
            {
                return null;
            }
            int i = 0;
            foreach (object item in ItemsSource)
            {
                if (i == index)
                {
                    return item;
                }
                i++;
            }
            return null;
        }
    }

    public partial class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(object newValue)
        {
            NewValue = newValue;
        }

        public object NewValue { get; }
    }
}
