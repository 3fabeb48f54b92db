// Stand-in for the engine's Social entry point: the active platform and its signed-in user (the engine cannot be had here).
using UnityEngine.SocialPlatforms;

namespace UnityEngine;

public static class Social
{
    public static ISocialPlatform Active { get; set; }
    public static ILocalUser localUser => Active.localUser;
}
