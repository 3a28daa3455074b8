namespace Fenberia.Data
{
    /// <summary>
    /// The update server's answer for one id.
    /// </summary>
    public class GameInfo
    {
        public string GameId { get; set; }

        public string Version { get; set; }
    }
}
