/*
 * Merges the mobile app's XML backup format into the server's password containers, then writes the
 * server data back out in the same format. SyncV7Xml reads the incoming repository name and hash
 * and merges each Password element. ExportV7Xml then writes every filtered password the user may
 * export, and OnSyncFinished hands over the finished XML. The sync password from SetPassword is
 * the key for all AES work, so it must be set before either step. While passwords are exported,
 * the section builders and the two matching lists fill up so that each form, policy and folder is
 * written once; nothing clears them, so another export on the same instance appends to the earlier
 * output.
 */
using WelraRia;
using JalrotorExceptionLib;
using AlleRo;
using MtoSerializationLib;
using JalrotorStringLib;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Base;
using PsrClientLayer.Extensions;
using PsrClientLayer.Handler;
using PsrClientLayer.Singletons;
using PsrClientLayer.Utils;
using AlleLio;
using AlleLio.Language;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml;

namespace PsrClientLayer.Models
{
	/// <summary>
	/// SessionId comes from the base class, as the base.SessionId calls further down show.
	/// </summary>
	public class MobileAppSyncModel : PsrModelBase
	{
		/// <summary>
		/// StartFileSync prepends this to the sync password before MD5 hashing; the hash becomes
		/// part of the name of a newly created sync file.
		/// </summary>
		private const string __mobile_salt = "MOBILE_SALT_PLACEHOLDER";

		/// <summary>
		/// Only StartFileSync sets this. When set, ExportV7Xml does not raise OnSyncFinished, so
		/// StartFileSync can raise it itself exactly once after exporting.
		/// </summary>
		private bool _isFileSync;

		/// <summary>
		/// Holds matchings for forms and policies already written to _builderForms or
		/// _builderPolicies. Both kinds share this one list and are looked up by DataId, so each is
		/// written once however many fields or passwords refer to it.
		/// </summary>
		private readonly List<JalrotorOldAppMatching> _formMatchings;

		/// <summary>
		/// Holds matchings for folders already written to _builderOrganisationUnits, so a folder
		/// shared by several passwords, or reached again through a parent chain, is written once.
		/// </summary>
		private readonly List<JalrotorOldAppMatching> _ouMatchings;

		/// <summary>
		/// Taken from the incoming repName, or from the mobile database name in StartFileSync;
		/// SetPassword encrypts it into the repository hash.
		/// </summary>
		private string _repositoryName;

		/// <summary>
		/// Either copied unchanged from the incoming repHash or recomputed by SetPassword;
		/// ExportRepository writes it back unchanged.
		/// </summary>
		private string _repositoryHash;

		/// <summary>
		/// Key for AesEncryptString and AesDecryptString; it stays null until SetPassword is
		/// called.
		/// </summary>
		private string _syncPassword;

		/// <summary>
		/// Receives the complete output document; ExportV7Xml splices the four section builders
		/// below into it once every password has been processed.
		/// </summary>
		private readonly StringBuilder _builder = new StringBuilder();

		/// <summary>
		/// Collects the Password elements; ExportPassword appends one for each container that
		/// passes the rights check.
		/// </summary>
		private readonly StringBuilder _builderPasswords = new StringBuilder();

		/// <summary>
		/// Collects the Policy elements; ExportPolicy appends one the first time a field refers to
		/// that policy.
		/// </summary>
		private readonly StringBuilder _builderPolicies = new StringBuilder();

		/// <summary>
		/// Collects the Form elements; ExportForm appends one the first time a password or folder
		/// refers to that form.
		/// </summary>
		private readonly StringBuilder _builderForms = new StringBuilder();

		/// <summary>
		/// Collects the Folder elements. A parent folder is appended before its child because the
		/// child is appended only after its recursion returns.
		/// </summary>
		private readonly StringBuilder _builderOrganisationUnits = new StringBuilder();

		public string BackupXml { get; set; } = "";


		/// <summary>
		/// The two matching lists start empty, so the first export writes every referenced form,
		/// policy and folder.
		/// </summary>
		public MobileAppSyncModel()
		{
			_formMatchings = new List<JalrotorOldAppMatching>();
			_ouMatchings = new List<JalrotorOldAppMatching>();
			AppSyncMode = AppSyncMode.AppSyncModeSmall;
		}

		/// <summary>
		/// Uses a 256-bit key derived from _syncPassword. Values, password and folder names, and
		/// tag lists all pass through here, so they can only be read back with the same sync
		/// password.
		/// </summary>
		private string AesEncryptString(string plainText)
		{
			return Version7Encryption.V7AesEncrypt(plainText, _syncPassword, 256);
		}

		/// <summary>
		/// Null or empty input is returned as it is, so a Field without a value element reaches
		/// SyncPasswordField as null instead of failing in decryption.
		/// </summary>
		private string AesDecryptString(string chipherText)
		{
			if (string.IsNullOrEmpty(chipherText))
			{
				return chipherText;
			}

			return Version7Encryption.V7AesDecrypt(chipherText, _syncPassword, 256);
		}

		private int BoolToInt(bool value)
		{
			return value ? 1 : 0;
		}

		/// <summary>
		/// Replaces the ampersand first, so the ampersands of the entities added afterwards are not
		/// escaped again. Only the ampersand, the angle brackets, the double quote and the German umlauts and
		/// sharp s are converted; other characters pass through as they are.
		/// </summary>
		private string XmlEncode(string sText)
		{
			if (sText == null)
			{
				return "";
			}

			sText = sText.Replace("&", "&amp;");
			sText = sText.Replace("<", "&lt;");
			sText = sText.Replace(">", "&gt;");
			sText = sText.Replace("\"", "&quot;");
			sText = sText.Replace("Ä", "&#196;");
			sText = sText.Replace("Ö", "&#214;");
			sText = sText.Replace("Ü", "&#220;");
			sText = sText.Replace("ä", "&#228;");
			sText = sText.Replace("ö", "&#246;");
			sText = sText.Replace("ü", "&#252;");
			sText = sText.Replace("ß", "&#223;");
			return sText;
		}

		/// <summary>
		/// Replaces only the same four named entities and seven numeric umlaut entities that
		/// XmlEncode produces; any other entity is left in the text as it is.
		/// </summary>
		private string XmlDecode(string sText)
		{
			if (sText == null)
			{
				return "";
			}

			sText = sText.Replace("&lt;", "<");
			sText = sText.Replace("&gt;", ">");
			sText = sText.Replace("&quot;", "\"");
			sText = sText.Replace("&amp;", "&");
			sText = sText.Replace("&#196;", "Ä");
			sText = sText.Replace("&#214;", "Ö");
			sText = sText.Replace("&#220;", "Ü");
			sText = sText.Replace("&#228;", "ä");
			sText = sText.Replace("&#246;", "ö");
			sText = sText.Replace("&#252;", "ü");
			sText = sText.Replace("&#223;", "ß");
			return sText;
		}

