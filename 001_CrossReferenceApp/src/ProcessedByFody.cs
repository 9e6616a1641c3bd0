/*
 * Holds two version string constants, with two style-analyzer warnings disabled for it.
 */
#pragma warning disable SA1400
#pragma warning disable SA1401
// ReSharper disable once CheckNamespace
internal class ProcessedByFody
{
    internal const string FodyVersion = "2.0.0";
    internal const string PropertyChanged = "2.1.3";
}
