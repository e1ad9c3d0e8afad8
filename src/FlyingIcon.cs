/*
 * A MonoBehaviour whose only member is a public SpriteRenderer field named image.
 */
using DG.Tweening;
using UnityEngine;

public class FlyingIcon : MonoBehaviour
{
    public SpriteRenderer image;
}
