namespace Fenberia.Controls.Enums
{
    /// <summary>
    /// What a stream asks the update server for.
    /// </summary>
    public enum UpdateInfoType
    {
        GameInfo,
        Launcher
    }
}
