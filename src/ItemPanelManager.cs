using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Inits the menu's item panels other than the outfit panel, which the menu inits itself.
/// </summary>
public class ItemPanelManager : MonoBehaviour
{
    [SerializeField] List<ItemPanel> LIST_ITEM_PANEL;

    public void Init()
    {
        foreach (ItemPanel panel in LIST_ITEM_PANEL)
        {
            panel.Init();
        }
    }
}
