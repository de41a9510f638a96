/// <summary>
/// Holds three version strings as internal constants, with no state or behavior.
/// </summary>
internal class ProcessedByFody
{
    internal const string FodyVersion = "6.0.5.0";
    internal const string AsyncErrorHandler = "1.3.0.0";
    internal const string PropertyChanged = "3.1.3.0";
}
