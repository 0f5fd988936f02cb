/*
 * Flags enum where UpdatedContent (6) is Read's 2-bit neighbour combination: 4 | 2, so it also
 * includes ModifyExistingContent.
 */
using System;

namespace BridaTix.Annotations
{
  [Flags]
  public enum CollectionAccessType
  {
    None = 0,
    Read = 1,
    ModifyExistingContent = 2,
    UpdatedContent = 6,
  }
}
