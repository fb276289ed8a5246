// Stand-in of Xamarin.iOS's [Weak] attribute: it only marks a field, as the controls do.
namespace System
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class WeakAttribute : Attribute
    {
    }
}
