/*
 * Holds form entries of a list filter; MatchGroup carries active flags over from another form
 * group and SetActive sets one state on all entries.
 */
using System.Collections.Generic;
using System.Linq;

namespace ElnoTra.FilterObjects
{
    public class ListFilterGroupForm : ListFilterGroup
    {
        public ListFilterGroupForm()
        {
            FormFilters = new List<ListFilterObjectForm>();
        }

        /// <summary>
        /// Each active entry in the other group turns on the first entry here with an equal Ident,
        /// which is the form's Id text; nothing is switched off.
        /// </summary>
        public override void MatchGroup(ListFilterGroup group){
            if (group is ListFilterGroupForm newFormGroup)
            {
                foreach (var currentForm in newFormGroup.FormFilters.Where(t => t.FilterActive == true).Select(tag => FormFilters.FirstOrDefault(t => t.Ident == tag.Ident)).Where(currentForm => currentForm != null))
                {
                    currentForm.FilterActive = true;
                }
            }
        }

        public List<ListFilterObjectForm> FormFilters { get; set; }
        public override void SetActive(bool? activeState)
        {
            if (FormFilters != null)
            {
                foreach (var form in FormFilters)
                {
                    form.FilterActive = activeState;
                }
            }
        }
    }
}
