// The start: what the Unity editor's scene held, built in code, handed to the player loop.
public static class Program
{
    public static void Main(string[] args)
    {
        MainScene.Build();
        UnityEngine.Player.Run();
    }
}
