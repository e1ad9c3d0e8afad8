/*
 * Decides whether a parsed exception is whitelisted. It is whitelisted if its class or message
 * exactly equals a listed entry, or if its stack trace contains any listed substring; empty lists
 * match nothing.
 */
using System;
using System.Collections.Generic;
using Alsanor.Services.ErrorAnalytics;

namespace alsanor.spiritbubbles.application
{
  [Serializable]
  public class ErrorWhitelistConfig : IConfig
  {
    public List<string> allowedErrorClasses = new List<string>();
    public List<string> allowedErrorMessages = new List<string>();
    public List<string> allowedSubstringsInStacktrace = new List<string>();

    public bool IsErrorWhitelisted(ParsedException exception)
    {
      // The || chain stops at the first check that matches.
      return IsAllowedErrorClass(exception.errorClass)
        || IsAllowedErrorMessage(exception.errorMessage)
        || IsAllowedStackTrace(exception.stackTrace);
    }

    private bool IsAllowedErrorClass(string errorClass)
    {
      foreach (var allowedClass in allowedErrorClasses) {
        // Plain string equality, so matching is case-sensitive.
        if (errorClass == allowedClass) {
          return true;
        }
      }
      return false;
    }

    private bool IsAllowedErrorMessage(string errorMessage)
    {
      foreach (var allowedMessage in allowedErrorMessages) {
        if (errorMessage == allowedMessage) {
          return true;
        }
      }
      return false;
    }

    private bool IsAllowedStackTrace(string stackTrace)
    {
      foreach (var allowedStackTrace in allowedSubstringsInStacktrace) {
        // An empty string entry is contained in every stack trace, so it would whitelist all
        // exceptions.
        if (stackTrace.Contains(allowedStackTrace)) {
          return true;
        }
      }
      return false;
    }
  }
}
