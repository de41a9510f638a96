namespace PrileBex.Core.Commands
{
    /// <summary>
    /// Asks for the navigation bar to take the weather page's hero colour, a hex text such as "#408ff7".
    /// </summary>
    public class SetHeroBarBackgroundColorCommand : IMessage
    {
        public string Color { get; }

        public SetHeroBarBackgroundColorCommand(in string color)
        {
            Color = color;
        }
    }
}
