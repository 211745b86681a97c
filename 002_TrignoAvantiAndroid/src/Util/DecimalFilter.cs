using Java.Lang;
using System.Text.RegularExpressions;
using Android.Text;

namespace TrignoAvantiAndroid.Util
{
    class DecimalFilter : Java.Lang.Object, IInputFilter
    {
        string regex = "[0-9]+((\\.[0-9]{0,"+1+"})?)||(\\.)?";

        public DecimalFilter(int digitsAfterZero)
        {
            // A digitsAfterZero of 3 builds the quantifier {0,2}.
            regex = "[0-9]+((\\.[0-9]{0,"+(digitsAfterZero-1)+"})?)||(\\.)?";
        }

        public ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
        {
            // The pattern is tested against the text as it would be after the edit. An empty
            // result rejects the typed characters; null keeps them.
            string result = dest.ToString().Substring(0, dstart) + source.ToString().Substring(start, end - start) + dest.ToString().Substring(dend);
            if (!Regex.IsMatch(result, "^(?:" + regex + ")$"))
            {
                return new String(string.Empty);
            }

            //else return null which represented we keep the origin input
            return null;
        }
    }
}
