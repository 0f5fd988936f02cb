namespace QuaveVia.PsrService
{
    using System.Runtime.Serialization;

    [System.Serializable()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ListFilterGroupDeactivated", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    public class ListFilterGroupDeactivated : ListFilterGroup
    {

        [System.Runtime.Serialization.OptionalField()]
        private System.Collections.Generic.List<ListFilterObjectDeactivated> DeactivatedListField;

        public override void SetActive(bool? activeState)
        {
            this.DeactivatedList?.ForEach(obj => obj.FilterActive = activeState);
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<ListFilterObjectDeactivated> DeactivatedList
        {
            get
            {
                return this.DeactivatedListField;
            }
            set
            {
                if ((object.ReferenceEquals(this.DeactivatedListField, value) != true))
                {
                    this.DeactivatedListField = value;
                    this.RaisePropertyChanged("DeactivatedList");
                }
            }
        }
    }
}
