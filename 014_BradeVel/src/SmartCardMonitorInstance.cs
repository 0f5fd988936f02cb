/*
 * Holds one smartcard certificate with its RSA key and watches PC/SC readers and cards through the
 * PCSC library. InitializeSmartcardCertificate must succeed for InitializeWatcher to have effect,
 * since both status handlers ignore events while SmartCardCertificate is null. Card removal after
 * LoginFinished clears the certificate and key and calls OnCardDisconnect. Card insertion or
 * reader attach rebuilds both monitors and calls OnCardConnect. The sign, verify, encrypt and
 * decrypt methods all use the key taken from the certificate.
 */
using System;
using PCSC;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using PCSC.Monitoring;

namespace BradeVel
{
    // ReSharper disable once InconsistentNaming
    public class SmartCardMonitorInstance
    {
        private RSACryptoServiceProvider _rsa;
        private ISCardMonitor _cardMonitor;
        private IDeviceMonitor _deviceMonitor;
        public X509Certificate2 SmartCardCertificate;
        public Action OnCardConnect;
        public Action OnCardDisconnect;
        public bool LoginFinished;

        public SmartCardMonitorInstance(Action onCardConnect, Action onCardDisconnect)
        {
            OnCardConnect = onCardConnect;
            OnCardDisconnect = onCardDisconnect;
        }

        public bool InitializeSmartcardCertificate(string providerString)
        {
            // Expects at least three ';'-separated parts, with the thumbprint second and the
            // provider name third; fewer parts throw IndexOutOfRangeException. The thumbprint
            // comparison is case-sensitive.
            var components = providerString.Split(';');
            var providerName = components[2];
            var thumbPrint = components[1];
            var certs = SmartCardHelper.BaseSmartCardCryptoProvider.GetCertificates(providerName);
            if (!certs.Any()) { return false; }
            SmartCardCertificate = certs.FirstOrDefault(x => x.Thumbprint?.Equals(thumbPrint) ?? false);
            if(SmartCardCertificate == null){ return false; }
            // Becomes null if the private key is not an RSACryptoServiceProvider, yet the method
            // still returns true.
            _rsa = SmartCardCertificate.PrivateKey as RSACryptoServiceProvider;
            return true;
        }

        public bool InitializeWatcher()
        {
            try
            {
                // Existing monitors are cancelled and disposed first, so repeated calls, including
                // those from the status handlers, leave one pair of subscriptions.
                if (_cardMonitor != null)
                {
                    _cardMonitor.Cancel();
                    _cardMonitor.Dispose();
                    _cardMonitor = null;
                }
                if (_deviceMonitor != null)
                {
                    _deviceMonitor.Cancel();
                    _deviceMonitor.Dispose();
                    _deviceMonitor = null;
                }
                _deviceMonitor = DeviceMonitorFactory.Instance.Create(SCardScope.System);
                _deviceMonitor.StatusChanged += ReaderStatusChanged;
                _deviceMonitor.Start();

                _cardMonitor = MonitorFactory.Instance.Create(SCardScope.System);
                _cardMonitor.StatusChanged += SmartCardStatusChanged;
                using (var context = ContextFactory.Instance.Establish(SCardScope.System))
                {
                    var readerNames = context.GetReaders();
                    if (!readerNames.Any()) { return false; }
                    // The device monitor is already running here, so with no readers this returns
                    // false while reader-attach events still arrive.
                    _cardMonitor.Start(readerNames);
                }
            }
            catch(Exception)
            {
                return false;
            }
            return true;
        }

        public void Destroy()
        {
            _rsa?.Dispose();
            SmartCardCertificate = null;
        }

        private void SmartCardStatusChanged(object sender, StatusChangeEventArgs args)
        {
            if (SmartCardCertificate == null) { return; }

            // Removal counts only once LoginFinished is set and the card was present. Clearing the
            // certificate makes later events stop at the first check until a certificate is set
            // again.
            if (LoginFinished && args.LastState.HasFlag(SCRState.Present))
            {
                if (args.NewState.HasFlag(SCRState.Empty) || args.NewState.HasFlag(SCRState.Unavailable))
                {
                    Console.WriteLine("Smartcard dettached: " + args.ReaderName);
                    SmartCardCertificate = null;
                    _rsa = null;
                    _cardMonitor.Cancel();
                    _cardMonitor.Dispose();
                    OnCardDisconnect?.Invoke();
                }
            }
            // Insertion means the new state has Present and either the last state had Empty or the
            // new state also has Unavailable.
            if (args.LastState.HasFlag(SCRState.Empty) || args.NewState.HasFlag(SCRState.Unavailable))
            {
                if (args.NewState.HasFlag(SCRState.Present))
                {
                    Console.WriteLine("Smartcard attached: " + args.ReaderName);
                    InitializeWatcher();
                    OnCardConnect?.Invoke();
                }
            }
        }

        private void ReaderStatusChanged(object sender, DeviceChangeEventArgs args)
        {
            if (SmartCardCertificate == null) { return; }
            // Callbacks fire once per detached or attached reader; a reader detach does not clear
            // the certificate.
            foreach (var port in args.DetachedReaders)
            {
                Console.WriteLine("Reader detached: " + port);
                _cardMonitor?.Cancel();
                _cardMonitor?.Dispose();
                OnCardDisconnect?.Invoke();
            }
            foreach (var port in args.AttachedReaders)
            {
                Console.WriteLine("New reader attached: " + port);
                InitializeWatcher();
                OnCardConnect?.Invoke();
            }
        }

        /// <summary>
        /// These need _rsa set and fail after a card removal nulls it. Encrypt and Decrypt pass
        /// false, selecting PKCS#1 v1.5 padding, and the text overloads encode as ASCII.
        /// </summary>
        public byte[] GetSignatureForData(byte[] data) { return _rsa.SignData(data, "SHA256"); }
        public byte[] GetSignatureForData(string text) { return _rsa.SignData(Encoding.ASCII.GetBytes(text), "SHA256"); }
        public bool VerifySignatureForData(byte[] data, byte[] signature) { return _rsa.VerifyData(data, "SHA256", signature); }
        public byte[] DecryptData(byte[] data) { return _rsa.Decrypt(data, false); }
        public byte[] EncryptData(byte[] data) { return _rsa.Encrypt(data, false); }
        public byte[] EncryptData(string text) { return _rsa.Encrypt(Encoding.ASCII.GetBytes(text), false); }

        private X509Certificate2 GetSmartCardCertificate(string provider)
        {
            // Opens the provider's default container with provider type 1 and keeps the key in
            // _rsa even when it returns null because the key is not on a hardware device.
            // Otherwise it returns the first store certificate that has a private key and the same
            // RSA public key XML.
            var cspParameters = new CspParameters(1, provider) {Flags = CspProviderFlags.UseDefaultKeyContainer};
            _rsa = new RSACryptoServiceProvider(cspParameters);
            if(!(_rsa.CspKeyContainerInfo.HardwareDevice)){ return null; }

            var tempPublicKey = _rsa.ToXmlString(false);
            var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);
            foreach (var certificate in store.Certificates)
            {
                if (!certificate.HasPrivateKey) { continue; }
                try
                {
                    var tempCertPublicKey = certificate.GetRSAPublicKey()?.ToXmlString(false);
                    if (tempPublicKey != tempCertPublicKey) { continue; }
                    return certificate;
                }
                catch { continue; }
            }
            return null;
        }
    }
}
