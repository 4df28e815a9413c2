/*
 * Unit tests for PolicyRules on its own. They cover Evaluate against a fixed policy with one pin
 * and one admin-only id, ParseRules and StripVersions on mixed separators and case, and the
 * normalizing, parsing and merging of admin ids.
 */
using System.Collections.Generic; using Xunit;
namespace SolvaVik.ModGuard.Tests{
public class PolicyRulesTests{
static ModRecord M(string guid,string version){return new ModRecord{Guid=guid,Version=version};}
/// <summary>
/// com.map is allowed at any version, com.hud only at 1.2.0, and com.dev is admin-only. The guard's
/// own id is passed so its own entry can be admitted.
/// </summary>
static PolicyResult Check(bool admin,params ModRecord[] mods){return PolicyRules.Evaluate(mods,PolicyRules.ParseRules("com.map, com.hud@1.2.0"),PolicyRules.ParseRules("com.dev"),admin,Plugin.PluginId);}
/// <summary>
/// com.map at 9.9 passes because it has no pin.
/// </summary>
[Fact] public void EvaluateAdmitsApprovedPluginsAtTheirPinsAndAdminOnlyForAdmins(){Assert.True(Check(false,M("com.map","9.9"),M("com.hud","1.2.0")).Allowed);Assert.True(Check(false,M(Plugin.PluginId,Plugin.PluginVersion)).Allowed);Assert.True(Check(true,M("com.dev","1.0")).Allowed);
Assert.Equal("com.hud version 1.3.0 is not approved (expected 1.2.0)",Assert.Single(Check(false,M("com.hud","1.3.0")).Reasons));Assert.Equal("com.dev is admin-only",Assert.Single(Check(false,M("com.dev","1.0")).Reasons));
// Being an admin does not admit an unlisted plugin. A repeated guid yields a single duplicate
// reason.
PolicyResult unapproved=Check(true,M("com.cheat","6.6"));Assert.False(unapproved.Allowed);Assert.Equal("unapproved plugin: com.cheat 6.6",Assert.Single(unapproved.Reasons));Assert.Equal("duplicate plugin id: com.map",Assert.Single(Check(false,M("com.map","1"),M("com.map","2")).Reasons));}
/// <summary>
/// Space, semicolon and newline all separate rules. Lookup ignores case, since COM.MAP finds
/// com.map. An empty pin after @ becomes "*".
/// </summary>
[Fact] public void ParseRulesReadsPinsAndStripVersionsDropsThem(){Dictionary<string,string> rules=PolicyRules.ParseRules(" com.map ; com.hud@1.2.0\ncom.any@");Assert.Equal(3,rules.Count);Assert.Equal("*",rules["COM.MAP"]);Assert.Equal("1.2.0",rules["com.hud"]);Assert.Equal("*",rules["com.any"]);
// Pins are dropped and later repeats that differ only in case are removed, keeping first spellings
// in order. Blank input gives an empty string.
Assert.Equal("com.map,com.hud",PolicyRules.StripVersions("com.map@1.0; com.hud , COM.MAP@2.0\ncom.hud@3"));Assert.Equal(string.Empty,PolicyRules.StripVersions("  "));}
/// <summary>
/// A Steam_ or v_ prefix and surrounding spaces are removed. A value that is too short or contains
/// a non-digit gives an empty string.
/// </summary>
[Fact] public void AdminIdsAreNormalizedParsedAndMerged(){Assert.Equal("76561198000000001",PolicyRules.NormalizeAdminId(" Steam_76561198000000001 "));Assert.Equal("76561198000000001",PolicyRules.NormalizeAdminId("v_76561198000000001"));Assert.Equal(string.Empty,PolicyRules.NormalizeAdminId("12345"));Assert.Equal(string.Empty,PolicyRules.NormalizeAdminId("Steam_7656119800000000x"));
HashSet<string> ids=PolicyRules.ParseAdminIds("Steam_76561198000000001;bad,76561198000000002");Assert.Equal(2,ids.Count);Assert.Contains("76561198000000001",ids);Assert.Contains("76561198000000002",ids);
// Junk is dropped, and ids that match after normalizing (the V_ prefix included) are kept once, in
// first-seen order.
Assert.Equal("76561198000000001,76561198000000002",PolicyRules.MergeAdminIds("76561198000000001, junk","Steam_76561198000000001;V_76561198000000002"));}
}}
