// Stand-in for the Windows Runtime's Windows.Foundation, which exists only on Windows: the one
// delegate type that the sensor wrappers use.
namespace Windows.Foundation
{
    /// <summary>
    /// An event handler that receives the object that raised the event and its result.
    /// </summary>
    public delegate void TypedEventHandler<TSender, TResult>(TSender sender, TResult args);
}
