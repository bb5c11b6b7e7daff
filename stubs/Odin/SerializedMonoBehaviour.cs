// Stand-in for Sirenix Odin (Sirenix.OdinInspector): a SerializedMonoBehaviour is a plain MonoBehaviour.
using UnityEngine;

namespace Sirenix.OdinInspector
{
    public abstract class SerializedMonoBehaviour : MonoBehaviour
    {
    }
}
