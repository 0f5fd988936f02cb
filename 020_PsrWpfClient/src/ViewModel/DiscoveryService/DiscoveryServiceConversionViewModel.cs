/*
 * Runs the discovery-service conversion, but first asks for two confirmations when the wizard
 * model requests both password-reset creation and execution after creation. The user must accept a
 * question dialog and then enter a matching captcha before the base conversion runs. The
 * overridden text properties give the base wizard discovery-specific messages for empty, error and
 * progress states. Cancelling either step returns without calling the base, so finishedAction is
 * not invoked here.
 */
using System;
using PsrClientLayer.Models;
using AlleLio.Language;
using BridaTix.Helpers;
using BridaTix.ViewModel;
using PsrWpfClient.Utils;
using PsrWpfClient.ViewModel.Base;


namespace PsrWpfClient.ViewModel.DiscoveryService
{
    /// <inheritdoc />
    public class DiscoveryServiceConversionViewModel : DynamicConversionWizardViewModelBase<DiscoveryServiceConversionWizardModel>
    {
        #region constructors

        /// <summary>
        ///  Initializes a new instance of the <see cref="DiscoveryServiceConversionViewModel"/> class.
        /// </summary>
        /// <param name="conversionWizardModelBase"></param>
        public DiscoveryServiceConversionViewModel(DiscoveryServiceConversionWizardModel conversionWizardModelBase) : base(conversionWizardModelBase)
        {
        }
        #endregion //constructors
        #region protected_methods

        protected override string NoItemsMessage => DynamicConversionWizardViewResource.ConversionNoDiscoveredItemsMessage;
        protected override string NoItemsTitle => DynamicConversionWizardViewResource.ConversionNoDiscoveredItemsTitle;
        protected override string ErrorsTitle => DynamicConversionWizardViewResource.ConversionDiscoveredItemsUnitsErrorsTitle;
        protected override string ConversionProgressInfoText => DynamicConversionWizardViewResource.ConversionDiscoveredItemsProgressInfoText;

        #endregion protected_methods

        public override void RunConversion(Action finishedAction)
        {
            // Both flags must be set; creating resets without executing them skips the
            // confirmations.
            if(ConversionWizardModelBase.CreatePasswordReset && ConversionWizardModelBase.ExecuteResetsAfterCreation)
            {
                var dialogResult = JalrotorMessageBoxHelper.ShowDialog(DynamicConversionWizardViewResource.DiscoveryServicePasswordResetExecutionMessage,
                    DynamicConversionWizardViewResource.DiscoveryServicePasswordResetExecutionTitle,
                    System.Windows.MessageBoxImage.Question,
                    System.Windows.MessageBoxButton.OKCancel,
                    OptionWpfHelper.ApplicationUiScale);

                // Any result other than true aborts the conversion.
                if(dialogResult != true)
                {
                    return;
                }

                // Starts false so that closing the captcha window in any way other than a
                // successful confirm keeps the conversion blocked.
                bool captchaSuccess = false;

                using (var captchaViewModel = new CaptchaViewModel(DynamicConversionWizardViewResource.CaptchaSecurityWarning, DynamicConversionWizardViewResource.CaptchaDescription) )
                {
                    // A wrong captcha shows an error and returns without closing, so the user can
                    // retry; only a match sets the flag and closes the window.
                    captchaViewModel.ConfirmAction = () =>
                    {
                        if (!captchaViewModel.CheckCaptcha())
                        {
                            JalrotorMessageBoxHelper.ShowDialog(DynamicConversionWizardViewResource.CaptchaNotMatchErrorDescription,
                                DynamicConversionWizardViewResource.CaptchaNotMatchErrorTitle,
                                System.Windows.MessageBoxButton.OK,
                                System.Windows.MessageBoxImage.Error,
                                OptionWpfHelper.ApplicationUiScale);
                            return;
                        }
                        captchaSuccess = true;
                        captchaViewModel.CloseAction?.Invoke();
                    };
                    captchaViewModel.CancelAction = () =>
                    {
                        captchaSuccess = false;
                    };
                    // The flag is read after this call returns, and the using block then disposes
                    // the captcha view model.
                    JalrotorMessageBoxHelper.ShowDialog("", "", captchaViewModel, false);
                }

                if (!captchaSuccess) return;
            }

             
            // Reached when reset execution is not requested, or after both checks pass.
            base.RunConversion(finishedAction);
        }
    }
}
