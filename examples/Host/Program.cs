// Example host: plays BepInEx, Unity and Valheim's part, loading the real ModGuard into a server and its clients in one process.
using System; using System.Collections.Generic; using System.Diagnostics; using System.Globalization; using System.IO; using System.Reflection; using System.Threading; using BepInEx; using BepInEx.Bootstrap;
namespace SolvaVik.ModGuard.Host{
public static class Program{
sealed class Game{public string Id;public ZNet Net;public ZRoutedRpc Rpc;public readonly Dictionary<string,PluginInfo> PluginInfos=new Dictionary<string,PluginInfo>();public Plugin Guard;public ZNetPeer Peer;}
/// <summary>
/// One simulated game with its own network, RPC router and loaded-plugin table. Guard stays null
/// for a client given no plugin list, so that client never runs the guard at all.
/// </summary>
public static void Main(string[] args){if(args.Length<2){Console.WriteLine("usage: Host DIR SECONDS [ID[=guid@version,...]]...");return;}string dir=args[0];double seconds=double.Parse(args[1],CultureInfo.InvariantCulture);
// The server gets uid 1 and an empty plugin list, so it still registers and wakes its own guard.
// Each non-blank line of adminlist.txt is trimmed before it joins the admin list.
Game server=Start("server",dir,1,true,new string[0]);List<Game> games=new List<Game>{server};string adminList=Path.Combine(dir,"server","adminlist.txt");if(File.Exists(adminList))foreach(string line in File.ReadAllLines(adminList))if(line.Trim().Length>0)server.Net.m_adminList.Add(line.Trim());
for(int i=2;i<args.Length;i++){string[] spec=args[i].Split('=');Game client=Start(spec[0],dir,i,false,spec.Length>1?spec[1].Split(new char[]{','},StringSplitOptions.RemoveEmptyEntries):null);client.Net.m_serverPeer=new ZNetPeer(new ZSocket("server"),1);client.Peer=new ZNetPeer(new ZSocket(spec[0]),i);server.Net.m_peers.Add(client.Peer);games.Add(client);}
// Before each game runs, the static singletons are pointed at it so one process can host them all.
// Queued calls are delivered before Update, about every 20 ms.
Stopwatch clock=Stopwatch.StartNew();while(clock.Elapsed.TotalSeconds<seconds){foreach(Game g in games){ZNet.instance=g.Net;ZRoutedRpc.instance=g.Rpc;Chainloader.PluginInfos=g.PluginInfos;g.Rpc.Deliver();if(g.Guard!=null)Call(g.Guard,"Update");}Thread.Sleep(20);}
// A client counts as connected only while the server's peer list still holds its peer, which
// ZNet.Disconnect would have removed.
for(int i=1;i<games.Count;i++)Console.WriteLine(games[i].Id+" "+(server.Net.m_peers.Contains(games[i].Peer)?"connected":"disconnected"));}
static Game Start(string id,string dir,long uid,bool isServer,string[] plugins){Game g=new Game{Id=id,Net=new ZNet(isServer),Rpc=new ZRoutedRpc(uid)};if(plugins==null)return g;
// The guard's own entry takes its metadata from the Plugin attribute and its assembly path. The
// entries added below get no Location.
g.PluginInfos[Plugin.PluginId]=new PluginInfo{Metadata=(BepInPlugin)Attribute.GetCustomAttribute(typeof(Plugin),typeof(BepInPlugin)),Location=typeof(Plugin).Assembly.Location};
foreach(string p in plugins){string[] gv=p.Split('@');g.PluginInfos[gv[0]]=new PluginInfo{Metadata=new BepInPlugin(gv[0],gv[0],gv[1])};}
// ConfigPath must be set before the Plugin is built, because the base constructor places the
// config at dir/id/GUID.cfg.
Paths.ConfigPath=Path.Combine(dir,id);g.Guard=new Plugin();Call(g.Guard,"Awake");return g;}
/// <summary>
/// Awake and Update are non-public instance methods, so they are found and invoked by reflection.
/// </summary>
static void Call(Plugin plugin,string method){typeof(Plugin).GetMethod(method,BindingFlags.Instance|BindingFlags.NonPublic).Invoke(plugin,null);}
}}
