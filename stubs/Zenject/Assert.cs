// Stand-in for the ModestTree assertion helpers used with the DI container.
using System;

namespace ModestTree
{
    public static class Assert
    {
        public static void That(bool condition)
        {
            if (!condition)
            {
                throw CreateException();
            }
        }

        public static Exception CreateException()
        {
            return new Exception("Assertion failed");
        }
    }
}
