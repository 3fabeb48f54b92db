// Stand-in for the ads service (not rebuilt): showing an ad reports a result at once, Finished unless a test set another.
using System;

namespace UnityEngine.Advertisements;

public enum ShowResult { Failed, Skipped, Finished }

public class ShowOptions
{
    public Action<ShowResult> resultCallback { get; set; }
}

public static class Advertisement
{
    public static ShowResult TestResult { get; set; } = ShowResult.Finished;
    public static bool isSupported => true;

    public static void Initialize(string gameId, bool testMode) { }

    public static void Show(string placementId, ShowOptions showOptions) => showOptions?.resultCallback?.Invoke(TestResult);
}
