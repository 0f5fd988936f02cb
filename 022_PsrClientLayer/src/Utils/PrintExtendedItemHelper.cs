/*
 * Groups the cells printed for one item: a caption, the data type, an optional container type and
 * one flat cell list built from the regular items followed by the extended data.
 */
namespace PsrClientLayer.Utils
{
    using System;
    using System.Collections.Generic;
    using QuaveVia.PsrService;

    public class PrintExtendedItemHelper
    {
        public PrintExtendedItemHelper(Type dataType, string caption, List<PrintExtendedCellHelper> items, List<PrintExtendedCellHelper> extendedData,
            JalrotorContainerType containerType)
        {
            DataType = dataType;
            Caption = caption;
            ContainerType = containerType;
            CellItems = new List<PrintExtendedCellHelper>();
            InitializeTableRows(items, extendedData);
        }

        /// <summary>
        /// Leaves ContainerType null, unlike the five-argument constructor.
        /// </summary>
        public PrintExtendedItemHelper(Type dataType, string caption, List<PrintExtendedCellHelper> items, List<PrintExtendedCellHelper> extendedData)
        {
            DataType = dataType;
            Caption = caption;
            CellItems = new List<PrintExtendedCellHelper>();
            InitializeTableRows(items, extendedData);
        }

        public JalrotorContainerType? ContainerType { get; set; }

        public string Caption { get; set; }

        /// <summary>
        /// No constructor sets this, so callers assign it afterwards.
        /// </summary>
        public string AssignedOrganisationUnitName { get; set; }

        public Type DataType { get; set; }

        public List<PrintExtendedCellHelper> CellItems { get; set; }

        private void InitializeTableRows(List<PrintExtendedCellHelper> items, List<PrintExtendedCellHelper> extendedData)
        {
            // Items come first and extended data second, so print order follows argument order;
            // AddRange throws if either list is null.
            CellItems.AddRange(items);
            CellItems.AddRange(extendedData);
        }
    }
}
