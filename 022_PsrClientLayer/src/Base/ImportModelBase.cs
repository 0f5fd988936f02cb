/*
 * Base for import models. StringCount splits on any character of the needle, so "a,b;c" with ",;"
 * counts 2.
 */
namespace PsrClientLayer.Base
{
    public abstract class ImportModelBase<T> : PsrModelBase
    {
        #region String Extensions

        protected static int StringCount(string haystack, string needle)
        {
            int counter = haystack.Split(needle.ToCharArray()).Length - 1;
            if (counter == -1)
            {
                counter = 0;
            }
            return counter;
        }
        #endregion
    }
}
