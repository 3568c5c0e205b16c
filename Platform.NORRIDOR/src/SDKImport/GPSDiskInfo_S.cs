/*
 * Native disk record whose first word packs total volume in positions 0–23, read divided by 100
 * (12345 gives 123.45), and a type in 24–31.
 */
using System;

namespace Platform.NORRIDOR.SDKImport
{
    struct GPSDiskInfo_S
    {
        public Int32 data0;/* : 24
                             : 8*/
        public Int32 nLeftVolume;
        public double GetAllVolume()
        {
            return Funs.GetData((uint)data0, 0, 23) / 100.0;
        }
        public int GetDiskType()
        {
            return (int)Funs.GetData((uint)data0, 24, 31);
        }
    }
}
