/*
 * Change made to a data right: delete, add or edit, Delete being 0.
 */
namespace PsrClientLayer.Handler
{
    public enum DataRightOperation
    {
        Delete, Add, Edit
    }
}
