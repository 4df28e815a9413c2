/*
 * Pure helpers for peer admission: copy the peer list, start a deadline once ready and unreported,
 * and retry unacknowledged sends when due.
 */
using System; using System.Collections;
namespace SolvaVik.ModGuard {
/// <summary>
/// ShouldRetry uses &gt;=, so now 3.0 with nextSend 3.0 retries; Snapshot shallow-copies peers and
/// throws on null.
/// </summary>
internal static class AdmissionRules {internal const double RetrySeconds=3.0;internal static IList Snapshot(IList peers){return new ArrayList(peers);}internal static bool DeadlineCanStart(bool ready,bool reported){return ready && !reported;}internal static bool ShouldRetry(bool acknowledged,double now,double nextSend){return !acknowledged && now>=nextSend;}}
}
