/// <summary>
/// Resolution settings shared by the panels (imported with `using static` by MenuHandler).
/// </summary>
public static class GlobalResolutionSettings
{
}
