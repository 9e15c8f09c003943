// Stands in for the AlsaVel IDE (host side of the Dialog Designer).
using System;

namespace com.quavanex.alsavel.codegen.Infra.Interfaces
{
    public interface VSDIMessaging
    {
        void ThrowFailure(Exception iException);
    }
}
