// Stand-in for BepInEx (not the real one): the plugin attribute and base class, the config folder, the loaded plugins and the console log.
using System; using System.Collections.Generic; using System.IO; using BepInEx.Configuration; using BepInEx.Logging; using UnityEngine;
namespace BepInEx{
[AttributeUsage(AttributeTargets.Class)]
public sealed class BepInPlugin:Attribute{public string GUID{get;}public string Name{get;}public Version Version{get;}public BepInPlugin(string guid,string name,string version){GUID=guid;Name=name;Version=new Version(version);}}
public abstract class BaseUnityPlugin:MonoBehaviour{protected ConfigFile Config{get;}protected ManualLogSource Logger{get;}
protected BaseUnityPlugin(){BepInPlugin info=(BepInPlugin)Attribute.GetCustomAttribute(GetType(),typeof(BepInPlugin));Config=new ConfigFile(Path.Combine(Paths.ConfigPath,info.GUID+".cfg"));Logger=new ManualLogSource(info.Name);}}
public static class Paths{public static string ConfigPath{get;set;}}
public sealed class PluginInfo{public BepInPlugin Metadata{get;set;}public string Location{get;set;}}
}
namespace BepInEx.Bootstrap{
public static class Chainloader{public static Dictionary<string,PluginInfo> PluginInfos{get;set;}=new Dictionary<string,PluginInfo>();}
}
namespace BepInEx.Logging{
public sealed class ManualLogSource{public string SourceName{get;}public ManualLogSource(string sourceName){SourceName=sourceName;}
public void LogInfo(object data){Log("Info",data);}public void LogWarning(object data){Log("Warning",data);}public void LogError(object data){Log("Error",data);}
/// <summary>
/// Writes straight to the console. The real ManualLogSource instead raises a log event that
/// BepInEx's listeners pass on.
/// </summary>
void Log(string level,object data){Console.WriteLine("["+level+":"+SourceName+"] "+data);}}
}
