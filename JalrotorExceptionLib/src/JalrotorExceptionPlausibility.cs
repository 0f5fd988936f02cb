using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace JalrotorExceptionLib
{
    [Serializable]
    public class JalrotorExceptionPlausibility : JalrotorException
    {
        public JalrotorExceptionPlausibility(string message, JalrotorExceptionCode exceptionCode) : base(message, exceptionCode) { }

        protected JalrotorExceptionPlausibility(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            PlausibilityField = info.GetString(nameof(PlausibilityField));
            PlausibilityFieldValue = info.GetString(nameof(PlausibilityFieldValue));
            PlausibilityType = (JalrotorExceptionPlausibilityType)info.GetInt32(nameof(PlausibilityType));
            PlausibilityFields = (List<JalrotorExceptionPlausibilityItem>)info.GetValue(nameof(PlausibilityFields), typeof(List<JalrotorExceptionPlausibilityItem>));
        }

        public string PlausibilityField { get; set; }

        public string PlausibilityFieldValue { get; set; }

        public Type PlausibilityObjectType { get; set; }

        public JalrotorExceptionPlausibilityType PlausibilityType { get; set; }

        public List<JalrotorExceptionPlausibilityItem> PlausibilityFields { get; set; }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(nameof(PlausibilityField), PlausibilityField);
            info.AddValue(nameof(PlausibilityFieldValue), PlausibilityFieldValue);
            info.AddValue(nameof(PlausibilityType), (int)PlausibilityType);
            info.AddValue(nameof(PlausibilityFields), PlausibilityFields);
        }
    }
}
