/*
 * A WPF button that shows the Windows UAC shield image only when the current user is not an
 * administrator. The constructor loads the XAML and then calls SetShieldIcon once. ShieldSource
 * raises PropertyChanged, so bindings to it update when it is set.
 */
#region references

using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using PsrSharedBase.Helpers;
using BridaTix.Annotations;
using BridaTix.Enums;
using BridaTix.Structs;

#endregion

namespace BridaTix.Controls
{
    /// <summary>
    /// Interaction logic for UACButton.xaml
    /// </summary>
    public partial class UacButton : Button, INotifyPropertyChanged
    {
        #region properties

        public static readonly DependencyProperty ButtonTextProperty =
            DependencyProperty.Register("ButtonText", typeof(string), typeof(UacButton),
                new UIPropertyMetadata(null));

        /// <summary>
        /// Backing field for a plain CLR property, so change notification goes through
        /// INotifyPropertyChanged rather than the dependency property system.
        /// </summary>
        private BitmapSource _shieldSource;
        #endregion
        #region methods

        public string ButtonText
        {
            get => (string)GetValue(ButtonTextProperty);
            set => SetValue(ButtonTextProperty, value);
        }

        public BitmapSource ShieldSource
        {
            get => _shieldSource;
            set
            {
                _shieldSource = value;
                OnPropertyChanged(nameof(ShieldSource));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Returns an HRESULT instead of setting the last Win32 error, which is why SetLastError is
        /// false.
        /// </summary>
        [DllImport("Shell32.dll", SetLastError = false)]
        private static extern int SHGetStockIconInfo(ShStockIconId siid, ShGsi uFlags,
            ref ShStockIconInfo psii);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool DestroyIcon(IntPtr hIcon);

        public UacButton()
        {
            InitializeComponent();
            // The shield is decided once at construction and is not checked again if privileges
            // change later.
            SetShieldIcon();
        }

        private void SetShieldIcon()
        {
            if (AdminHelper.IsCurrentUserAdministrator())
            {
                // Administrators need no elevation prompt, so the shield is cleared.
                ShieldSource = null;
                return;
            }

            // SHGetStockIconInfo exists only from Windows Vista (version 6) onward, so older
            // systems take the System.Drawing branch.
            if (Environment.OSVersion.Version.Major >= 6)
            {
                var sii = new ShStockIconInfo();
                // The shell requires cbSize to be filled in before the call so it can check the
                // structure.
                sii.cbSize = (uint)Marshal.SizeOf(typeof(ShStockIconInfo));

                // A failing HRESULT becomes an exception here, which the constructor does not
                // catch.
                Marshal.ThrowExceptionForHR(SHGetStockIconInfo(ShStockIconId.SiidShield,
                    ShGsi.ShGsiIcon | ShGsi.ShGsiSmallIcon, ref sii));

                ShieldSource = Imaging.CreateBitmapSourceFromHIcon
                (
                    sii.hIcon,
                    Int32Rect.Empty,
                    BitmapSizeOptions.FromEmptyOptions()
                );

                // The shell allocates the HICON when ShGsiIcon is requested, so it is released
                // once the bitmap has been built from it.
                DestroyIcon(sii.hIcon);
            }
            else
            {
                // This handle belongs to System.Drawing's shared icon and is not destroyed here.
                ShieldSource = Imaging.CreateBitmapSourceFromHIcon
                    (
                        System.Drawing.SystemIcons.Shield.Handle,
                        Int32Rect.Empty,
                        BitmapSizeOptions.FromEmptyOptions()
                    );
            }
        }

        #endregion
    }
}
