// Stand-in for Xamarin.Forms.BindingMode (Xamarin.Forms is not served here).
namespace Xamarin.Forms
{
    /// <summary>
    /// Direction in which a binding moves a value.
    /// </summary>
    public enum BindingMode
    {
        Default,
        TwoWay,
        OneWay,
        OneWayToSource,
        OneTime
    }
}
