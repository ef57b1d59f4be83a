namespace Velnolor.DesktopOrdbog.AppBar
{
    /// <summary>
    /// The screen edge a window docks on as a shell app bar, numbered as the shell's ABE_ values;
    /// None floats.
    /// </summary>
    public enum AppBarEdge
    {
        Left = 0,
        Top = 1,
        Right = 2,
        Bottom = 3,
        None = 4
    }
}
