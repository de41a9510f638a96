/*
 * Declares feedback cues without arguments: outcome signals, three impact strengths and a
 * selection change.
 */
namespace PrileBex.Core.Services;


public interface IFeedbackGenerator
{
    void Success();
    void Warning();
    void Error();
    void HeavyImpact();
    void MediumImpact();
    void LightImpact();
    void SelectionChanged();
}
