/*
 * Switches the Silent property of the browser hosted by a WPF WebBrowser control. SetSilent asks
 * the loaded document, through a COM service-provider interface, for the browser's automation
 * object and then sets the property on that object by late binding.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Controls;
namespace Torbetor.Multicam.Configuration.PluginUI {

    internal class WebBrowserSilencer {
        [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("6D5140C1-7436-11CE-8034-00AA006009FA")]
        private interface IOleServiceProvider
        {
            [PreserveSig]
            int QueryService([In] ref Guid guidService, [In] ref Guid riid,
                                [MarshalAs(UnmanagedType.IDispatch)]out object ppvObject);
        }

        public static void SetSilent(WebBrowser browser, bool silent) {
            if (browser == null)
                throw new ArgumentNullException("browser");

            // get an IWebBrowser2 from the document  
            IOleServiceProvider sp = browser.Document as IOleServiceProvider;
            // Document is null until a page is loaded, and the call then does nothing, so it has
            // to follow navigation.
            if (sp != null) {
                Guid IID_IWebBrowserApp = new Guid("0002DF05-0000-0000-C000-000000000046");
                Guid IID_IWebBrowser2 = new Guid("D30C1661-CDAF-11d0-8A3E-00C04FC9E26E");

                object webBrowser;
                // The returned status is ignored, and success is judged only by whether a non-null
                // object comes back.
                sp.QueryService(ref IID_IWebBrowserApp, ref IID_IWebBrowser2, out webBrowser);
                if (webBrowser != null) {
                    // PutDispProperty sets the value through the object's IDispatch interface.
                    webBrowser.GetType().InvokeMember("Silent", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public |
                        System.Reflection.BindingFlags.PutDispProperty, null, webBrowser, new object[] { silent });
                }
            }
        }
    }
}
