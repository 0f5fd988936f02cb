/*
 * Keeps a secure WebSocket open to a realtime server on port 11018 for one client connection, and
 * passes incoming channel events to callbacks on that connection object. Connect saves the
 * connection and callback, builds the URL only on its first call, and creates a 3-second timer
 * whose handler calls Connect again. When the socket opens, the session credentials are sent
 * base64-encoded in a Register command. A close with code 1006 starts the reconnect timer, and
 * CloseConnection stops it. The optional callback is told true on open and false on close.
 */
using AlleRo;
using MtoSerializationLib;
using JalrotorStringLib;
using Newtonsoft.Json;
using PrisaRio;
using PsrServiceHelperLib;
using QuaveVia;
using QuaveVia.AdditionalObjects;
using QuaveVia.PsrService;
using System;
using System.Net;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Text;
using System.Timers;
using WebSocketSharp;

namespace PsrServiceClientLayer.Service
{
    public class RealtimeConnection
    {

        WebSocket _ws;
        PsrClientLib.ClientConnectionBase _connection;
        private string _url;
        private Timer _reconnectTimer;
        private System.Action<bool> _onConnectionStateChanged;
        public void Connect(PsrClientLib.ClientConnectionBase connection, string url, System.Action<bool> onConnectionStateChanged = null)
        {
            this._connection = connection;
            // A null callback keeps the earlier one, so reconnects started by the timer, which
            // pass none, still report state changes.
            if (onConnectionStateChanged != null)
            {
                this._onConnectionStateChanged = onConnectionStateChanged;
            }

            // The URL is built only once, so later calls, reconnects included, reuse _url and
            // ignore the url argument.
            if (string.IsNullOrWhiteSpace(this._url))
            {
                var osUrl = url;
                if (IPAddress.TryParse(url, out var ip) 
                    && ip.AddressFamily == AddressFamily.InterNetworkV6)
                {
                    // Maybe its an IPv6 without [ ]?
                    osUrl = "[" + url + "]";
                }

                this._url = "wss://" + osUrl + ":11018";
            }

            // The timer is created once and calls Connect with the saved values. Stopping it on
            // later calls ends the retries; System.Timers.Timer repeats every 3 seconds by default
            // until stopped.
            if (this._reconnectTimer == null)
            {
                this._reconnectTimer = new Timer(3000); // try reconnect in 3 seconds
                this._reconnectTimer.Elapsed += (s, e) => this.Connect(this._connection, this._url);
            }
            else
            {
                this._reconnectTimer.Stop();
            }

            // Each call builds a new socket and subscribes the handlers to it.
            this._ws = new WebSocket(this._url);
            this._ws.SslConfiguration.EnabledSslProtocols = SslProtocols.Tls11 | SslProtocols.Tls12;
            this._ws.OnMessage += this.OnWebSocketMessage;
            this._ws.OnClose += this.OnWebSocketClose;
            this._ws.OnOpen += this.OnWebSocketOpen;
            // Returns at once; success or failure arrives later through OnWebSocketOpen or
            // OnWebSocketClose.
            this._ws.ConnectAsync();
        }

