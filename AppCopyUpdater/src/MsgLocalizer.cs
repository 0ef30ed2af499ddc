/*
 * Loads an XML message table embedded as a resource in the running assembly and returns messages
 * by key for one culture at a time. The constructor loads the document and selects en-US. Setting
 * CultureName rebuilds the key-to-text map from the root's child elements named after that
 * culture, and GetMsg reads from this map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Xml.Linq;

public class MsgLocalizer
{
    #region Properties, Indexers

    public string CultureName
    {
        get
        {
            return _cultureName;
        }
        // Each child of the culture element adds its element name as key and its Msg attribute as
        // text, and a later duplicate overwrites an earlier one. An unknown culture keeps the
        // previous map but leaves _isOk false, so GetMsg returns empty strings.
        set
        {
            _isOk = false;
            if (_xDoc == null)
                return;
            _cultureName = value;
            List<XElement> ldMsgs = _xDoc.Root.Elements(_cultureName).ToList();
            if (ldMsgs.Count > 0)
            {
                _dMsgs = new Dictionary<string, string>(ldMsgs.Count * 3);
                XAttribute xaMsg;
                foreach (XElement xeMegs in ldMsgs.Elements())
                {
                    if ((xaMsg = xeMegs.Attribute("Msg")) != null)
                        _dMsgs[xeMegs.Name.LocalName] = xaMsg.Value;
                }
                _isOk = _dMsgs.Count > 0;
            }
        }
    }

    #endregion Properties, Indexers

    #region Fields

    private readonly XDocument _xDoc;
    private Dictionary<string, string> _dMsgs;
    private string _cultureName = null;
    private bool _isOk = false;

    #endregion Fields

    #region Methods

    public MsgLocalizer() 
        : this("MsgLocalizer.xml")
    {
    }

    public MsgLocalizer(string resourceFile)
    {
        Assembly assembly;
        string path;
        Stream resourceStream;
        try
        {
            assembly = Assembly.GetExecutingAssembly();
            path = assembly.GetManifestResourceNames().FirstOrDefault(
                (p) =>
                {
                    // Takes the first resource name that contains resourceFile as a substring, so
                    // a name with a prefix before MsgLocalizer.xml still matches.
                    return p.Contains(resourceFile);
                });
            // If no name matched, path is null and GetManifestResourceStream throws. The empty
            // catch then leaves the instance without a document, and every GetMsg call returns an
            // empty string.
            resourceStream = assembly.GetManifestResourceStream(path);
            if (resourceStream != null)
            {
                _xDoc = XDocument.Load(resourceStream);
                this.CultureName = "en-US";
            }
        }
        catch
        {
        }
    }

    public string GetMsg(string resourceId)
    {
        string message;
        if (_isOk && _dMsgs.TryGetValue(resourceId, out message))
            return message;
        return string.Empty;
    }

    #endregion Methods
}
