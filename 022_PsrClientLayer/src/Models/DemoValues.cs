/*
 * Defines DemoValues with a public parameterless constructor that sets no state.
 */
using DevExpress.Mvvm;
using JalriZa;

namespace PsrClientLayer.Models
{
    public partial class DemoValues
    {
        public DemoValues()
        {
        }
    }
}
