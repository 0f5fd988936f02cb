using System;

namespace DraviTro
{
    public class MtoIntervalHours : MtoIntervalBase
    {
        public MtoIntervalHours(DateTime beginDateTime) : base(beginDateTime)
        {
        }

        public override MtoIntervalType IntervalType => MtoIntervalType.Hours;

        public int RepeatHours { get; set; } = 1;

        public static MtoIntervalHours Copy(MtoIntervalHours interval) => Copy<MtoIntervalHours>(interval);

        protected override DateTime? FindNext(DateTime from, bool inclusive) => FindNextStep(from, TimeSpan.FromHours(RepeatHours), inclusive);
    }
}
