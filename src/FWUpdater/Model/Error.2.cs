/*
 * Pairs a table from AppErrorCode values to message-id strings with a small error record of key,
 * description and fatal flag. Callers look a code up in the table to fill Key or
 * AppUpdateModel.ErrorCode. They pass a message already resolved from application resources as
 * Description.
 */
using FWupdater.Common;
using System.Collections.Generic;

namespace FWupdater.Model
{
    class Error
    {
       /// <summary>
       /// Indexing with a code that has no entry throws KeyNotFoundException, so every code passed
       /// to the indexer needs a row here.
       /// </summary>
       public static Dictionary<int, string> ErrorDictionary = new Dictionary<int, string>
       {
           { AppErrorCode.INVALID_CONROLLER                     , "msgid_invalid_controller_detected" },
           { AppErrorCode.INVALID_START_PARAM                   , "msgid_update_failed_invalid_start_param"},
           { AppErrorCode.INVALID_BSSL_SIZE                     , "msgid_update_failed_invalid_bssl_size"},
           { AppErrorCode.TIMEOUT_BSSL_WRITE_READY              , "msgid_update_failed_timeout_bssl_write_ready"},
           { AppErrorCode.TIMEOUT_BSSL_VERIFY_COMPLETE          , "msgid_update_failed_timeout_bssl_verfy_complete"},
           { AppErrorCode.FAILE_BSSL_VERIFY_SHA512              , "msgid_update_failed_fails_bssl_verify_sha512"},
           { AppErrorCode.FAILE_BSSL_DECRYPT                    , "msgid_update_failed_fails_bssl_decrypt"},
           { AppErrorCode.FAILE_BSSL_UPDATE                     , "msgid_update_failed_fails_bssl_update"},
           
           { AppErrorCode.CONTROLLER_REBOOT_FAILURE             , "msgid_update_failed_please_reboot_by_manual"},

           { AppErrorCode.FW_BINARY_NOT_FOUND                   , "msgid_error_firmware_file_cannot_loaded"},
           { AppErrorCode.FW_BINARY_INVALID_SIZE                , "msgid_error_firmware_file_is_invalid"},

           // WebClient ダウンロード エラー
           { AppErrorCode.APP_INSTALLER_DL_CONNECT_FAILURE      , "msgid_app_installer_download_connect_failure"},
           { AppErrorCode.APP_INSTALLER_DL_TIMEOUT              , "msgid_app_installer_download_timeout"},
           { AppErrorCode.APP_INSTALLER_DL_NAME_RESOLUTION_FAILURE, "msgid_app_installer_download_name_resolution_failure"},
           { AppErrorCode.APP_INSTALLER_DL_TRUST_FAILURE,           "msgid_app_installer_download_trust_failure"},
           { AppErrorCode.APP_INSTALLER_DL_PROTCOL_ERROR,           "msgid_app_installer_download_protcol_error"},
           { AppErrorCode.APP_INSTALLER_DL_SAVE_FAIRURE,            "msgid_app_installer_download_save_failure"},
           { AppErrorCode.APP_INSTALLER_DL_OTHER_SERVER_ERROR,      "msgid_app_installer_download_other_server_error"},
           { AppErrorCode.APP_INSTALLER_DL_LOCAL_TIMEOUT         , "msgid_app_installer_download_local_timeout"},

       };

        /// <summary>
        /// Holds the looked-up message id, or an empty string for the disconnection error.
        /// </summary>
        public string Key { get; private set; }
        public string Description { get; private set; }
        /// <summary>
        /// True for the firmware-file errors raised by AppModel; controller update errors are
        /// created with false.
        /// </summary>
        public bool Fatal { get; private set; }

        public Error(string key, string description, bool fatal)
        {
            Key = key;
            Description = description;
            Fatal = fatal;
        }
    }
}
