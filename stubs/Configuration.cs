// Stand-in for BepInEx.Configuration (not the real one): a .cfg of [Section] headers, Key = Value lines and # comments, read on creation, written on Bind and Save.
using System; using System.Collections.Generic; using System.Globalization; using System.IO; using System.Linq; using System.Text;
namespace BepInEx.Configuration{
public sealed class ConfigFile{readonly string path;readonly Dictionary<string,string> stored=new Dictionary<string,string>();readonly List<ConfigEntryBase> entries=new List<ConfigEntryBase>();
public ConfigFile(string configPath){path=configPath;if(!File.Exists(path))return;string section=string.Empty;foreach(string raw in File.ReadAllLines(path)){string line=raw.Trim();int eq=line.IndexOf('=');if(line.StartsWith("[")&&line.EndsWith("]"))section=line.Substring(1,line.Length-2).Trim();else if(!line.StartsWith("#")&&eq>0)stored["["+section+"]"+line.Substring(0,eq).Trim()]=line.Substring(eq+1).Trim();}}
public ConfigEntry<T> Bind<T>(string section,string key,T defaultValue,string description){return Bind(section,key,defaultValue,new ConfigDescription(description));}
public ConfigEntry<T> Bind<T>(string section,string key,T defaultValue,ConfigDescription description){ConfigEntry<T> entry=new ConfigEntry<T>(section,key,description);string text;
entry.Value=stored.TryGetValue("["+section+"]"+key,out text)?(T)(typeof(T).IsEnum?Enum.Parse(typeof(T),text,true):Convert.ChangeType(text,typeof(T),CultureInfo.InvariantCulture)):defaultValue;entries.Add(entry);Save();return entry;}
/// <summary>
/// Writes only entries bound in this run, so keys read from the file but never bound are lost. The
/// real ConfigFile keeps those as orphaned entries.
/// </summary>
public void Save(){StringBuilder sb=new StringBuilder();foreach(IGrouping<string,ConfigEntryBase> section in entries.GroupBy(e=>e.Section)){sb.Append('[').Append(section.Key).Append("]\n\n");foreach(ConfigEntryBase e in section)sb.Append("# ").Append(e.Description.Description).Append('\n').Append(e.Key).Append(" = ").Append(Convert.ToString(e.BoxedValue,CultureInfo.InvariantCulture)).Append("\n\n");}
Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));File.WriteAllText(path,sb.ToString());}
}
public abstract class ConfigEntryBase{public string Section{get;}public string Key{get;}public ConfigDescription Description{get;}public abstract object BoxedValue{get;}
protected ConfigEntryBase(string section,string key,ConfigDescription description){Section=section;Key=key;Description=description;}}
public sealed class ConfigEntry<T>:ConfigEntryBase{T value;public ConfigEntry(string section,string key,ConfigDescription description):base(section,key,description){}
/// <summary>
/// Setting Value here only clamps. The real ConfigEntry also raises SettingChanged and, with
/// SaveOnConfigSet on, saves.
/// </summary>
public T Value{get{return value;}set{this.value=Description.AcceptableValues==null?value:(T)Description.AcceptableValues.Clamp(value);}}public override object BoxedValue{get{return value;}}}
public sealed class ConfigDescription{public string Description{get;}public AcceptableValueBase AcceptableValues{get;}public ConfigDescription(string description,AcceptableValueBase acceptableValues=null){Description=description;AcceptableValues=acceptableValues;}}
public abstract class AcceptableValueBase{public abstract object Clamp(object value);}
public sealed class AcceptableValueRange<T>:AcceptableValueBase where T:IComparable{readonly T min,max;public AcceptableValueRange(T minValue,T maxValue){min=minValue;max=maxValue;}
public override object Clamp(object value){T v=(T)value;return v.CompareTo(min)<0?min:v.CompareTo(max)>0?max:v;}}
}
