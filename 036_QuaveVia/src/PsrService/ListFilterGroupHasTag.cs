namespace QuaveVia.PsrService
{
    using System.Runtime.Serialization;


    [System.Serializable()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ListFilterGroupHasTag", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    public class ListFilterGroupHasTag : ListFilterGroup
    {
        [System.Runtime.Serialization.OptionalField()]
        private System.Collections.Generic.List<ListFilterObjectHasTag> HasTagItemsField;

        public override void SetActive(bool? activeState)
        {
            this.HasTagItems?.ForEach(obj => obj.FilterActive = activeState);
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<ListFilterObjectHasTag> HasTagItems
        {
            get
            {
                return this.HasTagItemsField;
            }
            set
            {
                if ((object.ReferenceEquals(this.HasTagItemsField, value) != true))
                {
                    this.HasTagItemsField = value;
                    this.RaisePropertyChanged("HasTagItems");
                }
            }
        }
    }
}
