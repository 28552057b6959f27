/*
 * Declares platform-invoke bindings to the native libFWupdater library, used for opening
 * controllers by user slot, reading their state and writing firmware images, along with integer
 * user ids and error codes. Every function is static extern with default marshalling, and
 * functions that act on an opened controller take a plain int where the native side expects one.
 */
using System.Runtime.InteropServices;
using System.Text;

public class LibFWupdater
{
    /// <summary>
    /// The four user ids are the values 1 to 4, passed as the userId argument of PadOpen and
    /// GetHandle.
    /// </summary>
    public static readonly int USER_ID_1 = 1;
    public static readonly int USER_ID_2 = 2;
    public static readonly int USER_ID_3 = 3;
    public static readonly int USER_ID_4 = 4;

    /// <summary>
    /// These codes are static readonly rather than const, so they cannot be used as switch case
    /// labels; results must be compared with equality checks.
    /// </summary>
    public static readonly int HEADER_CMAC_CHECK_ERROR      = -2144337919;
    public static readonly int HEADER_VERSION_CHECK_ERROR   = -2144337918;
    public static readonly int HEADER_CAPABILITY_INFO_ERROR = -2144337917;
    public static readonly int HEADER_FLASH_ERASE_ERROR     = -2144337915;
    public static readonly int HEADER_INFO_NOT_RECEIVED     = -2144337914;
    public static readonly int HEADER_COMMON_PARAM_ERROR    = -2144337903;
    public static readonly int HEADER_OTHER_ERROR           = -2144337665;
    public static readonly int HEADER_REPORT_ERROR          = -2144337663;

    public static readonly int WRITE_IMAGE_FLASH_WRITE_ERROR    = -2144333822;
    public static readonly int WRITE_UPDATE_NOT_STARTED         = -2144333820;
    public static readonly int WRITE_IMAGE_COMMON_PARAM_ERROR   = -2144333807;
    public static readonly int WRITE_IMAGE_OTHER_ERROR          = -2144333569;
    public static readonly int WRITE_IMAGE_REPORT_ERROR         = -2144333567;

    public static readonly int VERIFY_HEADER_CMAC_CHECK_ERROR   = -2144329727;
    public static readonly int VERIFY_HEADER_VERSION_CHECK_ERROR= -2144329726;
    public static readonly int VERIFY_CAPABILITY_INFO_ERROR     = -2144329725;
    public static readonly int VERIFY_FW_BODY_CMAC_CHECK_ERROR  = -2144329724;
    public static readonly int VERIFY_COMMON_PARAM_ERROR        = -2144329711;
    public static readonly int VERIFY_OTHER_ERROR               = -2144329473;
    public static readonly int VERIFY_REPORT_ERROR              = -2144329471;

    public static readonly int   FINALIZE_REPORT_ERROR = -2144325375;

    /// <summary>
    /// The library name has no extension, so the runtime adds the platform's usual suffix when
    /// loading it.
    /// </summary>
    [DllImport("libFWupdater")]
    public static extern int PadInit();

    [DllImport("libFWupdater")]
    public static extern void PadTerminate();

    [DllImport("libFWupdater")]
    public static extern int PadOpen(int userId);

    [DllImport("libFWupdater")]
    public static extern int GetHandle(int userId);

    [DllImport("libFWupdater")]
    public static extern int PadClose(int handle);

    /// <summary>
    /// U1 marshals the native return as a single byte; without it the default four-byte BOOL would
    /// be read.
    /// </summary>
    [DllImport("libFWupdater")]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern bool IsConnected(int handle);

    [DllImport("libFWupdater")]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern bool IsWirelessController(int handle);

    [DllImport("libFWupdater")]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern bool IsDualSenseWirelessController(int handle);

    [DllImport("libFWupdater")]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern bool IsDualSenseEdgeWirelessController(int handle);

    [DllImport("libFWupdater", EntryPoint = "SetLightBarColor")]
    public static extern int SetLightBarColor(int handle, byte r, byte g, byte b);

    [DllImport("libFWupdater", EntryPoint = "ResetLightBarColor")]
    public static extern int ResetLightBarColor(int handle);

    /// <summary>
    /// The version comes back as an unsigned 16-bit value.
    /// </summary>
    [DllImport("libFWupdater", EntryPoint = "GetFWVersion")]
    public static extern ushort GetFWVersion(int handle);

    [DllImport("libFWupdater", EntryPoint = "GetBatteryLevel")]
    public static extern int GetBatteryLevel(int handle);

    /// <summary>
    /// The caller passes a reference to the first element of a byte array, which gives native code
    /// a pointer to the array; the array must be large enough for everything the native side
    /// writes.
    /// </summary>
    [DllImport("libFWupdater", EntryPoint = "GetBTAddress")]
    public static extern int GetBTAddress(int handle, ref byte addr);

    /// <summary>
    /// With the default character set the StringBuilder is marshalled as an ANSI buffer sized from
    /// its capacity, so the capacity must be set before the call for the text to be copied back.
    /// </summary>
    [DllImport("libFWupdater")]
    public static extern int GetContainerId(int handle, StringBuilder deviceContainerId, ulong size);

    /// <summary>
    /// Only a pointer to the image's first byte is passed, with no length, so the native side
    /// decides how many bytes it reads from the caller's array.
    /// </summary>
    [DllImport("libFWupdater")]
    public static extern int StartUpdate(int handle, ref byte updateImage);

    [DllImport("libFWupdater")]
    public static extern int WriteUpdateImage(int handle, ref byte updateImage);

    [DllImport("libFWupdater")]
    public static extern int VerifyUpdateImage(int handle);

    [DllImport("libFWupdater")]
    public static extern int FinalizeUpdate(int handle);

}
