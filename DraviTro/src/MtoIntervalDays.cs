using System;

namespace DraviTro
{
    public class MtoIntervalDays : MtoIntervalBase
    {
        public MtoIntervalDays(DateTime beginDateTime) : base(beginDateTime)
        {
        }

        public override MtoIntervalType IntervalType => MtoIntervalType.Days;

        public int RepeatDays { get; set; } = 1;

        public static MtoIntervalDays Copy(MtoIntervalDays interval) => Copy<MtoIntervalDays>(interval);

        protected override DateTime? FindNext(DateTime from, bool inclusive) => FindNextStep(from, TimeSpan.FromDays(RepeatDays), inclusive);
    }
}
