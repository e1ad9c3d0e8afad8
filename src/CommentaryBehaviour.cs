/*
 * Holds a free-text note on a GameObject, edited in the Inspector as a multi-line text area.
 */
using UnityEngine;

public class CommentaryBehaviour : MonoBehaviour
{
    [TextArea]
    public string commentary;
}
