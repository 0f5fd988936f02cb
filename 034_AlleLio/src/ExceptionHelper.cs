/*
 * Turns exceptions, exception codes and plausibility items into user-facing text from the
 * ExceptionResource resources. GetExceptionText checks the exception type from most to least
 * specific, and each branch returns. Plausibility exceptions get a base message plus an optional
 * bulleted list of field problems. Other Jalrotor exceptions and security token exceptions look up
 * a resource keyed by their code or text. When no resource is found, the text falls back to a
 * message naming the missing code, or to the exception's own Message. The named-object helpers
 * prefix that text with the object's type and name.
 */
using System;
using System.Collections.Generic;
using JalrotorExceptionLib;
using AlleRo;
using AlleLio.Language;

namespace AlleLio;

/// <summary>
/// This helper class translates exception codes and corresponding exceptions to readable user language strings. 
/// </summary>
public static class ExceptionHelper
{
    /// <summary>
    /// Converts an exception to a text
    /// </summary>
    /// <param name="exception">Exception to get the text</param>
    /// <returns>Returns the exception msg text</returns>
    public static string GetExceptionText(this Exception exception)
    {
        if (exception == null)
        {
            throw new ArgumentNullException(nameof(exception), "ExceptionHelper.GetExceptionText: The exception must not be null!");
        }
        // Plausibility exceptions are handled first and always return inside this block, so the
        // general JalrotorException branch below never sees them.
        if (exception is JalrotorExceptionPlausibility mtoExceptionPlausibility)
        {
            string retVal;
            // PolicyRemainingCategoriesRequired is the only plausibility code whose resource text is a format string; it
            // takes the field value as its single argument.
            if (mtoExceptionPlausibility.ExceptionCode == JalrotorExceptionCode.PolicyRemainingCategoriesRequired)
            {
                retVal = string.Format(ExceptionResource.PolicyRemainingCategoriesRequired,
                    mtoExceptionPlausibility.PlausibilityFieldValue);
            }
            else
            {
                // GetString returns null for a missing key, and the ! only silences nullable
                // analysis. A null retVal is caught later by the IsNullOrEmpty checks.
                retVal = ExceptionResource.ResourceManager.GetString(mtoExceptionPlausibility.ExceptionCode.ToString())!;
            }

            if (mtoExceptionPlausibility.PlausibilityFields != null
                && mtoExceptionPlausibility.PlausibilityFields.Count > 0)
            {
                // Collects one line per plausibility item, each starting with a new line and "- ".
                // Items with neither resource text nor PlausibilityInfo add nothing.
                string fields = string.Empty;
                foreach (JalrotorExceptionPlausibilityItem plausibilityItem in mtoExceptionPlausibility.PlausibilityFields)
                {

                    string plausibilityText = ExceptionResource.ResourceManager.GetString(plausibilityItem.PlausibilityCode.ToString())!;
                    if (!string.IsNullOrEmpty(plausibilityText))
                    {
                        // With an object name the line reads: - <PlausibilityField label> 'Name'
                        // <text>. Without one, only the resource text follows the dash.
                        if (string.IsNullOrWhiteSpace(plausibilityItem.PlausibilityObjectName))
                        {
                            fields += Environment.NewLine + "- " + plausibilityText;
                        }
                        else
                        {
                            fields += Environment.NewLine + "- " + ExceptionResource.PlausibilityField + " \'" + plausibilityItem.PlausibilityObjectName + "\' " + plausibilityText;
                        }

                    }
                    else if (!string.IsNullOrEmpty(plausibilityItem.PlausibilityInfo))
                    {
                        fields += Environment.NewLine + "- " + plausibilityItem.PlausibilityInfo;
                    }
                }
                // For the generic PlausibilityFields code, retVal is ignored and the header text
                // is used instead. Because fields already begins with a new line, the header and
                // the first item are separated by two line breaks.
                if (mtoExceptionPlausibility.ExceptionCode == JalrotorExceptionCode.PlausibilityFields)
                {
                    return ExceptionResource.PlausibilityFields + "\n" + fields;
                }

                // A missing base text still yields a message naming the code, so the field list is
                // not lost.
                if (string.IsNullOrEmpty(retVal))
                {
                    return string.Format("ExceptionCode '{0}' {1} {2}",
                        mtoExceptionPlausibility.ExceptionCode,
                        ExceptionResource.PlausibilityFields, fields);
                }

                return retVal + " " + fields;
            }

            // Only reached when there are no field items. An unresolved code produces a diagnostic
            // that includes the field name and the exception Message.
            if (string.IsNullOrEmpty(retVal))
            {
                return string.Format("ExceptionCode '{0}' not found:\nMtoExceptionPlausibility {1} '{2}'\n{3}",
                    mtoExceptionPlausibility.ExceptionCode,
                    ExceptionResource.PlausibilityField,
                    mtoExceptionPlausibility.PlausibilityField,
                    mtoExceptionPlausibility.Message);
            }

            // The field value takes precedence over the field name. With a value of 42 and base
            // text T, the result is: T '42'. With no value but a field name F, it is: F: T.
            if (mtoExceptionPlausibility.PlausibilityFieldValue is not null)
            {
                return retVal + " '" + mtoExceptionPlausibility.PlausibilityFieldValue + "'";
            }

            if (mtoExceptionPlausibility.PlausibilityField is not null)
            {
                return mtoExceptionPlausibility.PlausibilityField + ": " + retVal;
            }

            return retVal;
        }

        if (exception is JalrotorException mtoException)
        {
            // The resource text is a format string whose {0} receives the server time difference.
            // If the resource is missing, the fallback message is itself used as that format
            // string.
            if (mtoException is JalrotorExceptionServerTimeDifferent mtoExTimeDifferent)
            {
                return string.Format(ExceptionResource.ResourceManager.GetString(mtoException.ExceptionCode.ToString()!) ??
                                     string.Format("ExceptionCode '{0}' not found:\n{1} \n{2}",
                                        mtoException.ExceptionCode,
                                        mtoException.Message, 0),
                    mtoExTimeDifferent.ServerTimeDifference);
            }

            // The database name fills {0} of the resource text. The fallback is built the same way
            // as in the time-difference branch.
            if (mtoException is JalrotorExceptionDatabaseNotActivated mtoExDbNotActivated)
            {
                return string.Format(ExceptionResource.ResourceManager.GetString(mtoException.ExceptionCode.ToString()!) ??
                                     string.Format("ExceptionCode '{0}' not found:\n{1} \n{2}",
                                         mtoException.ExceptionCode,
                                         mtoException.Message, 0),
                    mtoExDbNotActivated.DatabaseName);
            }

            // The key is the enum name of the exception code. A missing key falls back to a
            // message with the code and the exception Message.
            return ExceptionResource.ResourceManager.GetString(mtoException.ExceptionCode.ToString()!) ??
                                            string.Format("ExceptionCode '{0}' not found:\n{1}", mtoException.ExceptionCode, mtoException.Message);
        }

        if (exception is System.IdentityModel.Tokens.SecurityTokenException securityTokenException)
        {
            // The lookup key is the exception's full ToString text, which includes its type name
            // and message. When no resource matches, the plain Message is returned.
            if (ExceptionResource.ResourceManager.GetString(securityTokenException.ToString()!) != null)
            {
                return ExceptionResource.ResourceManager.GetString(securityTokenException.ToString()!)!;
            }
            return securityTokenException.Message;
        }

        // Any other exception type is shown with its own Message, untranslated.
        return exception.Message;
    }

