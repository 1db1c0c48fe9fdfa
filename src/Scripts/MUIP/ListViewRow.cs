using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace Michsky.MUIP
{
    /// <summary>
    /// Only holds Inspector-assignable references to one row's icon, text and layout element; it
    /// has no behaviour.
    /// </summary>
    public class ListViewRow : MonoBehaviour
    {
        [Header("Resources")]
        public Image iconImage;
        public TextMeshProUGUI textObject;
        public LayoutElement layoutElement;
    }
}
