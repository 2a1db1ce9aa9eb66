/*
 * Contract for objects that convert themselves to and from byte arrays.
 */
using System.Runtime;

namespace com.brabenor.tool
{
    public interface ISerializableBinary
    {
        byte[] Serialize();
        void Deserialize(byte[] data);
    }
}
