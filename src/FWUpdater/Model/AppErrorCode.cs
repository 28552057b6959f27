/*
 * Defines the integer error codes for installer downloads and local firmware file checks.
 * Error.ErrorDictionary uses them as keys and maps each one to a display code.
 */
namespace FWupdater.Model
{
    /// <summary>
    /// The codes are static readonly fields rather than const, so they are read at run time.
    /// Because of that they can still be used as keys in a collection initializer.
    /// </summary>
    class AppErrorCode
    {
        //
        // application update
        //

        public static readonly int APP_INSTALLER_DL_CONNECT_FAILURE = unchecked((int)0x80100101);
        /// <summary>
        /// A hex literal above int.MaxValue cannot convert to int implicitly, so
        /// unchecked((int)...) keeps the same 32 bits as a negative int instead of failing to
        /// compile.
        /// </summary>
        public static readonly int APP_INSTALLER_DL_TIMEOUT = unchecked((int)0x80100102);
        public static readonly int APP_INSTALLER_DL_NAME_RESOLUTION_FAILURE = unchecked((int)0x80100103);
        public static readonly int APP_INSTALLER_DL_TRUST_FAILURE = unchecked((int)0x80100104);
        public static readonly int APP_INSTALLER_DL_PROTCOL_ERROR = unchecked((int)0x80100105);
        public static readonly int APP_INSTALLER_DL_OTHER_SERVER_ERROR = unchecked((int)0x801001FF);
        public static readonly int APP_INSTALLER_DL_SAVE_FAIRURE = unchecked((int)0x80100001);
        public static readonly int APP_INSTALLER_DL_LOCAL_TIMEOUT = unchecked((int)0x80100002);

        
        //
        // local binary file
        //

        public static readonly int FW_BINARY_NOT_FOUND = unchecked((int)0x80200001);
        public static readonly int FW_BINARY_INVALID_SIZE = unchecked((int)0x80200002);
        /// <summary>
        /// This code sits in the local binary group but is mapped to its own display code,
        /// FW-000011-1.
        /// </summary>
        public static readonly int VERSION_NOT_CHANGED = unchecked((int)0x80400001);

        // general error
        public static readonly int GENERAL_LIBRARY_ERRPR = -1;
        public static readonly int GENERAL_APP_ERROR = -2;

    }
}
