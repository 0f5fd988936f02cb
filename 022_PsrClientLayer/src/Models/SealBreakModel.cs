/*
 * Pairs a seal with a data object, both stored as given and replaceable later through their
 * setters.
 */
using QuaveVia.PsrService;

namespace PsrClientLayer.Models
{
    public class SealBreakModel
    {
        public SealBreakModel(JalrotorSeal seal, JalrotorData data)
        {
	        Seal = seal;
	        Data = data;
        }

        public JalrotorSeal Seal { get; set; }
        public JalrotorData Data { get; set; }
    }
}
