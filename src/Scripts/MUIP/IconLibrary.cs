// Project class (Modern UI Pack, missing from the first commit): the "Icon Library" asset, icons by title in four sizes.
using System.Collections.Generic;
using UnityEngine;

namespace Michsky.MUIP
{
    public class IconLibrary : ScriptableObject
    {
        public bool alwaysUpdate = false;
        public bool optimizeUpdates = true;
        public List<IconItem> icons = new List<IconItem>();

        [System.Serializable]
        public class IconItem
        {
            public string iconTitle = "Icon Title";
            public Sprite iconSprite32;
            public Sprite iconSprite64;
            public Sprite iconSprite128;
            public Sprite iconSprite256;
        }
    }
}
