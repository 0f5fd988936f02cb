namespace QuaveVia.PsrService
{
    using System.Runtime.Serialization;

    [System.Serializable()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ListFilterGroupDiscoveredAccountSourceResetImportance", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    public class ListFilterGroupDiscoveredAccountSourceResetImportance : ListFilterGroup
    {
        [System.Runtime.Serialization.OptionalField()]
        private System.Collections.Generic.List<ListFilterObjectDiscoveredAccountSourceResetImportance> ResetImportanceFiltersField;

        public override void SetActive(bool? activeState)
        {
            this.ResetImportanceFilters?.ForEach(obj => obj.FilterActive = activeState);
        }


        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<ListFilterObjectDiscoveredAccountSourceResetImportance> ResetImportanceFilters
        {
            get
            {
                return this.ResetImportanceFiltersField;
            }
            set
            {
                if ((object.ReferenceEquals(this.ResetImportanceFiltersField, value) != true))
                {
                    this.ResetImportanceFiltersField = value;
                    this.RaisePropertyChanged("ResetImportanceFilters");
                }
            }
        }
    }
}
