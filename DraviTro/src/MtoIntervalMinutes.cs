using System;

namespace DraviTro
{
    public class MtoIntervalMinutes : MtoIntervalBase
    {
        public MtoIntervalMinutes(DateTime beginDateTime) : base(beginDateTime)
        {
        }

        public override MtoIntervalType IntervalType => MtoIntervalType.Minutes;

        public int RepeatMinutes { get; set; } = 1;

        public static MtoIntervalMinutes Copy(MtoIntervalMinutes interval) => Copy<MtoIntervalMinutes>(interval);

        protected override DateTime? FindNext(DateTime from, bool inclusive) => FindNextStep(from, TimeSpan.FromMinutes(RepeatMinutes), inclusive);
    }
}
