/*
 * Attached Html property that lets a WebBrowser show a string of markup set from XAML or a
 * binding. Each time the value changes, the handler encodes the new string into a memory stream
 * and passes it to NavigateToStream; targets that are not WebBrowsers are ignored.
 */
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace Utilities.Behavior
{
    public static class BrowserBehavior
    {
        public static readonly DependencyProperty HtmlProperty = DependencyProperty.RegisterAttached(
            "Html", typeof (string), typeof (BrowserBehavior), new FrameworkPropertyMetadata(OnHtmlChanged));

        [AttachedPropertyBrowsableForType(typeof (WebBrowser))]
        public static string GetHtml(WebBrowser d)
        {
            return (string) d.GetValue(HtmlProperty);
        }

        public static void SetHtml(WebBrowser d, string value)
        {
            d.SetValue(HtmlProperty, value);
        }

        static void OnHtmlChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var webBrowser = d as WebBrowser;
            if (webBrowser == null) return;

            var html = e.NewValue as string;
            // A null value returns early, so clearing the property leaves the last page on screen.
            if (html == null) return;
            
            var stream = new System.IO.MemoryStream(Encoding.Default.GetBytes(html));
            webBrowser.NavigateToStream(stream);
        }
    }
}
