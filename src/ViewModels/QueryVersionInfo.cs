/*
 * Carries a version check result: a version string, whether an update is required, a message and
 * an update URL, each mapped to a camel-case key.
 */
using System.Runtime.Serialization;

namespace Velnolor.DesktopOrdbog.ViewModels
{
    [DataContract]
    public class QueryVersionInfo
    {
        [DataMember(Name = "version")] public string Version { get; set; }
        [DataMember(Name = "mustUpdate")] public bool MustUpdate { get; set; }
        [DataMember(Name = "updateMessage")] public string UpdateMessage { get; set; }
        [DataMember(Name = "updateUrl")] public string UpdateUrl { get; set; }
    }
}
