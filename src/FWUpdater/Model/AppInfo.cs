/*
 * A data contract that holds the latest application and firmware version strings, so a
 * data-contract serializer such as the imported JSON one can read and write them.
 */
using FWupdater.Common;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography;

namespace FWupdater.Model
{
    [System.Runtime.Serialization.DataContractAttribute()]
    public class AppInfo
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ApplicationLatestVersion { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string FwUpdate0004LatestVersion { get; set; }
    }
}
