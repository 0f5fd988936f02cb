using System;
using System.Collections.Generic;
using System.Linq;

using PsrClientLayer.BindingObjects;
using PsrClientLayer.Handler;

using QuaveVia.PsrService;

namespace PsrClientLayer.Handler.Events
{
    /// <summary>
    /// Info about failed save main rights
    /// </summary>
    public class RightSaveErrorEvent
    {
        /// <summary>
        /// Exception of the failed save operation
        /// </summary>
        public Exception Exception;

        /// <summary>
        /// Object which couldn't be changed because of the exception
        /// </summary>
        public JalrotorData Data;
    }

    /// <summary>
    /// Event from rights saving operation
    /// </summary>
    public class RightSaveEvent
    {
        /// <summary>
        /// Changes for the right
        /// </summary>
        public RightHandlerChanges Rc;

        /// <summary>
        /// Data of the right
        /// </summary>
        public JalrotorData Data;

        /// <summary>
        /// The fields below carry progress positions for the save operation. They are set and read
        /// by code outside this file.
        /// </summary>
        public int RightIndex;

        public int RightCount;

        public int ItemIndex;

        public int ItemCount;
    }

    public class DataRightOperationArgs
    {
        /// <summary>
        /// These are the possible answers returned by ContinueFunc.
        /// </summary>
        public enum DataRightOperationProceedResult
        {
            ProceedResultIgnoreItems,
            ProceedResultOverrideItems,
            ProceedResultAbort
        }

        /// <summary>
        /// Counts of items with password masking and with a seal, passed into ContinueFunc.
        /// </summary>
        public class DataRightOperationProceedQuestionParameter
        {
            public int NumberOfDataWithPasswordMasking;
            public int NumberOfDataWithSeal;
        }

        /// <summary>
        /// Datarights which should be changed
        /// </summary>
        public List<DataRightBinding> DataRights;
        /// <summary>
        /// Should the rights be inherited or set
        /// </summary>
        public bool Inherit;
        /// <summary>
        /// Should the items be overwritten when they are already shared with the group or user
        /// </summary>
        public bool Overwrite;

        /// <summary>
        /// Delegate which gets called when merging all rights and there are contact sheets and notes which haven't their rights on the same state as their parents, before sharing n datarights the there is the check if its automatically proceeded with the contact sheets and notes
        /// </summary>
        public Func<DataRightOperationProceedQuestionParameter, DataRightOperationProceedResult> ContinueFunc;
    }
}
