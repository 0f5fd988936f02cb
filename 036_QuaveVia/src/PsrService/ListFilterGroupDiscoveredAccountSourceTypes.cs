namespace QuaveVia.PsrService
{
    using System.Runtime.Serialization;

    [System.Serializable()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ListFilterGroupDiscoveredAccountSourceTypes", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    public class ListFilterGroupDiscoveredAccountSourceTypes : ListFilterGroup
    {
        [System.Runtime.Serialization.OptionalField()]
        private System.Collections.Generic.List<ListFilterObjectDiscoveredAccountSourceTypes> DiscoveredTypeFiltersField;

        public override void SetActive(bool? activeState)
        {
            this.DiscoveredTypeFilters?.ForEach(obj => obj.FilterActive = activeState);
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<ListFilterObjectDiscoveredAccountSourceTypes> DiscoveredTypeFilters
        {
            get
            {
                return this.DiscoveredTypeFiltersField;
            }
            set
            {
                if ((object.ReferenceEquals(this.DiscoveredTypeFiltersField, value) != true))
                {
                    this.DiscoveredTypeFiltersField = value;
                    this.RaisePropertyChanged("DiscoveredTypeFilters");
                }
            }
        }
    }
}
