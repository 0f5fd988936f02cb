/*
 * Bit flags for which parts of a right changed.
 */
using System;

namespace PsrClientLayer.Handler
{
    [Flags]
    public enum RightPropertyUpdates
    {
        NoChanges = 0x0,
        OwnerRightChanged = 0x1,
        LegitimateRightsChanged = 0x2,
        SecuredDataChanged = 0x4,
        SealIdChanged = 0x8,                      // Right SealId changed

        /// <summary>
        /// 0xF equals all four change bits combined: 1 | 2 | 4 | 8.
        /// </summary>
        UpdateAll = 0xF
    }
}
