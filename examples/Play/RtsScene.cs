// PLACEHOLDER: the RTS prototype's scene; being written.
public static class RtsScene
{
    public static void Build() { }
}
