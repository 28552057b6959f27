/*
 * Describes an error shown to the user: a display code, a message, and whether the app should
 * close. It also holds a static table that turns the integer codes from AppErrorCode and
 * LibFWupdater into display codes. AppViewModel shows Message and Code in a message box and shuts
 * the application down after OK when CloseApp is true.
 */
using FWupdater.Common;
using System.Collections.Generic;

namespace FWupdater.Model
{
    class Error
    {
        /// <summary>
        /// The empty-string defaults never survive construction, because the only constructor
        /// assigns all three fields. A null argument therefore leaves that field null.
        /// </summary>
        public string Message = "";
        public string Code = "";
        /// <summary>
        /// AppViewModel._ShowErrorDialog reads this field and calls Application.Current.Shutdown
        /// only when it is true and the user answered OK.
        /// </summary>
        public bool CloseApp = false;

        /// <summary>
        /// The display code comes first and the message second, which is the reverse of the order
        /// the message box call takes them.
        /// </summary>
        public Error(string code, string message, bool close)
        {
            this.Code = code;
            this.Message = message;
            this.CloseApp = close;
        }

        /// <summary>
        /// The collection initializer calls Add, which throws ArgumentException on a duplicate key.
        /// Because this is a static initializer, a LibFWupdater value equal to any other key would
        /// make the Error type fail to load with TypeInitializationException. Reading a code that
        /// is not in the table with the indexer throws KeyNotFoundException, so callers that may
        /// meet unlisted codes need TryGetValue.
        /// </summary>
        public static Dictionary<int, string> ErrorDictionary = new Dictionary<int, string>()
        {
            //
            // app update error
            //
            { AppErrorCode.APP_INSTALLER_DL_CONNECT_FAILURE,                "FW-000002-1"},
            { AppErrorCode.APP_INSTALLER_DL_TIMEOUT,                        "FW-000002-2"},
            { AppErrorCode.APP_INSTALLER_DL_NAME_RESOLUTION_FAILURE,        "FW-000002-3"},
            { AppErrorCode.APP_INSTALLER_DL_TRUST_FAILURE,                  "FW-000002-4"},
            { AppErrorCode.APP_INSTALLER_DL_PROTCOL_ERROR,                  "FW-000002-5"},
            { AppErrorCode.APP_INSTALLER_DL_OTHER_SERVER_ERROR,             "FW-000002-6"},
            { AppErrorCode.APP_INSTALLER_DL_SAVE_FAIRURE,                   "FW-000001-1"},
            { AppErrorCode.APP_INSTALLER_DL_LOCAL_TIMEOUT,                  "FW-000001-2"},

            //
            // local binary file
            //
            { AppErrorCode.FW_BINARY_NOT_FOUND,                             "FW-000003-1"},
            { AppErrorCode.FW_BINARY_INVALID_SIZE,                          "FW-000003-2"},
            { AppErrorCode.VERSION_NOT_CHANGED,                             "FW-000011-1"},
            //
            // header error
            //
            { LibFWupdater.HEADER_CMAC_CHECK_ERROR,                         "FW-000004-1"},
            { LibFWupdater.HEADER_VERSION_CHECK_ERROR,                      "FW-000004-2"},
            { LibFWupdater.HEADER_CAPABILITY_INFO_ERROR,                    "FW-000004-3"},
            { LibFWupdater.HEADER_FLASH_ERASE_ERROR,                        "FW-000004-4"},
            { LibFWupdater.HEADER_INFO_NOT_RECEIVED,                        "FW-000004-5"},
            { LibFWupdater.HEADER_COMMON_PARAM_ERROR,                       "FW-000004-6"},
            { LibFWupdater.HEADER_OTHER_ERROR,                              "FW-000004-7"},
            { LibFWupdater.HEADER_REPORT_ERROR,                             "FW-000005-8"},

            //
            // writing error
            //
            { LibFWupdater.WRITE_IMAGE_FLASH_WRITE_ERROR,                   "FW-000006-1"},
            { LibFWupdater.WRITE_UPDATE_NOT_STARTED,                        "FW-000006-2"},
            { LibFWupdater.WRITE_IMAGE_COMMON_PARAM_ERROR,                  "FW-000006-3"},
            { LibFWupdater.WRITE_IMAGE_OTHER_ERROR,                         "FW-000006-4"},
            { LibFWupdater.WRITE_IMAGE_REPORT_ERROR,                        "FW-000007-5"},

            //
            // verification error
            //
            { LibFWupdater.VERIFY_HEADER_CMAC_CHECK_ERROR,                  "FW-000008-1"},
            { LibFWupdater.VERIFY_HEADER_VERSION_CHECK_ERROR,               "FW-000008-2"},
            { LibFWupdater.VERIFY_CAPABILITY_INFO_ERROR,                    "FW-000008-3"},
            { LibFWupdater.VERIFY_FW_BODY_CMAC_CHECK_ERROR,                 "FW-000008-4"},
            { LibFWupdater.VERIFY_COMMON_PARAM_ERROR,                       "FW-000008-5"},
            { LibFWupdater.VERIFY_OTHER_ERROR,                              "FW-000008-6"},
            { LibFWupdater.VERIFY_REPORT_ERROR,                             "FW-000009-7"},

            //
            // finalize error
            //
            { LibFWupdater.FINALIZE_REPORT_ERROR,                           "FW-000010-1"},
        };
    }
}
