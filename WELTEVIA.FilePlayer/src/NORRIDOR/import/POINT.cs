/*
 * A pair of 32-bit coordinates. C# structs get sequential layout by default, even without the
 * attribute.
 */
using System;

namespace WELTEVIA.FilePlayer.NORRIDOR.import
{
    internal struct POINT
    {
        public Int32 x;

        public Int32 y;
    }
}
