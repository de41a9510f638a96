/*
 * Declares an attribute, excluded from code coverage, that may mark classes, constructors,
 * delegates, enums, events, fields, interfaces, methods, properties and structs; it holds two
 * boolean flags and no logic.
 */
namespace PrileBex.Ui.RefitInternalGenerated {
    using System.Diagnostics.CodeAnalysis;

    [ExcludeFromCodeCoverage]
    [global::System.AttributeUsageAttribute(global::System.AttributeTargets.Class | global::System.AttributeTargets.Constructor | global::System.AttributeTargets.Delegate | global::System.AttributeTargets.Enum | global::System.AttributeTargets.Event | global::System.AttributeTargets.Field | global::System.AttributeTargets.Interface | global::System.AttributeTargets.Method | global::System.AttributeTargets.Property | global::System.AttributeTargets.Struct)]
    sealed class PreserveAttribute : global::System.Attribute {
        public bool AllMembers;
        public bool Conditional;
    }
}
