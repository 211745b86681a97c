/*
 * Supplies eight color names in an observable collection, which EmptyActivity binds as the items
 * source of its color picker.
 */
using System.Collections.ObjectModel;


namespace TrignoAvantiAndroid
{
    public class ColorInfo
    {
        private ObservableCollection<string> _color;

        public ObservableCollection<string> Colors
        {
            get
            {
                return this._color;
            }
            set
            {
                this._color = value;
            }
        }

        public ColorInfo()
        {
            // The list is filled in this order, so the picker shows Red first and Yellow last.
            Colors = new ObservableCollection<string>();
            Colors.Add("Red");
            Colors.Add("White");
            Colors.Add("Orange");
            Colors.Add("Blue");
            Colors.Add("Purple");
            Colors.Add("Pink");
            Colors.Add("SkyBlue");
            Colors.Add("Yellow");
        }
    }
}
