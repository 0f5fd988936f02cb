/*
 * Static pass-throughs that get the session for the given id from HandlerManager and return its
 * MaintenanceHandler's answer unchanged. They cover the server file version, the known database
 * names, maintenance expiry and the web client URL.
 */
using JalrotorClipboardLib;
using AlleRo;
using WelroDex;
using MtoSerializationLib;
using JalrotorStringLib;
using PsrClientLayer.Handler;
using PsrKeyLib;
using PsrLicenseLib;
using PrisaRio;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PsrClientLayer.Utils
{
    public static class MaintenanceHelper
    {
        public static Version GetServerFileVersion(SessionId sessionId)
        {
            return HandlerManager.GetSession(sessionId).MaintenanceHandler.GetServerFileVersion();
        }

        public static List<string> GetKnownDatabaseNames(SessionId sessionId)
        {
            return HandlerManager.GetSession(sessionId).MaintenanceHandler.GetKnownDatabaseNames();
        }

        /// <summary>
        /// Reports the handler's result as is; nothing is cached here.
        /// </summary>
        public static bool IsSoftwareMaintenanceExpired(SessionId sessionId)
        {
            return HandlerManager.GetSession(sessionId).MaintenanceHandler.IsSoftwareMaintenanceExpired();
        }

        public static string GetWebClientUrl(SessionId sessionId)
        {
            return HandlerManager.GetSession(sessionId).MaintenanceHandler.GetWebClientUrl();
        }
    }
}
