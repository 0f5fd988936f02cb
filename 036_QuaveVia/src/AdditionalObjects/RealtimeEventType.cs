/*
 * Names three kinds of realtime change: add, update and remove.
 */
namespace QuaveVia.AdditionalObjects
{
    public enum RealtimeEventType
    {
        Add,
        Update,
        Remove
    }
}
