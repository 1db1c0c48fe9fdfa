/*
 * Polls the mouse each frame and asks the shared menu event system to show the named menu at the
 * cursor.
 */
using UnityEngine;

namespace Brabefen.UI.MenuStripUI
{
    public class RightPopMenu : MonoBehaviour
    {
        public string menuName;

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            // True on every frame the right button is held, so ShowMenu repeats while held, not
            // once per click.
            if (Input.GetMouseButton(1))
            {
                // Screen-space pixel coordinates; z is always zero.
                Vector3 pos = Input.mousePosition;
                if (MenuStripEventSystem.instance != null)
                {
                    MenuStripEventSystem.instance.ShowMenu(menuName, pos);
                }
            }
        }
    }
}