    public static string GetExceptionTextByExceptionCode(JalrotorExceptionCode exceptionCode)
    {
        // Returns the resource whose key is the code's enum name. If none exists, it returns
        // "ExceptionCode 'X' not found".
        return ExceptionResource.ResourceManager.GetString(exceptionCode.ToString()) ??
               string.Format("ExceptionCode '{0}' not found", exceptionCode);
    }

    /// <summary>
    /// returns a string description for a named object
    /// </summary>
    /// <param name="namedObject">the named object for with the description is to generate</param>
    /// <returns> the description</returns>
    public static string GetStringForNamedObject(INamedObject namedObject)
    {
        // Produces text such as Type: "Name", quoting the extended data name.
        return namedObject.DataTypeName() + ": \"" + namedObject.ExtendedDataName() + "\"";
    }

    /// <summary>
    /// get the error string
    /// </summary>
    /// <param name="namedObject">the named object for with the description is to generate</param>
    /// <param name="ex">the exception</param>
    /// <returns>the error string</returns>

    public static string GetErrorStringForNamedObjectWithException(INamedObject namedObject, Exception ex)
    {
        // A null ex makes GetExceptionText throw ArgumentNullException, so this method does not
        // accept a null exception.
        string exceptionText = GetExceptionText(ex);

        return GetStringForNamedObject(namedObject) + ": " + exceptionText;
    }

