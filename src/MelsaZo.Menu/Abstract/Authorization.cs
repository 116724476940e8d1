/*
 * Holds hardware identifiers, an expiry time and a number of buffer days as settable properties.
 */
using System;

namespace MelsaZo
{
    public class Authorization
    {
        public string CpuId { get; set; }
        public string HardDiskId { get; set; }
        public DateTime ExpireTime { get; set; }
        public int BufferDays { get; set; }

    }
}
