// Stand-in of Xamarin.iOS's Foundation: only the members the controls call.
namespace Foundation
{
    public class NSObject
    {
    }

    public class NSSet : NSObject
    {
        readonly NSObject[] objects;

        public NSSet(params NSObject[] objects)
        {
            this.objects = objects;
        }

        /// <summary>
        /// This stub always gives the first object, while NSSet does not promise which object it
        /// returns.
        /// </summary>
        public NSObject AnyObject => objects.Length == 0 ? null : objects[0];
    }
}
