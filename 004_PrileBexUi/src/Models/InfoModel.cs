/*
 * An immutable pair of a position number and a title, both fixed by the constructor.
 */
namespace PrileBex.Ui.Models
{
    public class InfoModel
    {
        public InfoModel(int pos, string title)
        {
            Pos = pos;
            Title = title;
        }

        public int Pos { get; }
        public string Title { get; }
    }
}
