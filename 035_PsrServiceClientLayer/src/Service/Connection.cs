/*
 * Opens a client connection to a service host and exposes grouped operation objects that all share
 * it. The static CreateConnection resolves the host to an IP address, builds a HealthStatus
 * checker over a maintenance service client, runs one health check, initializes the base
 * connection and only then creates the operation objects. The internal wrappers take a delegate
 * that receives a service client. Before each attempt they run a health check, and they retry the
 * delegate when the socket connection was reset. A background thread repeats the health check
 * every minute until Dispose stops it and releases the checker.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.ServiceModel;
using System.ServiceModel.Security;
using System.Timers;
using JalrotorExceptionLib;
using JalrotorThreadingLib;
using PsrAuthServiceLib.PsrAuthService;
using PsrClientLib;
using PrisaRio;
using PsrMaintenanceServiceLayer;
using PsrMaintenanceServiceLayer.PsrMaintenanceService;
using PsrServiceClientLayer.ServiceOperations;
using PsrServiceHelperLib;
using QuaveVia.PsrService;

namespace PsrServiceClientLayer.Service
{
   public sealed class Connection : ClientConnectionBase
   {
      /// <summary>
      /// Created and started in the constructor, and stopped in Dispose; each tick calls
      /// CheckServerStatus below.
      /// </summary>
      private readonly TimedExecuteThread _keepAliveThread;

      /// <summary>
      /// Attempts made by each wrapper; only connection-reset failures use one up, while every
      /// other failure leaves at once.
      /// </summary>
      private const int RetryCount = 5;

      /// <summary>
      /// Private, so instances come only from CreateConnection. The keep-alive thread starts here,
      /// before HealthStatusChecker is assigned, which is why CheckServerStatus uses a
      /// null-conditional call.
      /// </summary>
      private Connection(string hostIp, ClientSideCertificateValidation certificateCheckMode, string databaseName, string userName, string clientType, Func<byte[], bool> connectionNotSecure)
      : base(hostIp, certificateCheckMode, databaseName, userName, clientType, connectionNotSecure)
      {
         _keepAliveThread = new TimedExecuteThread("KeepAliveCheckThread", databaseName, TimeSpan.FromMinutes(1), CheckServerStatus);
         _keepAliveThread.Start();   
      }

      /// <summary>
      /// All of these stay null until InitializeOperations runs at the end of CreateConnection.
      /// </summary>
      public MaintenanceOperations MaintenanceOperations { get; private set; }
      public ContainerOperations ContainerOperations { get; private set; }
      public BindingOperations BindingOperations { get; private set; }
      public OrganisationUnitOperations OrganisationOperations { get; private set; }
      public RightOperations RightOperations { get; private set; }
      public TemplateOperations TemplateOperations { get; private set; }
      public RoleOperations RoleOperations { get; private set; }
      public DataOperations DataOperations { get; private set; }
      public TagOperations TagOperations { get; private set; }
      public OptionOperations OptionOperations { get; private set; }
      public TriggerOperations TriggerOperations { get; private set; }
      public PolicyOperations PolicyOperations { get; private set; }
      public SamlOperations SamlOperations { get; private set; }
      public SealOperations SealOperations { get; private set; }
      public FileOperations FileOperations { get; private set; }
      public LogbookOperations LogbookOperations { get; private set; }
      public SystemTaskOperations SystemTaskOperations { get; private set; }
      public ActiveDirectoryOperations ActiveDirectoryOperations { get; private set; }
      public ApplicationOperations ApplicationOperations { get; private set; }
      public AuthOperations AuthOperations { get; private set; }
      public AuthManagingOperations AuthManagingOperations { get; private set; }
      public ReportOperations ReportOperations { get; private set; }
      public ReportQueryConfigOperations ReportQueryConfigOperations { get; private set; }
      public ForwardingRulesOperations ForwardingRulesOperations { get; private set; }
      public EmailOperations EmailOperations{ get; private set; }
      public LoginLockOperations LoginLockOperations { get; private set; }
      public PasswordResetOperations PasswordResetOperations { get; private set; }
      public WebViewerOperations WebViewerOperations { get; private set; }
      public ServerKeyOperations ServerKeyOperations { get; private set; }
      public DiscoveryOperations DiscoveryOperations { get; private set; }
      public InfoOperations InfoOperations { get; private set; }
      public DataImageOperations DataImageOperations { get; private set; }
      public BackupOperations BackupOperations { get; private set; }
      public EmailVerificationOperations EmailVerificationOperations { get; private set; }

      /// <summary>
      /// Calls GetPsrService on every read rather than caching a client.
      /// </summary>
      private PsrServiceClient PsrService => GetPsrService();

      /// <summary>
      /// Yields the health checker's maintenance client whatever its communication state, or null
      /// once Dispose has cleared the checker.
      /// </summary>
      internal PsrMaintenanceServiceClient PsrMaintenanceService
      {
         get
         {
            if (HealthStatusChecker?.MaintenanceService != null && HealthStatusChecker.MaintenanceService.State == CommunicationState.Opened)
            {
               return HealthStatusChecker.MaintenanceService;
            }

            return HealthStatusChecker?.MaintenanceService;
         }
      }

      /// <summary>
      /// Assigned in CreateConnection before the first health check and set to null in Dispose.
      /// </summary>
      public HealthStatus HealthStatusChecker { get; private set; }

      /// <summary>
      /// Invoked by InterpretErrors for exceptions that mean the connection is lost.
      /// </summary>
      public Action OnConnectionClose { get; set; }

      /// <summary>
      /// Loads the current user's details; CreateConnection does not do this itself.
      /// </summary>
      public void Initialize()
      {
         InitializeCurrentUserDetails();
      }

      /// <summary>
      /// Each attempt checks server health, fetches an auth client and runs the action. Example:
      /// five straight connection resets each call ResetPsrAuthService, and the fifth exception is
      /// thrown. A session timeout calls SessionExpired and is rethrown with no retry, and any
      /// other exception, including one from the health check, propagates unchanged.
      /// </summary>
      internal void PsrAuthServiceOperation(Action<PsrAuthServiceClient> action)
      {
         Exception exceptionToThrow = null;
         for (int i = 0; i < RetryCount; i++)
         {
            try
            {
               HealthStatusChecker?.CheckServerStatus();
               var client = GetPsrAuthService();
               action.Invoke(client);
            }
            catch (JalrotorExceptionSessionTimeout)
            {
               SessionExpired();
               throw;
            }
            catch (Exception ex) when (IsExceptionConnectionReset(ex))
            {
               ResetPsrAuthService();
               exceptionToThrow = ex;
               continue;
            }

            // Reached only when the action completed; without it the loop would run the action
            // again.
            return;
         }

         // Reached only after RetryCount resets, so this is the last reset exception.
         throw exceptionToThrow;
      }

      /// <summary>
      /// Same retry rules as the void overload; returning inside the try ends the loop on success,
      /// so no continue is needed.
      /// </summary>
      internal T PsrAuthServiceOperation<T>(Func<PsrAuthServiceClient, T> func)
      {
         Exception exceptionToThrow = null;
         for (int i = 0; i < RetryCount; i++)
         {
            try
            {
               HealthStatusChecker?.CheckServerStatus();
               var client = GetPsrAuthService();
               return func.Invoke(client);
            }
            catch (JalrotorExceptionSessionTimeout)
            {
               SessionExpired();
               throw;
            }
            catch (Exception ex) when (IsExceptionConnectionReset(ex))
            {
               ResetPsrAuthService();
               exceptionToThrow = ex;
            }
         }

         throw exceptionToThrow;
      }

      /// <summary>
      /// The connection is verified once, before any attempt. A MessageSecurityException calls
      /// OnInvalidCredentials and is rethrown without retry. Session timeouts and connection resets
      /// are handled as in the auth wrapper, except that ResetPsrService replaces the client.
      /// </summary>
      internal void PsrServiceOperation(Action<PsrServiceClient> action)
      {
         VerifyValidPsrServiceConnection();
         Exception exceptionToThrow = null;
         for (int i = 0; i < RetryCount; i++)
         {
            try
            {
               HealthStatusChecker?.CheckServerStatus();
               var client = GetPsrService();
               action.Invoke(client);
            }
            catch (MessageSecurityException)
            {
               OnInvalidCredentials();
               throw;
            }
            catch (JalrotorExceptionSessionTimeout)
            {
               SessionExpired();
               throw;
            }
            catch (Exception ex) when (IsExceptionConnectionReset(ex))
            {
               ResetPsrService();
               exceptionToThrow = ex;
               continue;
            }

            return;
         }

         throw exceptionToThrow;
      }

      /// <summary>
      /// Value-returning form of the wrapper above with identical verification, retry and error
      /// routing.
      /// </summary>
      internal T PsrServiceOperation<T>(Func<PsrServiceClient, T> func)
      {
         VerifyValidPsrServiceConnection();
         Exception exceptionToThrow = null;
         for (int i = 0; i < RetryCount; i++)
         {
            try
            {
               HealthStatusChecker?.CheckServerStatus();
               var client = GetPsrService();
               return func.Invoke(client);
            }
            catch (MessageSecurityException)
            {
               OnInvalidCredentials();
               throw;
            }
            catch (JalrotorExceptionSessionTimeout)
            {
               SessionExpired();
               throw;
            }
            catch (Exception ex) when (IsExceptionConnectionReset(ex))
            {
               ResetPsrService();
               exceptionToThrow = ex;
            }
         }

         throw exceptionToThrow;
      }

      /// <summary>
      /// Runs a health check, then passes the ids to the maintenance client; nothing is sent if
      /// there is no checker or client.
      /// </summary>
      public void SetSessionId(Guid clientInstanceId, string sessionId)
      {
         HealthStatusChecker?.CheckServerStatus();
         HealthStatusChecker?.MaintenanceService?.SetSessionId(clientInstanceId, sessionId);
      }

      /// <summary>
      /// If any step after construction throws, the half-built connection is disposed and the
      /// exception rethrown. The operation objects therefore only ever see a connection whose host
      /// answered the initial health check.
      /// </summary>
      public static Connection CreateConnection(
          string hostIp,
          ClientSideCertificateValidation certificateCheckMode,
          string databaseName,
          string userName,
          string clientType,
          Func<byte[], bool> connectionNotSecure = null,
          Func<PsrMaintenanceServiceClient> getMaintenanceService = null,
          bool resolveHost = true)
      {
         using (new PsrTraceStopwatch(databaseName, "Connection.CreateConnection", PsrTraceCategories.Data))
         {
            // With resolveHost false, the caller's string is used unchanged as the address.
            var filteredIp = resolveHost ? ResolveHostName(hostIp) : hostIp;
            var connection = new Connection(filteredIp, certificateCheckMode, databaseName, userName, clientType, connectionNotSecure);
            try
            {
               connection.ResolveHost = resolveHost;
               // Without a supplied factory, the connection's own CreatePsrMaintenanceService
               // builds the maintenance client.
               getMaintenanceService ??= connection.CreatePsrMaintenanceService;
               connection.HealthStatusChecker = new HealthStatus(filteredIp, databaseName, getMaintenanceService);
               
               // Initial health check to verify connection to our own host before other classes
               // ... and their operations gain a reference to it.
               connection.HealthStatusChecker.CheckServerStatus();
               // Base initialization uses the maintenance client that the health check just
               // prepared.
               InitializeConnection(connection, connection.HealthStatusChecker.MaintenanceService);
               connection.InitializeOperations();
            }
            catch (Exception)
            {
               // Stops the keep-alive thread and releases the checker, which the constructor and
               // earlier steps had already set up.
               connection.Dispose();
               throw;
            }

            return connection;
         }
      }

      /// <summary>
      /// Re-derives the current user id through the maintenance client with the flag set to true,
      /// then reloads the user details.
      /// </summary>
      public void RefreshClientKeysWithNewPassword()
      {
         InitializeCurrentUserId(HealthStatusChecker.MaintenanceService, true);
         InitializeCurrentUserDetails();
      }

      /// <summary>
      /// Communication, session-timeout, timeout and login exceptions count as a lost connection:
      /// OnConnectionClose is raised and the exception is not rethrown. Every other exception is
      /// thrown again.
      /// </summary>
      public void InterpretErrors(Exception ex)
      {
         switch (ex)
         {
            case CommunicationException _:
            case JalrotorExceptionSessionTimeout _:
            case TimeoutException _:
            case LoginException _:
               OnConnectionClose?.Invoke();
               break;
            default:
               throw ex;
         }
      }

      /// <summary>
      /// Matches only one exact nesting: CommunicationException, then IOException, then
      /// CommunicationException, then SocketException with ConnectionReset. A reset wrapped in any
      /// other shape returns false and is not retried.
      /// </summary>
      private bool IsExceptionConnectionReset(Exception ex)
      {
         if (ex is CommunicationException communicationEx &&
             communicationEx.InnerException is System.IO.IOException ioEx &&
             ioEx.InnerException is CommunicationException innerEx &&
             innerEx.InnerException is SocketException socketEx)
         {
            return socketEx.SocketErrorCode == SocketError.ConnectionReset;
         }

         return false;
      }

      /// <summary>
      /// Parameters match the TimedExecuteThread callback, but none is used. Failures are reported
      /// through PsrTrace instead of escaping into the timer thread.
      /// </summary>
      private void CheckServerStatus(DateTime lastExecutionTime, CancelationToken cancelationToken, object passedThroughDataObject, bool isManuallyQueued)
      {
         try
         {
            HealthStatusChecker?.CheckServerStatus();
         }
         catch (Exception ex)
         {
            PsrTrace.ReportMessage(DatabaseName, DatabaseName, ex);
         }
      }

      /// <summary>
      /// Forwards the base class notification to the health checker.
      /// </summary>
      protected override void CredentialsBecameInvalid()
      {
         HealthStatusChecker?.TriggerCredentialsBecameInvalid();
      }

      /// <summary>
      /// Each operation object receives this connection.
      /// </summary>
      private void InitializeOperations()
      {
         MaintenanceOperations = new MaintenanceOperations(this);
         ContainerOperations = new ContainerOperations(this);
         OrganisationOperations = new OrganisationUnitOperations(this);
         BindingOperations = new BindingOperations(this);
         RoleOperations = new RoleOperations(this);
         RightOperations = new RightOperations(this);
         TemplateOperations = new TemplateOperations(this);
         DataOperations = new DataOperations(this);
         OptionOperations = new OptionOperations(this);
         TagOperations = new TagOperations(this);
         TriggerOperations = new TriggerOperations(this);
         PolicyOperations = new PolicyOperations(this);
         SealOperations = new SealOperations(this);
         FileOperations = new FileOperations(this);
         LogbookOperations = new LogbookOperations(this);
         ActiveDirectoryOperations = new ActiveDirectoryOperations(this);
         SystemTaskOperations = new SystemTaskOperations(this);
         AuthOperations = new AuthOperations(this);
         AuthManagingOperations = new AuthManagingOperations(this);
         ApplicationOperations = new ApplicationOperations(this);
         ReportOperations = new ReportOperations(this);
         ReportQueryConfigOperations = new ReportQueryConfigOperations(this);
         ForwardingRulesOperations = new ForwardingRulesOperations(this);
         EmailOperations = new EmailOperations(this);
         LoginLockOperations = new LoginLockOperations(this);
         PasswordResetOperations = new PasswordResetOperations(this);
         WebViewerOperations = new WebViewerOperations(this);
         ServerKeyOperations = new ServerKeyOperations(this);
         DiscoveryOperations = new DiscoveryOperations(this);
         InfoOperations = new InfoOperations(this);
         DataImageOperations = new DataImageOperations(this);
         EmailVerificationOperations = new EmailVerificationOperations(this);
         SamlOperations = new SamlOperations(this);
         BackupOperations = new BackupOperations(this);
      }

      private static string ResolveHostName(string hostNameOrIp)
      {
         // if it parses, just return the original string
         if (IPAddress.TryParse(hostNameOrIp, out _))
         {
            return hostNameOrIp;
         }

         try
         {
            // Otherwise, try to resolve the hostname to an IP
            var addresses = Dns.GetHostAddresses(hostNameOrIp);

            // Prefer IPv4, but fall back to IPv6 if necessary
            var ipv4 = addresses.FirstOrDefault(ip => ip.AddressFamily == AddressFamily.InterNetwork);
            if (ipv4 != null) return ipv4.ToString();

            var ipv6 = addresses.FirstOrDefault(ip => ip.AddressFamily == AddressFamily.InterNetworkV6);
            if (ipv6 != null) return ipv6.ToString();
         }
         catch
         {
            // DNS failed, ignore and fall back
         }

         return hostNameOrIp;
      }

      /// <summary>
      /// The thread is stopped before the checker is disposed and nulled, so a late tick finds no
      /// checker; base cleanup runs last.
      /// </summary>
      public override void Dispose()
      {
         _keepAliveThread.Dispose();
         HealthStatusChecker?.Dispose();
         HealthStatusChecker = null;
         base.Dispose();
      }
   }
}
