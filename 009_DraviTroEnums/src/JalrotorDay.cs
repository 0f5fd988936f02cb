namespace DraviTro.Enums
{
    /// <summary>
    /// Day of a month, First (the 1st) to ThirtyFirst, then Last for the last day whatever the
    /// month's length; in ascending order, so a range can be walked from First to Last.
    /// </summary>
    public enum JalrotorDay
    {
        First = 0,
        Second = 1,
        Third = 2,
        Fourth = 3,
        Fifth = 4,
        Sixth = 5,
        Seventh = 6,
        Eighth = 7,
        Ninth = 8,
        Tenth = 9,
        Eleventh = 10,
        Twelfth = 11,
        Thirteenth = 12,
        Fourteenth = 13,
        Fifteenth = 14,
        Sixteenth = 15,
        Seventeenth = 16,
        Eighteenth = 17,
        Nineteenth = 18,
        Twentieth = 19,
        TwentyFirst = 20,
        TwentySecond = 21,
        TwentyThird = 22,
        TwentyFourth = 23,
        TwentyFifth = 24,
        TwentySixth = 25,
        TwentySeventh = 26,
        TwentyEighth = 27,
        TwentyNinth = 28,
        Thirtieth = 29,
        ThirtyFirst = 30,
        Last = 31
    }
}
