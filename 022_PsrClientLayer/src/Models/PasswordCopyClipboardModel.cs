/*
 * Lets the user choose items of a password container and copy them to the clipboard as text. The
 * constructor wraps each container item in a PasswordItemClipboardBinding, all checked at first.
 * CopyClipboard walks the checked bindings in order, decrypts encrypted values on demand and
 * writes one line per item. IncludeItemName prefixes each line with the item's name, and a boolean
 * session option is passed through to ClipboardHelper with the text.
 */
using AlleRo;
using PsrClientLayer.Base;
using PsrClientLayer.Extensions;
using PsrClientLayer.Utils;
using QuaveVia.PsrService;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using JalrotorClipboardLib;
using AlleLio.Language;

namespace PsrClientLayer.Models
{
    public class PasswordCopyClipboardModel : PsrBindableBase
    {
        /// <summary>
        /// Masked text shown as the value of encrypted items; it is never copied, because
        /// CopyClipboard decrypts encrypted items instead of reading Value.
        /// </summary>
        public const string HiddenPassword = "●●●●●●●●●●";
        private JalrotorContainer _password;
        private List<PasswordItemClipboardBinding> _passwordItems;
        private bool _passwordsVisible;
        private bool _includeItemName;

        public PasswordCopyClipboardModel(JalrotorContainer password)
        {
            Password = password;
            PasswordItems = [];
            // A container with a null or empty item list leaves PasswordItems empty, so
            // CopyClipboard would copy an empty string.
            if (Password.Items == null || !Password.Items.Any()) return;
            foreach (var item in Password.Items)
            {
                PasswordItems.Add(new PasswordItemClipboardBinding(item));
            }
        }

        /// <summary>
        /// A protected or still-sealed encrypted item aborts the whole copy with an exception
        /// before anything reaches the clipboard, and lines built for earlier items are discarded.
        /// </summary>
        public void CopyClipboard()
        {
	        var copyClipboard = new StringBuilder();
	        foreach (var containerItem in PasswordItems.Where(b => b.IsChecked))
	        {
		        string itemValue;
		        if (containerItem.PasswordItem.IsEncrypted())
		        {
					if (containerItem.PasswordItem.IsProtected(SessionId))
					{
						throw new JalrotorExceptionLib.JalrotorException(ExceptionResource.ContainerItemPasswordIsProtected, JalrotorExceptionLib.JalrotorExceptionCode.ContainerItemPasswordIsProtected);
					}
					// A sealed item with a seal ID always throws: SealReleaseBroken when SealUtils
					// reports the seal cannot be multi-broken, PasswordIsSealed otherwise; with no
					// seal ID, decryption goes ahead.
					if (containerItem.PasswordItem.IsSealedAndSealNotBrokenForCurrentUser(SessionId))
					{
						var sealId = containerItem.PasswordItem.GetSealId(SessionId);
						if(sealId != null)
						{
							if (!SealUtils.CanMultiBreak(SessionId, sealId.Value))
							{
								throw new JalrotorExceptionLib.JalrotorException(ExceptionResource.SealReleaseBroken, JalrotorExceptionLib.JalrotorExceptionCode.SealReleaseBroken);
							}

							throw new JalrotorExceptionLib.JalrotorException(ExceptionResource.PasswordIsSealed, JalrotorExceptionLib.JalrotorExceptionCode.PasswordIsSealed);
						}
					}
					
	                itemValue = containerItem.PasswordItem.Decrypt(SessionId);
	                // For OTP items, the decrypted text is passed to GoogleAuth, and the first
	                // element of its result is copied instead of that text.
	                if (containerItem.PasswordItem.IsOtpItem())
	                {
		                itemValue = GoogleAuth.GetOneTimePasswordWithSecretString(itemValue, null).Item1;
	                }
		        }
		        else
		        {
			        // Value was filled from the item's string value at construction and can be
			        // changed through its setter.
			        itemValue = containerItem.Value;
		        }
		        // AppendLine ends every entry, the last one included, with a line break.
		        copyClipboard.AppendLine(GetCopyString(IncludeItemName, containerItem.Name, itemValue));
	        }
	        
	        var doesClearClipboardOnExit = Session.OptionHandler.GetBoolOption("BypassWindowsClipboardHistory", false, false, false);
	        ClipboardHelper.CopyToClipboard(copyClipboard.ToString(), doesClearClipboardOnExit);
        }

        /// <summary>
        /// Example: true, "User", "abc" gives "User: abc"; a null value gives "User: "; and false
        /// with a null value gives "".
        /// </summary>
        public string GetCopyString(bool includeItemName, string name, string value)
        {
	        var result = "";
	        if(includeItemName) result = name + ": ";
            if (value != null) result += value;
	        return result;
        }

        public JalrotorContainer Password
        {
            get => _password;
            set
            {
                _password = value;
                OnPropertyChanged();
            }
        }

        public List<PasswordItemClipboardBinding> PasswordItems
        {
            get => _passwordItems;
            set
            {
                _passwordItems = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Only stored and announced here; nothing in this class reads it.
        /// </summary>
        public bool PasswordsVisible
        {
            get => _passwordsVisible;
            set
            {
                _passwordsVisible = value;
                OnPropertyChanged();
            }
        }

        public bool IncludeItemName
        {
            get => _includeItemName;
            set
            {
                _includeItemName = value;
                OnPropertyChanged();
            }
        }
    }
}
