namespace PrileBex.Core.Models;

/// <summary>
/// This status travels alongside each result to say where the data came from or why it is missing.
/// </summary>
public enum ApiCallStatusEnum
{
    Ok,
    /// <summary>
    /// Data was served from the local cache without a fresh fetch.
    /// </summary>
    CacheOnly,
    NoInternet,
    Error,
    /// <summary>
    /// A search that found no place, and an answer that could not be read. Named by the Ui's
    /// status checks; no service returns them yet.
    /// </summary>
    NoLocationFound,
    SerializationIssue
}

/// <summary>
///  Device type
/// </summary>
public enum DeviceType
{
    /// <summary>
    /// Production and development iOS builds are separate values, so a registration must name the
    /// right one.
    /// </summary>
    AppleiOSProd,
    AppleiOSDev,
    GoogleAndroid
}
