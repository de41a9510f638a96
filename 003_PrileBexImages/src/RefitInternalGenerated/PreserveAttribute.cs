/*
 * Defines an internal sealed attribute with two boolean fields that can be placed on types,
 * constructors, methods, properties, fields, events and delegates, and that is excluded from code
 * coverage. All compiler warnings are disabled from this point on.
 */
#pragma warning disable
namespace PrileBex.Images.RefitInternalGenerated
{
    using global::System;

    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [global::System.AttributeUsage(AttributeTargets.Class | AttributeTargets.Constructor | AttributeTargets.Delegate | AttributeTargets.Enum | AttributeTargets.Event | AttributeTargets.Field | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Struct)]
    sealed class PreserveAttribute : global::System.Attribute
    {
        public bool AllMembers;

        public bool Conditional;
    }
}
