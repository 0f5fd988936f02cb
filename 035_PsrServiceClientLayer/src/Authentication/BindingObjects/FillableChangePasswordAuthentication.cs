/*
 * Collects a new password and its repetition, and setting either one reruns validation so
 * ValidationError holds the key of the first failing check. The checks run in order: empty,
 * mismatch, then the deserialized password policy. The constructor also validates, so a new
 * instance starts with "PasswordMustNotBeEmpty".
 */
using TorsaRo;
using AlleRo;
using MtoSerializationLib;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;

namespace PsrServiceClientLayer.Authentication.BindingObjects
{
	public class FillableChangePasswordAuthentication : FillableAuthentication
	{
		public int QualityLevel1 { get; set; } = 20;

		public int QualityLevel2 { get; set; } = 80;

		/// <summary>
		/// Cached after the first deserialization, so later changes to PolicySerialized are not
		/// reread.
		/// </summary>
		private JalrotorPolicy? _policy;
		private string? _newPassword;

		public string? NewPassword
		{
			get { return _newPassword; }
			set
			{
				_newPassword = value;
				OnPropertyChanged("NewPassword");
				ValidatePassword();
			}
		}

		private string? _newPasswordRepetition;

		public string? NewPasswordRepetition
		{
			get { return _newPasswordRepetition; }
			set
			{
				_newPasswordRepetition = value;
				OnPropertyChanged("NewPasswordRepetition");
				ValidatePassword();
			}
		}

		private string? _validationError;

		public string? ValidationError
		{
			get { return _validationError; }
			set
			{
				_validationError = value;
				OnPropertyChanged("ValidationError");
			}
		}

		public string? PolicySerialized { get; set; }

		public string? CurrentUsername { get; set; }

		public FillableChangePasswordAuthentication()
		{
			ValidatePassword();
		}

		private void ValidatePassword()
		{
			// Cleared first so that only the first failing check below leaves an error.
			ValidationError = null;

			if (string.IsNullOrWhiteSpace(NewPassword))
			{
				ValidationError = "PasswordMustNotBeEmpty";
				return;
			}

			// Example: "abc" with a null repetition counts as a mismatch.
			if (NewPassword != NewPasswordRepetition)
			{
				ValidationError = "PasswordDiffersConfirmation";
				return;
			}

			if (!String.IsNullOrWhiteSpace(PolicySerialized))
			{
				if (_policy == null)
				{
					// Rewrites the type name inside the JSON so that it deserializes into the
					// client-side JalrotorPolicy, and stores the rewritten text back.
					PolicySerialized = PolicySerialized.Replace("PsrDataLayer.Structure.JalrotorPolicy, PsrDataLayer", "QuaveVia.PsrService.JalrotorPolicy, QuaveVia");
					_policy = JsonSerializer.DeserializeObject<JalrotorPolicy>(PolicySerialized);
				}

				if (_policy != null)
				{
					// Passes the current username as the only entry, and any returned violation
					// maps to the single "PolicyCheckTitle" key.
					if (_policy.IsValidPolicyPassword(NewPassword, new List<string>() { CurrentUsername }).Count > 0)
					{
						this.ValidationError = "PolicyCheckTitle";
					}
				}
			}
		}
	}
}
