// Stands in for the AlsaVel IDE (host side of the Dialog Designer).
using System;

namespace com.quavanex.alsavel.codegen.Infra.Interfaces
{
    public class VSDErrorException : Exception
    {
        public VSDErrorException(string iCatalog, string iKey)
            : base(VSDGlobalResourceHandler.GetMessage(iCatalog, iKey))
        {
        }

        public VSDErrorException(string iMessage)
            : base(iMessage)
        {
        }
    }
}
