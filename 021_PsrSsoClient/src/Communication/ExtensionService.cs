/*
 * Connects a browser extension to the client over a local WebSocket bound to 127.0.0.1. Each
 * incoming text message is parsed into an ExtensionMessage envelope and dispatched by its Command
 * string to a typed handler. That handler deserializes the Data field again and forwards the
 * result, with the connection id, to the IExtensionListener. Outgoing messages go through Send,
 * which can encrypt the payload with a per-connection cipher that the caller registers through
 * SetAes after a connection opens. A Windows session lock suppresses all incoming messages until
 * unlock, and Start begins the server.
 */
using Microsoft.Win32;
using TorsaRo.AES;
using MtoSerializationLib;
using SeltaTra;
using PrisaRio;
using BridaTix.Helpers;
using PsrSsoLib.BrowserExtensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PsrSsoClient.Communication
{
	public class ExtensionService : IDisposable
	{
		private readonly IExtensionListener _listener;
		private readonly JalrotorWebSocketServer _websocket;
		/// <summary>
		/// Maps each open connection id to its cipher. The value stays null from open until SetAes
		/// is called, so Encrypt yields an empty string for such a connection.
		/// </summary>
		private readonly Dictionary<Guid, JalrotorAes> _connections;
		private readonly string _terminalId;
		/// <summary>
		/// OnSessionSwitch sets this on lock and clears it on unlock; while it is true,
		/// OnWebsocketMessage drops every incoming message.
		/// </summary>
		private bool _userLocked;

		public ExtensionService(IExtensionListener listener, string terminalId, int port)
		{
			if (port <= 0 && port >= 1023)
			{
				throw new ArgumentException("Invalid Port");
			}

			_listener = listener;
			_terminalId = terminalId;
			_connections = new Dictionary<Guid, JalrotorAes>();
			_websocket = new JalrotorWebSocketServer($@"ws://127.0.0.1:{port}");
			_websocket.Open += OnWebsocketOpen;
			_websocket.Error += OnWebsocketError;
			_websocket.MessageReceived += OnWebsocketMessage;
			_websocket.Close += OnWebsocketClose;
			// SessionSwitch is a static event, so this handler keeps the instance reachable until
			// Dispose unsubscribes it.
			SystemEvents.SessionSwitch += OnSessionSwitch;
		}

		private void OnWebsocketOpen(object sender, SocketConnectionEventArgs e)
		{
			// Dictionary.Add throws if the same id is reported open twice. The cipher slot starts
			// empty.
			_connections.Add(e.Id, null);
			_listener.OnStatusChanged(e.Id, true);
		}

		private void OnWebsocketError(object sender, OnErrorEventArgs e)
		{
			DebugHelper.AddDebugEntry(e.Exception, PsrTraceCategories.Client);
		}

		private void OnWebsocketMessage(object sender, MessageReceivedEventArgs e)
		{
			// The lock is checked before parsing, so commands arriving while the session is locked
			// are lost rather than queued.
			if (_userLocked || string.IsNullOrWhiteSpace(e?.Message))
			{
				return;
			}

			try
			{
				// The envelope is decoded first, and each handler then deserializes Data again
				// into its own type. Exceptions from any handler land in the catch below and are
				// only logged.
				ExtensionMessage requestMessage = JsonSerializer.DeserializeObject<ExtensionMessage>(e.Message);
				if (requestMessage == null)
				{
					return;
				}

				switch (requestMessage.Command)
				{
					case "InitExtensionCommand":
						OnInitExtensionCommand(e.Id, requestMessage.Data as string);
						break;

					case "InitSuccessfulCommand":
						OnInitSuccessfulCommand(e.Id, requestMessage.Data as string);
						break;

					case "ReloadSsoContainersCommand":
						OnReloadSsoContainersCommand(e.Id, requestMessage.Data as string);
						break;

					case "DomResult":
						OnParseWebsiteCommand(e.Id, requestMessage.Data as string);
						break;

					case "RequestAutofill":
						OnAutofillCommand(e.Id, requestMessage.Data as string);
						break;
					case "SaveTemplateCommand":
						OnSaveTemplateCommand(e.Id, requestMessage.Data as string);
						break;
					case "CopyToClipboardCommand":
						// Data?.ToString() is used here instead of as string, so a Data value that
						// is not a string is passed on in its string form instead of becoming
						// null.
						OnCopyToClipboardCommand(e.Id, requestMessage.Data?.ToString());
						break;
					case "DeleteTemplateCommand":
						OnDeleteTemplateCommand(e.Id, requestMessage.Data?.ToString());
						break;
					default:
						break;
				}
			}
			catch (Exception ex)
			{
				DebugHelper.AddDebugEntry(ex, PsrTraceCategories.Client);
			}
		}

		private void OnWebsocketClose(object sender, EventArgs e)
		{
			DebugHelper.AddDebugEntry("Websocket closed", PsrTraceCategories.Client);
		}

		private void OnSessionSwitch(object sender, SessionSwitchEventArgs e)
		{
			// Only lock and unlock change the flag; other switch reasons leave it as it is.
			if (e.Reason == SessionSwitchReason.SessionLock)
			{
				_userLocked = true;
				return;
			}

			if (e.Reason == SessionSwitchReason.SessionUnlock)
			{
				_userLocked = false;
			}
		}

		private void OnInitExtensionCommand(Guid id, string jsonData)
		{
			InitExtensionCommand command = JsonSerializer.DeserializeObject<InitExtensionCommand>(jsonData);
			if (command == null)
			{
				DebugHelper.AddDebugEntry("ExtensionService.OnInitExtensionCommand: Error on Json Deserialize", PsrTraceCategories.Client);
				return;
			}

			// A null terminal id accepts any extension. Otherwise the id sent by the extension
			// must match by ordinal comparison, or the init is ignored.
			if (_terminalId != null && _terminalId != command.TerminalId)
			{
				DebugHelper.AddDebugEntry("ExtensionService.OnInitExtensionCommand: Invalid Terminal ID", PsrTraceCategories.Client);
				return;
			}

			_listener.OnInitExtension(id, command);
		}

		private void OnInitSuccessfulCommand(Guid id, string jsonData)
		{
			// Unlike most handlers, this one passes the result to the listener even when
			// deserialization yields null.
			InitExtensionCommand command = JsonSerializer.DeserializeObject<InitExtensionCommand>(jsonData);
			_listener.OnInitSuccessful(id, command);
		}

		private void OnReloadSsoContainersCommand(Guid id, string jsonData)
		{
			// A missing Data field still reaches the listener, as a null command.
			ExtensionCommandBase command = jsonData == null ? null : JsonSerializer.DeserializeObject<ExtensionCommandBase>(jsonData);
			_listener.OnReloadSsoContainers(id, command);
		}

		private void OnParseWebsiteCommand(Guid id, string jsonData)
		{
			WebSite parsedsite = JsonSerializer.DeserializeObject<WebSite>(jsonData);
			if (parsedsite == null)
			{
				DebugHelper.AddDebugEntry("ExtensionService.OnParseWebsiteCommand: Error on Json Deserialize", PsrTraceCategories.Client);
				return;
			}
			_listener.OnParseWebsite(id, parsedsite);
		}

		private void OnAutofillCommand(Guid id, string jsonData)
		{
			AutofillCommand command = JsonSerializer.DeserializeObject<AutofillCommand>(jsonData);
			if (command == null)
			{
				DebugHelper.AddDebugEntry("ExtensionService.OnAutofillCommand: Error on Json Deserialize", PsrTraceCategories.Client);
				return;
			}

			_listener.OnAutofillRequest(id, command);
		}

		private void OnSaveTemplateCommand(Guid id, string message)
		{
			FillScript fillScript = JsonSerializer.DeserializeObject<FillScript>(message);
			if (fillScript == null)
			{
				DebugHelper.AddDebugEntry("ExtensionService.OnSaveTemplateCommand: Error on Json Deserialize", PsrTraceCategories.Client);
				return;
			}

			_listener.OnSaveTemplate(id, fillScript);
		}

		private void OnCopyToClipboardCommand(Guid id, string message)
		{
			CopyToClipboardCommand copyToClipboardCommand = JsonSerializer.DeserializeObject<CopyToClipboardCommand>(message);
			if (copyToClipboardCommand == null)
			{
				DebugHelper.AddDebugEntry("ExtensionService.OnCopyToClipboardCommand: Error on Json Deserialize", PsrTraceCategories.Client);
				return;
			}

			_listener.OnCopyToClipboard(id, copyToClipboardCommand);
		}

		private void OnDeleteTemplateCommand(Guid id, string message)
		{
			DeleteTemplateCommand deleteTemplateCommand = JsonSerializer.DeserializeObject<DeleteTemplateCommand>(message);
			if (deleteTemplateCommand == null)
			{
				DebugHelper.AddDebugEntry("ExtensionService.OnDeleteTemplateCommand: Error on Json Deserialize", PsrTraceCategories.Client);
				return;
			}

			_listener.OnDeleteTemplateCommand(id, deleteTemplateCommand);
		}

		private string Encrypt(Guid id, string plain)
		{
			// The dictionary indexer throws KeyNotFoundException for an id that was never opened;
			// Send catches and logs that exception.
			JalrotorAes aes = _connections?[id];
			if (aes == null)
			{
				return string.Empty;
			}

			byte[] data = Encoding.UTF8.GetBytes(plain);
			byte[] encrypted = aes.Encrypt(data);

			return System.Convert.ToBase64String(encrypted);
		}

		public void SetAes(Guid id, JalrotorAes aes)
		{
			_connections[id] = aes;
		}

		public void Start()
		{
			_websocket.Start();
		}

		public void Stop()
		{
			_websocket.CloseConnection();
		}

		public void Send(Guid? id, string messageId, string command, object data = null, bool encryptdata = false)
		{
			if (id == null)
			{
				// With no id given, the key of the last dictionary entry is used. With no
				// connections, that key is Guid.Empty, which selects the id-less SendMessage
				// overload below.
				id = _connections.LastOrDefault().Key;
			}

			try
			{
				// Data is serialized to JSON first. When encrypting, that JSON is UTF-8 encoded,
				// encrypted with the connection's cipher and Base64-encoded, so an object becomes
				// JSON text, then bytes, then ciphertext text. Either string is embedded inside
				// the serialized envelope, which also carries the encryptdata flag.
				data = encryptdata
					? Encrypt(id.GetValueOrDefault(), JsonSerializer.SerializeObject(data, false, true))
					: JsonSerializer.SerializeObject(data, false, true);

				string request = JsonSerializer.SerializeObject(new ExtensionMessage(command, messageId, data, encryptdata), false, true);
				if (id == null || id == Guid.Empty)
				{
					_websocket.SendMessage(request);
				}
				else
				{
					_websocket.SendMessage(id.GetValueOrDefault(), request);
				}
			}
			catch (Exception ex)
			{
				DebugHelper.AddDebugEntry(ex, PsrTraceCategories.Client);
			}
		}

		public List<Guid> SocketIds
		{
			get
			{
				// Returns a new list of keys, so callers can iterate it while connections change.
				// Ids whose cipher is not yet set are included.
				return
					_connections
					?.Select(i => i.Key)
					.ToList();
			}
		}

		/// <summary>
		/// Closes connections before disposing the server, then detaches the static session
		/// handler. Stop only closes connections and leaves that subscription in place.
		/// </summary>
		public void Dispose()
		{
			_websocket?.CloseConnection();
			_websocket?.Dispose();
			SystemEvents.SessionSwitch -= OnSessionSwitch;
		}
	}
}
