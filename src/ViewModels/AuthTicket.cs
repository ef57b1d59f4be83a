/*
 * Carries the fields of a serialized ticket (token, refresh token, user name, flags, lifetime, and
 * issue and expiry times), with each property mapped to a camel-case key through its DataMember
 * name.
 */
using System;
using System.Runtime.Serialization;

namespace Velnolor.DesktopOrdbog.ViewModels
{
    /// <summary>
    /// Under DataContract, only members marked DataMember are serialized, and a property can be
    /// renamed without changing its key.
    /// </summary>
    [DataContract]
    public class AuthTicket
    {
        [DataMember(Name = "token")] public string Token { get; set; }
        [DataMember(Name = "isAuth")] public bool IsAuth { get; set; }
        [DataMember(Name = "username")] public string Username { get; set; }
        [DataMember(Name = "refreshToken")] public string RefreshToken { get; set; }
        [DataMember(Name = "useRefreshTokens")] public bool UseRefreshTokens { get; set; }
        [DataMember(Name = "expiresIn")] public int ExpiresIn { get; set; }
        [DataMember(Name = "issued")] public DateTime Issued { get; set; }
        [DataMember(Name = "expires")] public DateTime Expires { get; set; }
        [DataMember(Name = "provider")] public string Provider { get; set; }
    }
}
