/*
 * Empty model class with only a parameterless constructor and no members.
 */
namespace PsrClientLayer.Models
{
    public class ScriptModel
    {
        public ScriptModel()
        {
        }
    }
}
