// Stand-in for the Blend SDK's System.Windows.Interactivity (not served by any registry): the
// XAML namespace its behaviours and triggers are known by.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/expression/2010/interactivity", "System.Windows.Interactivity")]
