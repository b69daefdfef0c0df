/*
 * Declares what the ranking link passes around: delegates for log text, notify events, errors and
 * received packets, and the codes they carry. ERR_CODE groups its values by number block:
 * 110150xxx common, 110151xxx network, 110152xxx packet.
 */
using CyleDor.Foundation.Network.NWI;

namespace CyleDor.Ranking.Prilevik.Comm2Prilevik
{
    public delegate void PrilevikLogHandler(string message);

    /// <summary>
    /// param1 and param2 are plain object, so a receiver must cast them to the types that go with
    /// the event code.
    /// </summary>
    public delegate void PrilevikEventHandler(NOTIFY_EVENT_CODE code, uint retCode, object param1, object param2);

    internal delegate void ErrorHandler(ERR_CODE errCode);

    /// <summary>
    /// Takes one received SmartPacket and gives back an ERR_CODE as its outcome.
    /// </summary>
    internal delegate ERR_CODE RecvPacketHandler(SmartPacket packet);

    internal enum ERR_CODE
    {
        ERR_SUCCESS                     = 0,
        // Common
        ERR_NOT_INITIALIZED             = 110150001,
        ERR_NO_DATA_IN_REQUEST_PARAMS   = 110150002,
        ERR_NO_IMPLEMENTATION           = 110150003,
        ERR_NULL_PARAMETER              = 110150004,
        ERR_INVALID_PARAMETER_VALUE     = 110150005,
        ERR_DATA_INCONSISTENT           = 110150006,   
        ERR_NOT_SUPPORTED               = 110150007,
        ERR_INTERNAL_EXCEPTION          = 110150008,

        // Network
        ERR_NETWORK_CONNECTION          = 110151001,
        ERR_NETWORK_CANT_CONNECT        = 110151002,
        ERR_NETWORK_CANT_SEND           = 110151003,
        ERR_NETWORK_CANT_RECEIVE        = 110151004,
        ERR_NETWORK_CONNECTION_CLOSED   = 110151005,
        ERR_NETWORK_IO_READ             = 110151006,
        ERR_NETWORK_IO_WRITE            = 110151007,
        ERR_NETWORK_TIMEOUT             = 110151008,
        ERR_NETWORK_SOCKET_CLOSED       = 110151009,

        // Packet
        ERR_INVALID_PACKET_CODE         = 110152001,
        ERR_WRONG_PACKET_CODE           = 110152002,
        ERR_PACKET_DATA                 = 110152003,   
        ERR_PACKET_SIZE                 = 110152004,
    }

    /// <summary>
    /// Values 1 to 3 control the connection; the ranking requests start at 4.
    /// </summary>
    internal enum PACKET_CODE
    {
        HELLO                = 1,   
        CLOSE_CONNECTION     = 2,
        KEEP_ALIVE           = 3,
        GET_USER_RANKING     = 4,   
        GET_TOP_RANKING      = 5,   
        GET_RESET_RANKING    = 6,
    }

    /// <summary>
    /// Numbered apart from PACKET_CODE (GET_USER_RANKING is 2 here, 4 there), so never cast one
    /// enum into the other.
    /// </summary>
    public enum NOTIFY_EVENT_CODE
    {
        NONE                = 0,
        DISCONNECT_FROM_SERVER  = 1,
        GET_USER_RANKING        = 2,   
        GET_TOP_RANKING         = 3,   
        GET_RESET_RANKING       = 4,
    }
}
