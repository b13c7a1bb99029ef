/*
 * Applies a WPF theme by merging a resource dictionary into the application's resources. LoadStyle
 * reads StyleConfig.xml, deserializes it into StyleConfig and loads the theme named by the first
 * entry with a theme type. Any exception on that path falls back to LoadDefaultStyle, which merges
 * a fixed theme. Both methods return true only once a dictionary has been added.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using NLog;
namespace Torbetor.Multicam.Configuration.PluginUI.Themes
{
    public class StyleLoader
    {
        public static StyleLoader instance = new StyleLoader();
        private static Logger _logger = LogManager.GetCurrentClassLogger();
        public bool LoadStyle(FrameworkElement control)
        {
            // Application.Current.Resources below needs a WPF Application. Constructing one
            // registers it as Application.Current, and explicit shutdown keeps it from closing
            // when windows close.
            if (Application.Current == null)
            {
                Application app = new Application();
                app.ShutdownMode = ShutdownMode.OnExplicitShutdown;
            }
            try
            {
                // The relative path is resolved against the process's current directory. A missing
                // file throws, which leads to the default theme.
                string configXml = File.ReadAllText("StyleConfig.xml");
                StyleConfig styleConfig = ToObjectFromXml<StyleConfig>(configXml);
                StyleModel styleModel = styleConfig.StyleList.FirstOrDefault(x => !string.IsNullOrEmpty(x.ThemeType));
                if (styleModel != null)
                {
                    // For ThemeType "DarkBlue" this gives
                    // "/TORBETOR.Themes.WPF;component/Themes/DarkBlue.xaml", a resource in the
                    // theme assembly.
                    var themePath = string.Format("/TORBETOR.Themes.WPF;component/Themes/{0}.xaml", styleModel.ThemeType);
                    var theme = Application.LoadComponent(new Uri(themePath, UriKind.Relative)) as ResourceDictionary;
                    Application.Current.Resources.MergedDictionaries.Add(theme);
                    return true;
                }
            }
            catch (Exception ex)
            {
                _logger.Fatal("Exception caught while loading TruckManager theme ! Type={0}, Message={1}", ex.GetType(), ex.Message);
                return LoadDefaultStyle(control);
            }
            // Reached when the file parses but no entry has a theme type, and then no theme is
            // loaded.
            return false;
        }


        private bool LoadDefaultStyle(FrameworkElement control)
        {
            try
            {
                var theme = Application.LoadComponent(new Uri("/TORBETOR.Themes.WPF;component/Themes/DarkBlue.xaml", UriKind.Relative)) as ResourceDictionary;
                Application.Current.Resources.MergedDictionaries.Add(theme);
               return true;
            }
            catch (Exception ex)
            {
                _logger.Fatal("Exception caught while loading default theme ! Type={0}, Message={1}", ex.GetType(), ex.Message);
            }
            return false;
        }
        private TObject ToObjectFromXml<TObject>(string str) where TObject : class
        {
            var bytes = Encoding.UTF8.GetBytes(str);
            using (var stream = new MemoryStream(bytes))
            {
                var serializer = new XmlSerializer(typeof(TObject));
                // DTDs are prohibited, so a document that declares one throws and sends LoadStyle
                // to the default theme.
                var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                using (var reader = XmlReader.Create(stream, settings))
                {
                    return serializer.Deserialize(reader) as TObject;
                }
            }
        }
    }
}
