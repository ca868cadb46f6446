/*
 * A category tab holding its id, its icon and background images, and their normal and active
 * sprites. OnClick hands id to its ItemsPanel's ChangeCategory, so panel must be set first.
 */
using UnityEngine;
using UnityEngine.UI;

public class CategoryButton : MonoBehaviour
{
    public int id;
    public Image icon;
    public Image bg;
    public Sprite normalIcon;
    public Sprite activatedIcon;
    public Sprite normalBg;
    public Sprite activatedBg;
    public ItemsPanel panel;

    public void OnClick()
    {
        panel.ChangeCategory(id);
    }
}
