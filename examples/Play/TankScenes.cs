// PLACEHOLDER: the tank game's scenes; being written.
public static class TankScenes
{
    public static void Build(int level) { }
}
