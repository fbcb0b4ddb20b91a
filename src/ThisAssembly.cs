/*
 * Keeps assembly identity and build details as internal string constants that code can read
 * without reflection. Being const, each value is compiled into every place that uses it. Warning
 * 1591 is turned off because the members carry no XML documentation.
 */
#pragma warning disable 1591

internal sealed class ThisAssembly
{
    internal const string AssemblyProduct = "Ralsatra.ApplicationFramework";
    internal const string AssemblyVersion = "1.1.1.0";
    internal const string AssemblyFileVersion = "1.1.1.354";
    internal const string AssemblyInformationalVersion = "1.1.1.605";
    internal const string AssemblyCompany = "RALSATRA GmbH, Sampletown";
    internal const string AssemblyDescription = "RALSATRA Application Framework for RGAM 2.0";
    internal const string AssemblyCopyright = "Copyright © 2012 RALSATRA GmbH, Sampletown";
    internal const string AssemblyTitle = "";
    internal const string AssemblyConfiguration = "";
    internal const string AssemblyTrademark = "";
    internal const string AssemblyCulture = "";
    internal const string BuildTimestamp = "Tue Nov 15 14:53:37 CET 2011";
    internal const string FileBuildNumber = "354";
    internal const string BuildDate = "2011/11/15 14:08:11";
    internal const string InformationalBuildNumber = "605";

    /// <summary>
    /// The private constructor stops instances being created outside the class, so the type only
    /// holds its constants.
    /// </summary>
    private ThisAssembly()
    {
    }
}
