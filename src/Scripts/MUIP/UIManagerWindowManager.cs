/*
 * Declares a Unity component with no fields or behaviour beyond an empty public constructor.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Michsky.MUIP
{
    public class UIManagerWindowManager : MonoBehaviour
    {
        public UIManagerWindowManager() { }
    }
}
