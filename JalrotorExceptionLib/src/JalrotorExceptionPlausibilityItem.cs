using System;

namespace JalrotorExceptionLib
{
    [Serializable]
    public class JalrotorExceptionPlausibilityItem
    {
        public JalrotorExceptionPlausibilityItem(string plausibilityInfo, JalrotorExceptionCode plausibilityCode)
        {
            PlausibilityInfo = plausibilityInfo;
            PlausibilityCode = plausibilityCode;
        }

        public string PlausibilityInfo { get; set; }

        public JalrotorExceptionCode PlausibilityCode { get; set; }

        public string PlausibilityObjectName { get; set; }

        public JalrotorExceptionPlausibilityType PlausibilityType { get; set; }
    }
}
