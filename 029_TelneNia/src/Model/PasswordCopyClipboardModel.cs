/*
 * Lets the user choose items of one password container and copy them to the clipboard as text.
 * Each container item is wrapped in a clipboard binding that carries a checked flag, a name and a
 * value. ShowOrHidePasswordValues toggles visibility on all bindings at once. CopyClipboard writes
 * one line per checked item, decrypting encrypted values and turning a one-time-password secret
 * into its current code. It then passes the text to the clipboard helper together with a
 * per-session option about Windows clipboard history.
 */
using JalrotorClipboardLib;
using JalrotorExceptionLib;
using AlleRo;
using TelneNia.BindingObjects;
using TelneNia.Base;
using TelneNia.Extensions;
using TelneNia.Handler;
using PelreTec.Structure;
using AlleLio.Language;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;

namespace TelneNia.Model
{
    public class PasswordCopyClipboardModel : PsrBindableBase
    {
        /// <summary>
        /// The password container must not be null because its Items are read directly. With null
        /// or empty Items, the binding list stays empty.
        /// </summary>
        public PasswordCopyClipboardModel(OmSessionId sessionId, OmContainer password, bool showPassword) : base(sessionId)
        {
            Password = password;
            PasswordItems = new List<PasswordItemClipboardBinding>();
            if (Password.Items != null && Password.Items.Any())
            {
                foreach (var item in Password.Items)
                {
                    PasswordItems.Add(new PasswordItemClipboardBinding(sessionId, item, showPassword));
                }
            }
        }

        public const string HiddenPassword = "●●●●●●●●●●";

        #region private fields

        private OmContainer _password;
        private List<PasswordItemClipboardBinding> _passwordItems;
        private bool _passwordsVisible;
        private bool _includeItemName;

        #endregion

        #region public methods

        public void ShowOrHidePasswordValues(string reason = null)
        {
            // The model flag is flipped first and then pushed to every binding along with the
            // optional reason. It starts false, so the first call shows the values.
            PasswordsVisible = !PasswordsVisible;
            foreach (PasswordItemClipboardBinding passwordItem in PasswordItems)
            {
                passwordItem.ShowOrHidePasswordValue(PasswordsVisible, reason);
            }
        }

        public void CopyClipboard()
        {
            StringBuilder copyItems = new StringBuilder();

            // Only checked bindings are copied, in list order.
            foreach (PasswordItemClipboardBinding passwordItemClipboardBinding in PasswordItems.Where(b => b.IsChecked))
            {
                string value;

                if (passwordItemClipboardBinding.PasswordItem.IsEncrypted())
                {
                    if (passwordItemClipboardBinding.PasswordItem.IsProtected(SessionId))
                    {
                        // A single protected item aborts the whole copy. The clipboard is written
                        // only after the loop, so nothing is copied in that case.
                        throw new JalrotorException(ExceptionResource.ContainerItemPasswordIsProtected, JalrotorExceptionCode.ContainerItemPasswordIsProtected);
                    }

                    value = passwordItemClipboardBinding.PasswordItem.Decrypt(SessionId);

                    if (passwordItemClipboardBinding.PasswordItem.ContainerItemType == OmContainerItem.OmContainerItemType.ContainerItemOtp)
                    {
                        // For one-time-password items, the decrypted value is the secret; Item1 of
                        // the returned tuple is the code that gets copied.
                        value = GoogleAuth.GetOneTimePasswordWithSecretString(value).Item1;
                    }
                }
                else
                {
                    // Unencrypted items copy the binding's Value as is.
                    value = passwordItemClipboardBinding.Value;
                }

                // Every line ends with Environment.NewLine, so the text has a trailing newline.
                // With no checked items, an empty string is copied.
                copyItems.Append(GetCopyString(IncludeItemName, passwordItemClipboardBinding.Name, value) + Environment.NewLine);
            }
            // The option is read again on every copy, so a change takes effect without recreating
            // the model.
            bool bypassWindowsClipboardHistory =
                HandlerManager.GetSession(SessionId).OptionHandler.GetBoolOption("BypassWindowsClipboardHistory");
            ClipboardHelper.CopyToClipboard(copyItems.ToString(), bypassWindowsClipboardHistory);
        }

        public bool IsPasswordChecked()
        {
            // A null or empty list counts as nothing checked.
            if (PasswordItems == null || !PasswordItems.Any())
            {
                return false;
            }

            // True only if at least one checked item is a password item.
            return PasswordItems.Count(i => i.PasswordItem.IsPasswordItem() && i.IsChecked) > 0;
        }

        /// <summary>
        /// Example: with includeItemName true, name "Pin" and value null, the result is "Pin: ".
        /// With includeItemName false and value "abc", the result is "abc".
        /// </summary>
        private string GetCopyString(bool includeItemName, string name, string value)
        {
            string copy = "";

            if (includeItemName)
            {
                copy = name + ": ";
            }

            if (value != null)
            {
                copy += value;
            }

            return copy;
        }

        #endregion

        #region public properties

        public OmContainer Password
        {
            get
            {
                return _password;
            }

            set
            {
                _password = value;
                OnPropertyChanged(nameof(Password));
            }
        }

        public List<PasswordItemClipboardBinding> PasswordItems
        {
            get
            {
                return _passwordItems;
            }

            set
            {
                _passwordItems = value;
                OnPropertyChanged(nameof(PasswordItems));
            }
        }

        public bool PasswordsVisible
        {
            get
            {
                return _passwordsVisible;
            }

            // The setter raises a notification even when the value has not changed.
            set
            {
                _passwordsVisible = value;
                OnPropertyChanged(nameof(PasswordsVisible));
            }
        }

        public bool IncludeItemName
        {
            get
            {
                return _includeItemName;
            }

            set
            {
                _includeItemName = value;
                OnPropertyChanged(nameof(IncludeItemName));
            }
        }

        #endregion
    }
}
