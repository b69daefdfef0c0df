using CyleDor.Foundation.Network.NWI;

namespace CyleDor.Foundation.Network.NWI
{
    public interface INwiSerializable
    {
        /// <summary>
        /// Pack members into the stream.
        /// </summary>
        bool Serialize(SimpleStream.SimpleStream stream);

        /// <summary>
        /// Unpack members from the stream.
        /// </summary>
        bool DeSerialize(SimpleStream.SimpleStream stream);
    }

    /// <summary>
    /// The key is object, so value-type keys are boxed and == compares references. Use Equals to
    /// compare keys.
    /// </summary>
    internal interface IFactoryPacket
    {
        object GetFactoryKey();
    }

    internal enum CONSTANT
    {
        MAGIC_NUMBER = 24,
    }
}
