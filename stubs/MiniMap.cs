// Stand-in for the bought minimap asset (bl_MiniMap and its items), which is not here: it keeps the map
// items and their icons' state instead of drawing them.
using System.Collections.Generic;
using UnityEngine;

public enum ItemEffect { Fade }

public class bl_MiniMap : MonoBehaviour
{
    public GameObject m_Target;
    public List<bl_MiniMapItem> Items = new List<bl_MiniMapItem>();
    public float HitEffectAlpha;

    // Makes a map item at the info's Position, or following its Target.
    public bl_MiniMapItem CreateNewItem(bl_MMItemInfo info)
    {
        var item = new GameObject("MapItem").AddComponent<bl_MiniMapItem>();
        item.transform.position = info.Position;
        item.Target = info.Target;
        item.Icon = info.Sprite;
        item.Size = info.Size;
        item.IconColor = info.Color;
        item.Effect = info.Effect;
        item.Interactable = info.Interactable;
        Items.Add(item);
        return item;
    }

    // A hit flash that fades out over a second.
    public void DoHitEffect()
    {
        HitEffectAlpha = 1;
    }

    void Update()
    {
        HitEffectAlpha = System.Math.Max(0, HitEffectAlpha - Time.deltaTime);
    }
}

public class bl_MiniMapItem : MonoBehaviour
{
    public Transform Target;
    public Sprite Icon;
    public float Size;
    public Color IconColor;
    public ItemEffect Effect;
    public bool Interactable;
    public bool IconShown = true;

    public void ShowItem()
    {
        IconShown = true;
    }

    public void HideItem()
    {
        IconShown = false;
    }

    void Update()
    {
        if (Target) transform.position = Target.position;
    }
}

public class bl_MMExampleManager : MonoBehaviour
{
    public bl_MiniMap MiniMap;
    public bl_MiniMap GetActiveMiniMap => MiniMap;
}
