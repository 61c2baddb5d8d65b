/*
 * XAML markup extension that turns its Source string into an embedded-resource ImageSource.
 * Because Source is the content property, XAML can give the resource name without naming the
 * property.
 */
using System;
using System.Xml;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SolvoRa.Services
{
    [ContentProperty(nameof(Source))]
    public class ImageResourceExtension : IMarkupExtension<ImageSource>
    {
        public string Source { get; set; }

        /// <inheritdoc />
        public ImageSource ProvideValue(IServiceProvider serviceProvider)
        {

            if (String.IsNullOrEmpty(Source))
            {
                // The exception carries the XAML line position when the service provider supplies
                // one, and falls back to an empty XmlLineInfo otherwise.
                IXmlLineInfo xmlLineInfo = (serviceProvider.GetService(typeof(IXmlLineInfoProvider)) as IXmlLineInfoProvider)?.XmlLineInfo ?? new XmlLineInfo();
                throw new XamlParseException($"{nameof(ImageResourceExtension)} requires {nameof(Source)} property to be set", xmlLineInfo);
            }

            return ImageSource.FromResource(Source);
        }

        /// <summary>
        /// The non-generic interface member forwards to the typed ProvideValue, so both paths share
        /// the same validation.
        /// </summary>
        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            return (this as IMarkupExtension<ImageSource>).ProvideValue(serviceProvider);
        }
    }
}
