using System;

namespace DraviTro
{
    /// <summary>
    /// A single run at BeginDateTime.
    /// </summary>
    public class MtoIntervalOneTime : MtoIntervalBase
    {
        public MtoIntervalOneTime(DateTime beginDateTime) : base(beginDateTime)
        {
        }

        public override MtoIntervalType IntervalType => MtoIntervalType.OneTime;

        public static MtoIntervalOneTime Copy(MtoIntervalOneTime interval) => Copy<MtoIntervalOneTime>(interval);

        protected override DateTime? FindNext(DateTime from, bool inclusive) =>
            from < BeginDateTime || (inclusive && from == BeginDateTime) ? BeginDateTime : (DateTime?)null;
    }
}
