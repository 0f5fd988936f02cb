/*
 * Extends the list filter with a container type and a sort setting made of an item type, a field
 * name and an ascending flag.
 */
using PelreTec.Structure;

namespace ElnoTra.FilterObjects {
    public class ContainerListFilter : ListFilter {
        public OmContainerBase.OmContainerType ContainerType { get; set; }

        public OmContainerItem.OmContainerItemType OrderFieldType { get; set; }
        public string OrderFieldName { get; set; }
        public bool OrderFieldAsc { get; set; }
    }
}
