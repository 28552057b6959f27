/*
 * Checks the lookup from library and app error codes to the codes shown to the user, and the
 * reading of the server's version JSON into AppInfo.
 */
using FWupdater.Model;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;
using Xunit;

namespace FWupdater.Tests
{
    public class ModelTests
    {
        [Fact]
        public void ErrorDictionaryGivesTheShownCodeOfEachUpdateStageAndOfTheApp()
        {
            Assert.Equal("FW-000004-2", Error.ErrorDictionary[LibFWupdater.HEADER_VERSION_CHECK_ERROR]);
            Assert.Equal("FW-000006-2", Error.ErrorDictionary[LibFWupdater.WRITE_UPDATE_NOT_STARTED]);
            Assert.Equal("FW-000008-4", Error.ErrorDictionary[LibFWupdater.VERIFY_FW_BODY_CMAC_CHECK_ERROR]);
            Assert.Equal("FW-000010-1", Error.ErrorDictionary[LibFWupdater.FINALIZE_REPORT_ERROR]);
            Assert.Equal("FW-000003-1", Error.ErrorDictionary[AppErrorCode.FW_BINARY_NOT_FOUND]);
            // GENERAL_APP_ERROR has no entry, so callers can't count on a shown code for it.
            Assert.False(Error.ErrorDictionary.ContainsKey(AppErrorCode.GENERAL_APP_ERROR));
        }

        [Fact]
        public void VersionInfoJsonReadsIntoAppInfo()
        {
            var json = "{\"ApplicationLatestVersion\":\"1.2.0.0\",\"FwUpdate0004LatestVersion\":\"0110\"}";
            var ser = new DataContractJsonSerializer(typeof(AppInfo));

            // DataContractJsonSerializer matches the JSON member names to AppInfo's data members;
            // both versions arrive as strings, so the leading zero of "0110" is kept.
            var info = (AppInfo)ser.ReadObject(new MemoryStream(Encoding.UTF8.GetBytes(json)));

            Assert.Equal("1.2.0.0", info.ApplicationLatestVersion);
            Assert.Equal("0110", info.FwUpdate0004LatestVersion);
        }
    }
}
