namespace QuaveVia.PsrService
{
    using System.Runtime.Serialization;

    [System.Serializable()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ListFilterGroupHasLock", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    public class ListFilterGroupHasLock : ListFilterGroup
    {
        [System.Runtime.Serialization.OptionalField()]
        private System.Collections.Generic.List<ListFilterObjectHasLock> HasLockListField;

        public override void SetActive(bool? activeState)
        {
            this.HasLockList?.ForEach(obj => obj.FilterActive = activeState);
        }


        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<ListFilterObjectHasLock> HasLockList
        {
            get
            {
                return this.HasLockListField;
            }
            set
            {
                if ((object.ReferenceEquals(this.HasLockListField, value) != true))
                {
                    this.HasLockListField = value;
                    this.RaisePropertyChanged("HasLockList");
                }
            }
        }
    }
}
