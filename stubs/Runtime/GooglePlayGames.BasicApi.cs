// Stand-in for the play-games sign-in configuration (not rebuilt): nothing to configure here.
namespace GooglePlayGames.BasicApi;

public struct PlayGamesClientConfiguration
{
    public class Builder
    {
        public PlayGamesClientConfiguration Build() => new();
    }
}
