/*
 * Shows a read-only preview of one password policy, optionally in a quick view, with a header that
 * carries the policy name and a formatted password length. ChangeData passes the policy to the
 * preview model and updates the header, clearing both header texts when the policy is null.
 */
namespace PsrWpfClient.ViewModel.Policy
{
	using PsrClientLayer.Models;
	using PsrClientLayer.Utils;
	using AlleLio.Language;
	using QuaveVia.PsrService;
	using BridaTix.ViewModel;
	using PsrWpfClient.ViewModel.Base;


	public class PolicyPreviewViewModel :
		PreviewViewModel<JalrotorPolicy>
	{
		#region Config

		public PolicyPreviewViewModel(bool isDisplayedInQuickView = false)
		{
			IsQuickView = isDisplayedInQuickView;

			Model = new PreviewModel<JalrotorPolicy>(isDisplayedInQuickView);

			//Initialize Header
			CustomHeaderViewModel = new CustomHeaderViewModel(null, ImageResourceHelper.GetImageSource("ImagePolicyMulti"));
		}

		#endregion Config


		#region Properties

		public PreviewModel<JalrotorPolicy> Model { get; }

		public CustomHeaderViewModel CustomHeaderViewModel { get; }

		#endregion Properties


		public override void Initialize()
		{
			// Initialization and refresh are delegated to the base's footer view model, when one
			// is set.
			DataFooterViewModel?.Initialize();
		}

		public override void Refresh()
		{
			DataFooterViewModel?.Refresh();
		}

		public override void ChangeData(JalrotorPolicy policy)
		{
			Model.ChangeData(policy);

			if (policy == null)
			{
				CustomHeaderViewModel.DataName = null;
				CustomHeaderViewModel.AdditionalHeaderText = null;
				return;
			}

			CustomHeaderViewModel.DataName = policy.Name;
			// PasswordLengthDisplayString is formatted with the policy's password length as its
			// only argument.
			CustomHeaderViewModel.AdditionalHeaderText = string.Format(PoliciesListViewResource.PasswordLengthDisplayString, policy.PasswordLenght);
		}

		public override void Dispose()
		{
			// Disposes the model and the base's header and footer view models, skipping any that
			// are null.
			Model?.Dispose();
			DataHeaderViewModel?.Dispose();
			DataFooterViewModel?.Dispose();
		}
	}
}
