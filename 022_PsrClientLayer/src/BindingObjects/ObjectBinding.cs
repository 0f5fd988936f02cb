/*
 * Plain holder that pairs an integer id and display text with any object, without change
 * notification.
 */
namespace PsrClientLayer.BindingObjects
{
    public class ObjectBinding
    {
        public ObjectBinding(int id, string text, object obj)
        {
            Id = id;
            Text = text;
            Object = obj;
        }

        public int Id { get; set; }
        public string Text { get; set; }
        public object Object { get; set; }
    }
}
