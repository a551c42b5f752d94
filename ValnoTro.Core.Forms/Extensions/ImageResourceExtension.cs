using System.Reflection;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValnoTro.Core.Forms.Extensions
{
    /// <summary>
    /// Loads an image embedded in this assembly, named by its resource name
    /// </summary>
    [ContentProperty(nameof(Source))]
    public class ImageResourceExtension : IMarkupExtension<ImageSource>
    {
        public string Source { get; set; }

        public ImageSource ProvideValue(System.IServiceProvider serviceProvider)
        {
            return Source == null ? null : ImageSource.FromResource(Source, typeof(ImageResourceExtension).GetTypeInfo().Assembly);
        }

        object IMarkupExtension.ProvideValue(System.IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }
}
