/*
 * Computes the Modbus RTU CRC-16. It starts from 0xFFFF and shifts each byte in least significant
 * bit first with the reflected polynomial 0xA001. Callers append the result low byte first.
 */
using System;

namespace Modbus
{
   internal class Methods
    {
        public static UInt16 crc(byte[] bytes, int count)
        {
            UInt16 w = 0xffff;
            byte c;
            int n;
            int i = 0;

            while (count-- > 0)
            {
                c = bytes[i++];
                w ^= (UInt16)(c);
                for (n = 0; n < 8; n++)
                {
                    if ((w & 0x01) != 0)
                    {
                        w = (UInt16)(w >> 1);
                        w = (UInt16)(w ^ 0xa001);
                    }
                    else
                    {
                        w = (UInt16)(w >> 1);
                    }
                }
            }
            return w;
        }

       
    }
}
