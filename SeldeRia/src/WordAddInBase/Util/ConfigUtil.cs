/*
 * Reads the application name from config.xml in the current working directory by scanning the
 * configuration element's children for key "appname"; on any error it logs and returns the fixed
 * default name.
 */
using NLog;
using System;
using System.Xml;

namespace WordAddInBase.Util
{
    public class ConfigUtil
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        public static string getApplicationName()
        {
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver, external DTDs and entities are not fetched.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load("config.xml");
                XmlNode node = xmlDoc.SelectSingleNode("configuration");
                XmlNodeList childNodes = node.ChildNodes;
                foreach (XmlNode childNode in childNodes)
                {
                    // A child without a key attribute, such as a comment, throws here and ends the
                    // search with the default.
                    logger.Debug("key is " + childNode.Attributes["key"].Value);
                    if (childNode.Attributes["key"].Value == "appname")
                    {
                        return childNode.Attributes["value"].Value;
                    }
                }
            }
            catch (Exception e)
            {
                logger.Error(e);
            }
            return "Talsarix";
        }
    }
}
