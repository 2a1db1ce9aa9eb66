/*
 * Contract for objects converting to and from a string-keyed value dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

namespace com.brabenor.tool
{
    public interface ISerializableJson
    {
        Dictionary<string, object> Serialize();
        void Deserialize(Dictionary<string, object> dic);
    }
}
