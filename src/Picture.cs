/*
 * After the first visit, shows GameData's drawTex as this sprite. The sprite is scaled by 400 over
 * the texture width, so it ends up 4 world units wide at the default 100 pixels per unit; for
 * example, an 800-pixel texture gets scale 0.5.
 */
using UnityEngine;
using DG.Tweening;
public class Picture : MonoBehaviour
{
    public Canvas canvas;
    // Use this for initialization
    void Start()
    {
        if (!Singleton<GameData>.Instance.IsFirstInGame)
        {
            if (Singleton<GameData>.Instance.drawTex)
            {
                transform.GetComponent<SpriteRenderer>().sprite =
  Sprite.Create(Singleton<GameData>.Instance.drawTex, new Rect(0, 0, Singleton<GameData>.Instance.drawTex.width, Singleton<GameData>.Instance.drawTex.height), new Vector2(0.5f, 0.5f));
                transform.localScale = Vector3.one * (400f / Singleton<GameData>.Instance.drawTex.width);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
