/*
 * Event arguments that carry a changed JalrotorData value together with its name.
 */
using System;
using QuaveVia.PsrService;

namespace PsrClientLayer.Utils
{
    public class DataChangedEventArgs : EventArgs
    {
        public JalrotorData Data { get; set; }

        public string DataName { get; set; }
    }
}
