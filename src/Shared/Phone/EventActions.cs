/*
 * Touch phase a control passes to its TouchAction, one for each native touch callback.
 */
namespace Shared
{
    /// <summary>
    /// 触摸事件的动作
    /// </summary>
    public enum EventActions
    {
        Down,
        Move,
        Up,
        Cancel
    }
}
