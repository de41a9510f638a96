namespace PrileBex.Core.Commands
{
    /// <summary>
    /// Asks the side menu to open the page of this name ("Weather", "Subscription", ...).
    /// </summary>
    public class ChangePageCommand : IMessage
    {
        public string PageName { get; }

        public ChangePageCommand(in string pageName)
        {
            PageName = pageName;
        }
    }
}
