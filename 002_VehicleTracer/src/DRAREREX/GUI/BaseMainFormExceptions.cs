using System;

namespace DRAREREX.GUI
{
    /// <summary>
    /// A derived form gives no port of the core.
    /// </summary>
    public class CorePortNotSuppliedException : Exception
    {
    }

    /// <summary>
    /// A derived form makes no client for a SETUP.
    /// </summary>
    public class ClientCreationNotImplementedException : Exception
    {
    }

    /// <summary>
    /// A derived form does not set up its clients.
    /// </summary>
    public class ClientSetupNotImplementedException : Exception
    {
    }
}
