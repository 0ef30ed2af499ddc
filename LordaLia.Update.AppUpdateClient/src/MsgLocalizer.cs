/*
 * Loads an embedded XML resource whose root holds one element per culture name, such as <en-US>.
 * Each child element's Msg attribute gives the text for the key named by that element. The
 * constructor tries the current UI culture and falls back to en-US. GetMsg returns an empty string
 * when no culture has loaded or the key is absent.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace LordaLia.Update.AppUpdateClient
{
  public class MsgLocalizer
  {
    private readonly XDocument _xDoc;
    private Dictionary<string, string> _dMsgs;
    private string _cultureName;
    private bool _isOk;

    public MsgLocalizer() : this("MsgLocalizer.xml")
    { }

    public MsgLocalizer(string resourceFile)
    {
      try
      {
        var assembly = Assembly.GetExecutingAssembly();
        // Takes the first manifest resource whose name contains the given file name.
        string resource = assembly.GetManifestResourceNames().FirstOrDefault(p => p.Contains(resourceFile));
        var data = assembly.GetManifestResourceStream(resource);
        if (data != null)
        {
          _xDoc = XDocument.Load(data);
          CultureName = CultureInfo.CurrentUICulture.Name;
          if (!_isOk)
          {
            CultureName = "en-US";
          }
        }
      }
      catch
      {
      }
    }

    public string CultureName
    {
      get => _cultureName;
      set
      {
        // A culture without messages, or the nameless invariant one, is ignored, keeping the previous
        // name and dictionary.
        if (_xDoc == null || string.IsNullOrEmpty(value) || _cultureName == value)
        {
          return;
        }
        // Several elements with the same culture name are merged, and a later duplicate key
        // overwrites an earlier one.
        var elements = _xDoc.Root.Elements(value).ToList();
        if (elements.Count == 0)
        {
          return;
        }
        var dmsgs = new Dictionary<string, string>(elements.Count * 3);
        foreach (var element in elements.Elements())
        {
          XAttribute msgAttr;
          if ((msgAttr = element.Attribute("Msg")) != null)
          {
            dmsgs[element.Name.LocalName] = msgAttr.Value;
          }
        }
        // A culture whose elements have no Msg attributes is also ignored.
        if (dmsgs.Count == 0)
        {
          return;
        }
        _cultureName = value;
        _dMsgs = dmsgs;
        _isOk = true;
      }
    }

    /// <summary>
    /// Lookups are case-sensitive on the element name, for example "NotExistDir".
    /// </summary>
    public string GetMsg(string resourceId)
    {
      if (_isOk && _dMsgs.TryGetValue(resourceId, out string res))
      {
        return res;
      }
      return string.Empty;
    }
  }
}