    /// <summary>
    /// get the extended error string 
    /// </summary>
    /// <param name="namedObject">the named object for with the description is to generate</param>
    /// <param name="ex">the exception</param>
    /// <returns>the extended error string</returns>
    public static string GetExtendedErrorStringForNamedObjectWithException(INamedObject namedObject, Exception ex)
    {
        // Unlike the method above, this one tolerates a null ex: the null ToString result
        // concatenates as empty, leaving the text ending in "Exception: ". It uses ToString, so
        // the type and stack trace are included.
        string extendedExceptionText = GetStringForNamedObject(namedObject) + "\nException: " + ex?.ToString();
        if (ex?.InnerException != null)
        {
            extendedExceptionText += "\nInner Exception " + ex.InnerException?.ToString();
        }
       
       return extendedExceptionText; 
    }

    public static string GetPlausibilityText(JalrotorExceptionPlausibilityItem plausibilityItem)
    {
        // A null item yields an empty string rather than an exception.
        if (plausibilityItem == null) { return string.Empty; }
        // The enum name of the plausibility code is the resource key. When it is not found, the
        // fallback lists the code, object name and info for diagnosis.
        string plausibilityText = ExceptionResource.ResourceManager.GetString(plausibilityItem!.PlausibilityCode.ToString()!);
        if (string.IsNullOrEmpty(plausibilityText))
        {
            return string.Format("PlausibilityCode {0} not found\nField: '{1}' - {2}",
                plausibilityItem.PlausibilityCode,
                plausibilityItem.PlausibilityObjectName,
                plausibilityItem.PlausibilityInfo);
        }

        return plausibilityText;
    }

    /// <summary>
    /// Method to read and build the Authentication errors.
    /// </summary>
    /// <param name="unformattedAuthErrors"> unformatted error messages with parameters sepapated by commata.</param>
    /// <returns>Returns List<string> with the error messages</returns>
    public static List<string> ReadAndBuildAuthErrors(List<string> unformattedAuthErrors)
    {
        List<string> output = new List<string>();
        // Null or empty input returns a new empty list, never null.
        if (unformattedAuthErrors == null || unformattedAuthErrors.Count == 0)
        {
            return output;
        }

        foreach (string item in unformattedAuthErrors)
        {
            // Each entry is "Key,arg1,arg2…". For "Key,a,b" the key is "Key" and args is
            // ["a","b"], which fill {0} and {1} of the resource text.
            string[] parts = item.Split(',');
            string resourceKey = string.Empty;
            if (parts.Length == 0)
            {
                continue;
            }

            // args has one slot for each part after the key. An entry with no commas therefore
            // formats with an empty argument array.
            object[] args = new object[parts.Length - 1];
            for (int i = 0; i < parts.Length; i++)
            {
                if (parts[i] == null)
                {
                    continue;
                }

                if (i == 0)
                {
                    resourceKey = parts[i];
                    continue;
                }

                args[i - 1] = parts[i];
            }

            string? resourceText = ExceptionResource.ResourceManager.GetString(resourceKey);
            // Entries whose key has no resource are dropped silently, so the output can be shorter
            // than the input.
            if (resourceText != null)
            {
                output.Add(string.Format(resourceText, args));
            }
        }

        return output;

    }
}