		/// <summary>
		/// Writes the Repository element: the fixed type 2, the repository name and hash, the
		/// database name, and per-user options for lock date, login tries and cloud targets.
		/// </summary>
		private void ExportRepository()
		{
			_builder.Append("<Repository>");
			_builder.Append("<repType>2</repType>");
			_builder.Append("<repName>" + XmlEncode(_repositoryName) + "</repName>");
			_builder.Append("<repHash>" + _repositoryHash + "</repHash>");
			_builder.Append("<repSyncUUID></repSyncUUID>");
			_builder.Append("<repSyncDBName>" + XmlEncode(CurrentSession.DatabaseName) + "</repSyncDBName>");
			// Each option falls back to the default written here when the user has no option of
			// that name or its type differs from the one checked.
			int expirationDays = 30;
			if (Session.OptionHandler.GetOption("MobileDatabaseExpirationDays", CurrentSession.User) is MtoOptionInteger expirationDaysOption)
			{
				expirationDays = expirationDaysOption.ValueInteger;
			}

			// The lock date is now in UTC plus the configured days, written as ddMMyyyyHHmmss;
			// with 0 days the element is left empty.
			_builder.Append("<repLockDate>" + ((expirationDays != 0) ? DateTime.UtcNow.AddDays(expirationDays).ToString("ddMMyyyyHHmmss") : "") + "</repLockDate>");
			int loginTries = 5;
			if (Session.OptionHandler.GetOption("MobileDatabaseLoginTrys", CurrentSession.User) is MtoOptionInteger loginTriesOption)
			{
				loginTries = loginTriesOption.ValueInteger;
			}

			_builder.Append($"<repLockTrys>{loginTries}</repLockTrys>");
			bool iCloudEnabled = false;
			if (Session.OptionHandler.GetOption("UserRightOptionCloudICloud", CurrentSession.User) is MtoOptionBoolean iCloudOption)
			{
				iCloudEnabled = iCloudOption.ValueBoolean;
			}

			_builder.Append($"<repCloudEnabled>{(iCloudEnabled ? 1 : 0)}</repCloudEnabled>");
			bool iTunesEnabled = false;
			if (Session.OptionHandler.GetOption("UserRightOptionCloudITunes", CurrentSession.User) is MtoOptionBoolean iTunesOption)
			{
				iTunesEnabled = iTunesOption.ValueBoolean;
			}

			_builder.Append($"<repTunesEnabled>{(iTunesEnabled ? 1 : 0)}</repTunesEnabled>");
			bool dropboxEnabled = false;
			if (Session.OptionHandler.GetOption("UserRightOptionCloudDropbox", CurrentSession.User) is MtoOptionBoolean dropboxOption)
			{
				dropboxEnabled = dropboxOption.ValueBoolean;
			}

			_builder.Append($"<repDropboxEnabled>{(dropboxEnabled ? 1 : 0)}</repDropboxEnabled>");
			bool googleDriveEnabled = false;
			if (Session.OptionHandler.GetOption("UserRightOptionCloudGoogleDrive", CurrentSession.User) is MtoOptionBoolean googleDriveOption)
			{
				googleDriveEnabled = googleDriveOption.ValueBoolean;
			}

			_builder.Append($"<repGoogleDriveEnabled>{(googleDriveEnabled ? 1 : 0)}</repGoogleDriveEnabled>");
			bool oneDriveEnabled = false;
			if (Session.OptionHandler.GetOption("UserRightOptionCloudOneDrive", CurrentSession.User) is MtoOptionBoolean oneDriveOption)
			{
				oneDriveEnabled = oneDriveOption.ValueBoolean;
			}

			_builder.Append($"<repOneDriveEnabled>{(oneDriveEnabled ? 1 : 0)}</repOneDriveEnabled>");
			_builder.Append("<repAirPassEnabled>0</repAirPassEnabled>");
			_builder.Append("</Repository>");
		}

