// Stand-in for FFImageLoading.Transformations.TintTransformation: the tint set on an image (a hex
// colour, solid or blended).
using FFImageLoading.Work;

namespace FFImageLoading.Transformations
{
    public class TintTransformation : ITransformation
    {
        public string HexColor { get; set; }

        public bool EnableSolidColor { get; set; }

        public string Key => $"TintTransformation,HexColor={HexColor},EnableSolidColor={EnableSolidColor}";
    }
}
