using System;
using Assets.CyneTec.Unity3D.Timer;
using UnityEngine;

/// <summary>
/// Runs an action after a delay on a DispatcherTimer added to the object, so destroying the
/// object's timers cancels it. Switching the object off destroys the timer, so the action never
/// runs on a later activation.
/// </summary>
public static class GameObjectDelayExtensions
{
    public static void PerformAfterDelay(this GameObject go, Action action, TimeSpan delay)
    {
        var timer = go.AddComponent<DispatcherTimer>();
        timer.Interval = delay;
        timer.DestroyOnDisable = true;
        timer.Tick += (sender, args) =>
        {
            UnityEngine.Object.Destroy(timer);
            action();
        };
        timer.Begin();
    }
}