        public void CloseConnection()
        {
            // The timer is stopped before closing. Code Away (1001) is not 1006, so this close
            // does not start a reconnect. Exceptions are ignored, for example when Connect never
            // ran and _ws is null.
            try
            {
                this._reconnectTimer?.Stop();
                this._ws.Close(CloseStatusCode.Away);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The credential shape that SerializeConnection serializes and OnWebSocketOpen sends.
        /// </summary>
        private class AuthToken
        {
            public string SessionId { get; set; }
            public string SessionKey { get; set; }
            public string Database { get; set; }
        }


        private void OnWebSocketOpen(object sender, EventArgs e)
        {
            // Send the http headers that are usually being sent. This is used on serverside to
            // check if the connection is valid, but not logged in
            var httpHeaders = this.SerializeConnection(this._connection);
            // The payload is built by string concatenation. Base64 output contains no quotes or
            // backslashes, so it fits inside the quoted Data value unescaped.
            this._ws.Send("{ Command: \"Register\", Data: \"" + httpHeaders + "\" }");
            this._onConnectionStateChanged?.Invoke(true);
        }

        private void OnWebSocketClose(object sender, CloseEventArgs e)
        {
            // in case of an unexpected disconnect, the client will try to reconnect
            if (e.Code == 1006 /* Abnormal */)
            {
                this.StartReconnect();
            }
            this._onConnectionStateChanged?.Invoke(false);
        }

        /// <summary>
        /// Envelope of every server message. Data holds a JSON string that is parsed again
        /// according to Channel.
        /// </summary>
        private class RealtimeEvent
        {
            public string Channel { get; set; }

            public string Data { get; set; }

            public RealtimeEventType Type { get; set; }
        }

        private void OnWebSocketMessage(object sender, MessageEventArgs e)
        {
            var evt = JsonConvert.DeserializeObject<RealtimeEvent>(e.Data);
            // Messages without a channel are dropped.
            if (evt.Channel == null)
            {
                return;
            }

            var channel = evt.Channel;
            // Because Data is dynamic, the deserialize calls bind at run time; the casts give the
            // results their static types again.
            dynamic data = evt.Data;
            var type = evt.Type;
            // Unknown channel names match no case and are ignored.
            switch (channel)
            {
                case "LicenseInfo":
                    var licenseInfo = (LicenseUsageInfo)JsonConvert.DeserializeObject<LicenseUsageInfo>(data);
                    this._connection.OnLicenseRefresh(licenseInfo);
                    break;

                case "ServerMessage":
                    // This channel is parsed with MtoSerializationLib's serializer, the one
                    // SerializeConnection also uses, not with Newtonsoft.
                    var serverMessage = (ServerMessage)MtoSerializationLib.JsonSerializer.DeserializeObject<ServerMessage>(data);
                    this._connection.OnServerMessage(serverMessage);
                    break;

                case "ContainerChanged":
                    var container = (JalrotorContainer)JsonConvert.DeserializeObject<JalrotorContainer>(data);
                    this._connection.ContainerChangedAction.Invoke(container, type);
                    break;

                case "RoleChanged":
                    var role = (JalrotorRole)JsonConvert.DeserializeObject<JalrotorRole>(data);
                    this._connection.RoleChangedAction.Invoke(role, type);
                    break;

                case "OrganisationUnitUserChanged":
                    var user = (JalrotorOrganisationUnitUser)JsonConvert.DeserializeObject<JalrotorOrganisationUnitUser>(data);
                    this._connection.UserChangedAction.Invoke(user, type);
                    break;

                case "OrganisationUnitGroupChanged":
                    var group = (JalrotorOrganisationUnitGroup)JsonConvert.DeserializeObject<JalrotorOrganisationUnitGroup>(data);
                    this._connection.GroupChangedAction.Invoke(group, type);
                    break;

                case "OnProgressStep":
                    var progressTokenArgs = (ProgressTokenArgs)JsonConvert.DeserializeObject<ProgressTokenArgs>(data);
                    this._connection.OnProgressStep(progressTokenArgs);
                    break;

                case "OnProgressException":
                    var progressTokenErrorArgs = (ProgressTokenErrorArgs)JsonConvert.DeserializeObject<ProgressTokenErrorArgs>(data);
                    this._connection.OnProgressException(progressTokenErrorArgs);
                    break;

                case "OnProgressFinished":
                    // Here Data carries a number, not JSON; for example "42" becomes 42.
                    var userState = Convert.ToInt32(data);
                    this._connection.OnProgressFinished(userState);
                    break;

                case "DataBindingChanged":
                    var databinding = (JalrotorDataBinding)JsonConvert.DeserializeObject<JalrotorDataBinding>(data);
                    this._connection.DataBindingChangedAction.Invoke(databinding, type);
                    break;

                case "DataRightsChanged":
                    var dataRight = (DataRightChangedEvent)JsonConvert.DeserializeObject<DataRightChangedEvent>(data);
                    this._connection.DataRightChangedAction.Invoke(dataRight, type);
                    break;
            }
        }
        private void StartReconnect()
        {
            // The timer keeps firing every 3 seconds until a Connect call stops it.
            this._reconnectTimer.Start();
        }

        private string SerializeConnection(PsrClientLib.ClientConnectionBase connection)
        {
            // The token is serialized to JSON, turned into bytes by JalrotorStringFunc, and then
            // base64-encoded.
            return Convert.ToBase64String(JalrotorStringFunc.GetBytes(MtoSerializationLib.JsonSerializer.SerializeObject(new AuthToken()
            {
                Database = connection.DatabaseName,
                SessionId = connection.SessionId,
                SessionKey = connection.SessionKey,
            })));
        }
    }
}
