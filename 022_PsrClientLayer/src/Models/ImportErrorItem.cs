/*
 * Records one import error as a Guid identifier, a name and an error text.
 */
using System;

namespace PsrClientLayer.Models
{
    public class ImportErrorItem
    {
        public Guid DataId { get; set; }
        public string DataName { get; set; }
        public string ErrorText { get; set; }
       
    }
}
