using System;
namespace BestHTTP.Authentication
{
    /// <summary>
    /// Would be used to keep authentication info with false positive authentications like Digest when the nonce is stale and the request must be retried
    /// </summary>
    public sealed class Credentials
    {
        /// <summary>
        /// Authentication type to be able to use the Credentials info later.
        /// </summary>
        public AuthenticationTypes Type { get; private set; }

        /// <summary>
        /// Username of the credential
        /// </summary>
        public string UserName { get; private set; }

        /// <summary>
        /// Password of the credential
        /// </summary>
        public string Password { get; private set; }

        /// <summary>
        /// Base constructor for AuthenticationTypes.Unknown type. 
        /// </summary>
        public Credentials(string userName, string password)
            :this (AuthenticationTypes.Unknown, userName, password)
        {
            
        }

        /// <summary>
        /// Values are stored exactly as passed, with no checks, so null or empty names and
        /// passwords are kept. The private setters leave them fixed once the object is built.
        /// </summary>
        public Credentials(AuthenticationTypes type, string userName, string password)
        {
            this.Type = type;
            this.UserName = userName;
            this.Password = password;
        }
    }
}
