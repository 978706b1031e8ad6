/*
 * Puts a sprite, looked up by name through ResourceManager.Load, onto a UI Image or onto a
 * GameObject's SpriteRenderer, adding that renderer first when the object has none.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sets sprites loaded by name.
/// </summary>
public static class UGUITool
{
    public static void set_icon(Image img, string name, bool nativeSize = false)
    {
        img.sprite = ResourceManager.Load<Sprite>(name);
    }

    public static void set_SpriteRender(GameObject go, string name)
    {
        SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
        if (sr == null)
        {
            sr = go.AddComponent<SpriteRenderer>();
        }
        sr.sprite = ResourceManager.Load<Sprite>(name);
    }
}
