namespace QuaveVia.PsrService
{
    using System.Runtime.Serialization;

    [System.Serializable()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ListFilterGroupFavourite", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    public class ListFilterGroupFavourite : ListFilterGroup
    {

        [System.Runtime.Serialization.OptionalField()]
        private System.Collections.Generic.List<ListFilterObjectFavourite> FavouriteListField;

        public override void SetActive(bool? activeState)
        {
            this.FavouriteList?.ForEach(obj => obj.FilterActive = activeState);
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<ListFilterObjectFavourite> FavouriteList
        {
            get
            {
                return this.FavouriteListField;
            }
            set
            {
                if ((object.ReferenceEquals(this.FavouriteListField, value) != true))
                {
                    this.FavouriteListField = value;
                    this.RaisePropertyChanged("FavouriteList");
                }
            }
        }
    }
}
