/*
 * Backs the preview pane for an application record. The constructor builds a model, a header view
 * model and, only when the model reports a visible footer, a footer view model. Initialize,
 * Refresh, ChangeData and Dispose forward to these parts. On each data change it reads the PEM
 * certificate from the model's SAML settings and exposes its fingerprint, expiry, issuer and
 * subject as bindable properties. Those values are cleared when the settings or PEM are missing or
 * the certificate cannot be parsed.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using PsrClientLayer.Models;
using QuaveVia.PsrService;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.Utils;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.Common;

namespace PsrWpfClient.ViewModel.Applications
{
    public class ApplicationPreviewViewModel : PreviewViewModel<JalrotorApplication>
    {
        #region Variables

        private bool _isSessionRecordingVisible;

        #endregion
        #region Ctor

        public ApplicationPreviewViewModel(IDocumentOperations documentOperations, bool isDisplayedInQuickView)
        {
            IsQuickView = isDisplayedInQuickView;
            Model = new ApplicationPreviewModel(isDisplayedInQuickView);

            DataHeaderViewModel = new DataHeaderViewModel(!isDisplayedInQuickView, documentOperations);
            // The footer may stay null, so Initialize, Refresh and Dispose use null-conditional
            // calls and ChangeData checks IsFooterVisible again.
            if (Model.IsFooterVisible)
                DataFooterViewModel = new DataFooterViewModel(DataFooterDetail.DataFields, documentOperations);

            // Needs both the licensed module and the user right; it is set once here and is not
            // re-evaluated when the data changes.
            IsSessionRecordingVisible = LicenseWpfHelper.ModuleSessionRecording && Model.HasSessionRecordingUserRight();
        }
        #endregion
        #region Properties
        public ApplicationPreviewModel Model { get; }
        public bool IsSessionRecordingVisible
        {
            get => _isSessionRecordingVisible;
            set => SetProperty(ref _isSessionRecordingVisible, value);
        }

        // Certificate properties (extracted from metadata)
        public string CertificateFingerPrint { get; set; }
        public DateTime CertificateExpirationDate { get; set; }
        public string CertificateIssuer { get; set; }
        public string CertificateSubject { get; set; }

        #endregion
        #region Public Methods

        public override void Initialize()
        {
            DataFooterViewModel?.Initialize();
        }

        public override void Refresh()
        {
            DataFooterViewModel?.Refresh();
        }

        public override void ChangeData(JalrotorApplication jalrotorData)
        {
            try
            {
                // The model must be updated first because ExtractCertificateMetaData reads
                // Model.SamlSettings; reversing the order would show the previous record's
                // certificate.
                Model.ChangeData(jalrotorData);

                // Extract certificate properties from SAML metadata
                ExtractCertificateMetaData();

                // Null data still reaches the model and the certificate step, but the header and
                // footer are not updated and keep what they last showed.
                if (jalrotorData != null)
                {
                    // Clearing the image before the header loads the new record keeps the previous
                    // picture from lingering; a new one can arrive through ChangeImage.
                    DataHeaderViewModel.Model.DataImage = null;
                    DataHeaderViewModel.ChangeData(jalrotorData);
                    if (Model.IsFooterVisible)
                        DataFooterViewModel.ChangeData(jalrotorData);
                }
                    
            }
            catch (Exception e)
            {
                // Failures from the model, header or footer are shown to the user instead of
                // propagating; certificate parse errors never reach here because they are caught
                // inside the extraction.
                ExceptionNotificationHelper.ShowMessage(e, true);
            }
        }

        public void ChangeImage(PsrClientLayer.BindingObjects.DataImageBinding imageBinding)
        {
            DataHeaderViewModel?.ChangeImage(imageBinding);
        }

        /// <summary>
        /// Extracts certificate metadata (fingerprint, expiration, issuer, subject) from SAML settings.
        /// </summary>
        private void ExtractCertificateMetaData()
        {
            if (Model.SamlSettings == null)
            {
                ClearCertificateMetaData();
                return;
            }

            var certPem = Model.SamlSettings.CertificatePem;
            if (string.IsNullOrEmpty(certPem))
            {
                ClearCertificateMetaData();
                return;
            }

            try
            {
                // Parse failures from the PEM text fall into the catch below, so a bad certificate
                // clears the values rather than reporting an error.
                using (var cert = new X509Certificate2(Encoding.UTF8.GetBytes(certPem)))
                {
                    // GetCertHash yields the SHA-1 hash, which BitConverter prints as "AB-12-…";
                    // dropping the dashes and lowercasing gives 40 hex characters such as "ab12…".
                    CertificateFingerPrint = BitConverter.ToString(cert.GetCertHash()).Replace("-", "").ToLower();
                    // NotAfter is reported in local time.
                    CertificateExpirationDate = cert.NotAfter;

                    // Drop the leading attribute prefix (e.g. "CN=")
                    if (cert.Issuer.Length > 3)
                    {
                        // For example, "CN=Idp, O=Org" becomes "Idp, O=Org". A name of three
                        // characters or fewer leaves the property at its previous value.
                        CertificateIssuer = cert.Issuer.Substring(3);
                    }
                    if (cert.Subject.Length > 3)
                    {
                        CertificateSubject = cert.Subject.Substring(3);
                    }
                }

                // Change notices are raised here only after a successful parse; a failed parse
                // clears the values in the catch below.
                RaisePropertiesChanged(nameof(CertificateExpirationDate), nameof(CertificateFingerPrint),
                    nameof(CertificateIssuer), nameof(CertificateSubject));
            }
            catch
            {
                // Certificate parsing failed, reset properties to default
                ClearCertificateMetaData();
            }
        }

        /// <summary>
        /// Change notices are raised so bound views blank out; the expiration date falls back to
        /// DateTime.MinValue.
        /// </summary>
        private void ClearCertificateMetaData()
        {
            CertificateFingerPrint = null;
            CertificateExpirationDate = default(DateTime);
            CertificateIssuer = null;
            CertificateSubject = null;
            RaisePropertiesChanged(nameof(CertificateExpirationDate), nameof(CertificateFingerPrint),
                nameof(CertificateIssuer), nameof(CertificateSubject));
        }

        #endregion
        #region Dispose

        /// <summary>
        /// Each part may be null, so each is disposed with a null-conditional call.
        /// </summary>
        public override void Dispose()
        {
            Model?.Dispose();
            DataHeaderViewModel?.Dispose();
            DataFooterViewModel?.Dispose();
        }

        #endregion
    }
}
