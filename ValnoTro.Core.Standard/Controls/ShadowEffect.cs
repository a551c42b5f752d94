using Xamarin.Forms;

namespace ValnoTro.Core.Standard.Controls
{
    /// <summary>A drop shadow that each platform draws under the element.</summary>
    public class ShadowEffect : RoutingEffect
    {
        public ShadowEffect() : base("ValnoTro.ShadowEffect")
        {
        }

        public float Radius { get; set; }
        public Color Color { get; set; }
        public float DistanceX { get; set; }
        public float DistanceY { get; set; }
    }
}
