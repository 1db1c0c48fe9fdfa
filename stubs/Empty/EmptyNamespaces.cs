// Stand-in for dead usings of outside libraries: the namespaces exist, nothing in them is called.
namespace SFB
{
    internal static class Placeholder_SFB
    {
    }
}

namespace EasyEXR
{
    internal static class Placeholder_EasyEXR
    {
    }
}

namespace CI.QuickSave
{
    internal static class Placeholder_CI_QuickSave
    {
    }
}

namespace CodeMonkey.Utils
{
    internal static class Placeholder_CodeMonkey_Utils
    {
    }
}

namespace Brabefen.Toolbox
{
    internal static class Placeholder_Brabefen_Toolbox
    {
    }
}

namespace Brabefen.UI.ToolsUI
{
    internal static class Placeholder_Brabefen_UI_ToolsUI
    {
    }
}

namespace Enums
{
    internal static class Placeholder_Enums
    {
    }
}

namespace OpenCVForUnity.VideoioModule
{
    internal static class Placeholder_OpenCVForUnity_VideoioModule
    {
    }
}
