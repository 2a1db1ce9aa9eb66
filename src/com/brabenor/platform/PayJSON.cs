using UnityEngine;
using com.brabenor.tool;

namespace com.brabenor.platform
{
}
