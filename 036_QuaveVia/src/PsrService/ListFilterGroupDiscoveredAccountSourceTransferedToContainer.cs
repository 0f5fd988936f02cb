namespace QuaveVia.PsrService
{
    using System.Runtime.Serialization;

    [System.Serializable()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ListFilterGroupDiscoveredAccountSourceTransferedToContainer", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    public class ListFilterGroupDiscoveredAccountSourceTransferedToContainer : ListFilterGroup
    {
        [System.Runtime.Serialization.OptionalField()]
        private System.Collections.Generic.List<ListFilterObjectDiscoveredAccountSourceTransferedToContainer> TransferedToContainerFiltersField;

        public override void SetActive(bool? activeState)
        {
            this.TransferedToContainerFilters?.ForEach(obj => obj.FilterActive = activeState);
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<ListFilterObjectDiscoveredAccountSourceTransferedToContainer> TransferedToContainerFilters
        {
            get
            {
                return this.TransferedToContainerFiltersField;
            }
            set
            {
                if ((object.ReferenceEquals(this.TransferedToContainerFiltersField, value) != true))
                {
                    this.TransferedToContainerFiltersField = value;
                    this.RaisePropertyChanged("TransferedToContainerFilters");
                }
            }
        }
    }
}
