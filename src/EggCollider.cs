/*
 * Flag that painogameC clears during an egg's hop and restores afterwards.
 */
using UnityEngine;
using DG.Tweening;
public class EggCollider : MonoBehaviour
{
    public bool canJump = true;
}
