namespace TrignoAvantiAndroid.Util
{
    /// <summary>
    /// Marks a class that stands for the device's screen, such as ScreenAndroid. It asks for no
    /// members.
    /// </summary>
    public interface IScreen
    {
    }
}
