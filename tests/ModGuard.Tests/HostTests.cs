/*
 * Runs the example host end to end in a fresh temporary directory per test, then asserts on its
 * console output and its final connected or disconnected lines. Dir writes a server config in a
 * chosen mode. Run captures the console around Program.Main and fails on any logged error. Count
 * counts matching lines. The tests cover Enforce, Audit and Disabled modes, plus the first-run
 * write and the upgrade of an old config.
 */
using System; using System.IO; using System.Linq; using SolvaVik.ModGuard.Host; using Xunit;
namespace SolvaVik.ModGuard.Tests{
public class HostTests{
/// <summary>
/// ListedAdmin's host name carries a Steam_ prefix, while adminlist.txt in the first test holds
/// only the bare number.
/// </summary>
const string Player="76561198000000001",NotAdmin="76561198000000002",ListedAdmin="Steam_76561198000000003",ConfiguredAdmin="76561198000000004",Cheater="76561198000000005",Vanilla="76561198000000006";
/// <summary>
/// The server's config lands in dir/server because the host sets ConfigPath to dir/id and the
/// server id is "server". A null mode writes no file, leaving the guard a first run.
/// </summary>
static string Dir(string mode){string dir=Path.Combine(Path.GetTempPath(),"modguard-"+Guid.NewGuid().ToString("N"));Directory.CreateDirectory(Path.Combine(dir,"server"));if(mode!=null)File.WriteAllText(Cfg(dir),"[Admission]\nMode = "+mode+"\nHandshakeTimeoutSeconds = 10\n[Policy]\nAllowedForPlayers = com.example.map, com.example.hud@1.2.0\nAdminOnly = com.example.devtools\nAdminSteamIds = "+ConfiguredAdmin+"\nConfigSchemaVersion = 2\n");return dir;}
static string Cfg(string dir){return Path.Combine(dir,"server","com.selmelor.modguard.cfg");}
/// <summary>
/// Console.Out is restored in finally even if Main throws. "[Error:" matches the stub logger's
/// prefix.
/// </summary>
static string Run(params string[] args){TextWriter console=Console.Out;StringWriter log=new StringWriter();Console.SetOut(log);try{Program.Main(args);}finally{Console.SetOut(console);}Assert.DoesNotContain("[Error:",log.ToString());return log.ToString();}
/// <summary>
/// Counts lines, not occurrences, so two matches on one line count once.
/// </summary>
static int Count(string log,string text){return log.Split('\n').Count(l=>l.Contains(text));}
[Fact] public void EnforcePassesApprovedClientsAndAdminsAndDisconnectsTheRest(){string dir=Dir("Enforce");File.WriteAllText(Path.Combine(dir,"server","adminlist.txt"),"76561198000000003\n");
// 11.5 seconds passes the 10-second handshake timeout, so the Vanilla client, which never sends a
// report, is denied. Player uses unpinned map and hud at its 1.2.0 pin. The three devtools clients
// differ only in admin status.
string log=Run(dir,"11.5",Player+"=com.example.map@1.0,com.example.hud@1.2.0",NotAdmin+"=com.example.devtools@0.9",ListedAdmin+"=com.example.devtools@0.9",ConfiguredAdmin+"=com.example.devtools@0.9",Cheater+"=com.example.cheat@6.6",Vanilla);
// Three passes: Player, ListedAdmin and ConfiguredAdmin.
Assert.Equal(3,Count(log,"PASS client report."));Assert.Equal(3,Count(log,"Server approved this mod profile."));Assert.Contains("FAIL client report. admin=False reason=com.example.devtools is admin-only",log);Assert.Contains("Server rejected this mod profile: com.example.devtools is admin-only",log);
Assert.Contains("FAIL client report. admin=False reason=unapproved plugin: com.example.cheat 6.6",log);Assert.Contains("Server rejected this mod profile: unapproved plugin: com.example.cheat 6.6",log);Assert.Equal(1,Count(log,"DENY ModGuard handshake was not received within 10 seconds."));
foreach(string id in new[]{Player,ListedAdmin,ConfiguredAdmin})Assert.Contains("\n"+id+" connected",log);foreach(string id in new[]{NotAdmin,Cheater,Vanilla})Assert.Contains("\n"+id+" disconnected",log);}
[Fact] public void AuditLogsFailuresAndDisconnectsNobody(){string log=Run(Dir("Audit"),"11.5",Cheater+"=com.example.cheat@6.6",Vanilla);
Assert.Contains("FAIL client report. admin=False reason=unapproved plugin: com.example.cheat 6.6",log);Assert.Contains("DENY ModGuard handshake was not received within 10 seconds.",log);Assert.Contains("\n"+Cheater+" connected",log);Assert.Contains("\n"+Vanilla+" connected",log);}
/// <summary>
/// Three sends fit within 8.5 seconds at a three-second interval. No pass or fail line may appear.
/// </summary>
[Fact] public void DisabledServerLeavesTheClientResendingEveryThreeSeconds(){string log=Run(Dir("Disabled"),"8.5",Cheater+"=com.example.cheat@6.6");
Assert.Equal(3,Count(log,"Client mod report sent to server."));Assert.DoesNotContain("client report.",log);Assert.Contains("\n"+Cheater+" connected",log);}
/// <summary>
/// A run of "0" seconds performs no ticks, so only the server's Awake runs and writes the default
/// config.
/// </summary>
[Fact] public void FirstRunWritesEveryKeyAndAnOldConfigIsUpgraded(){string dir=Dir(null);Run(dir,"0");string cfg=File.ReadAllText(Cfg(dir));
foreach(string line in new[]{"Mode = Enforce","HandshakeTimeoutSeconds = 60","CollectPluginHashes = True","LogAcceptedReports = True","AllowedForPlayers = ","AdminOnly = ","AdminSteamIds = ","ConfigSchemaVersion = 2"})Assert.Contains("\n"+line,cfg);
File.WriteAllText(Cfg(dir),"[Admission]\nHandshakeTimeoutSeconds = 20\n[Policy]\nAllowedForPlayers = com.a@1.0, com.b\nAdminOnly = com.c@2.0\nAdminSteamIds = "+ConfiguredAdmin+"\nConfigSchemaVersion = 0\n");Run(dir,"0");cfg=File.ReadAllText(Cfg(dir));
// The surrounding newlines make each check match a whole line.
foreach(string line in new[]{"HandshakeTimeoutSeconds = 60","AllowedForPlayers = com.a,com.b","AdminOnly = com.c","AdminSteamIds = "+ConfiguredAdmin,"ConfigSchemaVersion = 2"})Assert.Contains("\n"+line+"\n",cfg);}
}}
