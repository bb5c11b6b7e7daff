// Stand-in for Febucci Text Animator (Febucci.UI): the game only imports its namespace, so the component holds nothing.
using UnityEngine;

namespace Febucci.UI
{
    /// <summary>
    /// Empty, so no text is animated, unlike Febucci's component.
    /// </summary>
    public class TextAnimator : MonoBehaviour
    {
    }
}
