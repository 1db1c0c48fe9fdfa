// Stand-in for Unity's attributes, Camera, Canvas, CanvasGroup, Animator, settings classes and the small Scripting/Rendering/SceneManagement/Animations namespaces.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class MultilineAttribute : Attribute { public readonly int lines; public MultilineAttribute() : this(3) { } public MultilineAttribute(int lines) { this.lines = lines; } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    public enum RuntimeInitializeLoadType
    {
        AfterSceneLoad = 0
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
        public RuntimeInitializeOnLoadMethodAttribute() : this(RuntimeInitializeLoadType.AfterSceneLoad) { }
        public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType) { this.loadType = loadType; }
        public RuntimeInitializeLoadType loadType { get; }
    }

    public sealed class Camera : Behaviour
    {
        static readonly List<Camera> s_all = new List<Camera>();
        public Camera() => s_all.Add(this);

        /// <summary>
        /// Unity's Camera.main gives null when no enabled camera is tagged MainCamera; this stub
        /// then takes any enabled camera, and if there is none it creates a GameObject tagged
        /// MainCamera with a new Camera, so it never returns null.
        /// </summary>
        public static Camera main
        {
            get
            {
                s_all.RemoveAll(c => !IsAlive(c));
                Camera cam = s_all.FirstOrDefault(c => c.isActiveAndEnabled && c.CompareTag("MainCamera")) ?? s_all.FirstOrDefault(c => c.isActiveAndEnabled);
                if (cam == null)
                {
                    var go = new GameObject("Main Camera") { tag = "MainCamera" };
                    cam = go.AddComponent<Camera>();
                }
                return cam;
            }
        }

        /// <summary>
        /// Returns the point unchanged, unlike Unity, which converts screen coordinates into world
        /// space through the camera's projection.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) => p;
        internal static void ResetAll() => s_all.Clear();
    }

    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; } = RenderMode.ScreenSpaceOverlay;
        public float scaleFactor { get; set; } = 1f;
        public float planeDistance { get; set; } = 100f;

        void Awake()
        {
            RectTransform rt = gameObject.EnsureRectTransform();
            if (rt.parent == null) rt.localPosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }

    public struct AnimatorStateInfo
    {
        internal string m_name;
        public bool IsName(string name) => m_name == name || (m_name != null && m_name.EndsWith("." + name, StringComparison.Ordinal));
    }

    public sealed class Animator : Behaviour
    {
        string m_state;
        public void Play(string stateName) => Play(stateName, -1, 0f);
        /// <summary>
        /// Layer and normalizedTime are ignored and only the state name is kept, while Unity plays
        /// the state on that layer from that time; Update here advances nothing, unlike Unity's.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) { m_state = stateName; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { m_name = m_state };
        public void Update(float deltaTime) { }
    }

    public static class QualitySettings
    {
        static int s_level = 5;
        public static string[] names => new[] { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        public static int vSyncCount { get; set; } = 1;
        public static int GetQualityLevel() => s_level;
    }

    public static class Physics
    {
        public static bool autoSimulation { get; set; } = true;
    }

}

namespace UnityEngine.Scripting
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute { }

    public static class GarbageCollector
    {
        public enum Mode { Enabled = 1 }
        public static Mode GCMode { get; set; } = Mode.Enabled;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}

namespace UnityEngine.Rendering
{
    public static class GraphicsSettings
    {
    }
}

namespace UnityEngine.Animations
{
    [Flags]
    public enum Axis { }
}
