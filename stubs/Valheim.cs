// Stand-in for Valheim's networking (not the real game): ZNet with its peers and admin list, and ZRoutedRpc's queued calls between the games of this process.
using System; using System.Collections.Generic;
public class ZNet{public static ZNet instance;readonly bool server;public ZNetPeer m_serverPeer;public readonly List<ZNetPeer> m_peers=new List<ZNetPeer>();public readonly List<string> m_adminList=new List<string>();
public ZNet(bool isServer){server=isServer;}public bool IsServer(){return server;}public ZNetPeer GetServerPeer(){return m_serverPeer;}public List<ZNetPeer> GetPeers(){return m_peers;}
public void Disconnect(ZNetPeer peer){m_peers.Remove(peer);}public bool PlayerIsAdmin(string hostName){return m_adminList.Contains(hostName);}}
public class ZNetPeer{public long m_uid;public ZSocket m_socket;public ZNetPeer(ZSocket socket,long uid){m_socket=socket;m_uid=uid;}public bool IsReady(){return m_socket!=null;}}
public class ZSocket{readonly string hostName;public ZSocket(string hostName){this.hostName=hostName;}public string GetHostName(){return hostName;}}
public class ZRoutedRpc{public static ZRoutedRpc instance;static readonly Dictionary<long,ZRoutedRpc> games=new Dictionary<long,ZRoutedRpc>();readonly long id;readonly Dictionary<string,Action<long,object[]>> handlers=new Dictionary<string,Action<long,object[]>>();readonly Queue<Action> queue=new Queue<Action>();
public ZRoutedRpc(long id){this.id=id;games[id]=this;}
public void Register<T>(string method,Action<long,T> handler){handlers[method]=(sender,args)=>handler(sender,(T)args[0]);}
/// <summary>
/// The call is queued for the game with the target id and runs on its next Deliver. An unknown id,
/// including 0, which the real ZRoutedRpc treats as everybody, is dropped.
/// </summary>
public void InvokeRoutedRPC(long targetPeerId,string method,params object[] args){ZRoutedRpc target;long sender=id;if(games.TryGetValue(targetPeerId,out target))target.queue.Enqueue(()=>{Action<long,object[]> handler;if(target.handlers.TryGetValue(method,out handler))handler(sender,args);});}
public void Deliver(){while(queue.Count>0)queue.Dequeue()();}}
