// Stand-in for UnityEngine (not the real one): the MonoBehaviour base and Time's real-time clock.
using System.Diagnostics;
namespace UnityEngine{
public class MonoBehaviour{}
/// <summary>
/// This counts from the first use of Time, not from startup as in Unity.
/// </summary>
public static class Time{static readonly Stopwatch clock=Stopwatch.StartNew();public static float realtimeSinceStartup{get{return (float)clock.Elapsed.TotalSeconds;}}}
}
