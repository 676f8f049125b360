/*
 * A SpriteDrag that carries one extra public flag, isChangeParent.
 */
using UnityEngine;
using DG.Tweening;

public class DragExSprite : SpriteDrag
{
	public bool isChangeParent;
}
