/*
 * Describes the theme settings file that StyleLoader reads: a StyleConfig root holding repeated
 * StyleModel elements, each naming a theme in its ThemeType attribute, such as a StyleModel
 * element with ThemeType="DarkBlue".
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web;
using System.Windows;
using System.Xml.Serialization;
namespace Torbetor.Multicam.Configuration.PluginUI.Themes
{
    #region UXConfigMGMT
    [Serializable]
    [XmlRoot(ElementName ="StyleConfig",IsNullable =false)]
    public class StyleConfig
    {

        [XmlIgnore]
        List<StyleModel> styleList = new List<StyleModel>();
        /// <summary>
        /// An absent list leaves the initial empty list, which StyleLoader treats as no theme
        /// chosen.
        /// </summary>
        [XmlElement(ElementName = "StyleModel", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Qualified, Type = typeof(StyleModel))]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public List<StyleModel> StyleList
        {
            get { return this.styleList; }
            set { this.styleList = value; }
        }

    }

    [Serializable]
    [XmlRoot(ElementName = "StyleModel", IsNullable = false)]
    public class StyleModel
    {
        [XmlIgnore]
        string _fileName = string.Empty;
        [XmlAttribute]
        public string ThemeType
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

  
    }
    #endregion
}
