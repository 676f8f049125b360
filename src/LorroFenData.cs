/*
 * Reads an image file at a local path into a Sprite with a centered pivot, returning null when the
 * file does not exist.
 */
using UnityEngine;
using System.IO;


public class LorroFenData : MonoBehaviour
{

    //从本地读取图片到Sprite
    public Sprite LoadPhotoFromLocal(string IconPath)
    {
        if (!File.Exists(IconPath))
            return null;
        FileStream fileStream = new FileStream(IconPath, FileMode.Open, FileAccess.Read);
        fileStream.Seek(0, SeekOrigin.Begin);
        byte[] bytes = new byte[fileStream.Length];
        fileStream.Read(bytes, 0, (int)fileStream.Length);
        fileStream.Close();
        fileStream.Dispose();
        fileStream = null;

        // LoadImage replaces the initial 120x120 size with the image's own, so the sprite rect
        // covers the whole picture.
        Texture2D texture = new Texture2D(120, 120, TextureFormat.RGBA32, false);
        texture.LoadImage(bytes);
        Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        return sprite;
    }
}
