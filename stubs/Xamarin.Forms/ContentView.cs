// Stand-in for Xamarin.Forms.ContentView (Xamarin.Forms is not served here): a view that hosts one piece of content.
namespace Xamarin.Forms
{
    public class ContentView : BindableObject
    {
    }
}
