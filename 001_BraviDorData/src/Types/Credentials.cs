using System;

namespace BraviDor.Data.Types
{
    /// <summary>
    /// A user name with its password.
    /// </summary>
    [Serializable]
    public class Credentials
    {
        public string UserName { get; set; }

        public string Password { get; set; }
    }
}
