/*
 * Tests whether every bit of flag is also set in self, after checking that both are the same enum
 * type.
 */
using System;

namespace Marine
{
    public static class EnumExtensions
    {
        public static bool HasFlag(this Enum self, Enum flag)
        {
            if (self.GetType() != flag.GetType())
                throw new ArgumentException("flag の型が、現在のインスタンスの型と異なっています。");

            // Convert.ToUInt64 throws OverflowException for a negative value of a signed
            // underlying type.
            ulong lValue = Convert.ToUInt64(self);
            ulong rValue = Convert.ToUInt64(flag);

            // A flag of zero always gives true; for self 3 and flag 2, 3 & 2 is 2, so the result
            // is true.
            return (lValue & rValue) == rValue;
        }
    }
}
