/*
 * Serializable Inspector-editable description of one menu bar, holding its labels, a multiline
 * text field and its item list, plus hidden runtime references.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;
using TMPro;
using System;

namespace Brabefen.UI.MenuStripUI
{
    [System.Serializable]
    public class MenuBarData
    {
        public string name;
        public string key;

        [Multiline(20)]
        public string itemText;

        [HideInInspector]
        public MenuStripUI menuStripUI;
        [HideInInspector]
        public GameObject menuBarUI;
        /// <summary>
        /// Initialized here so a newly constructed instance starts with an empty list, not null.
        /// </summary>
        public List<MenuStripItemData> itemData = new List<MenuStripItemData>();
    }
}
