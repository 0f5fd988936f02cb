/*
 * Combo-box variant of DynamicItemColumn that adds an untyped list as its item source.
 */
using System.Collections;

namespace PsrClientLayer.BindingObjects
{
    public class DynamicItemColumnCombo : DynamicItemColumn
    {
        #region Public Properties

        public IList Source { get; set; }

        #endregion
    }
}
