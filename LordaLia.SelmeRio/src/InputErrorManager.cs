/*
 * Collects validation messages raised by an IVerify source into a list of ErrorInfo entries, and
 * reports whether warnings or failures exist and what their descriptions are. Assigning
 * ErrorSource unsubscribes from the previous source, clears the list and subscribes to the new
 * one, so entries from different sources never mix. A message with state None removes entries; any
 * other state adds an entry with a component code picked from the module name's prefix.
 * GetErrorText separately looks up resource strings by module and id and caches them in a
 * dictionary shared by all instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Text;
using LordaLia.SelmeRio.Common;
using LordaLia.SelmeRio.Model;
using LordaLia.SelmeRio.View;
using LordaLia.SelmeRio.View.Input;

namespace LordaLia.SelmeRio
{
  internal class InputErrorManager
  {

      private readonly List<ErrorInfo> _errors = new List<ErrorInfo>();

      private static readonly ResourceManager _resMan = new ResourceManager(typeof(ErrorMessagesResource));
      private static readonly Dictionary<string, string> _errorText = new Dictionary<string, string>();

      /// <summary>Возвращает текст ошибки для указанной ошибки.</summary>
      public static string GetErrorText(string errorModule, int errorId)
      {
          try
          {
              // The id is padded to two digits, so module "Cargo" with id 5 gives the key
              // "ErrorInput_Cargo_05_ErrorText".
              var key = string.Format("ErrorInput_{0}_{1:D2}_ErrorText", errorModule, errorId);
              string errorText;
              if (!_errorText.TryGetValue(key, out errorText))
              {
                  // Whatever GetString returns is cached, so later calls for the same key skip the
                  // resource lookup.
                  errorText = _resMan.GetString(key);
                  _errorText.Add(key, errorText);
              }
              return errorText;
          }
          catch (Exception)
          {
          }
          // Reached only when building the key, the lookup or the cache insert throws.
          return string.Empty;
      }

      #region Конструкторы

          public InputErrorManager()
          { }

      #endregion

    /// <summary>Источник сообщений.</summary>
    public IVerify ErrorSource
    {
      get { return _errorSource; }
      set
      {
        if (_errorSource != null)
        {
          _errorSource.ValidatedMessage -= new ValidateMessageEventHandler(ValidatedMessageRecieved);
        }

        // The list is cleared before the swap, so messages from the old source are discarded.
        _errors.Clear();
        _errorSource = value;

        if (_errorSource != null)
        {
          _errorSource.ValidatedMessage += new ValidateMessageEventHandler(ValidatedMessageRecieved);
        }
      }
    }

    public bool ExistWarningMessages()
    {
      return _errors.FirstOrDefault(p => p.State == ErrorStateEnum.Warning) != null;
    }

    public bool ExistFailedMessages()
    {
      // Critical and Fatal both count as failures; Warning counts only as a warning.
      return _errors.FirstOrDefault(p => p.State == ErrorStateEnum.Critical || p.State == ErrorStateEnum.Fatal) != null;
    }

    public List<string> GetWarningMessageDescriptions()
    {
      return _errors.Where(p => p.State == ErrorStateEnum.Warning).Select(q => q.Description).ToList();
    }

    public List<string> GetFailedMessageDescriptions()
    {
      return _errors.Where(p => p.State == ErrorStateEnum.Critical || p.State == ErrorStateEnum.Fatal).Select(q => q.Description).ToList();
    }

    private void ValidatedMessageRecieved(object sender, string moduleName, int messageId, ErrorStateEnum state)
    {
      if (state == ErrorStateEnum.None)
      {
        // Id 0 clears every entry for the module, while a nonzero id removes only entries with
        // that module and id.
        if (messageId == 0)
        {
          _errors.RemoveAll(p => p.ModuleName == moduleName);
        }
        else
        {
          _errors.RemoveAll(p => p.ModuleName == moduleName && p.MessageId == messageId);
        }
      }
      else
      {
        var compId = string.Empty;
        // Prefixes are checked in order, and Consignment and Dispatch map to the same code; a
        // module matching no prefix is dropped without being recorded.
        if (moduleName.StartsWith("Route"))
        {
          compId = CodeMsg.Common_Route;
        }
        else if (moduleName.StartsWith("Consignment"))
        {
          compId = CodeMsg.Common_Dispatch;
        }
        else if (moduleName.StartsWith("Dispatch"))
        {
          compId = CodeMsg.Common_Dispatch;
        }
        else if (moduleName.StartsWith("Wagons"))
        {
          compId = CodeMsg.Common_Wagons;
        }
        else if (moduleName.StartsWith("Containers"))
        {
          compId = CodeMsg.Common_Containers;
        }
        else if (moduleName.StartsWith("Cargo"))
        {
          compId = CodeMsg.Common_Cargo;
        }
        else
        {
          return;
        }

        // No duplicate check is made, so the same module and id reported twice gives two entries,
        // both removed by one None message.
        _errors.Add(new ErrorInfo(sender, state, compId, moduleName, messageId));
      }
    }

    private IVerify _errorSource;
  }
}