		/// <summary>
		/// Tries three formats in turn: a 14-digit numeric string as ddMMyyyyHHmmss, then d.M.yyyy
		/// in German culture, then yyyy-M-d in English culture. Null input or a failure of all
		/// three gives null.
		/// </summary>
		private DateTime? GetDateTimeFromV7Format(string stringDate)
		{
			if (stringDate == null)
			{
				return null;
			}

			try
			{
				// If a 14-digit string does not parse, for example because its month digits are
				// 13, the outer catch returns null and the two other formats are not tried.
				if (stringDate.Length == 14 && JalrotorStringFunc.IsNumeric(stringDate))
				{
					return DateTime.ParseExact(stringDate, "ddMMyyyyHHmmss", null);
				}

				try
				{
					return DateTime.ParseExact(stringDate, "d.M.yyyy", new CultureInfo("de"));
				}
				catch (Exception)
				{
					try
					{
						return DateTime.ParseExact(stringDate, "yyyy-M-d", new CultureInfo("en"));
					}
					catch (Exception)
					{
						return null;
					}
				}
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Null, empty or non-numeric text gives 0, so a missing psrID is looked up as psrID 0.
		/// </summary>
		private int GetIntValue(string s)
		{
			if (!int.TryParse(s, out var result))
			{
				return 0;
			}

			return result;
		}

		/// <summary>
		/// Missing or malformed text gives Guid.Empty; callers read Guid.Empty as "the app sent no
		/// UUID".
		/// </summary>
		private Guid GetGuidValue(string s)
		{
			if (!Guid.TryParse(s, out var result))
			{
				return Guid.Empty;
			}

			return result;
		}

		/// <summary>
		/// Only the exact text "1" counts as true; "true", "0", null and empty are all false.
		/// </summary>
		private bool GetBoolValue(string s)
		{
			if (string.IsNullOrEmpty(s))
			{
				return false;
			}

			return s == "1";
		}

		/// <summary>
		/// Tries English culture first, then German. Only a decimal point and a leading sign are
		/// allowed, so "1.5" parses as 1.5 in English; "1,5" fails there and parses as 1.5 in
		/// German. Null or text with group separators fails both attempts and gives 0.
		/// </summary>
		private decimal GetDecimalValue(string s)
		{
			try
			{
				return decimal.Parse(s, NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign, new CultureInfo("en"));
			}
			catch (Exception)
			{
				try
				{
					return decimal.Parse(s, NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign, new CultureInfo("de"));
				}
				catch (Exception)
				{
					return default(decimal);
				}
			}
		}

		/// <summary>
		/// Maps a server field type to the app's numeric type. Seven text-like types all become 0
		/// and both memo kinds become 6; on import GetV8FieldType restores the text kinds from
		/// field names and flags.
		/// </summary>
		private int GetV7FieldType(JalrotorContainerItemType type)
		{
			switch (type)
			{
			case JalrotorContainerItemType.ContainerItemText:
			case JalrotorContainerItemType.ContainerItemUrl:
			case JalrotorContainerItemType.ContainerItemEmail:
			case JalrotorContainerItemType.ContainerItemPhone:
			case JalrotorContainerItemType.ContainerItemUserName:
			case JalrotorContainerItemType.ContainerItemIp:
			case JalrotorContainerItemType.ContainerItemHostName:
				return 0;
			case JalrotorContainerItemType.ContainerItemPassword:
				return 1;
			case JalrotorContainerItemType.ContainerItemCheck:
				return 2;
			case JalrotorContainerItemType.ContainerItemList:
				return 3;
			case JalrotorContainerItemType.ContainerItemDate:
				return 4;
			case JalrotorContainerItemType.ContainerItemOtp:
				return 5;
			case JalrotorContainerItemType.ContainerItemMemo:
			case JalrotorContainerItemType.ContainerItemPasswordMemo:
				return 6;
			case JalrotorContainerItemType.ContainerItemDecimal:
				return 7;
			case JalrotorContainerItemType.ContainerItemInt:
				return 8;
			default:
				return 0;
			}
		}

		/// <summary>
		/// Inverse of GetV7FieldType. Type 0 is refined first by well-known field names, then by
		/// the URL, email and phone flags, in that order. Both memo kinds come back as the
		/// protected PasswordMemo, so SyncPasswordField retries a failed type 6 match by name alone.
		/// </summary>
		private JalrotorContainerItemType GetV8FieldType(string oldType, string oldName, bool isUrl, bool isEmail, bool isTelfon)
		{
			if (string.IsNullOrWhiteSpace(oldType))
			{
				return JalrotorContainerItemType.ContainerItemText;
			}

			switch (oldType)
			{
			case "0":
				// Name checks compare the lower-cased name with exact entries, so "User Name"
				// becomes "user name" and maps to UserName, while "user-name" falls through to the
				// URL, email and phone flags.
				if (new string[] { "username", "benutzername", "user name" }.Contains(oldName.ToLower()))
				{
					return JalrotorContainerItemType.ContainerItemUserName;
				}

				if (new string[] { "host", "hostname", "computer", "computername", "host name", "computer name" }.Contains(oldName.ToLower()))
				{
					return JalrotorContainerItemType.ContainerItemHostName;
				}

				if (new string[] { "ip", "ip address", "ip-adresse" }.Contains(oldName.ToLower()))
				{
					return JalrotorContainerItemType.ContainerItemIp;
				}

				if (isUrl)
				{
					return JalrotorContainerItemType.ContainerItemUrl;
				}

				if (isEmail)
				{
					return JalrotorContainerItemType.ContainerItemEmail;
				}

				if (isTelfon)
				{
					return JalrotorContainerItemType.ContainerItemPhone;
				}

				return JalrotorContainerItemType.ContainerItemText;
			case "1":
				return JalrotorContainerItemType.ContainerItemPassword;
			case "2":
				return JalrotorContainerItemType.ContainerItemCheck;
			case "3":
				return JalrotorContainerItemType.ContainerItemList;
			case "4":
				return JalrotorContainerItemType.ContainerItemDate;
			case "5":
				return JalrotorContainerItemType.ContainerItemOtp;
			case "6":
				return JalrotorContainerItemType.ContainerItemPasswordMemo;
			case "7":
				return JalrotorContainerItemType.ContainerItemDecimal;
			case "8":
				return JalrotorContainerItemType.ContainerItemInt;
			default:
				return JalrotorContainerItemType.ContainerItemText;
			}
		}

		/// <summary>
		/// Password, URL, user name and text fields get a fixed app field name; every other type
		/// keeps its own name. Import matches on fieldLabel, which always carries item.Name, not on
		/// this name.
		/// </summary>
		private string GetV7FieldName(JalrotorContainerItem item)
		{
			switch (item.ContainerItemType)
			{
			case JalrotorContainerItemType.ContainerItemPassword:
				return "Password";
			case JalrotorContainerItemType.ContainerItemUrl:
				return "URL";
			case JalrotorContainerItemType.ContainerItemUserName:
				return "UserName";
			case JalrotorContainerItemType.ContainerItemText:
				return "Name";
			case JalrotorContainerItemType.ContainerItemCheck:
			case JalrotorContainerItemType.ContainerItemList:
			case JalrotorContainerItemType.ContainerItemDate:
			case JalrotorContainerItemType.ContainerItemEmail:
			case JalrotorContainerItemType.ContainerItemPhone:
			case JalrotorContainerItemType.ContainerItemOtp:
			case JalrotorContainerItemType.ContainerItemMemo:
			case JalrotorContainerItemType.ContainerItemDecimal:
			case JalrotorContainerItemType.ContainerItemInt:
			case JalrotorContainerItemType.ContainerItemPasswordMemo:
			case JalrotorContainerItemType.ContainerItemIp:
			case JalrotorContainerItemType.ContainerItemHostName:
				return item.Name;
			default:
				return item.Name;
			}
		}

		/// <summary>
		/// Writes one Field element. Fields of a password (isPasswordField true) carry their value,
		/// encrypted; template fields of a form carry no value, only a default value when they are
		/// not protected.
		/// </summary>
		private void ExportField(JalrotorContainerItem item, bool isPasswordField, StringBuilder builder, MobileAdditionalData additionalData = null)
		{
			string fieldValue = string.Empty;
			if (isPasswordField)
			{
				switch (item.ContainerItemType)
				{
				case JalrotorContainerItemType.ContainerItemText:
				case JalrotorContainerItemType.ContainerItemUrl:
				case JalrotorContainerItemType.ContainerItemEmail:
				case JalrotorContainerItemType.ContainerItemPhone:
				case JalrotorContainerItemType.ContainerItemOtp:
				case JalrotorContainerItemType.ContainerItemMemo:
				case JalrotorContainerItemType.ContainerItemUserName:
				case JalrotorContainerItemType.ContainerItemIp:
				case JalrotorContainerItemType.ContainerItemHostName:
					fieldValue = item.Value;
					break;
				case JalrotorContainerItemType.ContainerItemPassword:
				case JalrotorContainerItemType.ContainerItemPasswordMemo:
					// Protected values are decrypted through item.Decrypt, which is logged as an
					// export event under "App Sync". A decryption exception yields an empty value,
					// and then no value element is written.
					fieldValue = item.GetValueAsString(delegate
					{
						try
						{
							return item.Decrypt(SessionId, "App Sync", JalrotorLogbookEvent.MtoLogbookEventExport);
						}
						catch (Exception)
						{
							return string.Empty;
						}
					});
					break;
				case JalrotorContainerItemType.ContainerItemList:
					// A list is exported as the index of its current value in ListItems: with
					// entries a, b, c and value b it writes "1". A value not in the list (-1) is
					// written as 0, which is the first entry.
					fieldValue = (item.ListItems ?? new List<string>()).FindIndex(x => x == item.Value).ToString();
					if (fieldValue == "-1")
					{
						fieldValue = "0";
					}

					break;
				case JalrotorContainerItemType.ContainerItemDate:
					// A date without a value yields an empty string, so no value element is
					// written for it.
					fieldValue = item.ValueDate?.ToString("ddMMyyyyHHmmss") ?? "";
					break;
				case JalrotorContainerItemType.ContainerItemCheck:
					fieldValue = item.ValueBool == true ? "1" : "0";
					break;
				case JalrotorContainerItemType.ContainerItemInt:
					fieldValue = item.ValueInt.ToString();
					break;
				case JalrotorContainerItemType.ContainerItemDecimal:
					// Any comma in the culture-formatted decimal becomes a point, so 1,5 is sent
					// as "1.5", which GetDecimalValue reads back with its English attempt.
					fieldValue = item.ValueDecimal.ToString().Replace(",", ".");
					break;
				default:
					fieldValue = item.Value;
					break;
				}
			}

			// Only non-protected template fields carry a default; password fields and protected
			// template fields send an empty fieldDefaultValue.
			string defaultValue = string.Empty;
			if (!isPasswordField && !item.IsPasswordItem())
			{
				defaultValue = item.Value;
			}

			JalrotorOldAppMatching oldAppMatching = Session.DataHandler.GetOldAppMatching(item.Id, JalrotorEntityObjectType.EntityObjectTypeContainerItem);
			string psrId = oldAppMatching.PsrId.ToString();
			// The app UUID stays empty until an import has recorded one through
			// SyncPasswordFieldUuid.
			string appUuid = (oldAppMatching.AppUuid.HasValue ? oldAppMatching.AppUuid.ToString() : "");
			MobileAdditionalDataField mobileAdditionalDataField = null;
			if (isPasswordField && additionalData != null)
			{
				// Element id and name that a previous import stored in the password's additional
				// data are matched back by field name.
				mobileAdditionalDataField = additionalData.FieldDatas.FirstOrDefault(f => f.FieldName == item.Name);
			}

			builder.Append($"<Field uuid=\"{appUuid}\" psrID=\"{psrId}\" name=\"{XmlEncode(item.Name)}\" changeDate=\"{item.TimeStamp:ddMMyyyyHHmmss}\">");
			bool checkPolicy = false;
			if (item.IsPasswordItem())
			{
				checkPolicy = item.CheckPolicy;
			}

			builder.Append("<uuid>" + appUuid + "</uuid>");
			builder.Append("<custom>0</custom>");
			builder.Append("<elementID>" + mobileAdditionalDataField?.ElementId + "</elementID>");
			builder.Append("<elementName>" + mobileAdditionalDataField?.ElementName + "</elementName>");
			builder.Append("<fieldActive>1</fieldActive>");
			builder.Append("<fieldAllowedChars>" + XmlEncode(item.AllowedChars) + "</fieldAllowedChars>");
			builder.Append($"<fieldCheckPasswordPolicy>{BoolToInt(checkPolicy)}</fieldCheckPasswordPolicy>");
			builder.Append("<fieldDefaultValue>" + XmlEncode(defaultValue) + "</fieldDefaultValue>");
			builder.Append("<fieldDescription>" + XmlEncode(item.Description) + "</fieldDescription>");
			builder.Append($"<fieldIsEmail>{BoolToInt(item.ContainerItemType == JalrotorContainerItemType.ContainerItemEmail)}</fieldIsEmail>");
			builder.Append($"<fieldIsTelefon>{BoolToInt(item.ContainerItemType == JalrotorContainerItemType.ContainerItemPhone)}</fieldIsTelefon>");
			builder.Append($"<fieldIsURL>{BoolToInt(item.ContainerItemType == JalrotorContainerItemType.ContainerItemUrl)}</fieldIsURL>");
			string listItems = string.Empty;
			if (item.ContainerItemType == JalrotorContainerItemType.ContainerItemList)
			{
				listItems = string.Join("\n", item.ListItems ?? new List<string>());
			}

			builder.Append("<fieldItems>" + XmlEncode(listItems) + "</fieldItems>");
			builder.Append("<fieldLabel>" + XmlEncode(item.Name) + "</fieldLabel>");
			builder.Append($"<fieldMandatory>{BoolToInt(item.Mandatory)}</fieldMandatory>");
			builder.Append("<fieldMask></fieldMask>");
			builder.Append($"<fieldMaxLength>{item.MaxLength}</fieldMaxLength>");
			builder.Append($"<fieldMinLength>{item.MinLength}</fieldMinLength>");
			builder.Append("<fieldName>" + XmlEncode(GetV7FieldName(item)) + "</fieldName>");
			builder.Append($"<fieldPosition>{item.Position}</fieldPosition>");
			builder.Append($"<fieldProtected>{BoolToInt(item.IsPasswordItem())}</fieldProtected>");
			builder.Append($"<fieldType>{GetV7FieldType(item.ContainerItemType)}</fieldType>");
			builder.Append($"<fieldGeneratePassword>{BoolToInt(item.AllowOnlyGeneratedPasswords)}</fieldGeneratePassword>");
			// Only the policy reference is written into the field; the Policy element itself goes
			// to _builderPolicies.
			ExportPolicy(item.PolicyId, builder);
			builder.Append($"<creationDate>{item.TimeStamp:ddMMyyyyHHmmss}</creationDate>");
			builder.Append($"<changeDate>{item.TimeStamp:ddMMyyyyHHmmss}</changeDate>");
			// An empty value is left out entirely, not sent as an empty encrypted string.
			if (fieldValue != string.Empty)
			{
				builder.Append("<value>" + AesEncryptString(fieldValue) + "</value>");
			}

			if (isPasswordField)
			{
				builder.Append("<elementID></elementID>");
				builder.Append("<elementName></elementName>");
			}

			builder.Append("</Field>");
		}

		/// <summary>
		/// On the first reference it looks up the policy, caches its matching and writes a Policy
		/// element with a fixed change date. Later references reuse the cached psrID. A null id or
		/// an unknown policy gives an empty fieldPolicyID.
		/// </summary>
		private void ExportPolicy(Guid? policyId, StringBuilder builder)
		{
			JalrotorOldAppMatching policyMatching = null;
			if (policyId.HasValue)
			{
				policyMatching = _formMatchings.FirstOrDefault(m => m.DataId == policyId);
				if (policyMatching == null)
				{
					JalrotorPolicy policy = Session.PolicyHandler.GetPolicy(policyId.Value);
					if (policy != null)
					{
						policyMatching = Session.DataHandler.GetOldAppMatching(policy.Id, JalrotorEntityObjectType.EntityObjectTypePolicy);
						_formMatchings.Add(policyMatching);
						int numbers = (policy.Numbers ? 1 : 0);
						int specialChars = (policy.SpecialChars ? 1 : 0);
						int lowerChars = (policy.LowerCase ? 1 : 0);
						int upperChars = (policy.UpperCase ? 1 : 0);
						int forbidUsername = (policy.NotAllowedPasswordUsername ? 1 : 0);
						int defineForbiddenChars = ((!string.IsNullOrEmpty(policy.NotAllowedChars)) ? 1 : 0);
						// All categories counts as required only when RequiredCategories is
						// exactly 4; with 3 this is 0, while the two select elements below still
						// carry 3.
						int allCharCategories = ((policy.RequiredCategories == 4) ? 1 : 0);
						_builderPolicies.Append($"<Policy uuid=\"\" psrID=\"{policyMatching.PsrId}\" changeDate=\"01012000000000\">");
						_builderPolicies.Append("<policyDefault>0</policyDefault>");
						_builderPolicies.Append("<policyName>" + XmlEncode(policy.Name) + "</policyName>");
						_builderPolicies.Append("<policyDesc>" + XmlEncode(policy.Description) + "</policyDesc>");
						_builderPolicies.Append($"<policyMinLength>{policy.PasswordLenght}</policyMinLength>");
						_builderPolicies.Append($"<policyPoints>{policy.MinimumPasswordQuality}</policyPoints>");
						_builderPolicies.Append($"<policyAllCharCategories>{allCharCategories}</policyAllCharCategories>");
						_builderPolicies.Append($"<policySelectCharCategories>{policy.RequiredCategories}</policySelectCharCategories>");
						_builderPolicies.Append($"<policySelectMinChar>{policy.RequiredCategories}</policySelectMinChar>");
						_builderPolicies.Append($"<policySelectNumbers>{numbers}</policySelectNumbers>");
						_builderPolicies.Append($"<policySelectSpecialChars>{specialChars}</policySelectSpecialChars>");
						_builderPolicies.Append($"<policySelectLowerChars>{lowerChars}</policySelectLowerChars>");
						_builderPolicies.Append($"<policySelectUpperChars>{upperChars}</policySelectUpperChars>");
						_builderPolicies.Append("<policyForbidSpace>0</policyForbidSpace>");
						_builderPolicies.Append($"<policyDefineForbiddenChars>{defineForbiddenChars}</policyDefineForbiddenChars>");
						_builderPolicies.Append("<policyForbiddenChars>" + XmlEncode(policy.NotAllowedChars) + "</policyForbiddenChars>");
						_builderPolicies.Append($"<policyForbidUsername>{forbidUsername}</policyForbidUsername>");
						_builderPolicies.Append("</Policy>");
					}
				}
			}

			builder.Append("<fieldPolicyID>" + policyMatching?.PsrId + "</fieldPolicyID>");
			builder.Append("<fieldPolicyUUID></fieldPolicyUUID>");
		}

		/// <summary>
		/// Like ExportPolicy, it writes the Form element once and references it by psrID
		/// afterwards. The form's fields are written as template fields, and their ExportField
		/// calls may add Policy elements along the way.
		/// </summary>
		private void ExportForm(Guid? formId, StringBuilder builder)
		{
			JalrotorOldAppMatching formMatching = null;
			if (formId.HasValue)
			{
				formMatching = _formMatchings.FirstOrDefault(m => m.DataId == formId);
				if (formMatching == null)
				{
					JalrotorContainer container = Session.ContainerHandler.GetContainer(formId.Value);
					if (container != null)
					{
						formMatching = Session.DataHandler.GetOldAppMatching(container.Id, JalrotorEntityObjectType.EntityObjectTypeFormular);
						_formMatchings.Add(formMatching);
						_builderForms.Append($"<Form uuid=\"\" psrID=\"{formMatching.PsrId}\" changeDate=\"{container.TimeStamp:ddMMyyyyHHmmss}\">");
						_builderForms.Append("<formName>" + XmlEncode(container.DataName()) + "</formName>");
						_builderForms.Append("<formContent></formContent>");
						_builderForms.Append("<formDescription>" + XmlEncode(container.Description) + "</formDescription>");
						_builderForms.Append("<Fields>");
						foreach (JalrotorContainerItem item in container.Items)
						{
							ExportField(item, isPasswordField: false, _builderForms);
						}

						_builderForms.Append("</Fields>");
						_builderForms.Append("</Form>");
					}
				}
			}

			builder.Append("<form_psrID>" + formMatching?.PsrId + "</form_psrID>");
			builder.Append("<form_uuid></form_uuid>");
		}

		/// <summary>
		/// Writes a folder element once and then follows its parent chain recursively. Because the
		/// matching is cached before recursing, a parent already on the chain is only referenced.
		/// An id missing from the node list writes nothing, not even a Parent reference.
		/// </summary>
		private void ExportOrganisationUnit(Guid organisationUnitId, StringBuilder builder)
		{
			JalrotorOldAppMatching folderMatching = _ouMatchings.FirstOrDefault(m => m.DataId == organisationUnitId);
			if (folderMatching == null)
			{
				// A local builder is needed because the recursive parent call appends its own
				// folder to _builderOrganisationUnits; the child is appended only after that, so
				// parents come first in Folders.
				StringBuilder folderBuilder = new StringBuilder();
				OrganisationUnitNode organisationUnitNode = SingletonOrganisationUnitNodesList.GetInstance(SessionId).GetAllNodes().FirstOrDefault(n => n.OrganisationUnit.Id == organisationUnitId);
				if (organisationUnitNode == null)
				{
					return;
				}

				JalrotorOrganisationUnit organisationUnit = organisationUnitNode.OrganisationUnit;
				// User nodes and group nodes are matched under different entity types, so a user
				// and a group with the same id get separate psrIDs.
				folderMatching = Session.DataHandler.GetOldAppMatching(organisationUnit.Id, organisationUnitNode.IsUser ? JalrotorEntityObjectType.EntityObjectTypeUser : JalrotorEntityObjectType.EntityObjectTypeGroup);
				_ouMatchings.Add(folderMatching);
				folderBuilder.Append($"<Folder uuid=\"\" psrID=\"{folderMatching.PsrId}\" changeDate=\"{organisationUnit.TimeStamp:ddMMyyyyHHmmss}\">");
				folderBuilder.Append("<dataName>" + AesEncryptString(organisationUnit.DataName()) + "</dataName>");
				folderBuilder.Append("<dataDescription></dataDescription>");
				folderBuilder.Append("<canDelete>0</canDelete>");
				folderBuilder.Append("<canEdit>0</canEdit>");
				folderBuilder.Append("<canMove>0</canMove>");
				folderBuilder.Append($"<creationDate>{organisationUnit.TimeStamp:ddMMyyyyHHmmss}</creationDate>");
				folderBuilder.Append($"<viewDate>{organisationUnit.TimeStamp:ddMMyyyyHHmmss}</viewDate>");
				folderBuilder.Append($"<changeDate>{organisationUnit.TimeStamp:ddMMyyyyHHmmss}</changeDate>");
				// Every folder refers to BaseFormular; when it is null the form reference is left
				// empty.
				ExportForm(this.BaseFormular, folderBuilder);
				if (organisationUnitNode.ParentOrganisationUnitId != Guid.Empty)
				{
					folderBuilder.Append("<Parents>");
					ExportOrganisationUnit(organisationUnitNode.ParentOrganisationUnitId, folderBuilder);
					folderBuilder.Append("</Parents>");
				}

				folderBuilder.Append("</Folder>");
				_builderOrganisationUnits.Append(folderBuilder);
			}

			builder.Append("<Parent>");
			builder.Append($"<psrID>{folderMatching.PsrId}</psrID>");
			builder.Append("<uuid></uuid>");
			builder.Append("</Parent>");
		}

		/// <summary>
		/// Writes one Password element with its form, parent folders and fields. The progress
		/// counter is raised before the rights check, so skipped containers still count as
		/// processed.
		/// </summary>
		private void ExportPassword(JalrotorContainer container, IProgressHandle handle)
		{
			CurrentTypeActual++;
			JalrotorOldAppMatching oldAppMatching = Session.DataHandler.GetOldAppMatching(container.Id, JalrotorEntityObjectType.EntityObjectTypePassword);
			MobileAdditionalData mobileAdditionalData = null;
			if (oldAppMatching.AdditionalData != null)
			{
				// Unreadable additional data is ignored; geo values and element data are then
				// written empty.
				try
				{
					mobileAdditionalData = JsonSerializer.DeserializeObject<MobileAdditionalData>(oldAppMatching.AdditionalData);
				}
				catch (Exception)
				{
				}
			}

			JalrotorDataRight dataRight = Session.RightHandler.GetLegitimateDataRightCheckRoles(container.Id, CurrentSession.User.Id, Rights.RightRead);
			// A container is skipped unless the user's read right also carries the export flag; a
			// skipped container adds no form, policy or folder.
			if (dataRight == null || !dataRight.Rights.HasFlag(Rights.RightExport))
			{
				return;
			}

			int canDelete = (dataRight.Rights.HasFlag(Rights.RightDelete) ? 1 : 0);
			int canEdit = (dataRight.Rights.HasFlag(Rights.RightWrite) ? 1 : 0);
			int canMove = (dataRight.Rights.HasFlag(Rights.RightMove) ? 1 : 0);
			int isFavorite = (container.IsFavorite ? 1 : 0);
			ObservableDictionary<Guid, TagBinding> tagsList = SingletonTagsList.GetInstance(SessionId).TagsList;
			List<string> tagNames = new List<string>();
			// Tag ids missing from the session's tag list are dropped; the remaining names are
			// joined with commas and encrypted as one string.
			foreach (JalrotorDataTag dataTag in container.DataTags)
			{
				tagsList.TryGetValue(dataTag.TagId, out var tagBinding);
				if (tagBinding != null)
				{
					tagNames.Add(tagBinding.Tag.Name);
				}
			}

			string tags = string.Join(",", tagNames);
			string appUuid = (oldAppMatching.AppUuid.HasValue ? oldAppMatching.AppUuid.ToString() : "");
			_builderPasswords.Append($"<Password uuid=\"{appUuid}\" psrID=\"{oldAppMatching.PsrId}\" changeDate=\"{container.TimeStamp:ddMMyyyyHHmmss}\">");
			_builderPasswords.Append("<dataName>" + AesEncryptString(container.DataName()) + "</dataName>");
			_builderPasswords.Append("<dataDescription></dataDescription>");
			_builderPasswords.Append($"<canDelete>{canDelete}</canDelete>");
			_builderPasswords.Append($"<canEdit>{canEdit}</canEdit>");
			_builderPasswords.Append($"<canMove>{canMove}</canMove>");
			_builderPasswords.Append($"<creationDate>{container.TimeStamp:ddMMyyyyHHmmss}</creationDate>");
			_builderPasswords.Append($"<viewDate>{container.TimeStamp:ddMMyyyyHHmmss}</viewDate>");
			_builderPasswords.Append($"<changeDate>{container.TimeStamp:ddMMyyyyHHmmss}</changeDate>");
			_builderPasswords.Append("<comments></comments>");
			_builderPasswords.Append("<geoFavLatitude>" + mobileAdditionalData?.GeoFavLatitude + "</geoFavLatitude>");
			_builderPasswords.Append("<geoFavLongitude>" + mobileAdditionalData?.GeoFavLongitude + "</geoFavLongitude>");
			_builderPasswords.Append($"<isFav>{isFavorite}</isFav>");
			_builderPasswords.Append("<passTags>" + AesEncryptString(tags) + "</passTags>");
			ExportForm(container.BaseContainerId, _builderPasswords);
			_builderPasswords.Append("<Parents>");
			foreach (JalrotorDataBinding dataBinding in Session.DataBindingHandler.GetDataBindingByData(container.Id))
			{
				// Only bindings to groups become folder references; a container with no group
				// binding gets an empty Parents element.
				if (dataBinding.ParentDataType == JalrotorEntityObjectType.EntityObjectTypeGroup)
				{
					ExportOrganisationUnit(dataBinding.ParentDataId, _builderPasswords);
				}
			}

			_builderPasswords.Append("</Parents>");
			_builderPasswords.Append("<Fields>");
			foreach (JalrotorContainerItem item in container.Items)
			{
				ExportField(item, isPasswordField: true, _builderPasswords, mobileAdditionalData);
			}

			_builderPasswords.Append("</Fields>");
			_builderPasswords.Append("</Password>");
		}

		/// <summary>
		/// Merges one incoming Password element. Without a known psrID a new password is created
		/// from the matched form; otherwise the existing container is updated unless it changed
		/// later than the app's copy. Errors go to ProgressTask and do not stop the loop over
		/// passwords.
		/// </summary>
		private void SyncPassword(XmlNode passwordNode)
		{
			int psrId = GetIntValue(passwordNode.Attributes?["psrID"]?.InnerText);
			Guid appUuid = GetGuidValue(passwordNode.Attributes?["uuid"]?.InnerText);
			DateTime? changeDate = GetDateTimeFromV7Format(passwordNode.Attributes?["changeDate"]?.InnerText);
			// Only the first Parent is read; without one, or when its psrID is not known as a
			// group, the password is placed under the current user's id.
			XmlNode parentNode = passwordNode.SelectSingleNode("Parents")?.SelectSingleNode("Parent");
			bool isFavorite = GetBoolValue(passwordNode.SelectSingleNode("isFav")?.InnerText);
			Guid dataId = CurrentSession.User.Id;
			if (parentNode != null)
			{
				int parentPsrId = GetIntValue(parentNode.SelectSingleNode("psrID")?.InnerText);
				JalrotorOldAppMatching parentMatching = Session.DataHandler.GetOldAppMatchingFromPsrId(parentPsrId, JalrotorEntityObjectType.EntityObjectTypeGroup);
				if (parentMatching != null)
				{
					dataId = parentMatching.DataId;
				}
			}

			XmlNodeList fieldNodes = passwordNode.SelectSingleNode("Fields")?.SelectNodes("Field");
			if (fieldNodes == null)
			{
				return;
			}

			int formPsrId = GetIntValue(passwordNode.SelectSingleNode("form_psrID")?.InnerText);
			JalrotorOldAppMatching formMatching = Session.DataHandler.GetOldAppMatchingFromPsrId(formPsrId, JalrotorEntityObjectType.EntityObjectTypeFormular);
			// An unknown form psrID falls back to BaseFormular; if that is null too, the password
			// is skipped.
			Guid? formId = ((formMatching != null) ? formMatching.DataId : BaseFormular);
			if (!formId.HasValue)
			{
				return;
			}

			MobileAdditionalData mobileAdditionalData = new MobileAdditionalData
			{
				GeoFavLatitude = passwordNode.SelectSingleNode("geoFavLatitude")?.InnerText,
				GeoFavLongitude = passwordNode.SelectSingleNode("geoFavLongitude")?.InnerText
			};
			JalrotorOldAppMatching passwordMatching = Session.DataHandler.GetOldAppMatchingFromPsrId(psrId, JalrotorEntityObjectType.EntityObjectTypePassword);
			if (passwordMatching == null)
			{
				// The new password starts from the form's fields, and SyncPasswordField fills them
				// or appends fields with labels the form lacks.
				ContainerBinding containerBinding = Session.PasswordHandler.InitializeNewPassword(formId.Value, showQuality: false);
				if (containerBinding == null)
				{
					return;
				}

				foreach (XmlNode fieldNode in fieldNodes)
				{
					SyncPasswordFieldUuid(fieldNode, containerBinding);
					SyncPasswordField(fieldNode, containerBinding, ref mobileAdditionalData);
				}

				Guid defaultOrganisationUnitTemplateGroupId = Session.TemplateHandler.GetDefaultOrganisationUnitTemplateGroupId(dataId);
				// Rights for the new password come from the data-right templates of the target
				// folder hierarchy and its default template group.
				List<DataRightTemplateBinding> dataRightTemplates = Session.TemplateHandler.GetHierarchyDataRightTemplate(dataId, JalrotorEntityObjectType.EntityObjectTypeGroup, formId.Value, defaultOrganisationUnitTemplateGroupId).Select(d => new DataRightTemplateBinding(d)).ToList();
				string sLastError = string.Empty;
				try
				{
					ContainerBinding savedBinding = Session.PasswordHandler.SavePassword(containerBinding, ref sLastError, ref sLastError, isNewPassword: true, dataId, formId.Value, dataRightTemplates, defaultOrganisationUnitTemplateGroupId, delegate(Exception ex)
					{
						ProgressTask?.AddError(ExceptionHelper.GetExceptionText(ex), containerBinding.Container.DataName(), Guid.Empty);
					});
					// The matching, and with it the favourite flag, is created only when the save
					// returns a binding; after a failed save passwordMatching stays null and no
					// UUID or additional data is stored.
					if (savedBinding != null)
					{
						passwordMatching = Session.DataHandler.GetOldAppMatching(savedBinding.Container.Id, JalrotorEntityObjectType.EntityObjectTypePassword);
						if (isFavorite)
						{
							Session.TagHandler.AddDataFavorite(savedBinding.Container.Id);
						}
					}
				}
				catch (Exception ex)
				{
					ProgressTask?.AddError(ExceptionHelper.GetExceptionText(ex), containerBinding.Container.DataName(), Guid.Empty);
				}

				if (!string.IsNullOrWhiteSpace(sLastError))
				{
					ProgressTask?.AddError(sLastError, containerBinding.Container.DataName(), Guid.Empty);
				}
			}
			else
			{
				JalrotorContainer container = Session.ContainerHandler.GetContainer(passwordMatching.DataId);
				if (container == null)
				{
					return;
				}

				ContainerBinding containerBinding = new ContainerBinding(base.SessionId, container);
				// When the server copy is newer, only field UUIDs are recorded and the app's
				// values are dropped. A missing or unparsable change date makes this comparison
				// false, so such an entry always overwrites.
				if (container.TimeStamp > changeDate)
				{
					if (!passwordMatching.AppUuid.HasValue && appUuid != Guid.Empty)
					{
						Session.DataHandler.UpdateOldAppMatchingUuid(passwordMatching.Id, appUuid);
					}

					foreach (XmlNode fieldNode in fieldNodes)
					{
						SyncPasswordFieldUuid(fieldNode, containerBinding);
					}

					return;
				}

				foreach (XmlNode fieldNode in fieldNodes)
				{
					SyncPasswordFieldUuid(fieldNode, containerBinding);
					SyncPasswordField(fieldNode, containerBinding, ref mobileAdditionalData);
				}

				string sLastError = string.Empty;
				try
				{
					Session.PasswordHandler.SavePassword(containerBinding, ref sLastError, ref sLastError, isNewPassword: false, dataId, formId.Value, null, null, delegate(Exception ex)
					{
						ProgressTask?.AddError(ExceptionHelper.GetExceptionText(ex), containerBinding.Container.DataName(), Guid.Empty);
					});
				}
				catch (Exception ex)
				{
					ProgressTask?.AddError(ExceptionHelper.GetExceptionText(ex), containerBinding.Container.DataName(), Guid.Empty);
				}

				// The favourite flag follows isFav even when the save above reported an error.
				if (isFavorite)
				{
					Session.TagHandler.AddDataFavorite(containerBinding.Container.Id);
				}
				else
				{
					Session.TagHandler.RemoveDataFavorite(containerBinding.Container.Id);
				}

				if (!string.IsNullOrWhiteSpace(sLastError))
				{
					ProgressTask?.AddError(sLastError, containerBinding.Container.DataName(), Guid.Empty);
				}
			}

			// The app UUID is stored only once, on the first import that brings a non-empty one.
			// The additional data is replaced as a whole with the geo and element values from this
			// import.
			if (passwordMatching != null)
			{
				if (!passwordMatching.AppUuid.HasValue && appUuid != Guid.Empty)
				{
					Session.DataHandler.UpdateOldAppMatchingUuid(passwordMatching.Id, appUuid);
				}

				Session.DataHandler.UpdateOldAppMatchingAdditionalData(passwordMatching.Id, JsonSerializer.SerializeObject(mobileAdditionalData));
			}
		}

		/// <summary>
		/// Records the app's UUID for the server field with the same label and derived type. An
		/// existing UUID is never overwritten, and an empty one is never stored.
		/// </summary>
		private void SyncPasswordFieldUuid(XmlNode fieldNode, ContainerBinding containerBinding)
		{
			Guid guidValue = GetGuidValue(fieldNode.Attributes?["uuid"]?.InnerText);
			string oldName = fieldNode.Attributes?["name"]?.InnerText;
			string fieldLable = fieldNode.SelectSingleNode("fieldLabel")?.InnerText;
			string oldType = fieldNode.SelectSingleNode("fieldType")?.InnerText;
			bool isEmail = GetBoolValue(fieldNode.SelectSingleNode("fieldIsEmail")?.InnerText);
			bool isTelfon = GetBoolValue(fieldNode.SelectSingleNode("fieldIsTelefon")?.InnerText);
			bool isUrl = GetBoolValue(fieldNode.SelectSingleNode("fieldIsURL")?.InnerText);
			JalrotorContainerItemType fieldType = GetV8FieldType(oldType, oldName, isUrl, isEmail, isTelfon);
			// The type 6 fallback matches by label alone, because type 6 maps to PasswordMemo
			// only, while the stored field may be a plain Memo.
			ContainerItemBinding containerItemBinding = containerBinding.ContainerItems.FirstOrDefault(f => f.ContainerItem.ContainerItemType == fieldType && f.ContainerItem.Name == fieldLable);
			if (containerItemBinding == null && oldType == "6")
			{
				containerItemBinding = containerBinding.ContainerItems.FirstOrDefault(f => f.ContainerItem.Name == fieldLable);
			}

			if (containerItemBinding != null)
			{
				JalrotorOldAppMatching oldAppMatching = Session.DataHandler.GetOldAppMatching(containerItemBinding.ContainerItem.Id, JalrotorEntityObjectType.EntityObjectTypeContainerItem);
				if (oldAppMatching != null && !oldAppMatching.AppUuid.HasValue && guidValue != Guid.Empty)
				{
					Session.DataHandler.UpdateOldAppMatchingUuid(oldAppMatching.Id, guidValue);
				}
			}
		}

		/// <summary>
		/// Copies one app field value into the container binding. The element data is recorded by
		/// label before any match, so it is kept even when the value is rejected.
		/// </summary>
		private void SyncPasswordField(XmlNode fieldNode, ContainerBinding containerBinding, ref MobileAdditionalData additionalData)
		{
			DateTime? changeDate = GetDateTimeFromV7Format(fieldNode.Attributes?["changeDate"]?.InnerText);
			GetGuidValue(fieldNode.Attributes?["uuid"]?.InnerText);
			string oldName = fieldNode.Attributes?["name"]?.InnerText;
			string fieldLable = fieldNode.SelectSingleNode("fieldLabel")?.InnerText;
			string oldType = fieldNode.SelectSingleNode("fieldType")?.InnerText;
			bool isEmail = GetBoolValue(fieldNode.SelectSingleNode("fieldIsEmail")?.InnerText);
			bool isTelfon = GetBoolValue(fieldNode.SelectSingleNode("fieldIsTelefon")?.InnerText);
			bool isUrl = GetBoolValue(fieldNode.SelectSingleNode("fieldIsURL")?.InnerText);
			// additionalData holds one entry per label; a second field with the same label
			// overwrites the element data of the first.
			MobileAdditionalDataField mobileAdditionalDataField = additionalData.FieldDatas.FirstOrDefault(f => f.FieldName == fieldLable);
			if (mobileAdditionalDataField == null)
			{
				mobileAdditionalDataField = new MobileAdditionalDataField
				{
					FieldName = fieldLable
				};
				additionalData.FieldDatas.Add(mobileAdditionalDataField);
			}

			mobileAdditionalDataField.ElementId = fieldNode.SelectSingleNode("elementID")?.InnerText;
			mobileAdditionalDataField.ElementName = fieldNode.SelectSingleNode("elementName")?.InnerText;
			JalrotorContainerItemType fieldType = GetV8FieldType(oldType, oldName, isUrl, isEmail, isTelfon);
			// A server field only takes the app value if it is unsaved (empty id) or older than
			// the app's change date. With a null change date only unsaved fields qualify, because
			// comparing with null is false.
			ContainerItemBinding containerItemBinding = containerBinding.ContainerItems.FirstOrDefault(f => (f.ContainerItem.Id == Guid.Empty || f.ContainerItem.TimeStamp < changeDate) && f.ContainerItem.ContainerItemType == fieldType && f.ContainerItem.Name == fieldLable);
			if (containerItemBinding == null && oldType == "6")
			{
				containerItemBinding = containerBinding.ContainerItems.FirstOrDefault(f => (f.ContainerItem.Id == Guid.Empty || f.ContainerItem.TimeStamp < changeDate) && f.ContainerItem.Name == fieldLable);
			}

			// A new field is added only when no field has this label at all; a same-labelled field
			// that is newer than the app's value keeps the server's value.
			if (containerItemBinding == null && containerBinding.ContainerItems.All(f => f.ContainerItem.Name != fieldLable))
			{
				JalrotorContainerItem newItem = Session.ContainerHandler.InitContainerItem(fieldType);
				newItem.Name = fieldLable;
				containerItemBinding = new ContainerItemBinding(SessionId, newItem);
				containerBinding.ContainerItems.Add(containerItemBinding);
			}

			if (containerItemBinding != null)
			{
				string cipherText = fieldNode.SelectSingleNode("value")?.InnerText;
				string value = AesDecryptString(cipherText);
				// The value is applied according to the server field's type, not the app's; for
				// example a server Memo matched through the type 6 fallback receives the text as
				// Value.
				switch (containerItemBinding.ContainerItem.ContainerItemType)
				{
				case JalrotorContainerItemType.ContainerItemText:
				case JalrotorContainerItemType.ContainerItemUrl:
				case JalrotorContainerItemType.ContainerItemEmail:
				case JalrotorContainerItemType.ContainerItemPhone:
				case JalrotorContainerItemType.ContainerItemOtp:
				case JalrotorContainerItemType.ContainerItemMemo:
				case JalrotorContainerItemType.ContainerItemUserName:
				case JalrotorContainerItemType.ContainerItemIp:
				case JalrotorContainerItemType.ContainerItemHostName:
					containerItemBinding.Value = value;
					break;
				case JalrotorContainerItemType.ContainerItemPassword:
				case JalrotorContainerItemType.ContainerItemPasswordMemo:
					containerItemBinding.PasswordValue = value;
					break;
				case JalrotorContainerItemType.ContainerItemList:
				{
					// An index outside the list, or a value that is not a number and so reads as 0
					// against an empty list, leaves the current selection unchanged.
					int listIndex = GetIntValue(value);
					if (listIndex >= 0 && containerItemBinding.ListItems.Count > listIndex)
					{
						containerItemBinding.Value = containerItemBinding.ListItems[listIndex];
					}

					break;
				}
				case JalrotorContainerItemType.ContainerItemDate:
					containerItemBinding.ValueDate = GetDateTimeFromV7Format(value);
					break;
				case JalrotorContainerItemType.ContainerItemCheck:
					containerItemBinding.ValueBool = GetBoolValue(value);
					break;
				case JalrotorContainerItemType.ContainerItemInt:
					containerItemBinding.ValueInt = GetIntValue(value);
					break;
				case JalrotorContainerItemType.ContainerItemDecimal:
					containerItemBinding.ValueDecimal = GetDecimalValue(value);
					break;
				default:
					containerItemBinding.Value = value;
					break;
				}
			}
		}

		/// <summary>
		/// Removes the device tags, decrypts the rest with the sync password, and reads each value
		/// with a greedy single-line pattern; a missing tag gives an empty string.
		/// </summary>
		public MobileDeviceInformation ParseDeviceInformation(string deviceXml)
		{
			if (string.IsNullOrWhiteSpace(deviceXml))
			{
				throw new ArgumentNullException("deviceXml", "deviceXml must not be null or empty!");
			}

			deviceXml = deviceXml.Replace("<device>", "").Replace("</device>", "");
			string deviceText = AesDecryptString(deviceXml);
			// A wrong password decrypts to text without a system tag, so that tag serves as the
			// check and triggers the wrong-password exception.
			if (!deviceText.Contains("<system>"))
			{
				throw new JalrotorException("Wrong mobile database password", JalrotorExceptionCode.MobileWrongDatabasePassword);
			}

			MobileDeviceInformation mobileDeviceInformation = new MobileDeviceInformation
			{
				Id = new Regex("<id>(.*)</id>").Match(deviceText).Groups[1].ToString(),
				Name = new Regex("<name>(.*)</name>").Match(deviceText).Groups[1].ToString(),
				Model = new Regex("<model>(.*)</model>").Match(deviceText).Groups[1].ToString(),
				System = new Regex("<system>(.*)</system>").Match(deviceText).Groups[1].ToString(),
				Version = new Regex("<version>(.*)</version>").Match(deviceText).Groups[1].ToString(),
				RepSyncUuid = new Regex("<repSyncUUID>(.*)</repSyncUUID>").Match(deviceText).Groups[1].ToString()
			};
			// Any value containing "null", in any letter case, is treated as no sync UUID.
			if (mobileDeviceInformation.RepSyncUuid.ToUpper().Contains("NULL"))
			{
				mobileDeviceInformation.RepSyncUuid = "";
			}

			return mobileDeviceInformation;
		}

		/// <summary>
		/// Also recomputes the repository hash from the current repository name, so the name must
		/// be set before this is called; StartFileSync calls it again after changing the name.
		/// </summary>
		public void SetPassword(string newPassword)
		{
			_syncPassword = newPassword;
			_repositoryHash = AesEncryptString(_repositoryName);
		}

		public AppSyncMode AppSyncMode { get; set; }

		public bool BackupInit { get; set; }

		public bool SyncRunning { get; set; }

		public ProgressTask ProgressTask { get; set; }

		public ContainerListFilter ExportFilter { get; set; }

		/// <summary>
		/// Runs the import and then the export on a thread pool thread, so OnSyncFinished handlers
		/// also run on that thread.
		/// </summary>
		public Task RunMobileSync(string mobileXml)
		{
			return Task.Run(delegate
			{
				SyncV7Xml(mobileXml);
				ExportV7Xml();
			});
		}

		public event EventHandler<string> OnSyncFinished;

		public JalrotorEntityObjectType CurrentDataType { get; set; }

		public int CurrentTypeMax { get; set; }

		public int CurrentTypeActual { get; set; }

		/// <summary>
		/// Form that folders refer to, and that an imported password falls back to when its form
		/// psrID is unknown.
		/// </summary>
		public Guid? BaseFormular { get; set; }

		/// <summary>
		/// Builds the complete output: XML header, repository, then every password from the filter.
		/// Policies, forms and folders collected along the way are written before the passwords.
		/// </summary>
		public void ExportV7Xml()
		{
			ProgressTask?.SetProgressInfo(OldMobileSyncWizardViewResource.SyncStepExportData, progressStep: true);
			_builder.Append("<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?>");
			_builder.Append("<xmlBackup version=\"12\" os=\"win\">");
			FilterOperationHandler filterOperationHandler = new FilterOperationHandler(base.SessionId);
			ExportRepository();
			CurrentDataType = JalrotorEntityObjectType.EntityObjectTypePassword;
			// A supplied ExportFilter is changed in place: the seal and lock groups are added to
			// it on every call.
			ContainerListFilter exportFilter = ExportFilter ?? new ContainerListFilter
			{
				SaveFilter = false
			};
			ListFilterGroupSeal sealFilterGroup = new ListFilterGroupSeal
			{
				SealFilters = new List<ListFilterObjectSeal>
				{
					new ListFilterObjectSeal
					{
						FilterActive = null,
						FilterType = ListFilterObjectSealType.ListFilterObjectSealTypeSealed
					}
				}
			};
			exportFilter.FilterGroups.Add(sealFilterGroup);
			ListFilterGroupHasLock hasLockFilterGroup = new ListFilterGroupHasLock
			{
				HasLockList = new List<ListFilterObjectHasLock>
				{
					new ListFilterObjectHasLock
					{
						FilterActive = null,
						HasLock = true
					}
				}
			};
			exportFilter.FilterGroups.Add(hasLockFilterGroup);
			filterOperationHandler.SetFilter(exportFilter, JalrotorEntityObjectType.EntityObjectTypePassword);
			// A result that is not a List of containers is treated as empty.
			List<JalrotorContainer> containers = filterOperationHandler.GetItemsFromFilter() as List<JalrotorContainer>;
			CurrentTypeMax = containers?.Count ?? 0;
			CurrentTypeActual = 0;
			// Passwords are exported only through ProgressTask.Foreach, so with no ProgressTask
			// set the Passwords, Forms, Policies and Folders sections stay empty.
			ProgressTask?.Foreach(containers, ExportPassword, new ProgressLoopBehaviour<JalrotorContainer>
			{
				DataProgressInfoSelector = x => string.Format(OldMobileSyncWizardViewResource.SubStepExportPassword, x.DataName()),
				HandleLoopException = false
			});
			_builder.Append("<Policies>");
			_builder.Append(_builderPolicies);
			_builder.Append("</Policies>");
			_builder.Append("<Forms>");
			_builder.Append(_builderForms);
			_builder.Append("</Forms>");
			_builder.Append("<Folders>");
			_builder.Append(_builderOrganisationUnits);
			_builder.Append("</Folders>");
			_builder.Append("<Passwords>");
			_builder.Append(_builderPasswords);
			_builder.Append("</Passwords>");
			// The checksum element always carries this fixed marker instead of a computed value.
			_builder.Append("<FileCRC>!ignore!</FileCRC>");
			_builder.Append("</xmlBackup>");
			if (!_isFileSync)
			{
				this.OnSyncFinished?.Invoke(this, _builder.ToString());
			}
		}

		/// <summary>
		/// Loads the incoming document, takes the repository name and hash from it, and merges
		/// every child of Passwords in document order. Without a Passwords element nothing is
		/// merged, but the name and hash are already replaced.
		/// </summary>
		public void SyncV7Xml(string xml)
		{
			ProgressTask?.SetProgressInfo(OldMobileSyncWizardViewResource.SyncStepSyncData, progressStep: false);
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.LoadXml(xml);
			XmlElement repositoryElement = xmlDocument.DocumentElement?["Repository"];
			_repositoryName = repositoryElement.SelectSingleNode("repName").InnerText;
			_repositoryHash = repositoryElement.SelectSingleNode("repHash").InnerText;
			XmlElement passwordsElement = xmlDocument.DocumentElement?["Passwords"];
			if (passwordsElement == null)
			{
				return;
			}

			foreach (XmlNode childNode in passwordsElement.ChildNodes)
			{
				SyncPassword(childNode);
			}
		}

		/// <summary>
		/// With syncWithExisting false it writes a new file into the directory path. Otherwise path
		/// is the sync file itself: it is read and merged if it exists, and then overwritten with
		/// the export. Either way the chosen path is stored in the user option
		/// LastMobileSyncFileName.
		/// </summary>
		public void StartFileSync(bool syncWithExisting, string path, string mobileDatabaseName)
		{
			_isFileSync = true;
			_repositoryName = mobileDatabaseName;
			// Passes the current password back in only so the repository hash is recomputed from
			// the new database name.
			SetPassword(_syncPassword);
			if (!syncWithExisting)
			{
				// The file name combines the database name with the MD5 of salt plus password, so
				// a different sync password gives a different file.
				string hash = JalrotorStringFunc.GetMd5Hash(__mobile_salt + _syncPassword);
				string filePath = Path.Combine(path, "sync_" + mobileDatabaseName + "_" + hash + ".psmobile");
				Session.OptionHandler.UpdateOption(typeof(JalrotorOptionString), "LastMobileSyncFileName", "OptionCategoryMobileSync", JalrotorOptionGroup.OptionGroupUserRights, filePath, Session.CurrentUserId);
				// The handler writes only non-empty XML and is attached before the export, so the
				// explicit raise below writes the file.
				this.OnSyncFinished += delegate(object sender, string xmlData)
				{
					if (!string.IsNullOrWhiteSpace(xmlData))
					{
						ProgressTask?.SetProgressInfo(OldMobileSyncWizardViewResource.FileSyncStepWriteFile, progressStep: true);
						File.WriteAllText(filePath, xmlData);
					}
				};
				ExportV7Xml();
				this.OnSyncFinished?.Invoke(this, _builder.ToString());
				return;
			}

			// On an existing file the handler deletes the file first and then writes the new
			// export to the same path.
			this.OnSyncFinished += delegate(object sender, string xmlData)
			{
				if (!string.IsNullOrWhiteSpace(xmlData))
				{
					ProgressTask?.SetProgressInfo(OldMobileSyncWizardViewResource.FileSyncStepWriteFile, progressStep: true);
					if (File.Exists(path))
					{
						File.Delete(path);
					}

					File.WriteAllText(path, xmlData);
				}
			};
			Session.OptionHandler.UpdateOption(typeof(JalrotorOptionString), "LastMobileSyncFileName", "OptionCategoryMobileSync", JalrotorOptionGroup.OptionGroupUserRights, path, Session.CurrentUserId);
			if (File.Exists(path))
			{
				ProgressTask?.SetProgressInfo(OldMobileSyncWizardViewResource.FileSyncStepReadData, progressStep: true);
				StringBuilder fileContent = new StringBuilder();
				char[] buffer = new char[1024];
				// Starting at 1024 makes the loop run at least once; it ends when Read returns 0
				// at the end of the file.
				int charsRead = 1024;
				using (StreamReader streamReader = new StreamReader(path))
				{
					_ = streamReader.BaseStream.Length;
					while (charsRead > 0)
					{
						charsRead = streamReader.Read(buffer, 0, 1024);
						fileContent.Append(buffer, 0, charsRead);
					}
				}

				ProgressTask?.ProgressStep();
				SyncV7Xml(fileContent.ToString());
			}
			else
			{
				// Two steps here match the read step plus ProgressStep on the other branch, so the
				// progress total is the same whether the file exists or not.
				ProgressTask?.ProgressStep();
				ProgressTask?.ProgressStep();
			}

			ExportV7Xml();
			this.OnSyncFinished?.Invoke(this, _builder.ToString());
		}
	}
}
