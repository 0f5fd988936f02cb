/*
 * Converts between applications and FillScript browser templates in both directions.
 * ApplicationsToFillScript reads each application's settings as a FillScript and skips, after
 * logging, any application whose settings cannot be read. FillScriptToApplications wraps each
 * template in a new web application named after the host of its URL.
 */
using System;
using System.Collections.Generic;
using PsrClientLayer.Extensions;
using PrisaRio;
using QuaveVia.PsrService;
using BridaTix.Helpers;
using PsrSsoLib.BrowserExtensions;

namespace PsrSsoClient.Helper
{
    public static class TemplatesHelper
    {
        public static List<FillScript> ApplicationsToFillScript(List<JalrotorApplication> applications)
        {
            var templates = new List<FillScript>();
            // The try sits inside the loop, so one failing application is dropped and the rest are
            // still converted.
            foreach (var application in applications)
                try
                {
                    var template = application.GetSettings<FillScript>();
                    templates.Add(template);
                }
                catch (Exception ex)
                {
                    DebugHelper.AddDebugEntry(ex);
                }

            return templates;
        }

        public static List<JalrotorApplication> FillScriptToApplications(List<FillScript> templates)
        {
            var applications = new List<JalrotorApplication>();
            foreach (var template in templates)
            {
                var application = new JalrotorApplication();
                application.Name = GetHostNameFromUrl(template.Url);
                application.ApplicationType = JalrotorApplicationType.MtoApplicationWeb;
                application.SetSettings(template);
                applications.Add(application);
            }

            return applications;
        }

        static string GetHostNameFromUrl(string url)
        {
            try
            {
                Uri uri = new Uri(url);
                return uri.Host;
            }
            catch (Exception)
            {
                // A URL that cannot be parsed as an absolute URI is used as the name itself, cut
                // to its first 49 characters.
                return url.Length > 49 ? url.Substring(0, 49) : url;
            }
        }
    }
}
