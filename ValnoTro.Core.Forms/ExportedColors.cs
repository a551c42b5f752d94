/*
 * Holds a fixed set of shared Xamarin.Forms colors as static read-only fields, built once from
 * 0–255 RGB channel values.
 */
using Xamarin.Forms;

namespace ValnoTro.Core.Forms
{
    public static class ExportedColors
    {

        /// <summary>
        /// Uses the same channel values as BrandColor.
        /// </summary>
        public static readonly Color AccentColor = Color.FromRgb (233, 71, 0);
        public static readonly Color InverseTextColor = Color.FromRgb (255, 255, 255);

        public static readonly Color BrandColor = Color.FromRgb (233,71,0);
        public static readonly Color BrandColorLight = Color.FromRgb (255,105,39);
        public static readonly Color BrandBlack = Color.FromRgb (32,32,32);
        public static readonly Color BrandBone = Color.FromRgb (250,250,250);
        public static readonly Color BrandLighterGrey = Color.FromRgb (225,225,225);
        /// <summary>
        /// By brightness, the greys run LighterGrey 225, MidGrey 184, LightGrey 158, DarkGrey 97,
        /// so MidGrey is lighter than LightGrey.
        /// </summary>
        public static readonly Color BrandLightGrey = Color.FromRgb (158,158,158);
        public static readonly Color BrandDarkGrey = Color.FromRgb (97,97,97);
        public static readonly Color BrandMidGrey = Color.FromRgb (184,184,184);

    }
}
