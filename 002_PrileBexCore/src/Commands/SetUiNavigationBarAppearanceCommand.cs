namespace PrileBex.Core.Commands
{
    /// <summary>
    /// Asks for the navigation bar to take this colour, a hex text such as "#000000".
    /// </summary>
    public class SetUiNavigationBarAppearanceCommand : IMessage
    {
        public string Color { get; }

        public SetUiNavigationBarAppearanceCommand(in string color)
        {
            Color = color;
        }
    }
}
