// Stand-in for the engine's social platform interfaces (the engine cannot be had here).
using System;

namespace UnityEngine.SocialPlatforms;

public interface ISocialPlatform
{
    ILocalUser localUser { get; }
}

public interface IUserProfile
{
    string id { get; }
    string userName { get; }
}

public interface ILocalUser : IUserProfile
{
    bool authenticated { get; }
    void Authenticate(Action<bool> callback);
}
