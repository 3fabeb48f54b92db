// Stand-in for the engine's MonoBehaviour and its coroutines (the engine cannot be had here).
using System.Collections;

namespace UnityEngine;

public class MonoBehaviour : Behaviour
{
    internal bool awoken, deferred, started;

    public Coroutine StartCoroutine(IEnumerator routine)
    {
        if (!gameObject.activeInHierarchy)
        {
            Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
            return null;
        }
        var c = new Coroutine { owner = this, routine = routine };
        EngineHost.coroutines.Add(c);
        EngineHost.Step(c);
        return c;
    }
}

public class YieldInstruction { }

public sealed class Coroutine : YieldInstruction
{
    internal MonoBehaviour owner;
    internal IEnumerator routine;
    internal object wait;
    internal bool done;
    internal int frame, fixedStep;
    internal double until;
}

public sealed class WaitForSeconds : YieldInstruction
{
    internal readonly float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public sealed class WaitForFixedUpdate : YieldInstruction { }

public class AsyncOperation : YieldInstruction
{
    public bool isDone { get; internal set; }
}
