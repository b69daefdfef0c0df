using System.Net.Sockets;
using CyleDor.Foundation.Network.NWI;

namespace CyleDor.Foundation.Network.NWI
{
    /// <summary>
    /// The exception is the only argument, so no other result reaches the callback.
    /// </summary>
    public delegate void NwiAsyncCallback(System.Exception e);
}
