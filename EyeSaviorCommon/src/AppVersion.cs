/// <summary>
/// A released version of the application, as reported by a version check.
/// </summary>
public class AppVersion
{
}
