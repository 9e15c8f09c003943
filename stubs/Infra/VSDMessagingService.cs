// Stands in for the AlsaVel IDE (host side of the Dialog Designer).
using System;
using com.quavanex.alsavel.codegen.Infra.Interfaces;

namespace com.quavanex.alsavel.codegen.Infra
{
    public class VSDMessagingService : VSDIMessaging
    {
        public void ThrowFailure(Exception iException)
        {
            VSDMessaging.ShowErrorMessage(iException.Message);
        }
    }
}
