// Stand-in for the BestHTTP plugin's BestHTTP.Authentication.AuthenticationTypes, the enum that
// src/BestHTTP/Authentication/Credentials.cs (plugin source kept in src) needs.
namespace BestHTTP.Authentication
{
    public enum AuthenticationTypes
    {
        Unknown,
        Basic,
        Digest
    }
}
