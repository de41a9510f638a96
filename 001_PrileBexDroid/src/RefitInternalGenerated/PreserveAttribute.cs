/*
 * Declares a PreserveAttribute usable on types, constructors, methods, properties, fields, events,
 * interfaces and delegates, carrying two flags and excluded from code coverage; warning 1591 for
 * missing XML comments is silenced around it.
 */
using System;										   
using System.Diagnostics.CodeAnalysis;

#pragma warning disable 1591
namespace PrileBex.Droid.RefitInternalGenerated {
	[ExcludeFromCodeCoverage, AttributeUsage (AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Delegate)]
	sealed class PreserveAttribute : System.Attribute {
	    public bool AllMembers;
	    public bool Conditional;
	}
}
#pragma warning restore 1591
