using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Mvvm;
using JalrotorScriptingLib;
using AlleLio.Language;
using BridaTix.BindingObjects;
using BridaTix.Model;
using BridaTix.Services;
using BridaTix.Windows;

namespace BridaTix.ViewModel;

/// <summary>
///     Viewmodel of the onscreenkeyboard
/// </summary>
public class OnScreenKeyboardViewModel : ViewModelBase, IDisposable
{
    /// <summary>
    /// Win32 CURSORINFO flag meaning the cursor is visible; CaptureScreen only draws the icon when
    /// flags equals exactly this value.
    /// </summary>
    private const int CursorShowing = 0x00000001;

    private readonly string[] _keyAltGrArray =
    {
        "", "", OnScreenKeyboardResource.AltGrD2, "", "", "", "", OnScreenKeyboardResource.AltGrD3, "", "", "", "",
        OnScreenKeyboardResource.AltGrD7, "", "", "", "", OnScreenKeyboardResource.AltGrD8, "", "", "", "",
        OnScreenKeyboardResource.AltGrD9, "", "", "", "", OnScreenKeyboardResource.AltGrD0, "", "", "", "",
        OnScreenKeyboardResource.AltGrOem4, "", "", "", "", OnScreenKeyboardResource.AltGrQ, "", "", "", "",
        OnScreenKeyboardResource.AltGrE, "", "", "", "", OnScreenKeyboardResource.AltGrOem102
    };

    private readonly string[] _keyAltGrUpperArray =
    {
        "", "", "", "", "", "", "", "", "", "", "", "", OnScreenKeyboardResource.UpperAltGrOem4, "", "", "", "", "",
        "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", ""
    };

    private readonly string[] _keyLowerArray =
    {
        OnScreenKeyboardResource.Oem5, OnScreenKeyboardResource.D1, OnScreenKeyboardResource.D2,
        OnScreenKeyboardResource.D3, OnScreenKeyboardResource.D4, OnScreenKeyboardResource.D5,
        OnScreenKeyboardResource.D6, OnScreenKeyboardResource.D7, OnScreenKeyboardResource.D8, OnScreenKeyboardResource.D9,
        OnScreenKeyboardResource.D0, OnScreenKeyboardResource.Oem4, OnScreenKeyboardResource.Oem6, OnScreenKeyboardResource.Q,
        OnScreenKeyboardResource.W, OnScreenKeyboardResource.E, OnScreenKeyboardResource.R, OnScreenKeyboardResource.T,
        OnScreenKeyboardResource.Z, OnScreenKeyboardResource.U, OnScreenKeyboardResource.I, OnScreenKeyboardResource.O,
        OnScreenKeyboardResource.P, OnScreenKeyboardResource.Oem1, OnScreenKeyboardResource.OemPlus, OnScreenKeyboardResource.A,
        OnScreenKeyboardResource.S, OnScreenKeyboardResource.D, OnScreenKeyboardResource.F, OnScreenKeyboardResource.G,
        OnScreenKeyboardResource.H, OnScreenKeyboardResource.J, OnScreenKeyboardResource.K, OnScreenKeyboardResource.L,
        OnScreenKeyboardResource.Oem3, OnScreenKeyboardResource.Oem7, OnScreenKeyboardResource.Oem2, OnScreenKeyboardResource.Oem102,
        OnScreenKeyboardResource.Y, OnScreenKeyboardResource.X, OnScreenKeyboardResource.C, OnScreenKeyboardResource.V,
        OnScreenKeyboardResource.B, OnScreenKeyboardResource.N, OnScreenKeyboardResource.M, OnScreenKeyboardResource.OemComma,
        OnScreenKeyboardResource.OemPeriod, OnScreenKeyboardResource.OemMinus
    };

    private readonly string[] _keyUpperArray =
    {
        OnScreenKeyboardResource.UpperOem5, OnScreenKeyboardResource.UpperD1, OnScreenKeyboardResource.UpperD2,
        OnScreenKeyboardResource.UpperD3, OnScreenKeyboardResource.UpperD4, OnScreenKeyboardResource.UpperD5,
        OnScreenKeyboardResource.UpperD6, OnScreenKeyboardResource.UpperD7, OnScreenKeyboardResource.UpperD8,
        OnScreenKeyboardResource.UpperD9, OnScreenKeyboardResource.UpperD0, OnScreenKeyboardResource.UpperOem4,
        OnScreenKeyboardResource.UpperOem6, OnScreenKeyboardResource.UpperQ, OnScreenKeyboardResource.UpperW, OnScreenKeyboardResource.UpperE,
        OnScreenKeyboardResource.UpperR, OnScreenKeyboardResource.UpperT, OnScreenKeyboardResource.UpperZ, OnScreenKeyboardResource.UpperU,
        OnScreenKeyboardResource.UpperI, OnScreenKeyboardResource.UpperO, OnScreenKeyboardResource.UpperP, OnScreenKeyboardResource.UpperOem1,
        OnScreenKeyboardResource.UpperOemPlus, OnScreenKeyboardResource.UpperA, OnScreenKeyboardResource.UpperS, OnScreenKeyboardResource.UpperD,
        OnScreenKeyboardResource.UpperF, OnScreenKeyboardResource.UpperG, OnScreenKeyboardResource.UpperH, OnScreenKeyboardResource.UpperJ,
        OnScreenKeyboardResource.UpperK, OnScreenKeyboardResource.UpperL, OnScreenKeyboardResource.UpperOem3, OnScreenKeyboardResource.UpperOem7,
        OnScreenKeyboardResource.UpperOem2, OnScreenKeyboardResource.UpperOem102, OnScreenKeyboardResource.UpperY, OnScreenKeyboardResource.UpperX,
        OnScreenKeyboardResource.UpperC, OnScreenKeyboardResource.UpperV, OnScreenKeyboardResource.UpperB, OnScreenKeyboardResource.UpperN,
        OnScreenKeyboardResource.UpperM, OnScreenKeyboardResource.UpperOemComma, OnScreenKeyboardResource.UpperOemPeriod, OnScreenKeyboardResource.UpperOemMinus
    };

    private DelegateCommand _setAltGrCommand;

    private DelegateCommand _setCapsLockCommand;
    private DelegateCommand _setMixStateCommand;

    private DelegateCommand _setUpperCaseCommand;
    private bool _isAltGrPressed;

    private bool _isCapsLock;
    private bool _isInvisibleMouseActivated;

    private bool _isMixActive;
    private bool _isUpperCase;

    /// <summary>
    ///     Creates the keyboard view model
    /// </summary>
    public OnScreenKeyboardViewModel()
    {
        // This must run before BitmapFromUri, because it writes the file at CursorFilePath that
        // the next line loads.
        CaptureScreen();
        ImageSource = BitmapFromUri(new Uri(CursorFilePath));
        Model = new OnScreenKeyboardModel();
        OnButtonPressedCommand = new DelegateCommand<OnScreenKeyboardKeyBinding>(OnButtonPressed);
        KeyList = new List<OnScreenKeyboardKeyBinding>();
        CreateKeyBindings();
    }

    #region Methods

    #region Private

    /// <summary>
    /// Draws the current system cursor into a bitmap sized to the system cursor metrics and saves
    /// it as the temp cursor file. If the cursor is hidden, the bitmap stays blank.
    /// </summary>
    private Bitmap CaptureScreen()
    {
        var cInfo = new CursorInfo();
        // GetCursorInfo reads cbSize as an input, but the out parameter hands the native side a
        // fresh struct, so the value set here is not guaranteed to reach the call.
        cInfo.cbSize = Marshal.SizeOf(typeof(CursorInfo));
        GetCursorInfo(out cInfo);
        var myIcon = new Bitmap(GetIconX(), GetIconY());
        try
        {
            using (var g = Graphics.FromImage(myIcon))
            {
                if (cInfo.flags == CursorShowing)
                {
                    DrawIcon(g.GetHdc(), 0, 0, cInfo.hCursor);
                    // The HDC must be released before the Graphics is disposed or used again.
                    g.ReleaseHdc();
                }
            }
        }
        catch
        {
            myIcon = null;
        }

        // If drawing failed, myIcon is null here and that null reaches the converter and the file
        // write.
        var arrayImage = ImageToByte(myIcon);
        File.WriteAllBytes(CursorFilePath, arrayImage);
        return (myIcon);
    }

    private static byte[] ImageToByte(Image img)
    {
        var converter = new ImageConverter();
        return (byte[])converter.ConvertTo(img, typeof(byte[]));
    }

    /// <summary>
    /// These are the system metric indexes 13 and 30 used for the cursor bitmap width and height.
    /// </summary>
    private static int GetIconX() => GetSystemMetrics(13);

    private static int GetIconY() => GetSystemMetrics(30);

    /// <summary>
    /// The rebuild always yields 57 entries: 48 character keys (indexes 0 to 47, matching the four
    /// key arrays), then 9 fixed control keys in a set order. The view likely binds by position, so
    /// that order must be kept.
    /// </summary>
    private void CreateKeyBindings()
    {
        KeyList.Clear();
        if (IsMixActive)
        {
            // The mixed list holds 48 entries per matching layout. When AltGr is off and a shift
            // state is on, it holds 96 (upper first, then lower), and only the first 48 are used.
            var list = GetKeyValuesMixed();
            for (var i = 0; i <= 47; i++)
            {
                KeyList.Add(new OnScreenKeyboardKeyBinding(list[i]));
            }
        }

        if (!IsMixActive)
        {
            for (var i = 0; i <= 47; i++)
            {
                KeyList.Add(new OnScreenKeyboardKeyBinding(GetKeyValues(i)));
            }
        }

        KeyList.Add(new OnScreenKeyboardKeyBinding("{Enter}"));
        KeyList.Add(new OnScreenKeyboardKeyBinding("{Backspace}"));
        KeyList.Add(new OnScreenKeyboardKeyBinding("InvisibleMouse"));
        KeyList.Add(new OnScreenKeyboardKeyBinding("⇓"));
        KeyList.Add(new OnScreenKeyboardKeyBinding("Mix"));
        KeyList.Add(new OnScreenKeyboardKeyBinding("AltGr"));
        KeyList.Add(new OnScreenKeyboardKeyBinding("⇑"));
        KeyList.Add(new OnScreenKeyboardKeyBinding(" "));
        KeyList.Add(new OnScreenKeyboardKeyBinding("AltGr"));
        RaisePropertyChanged(() => KeyList);
    }

    /// <summary>
    /// Shift and AltGr are one-shot: they clear after a single key is sent. Caps lock stays on. Mix
    /// reshuffles the layout after every press.
    /// </summary>
    private void OnButtonPressed(OnScreenKeyboardKeyBinding pressedKey)
    {
        // Control keys such as "Mix" or "AltGr" also pass through Send and, apart from Enter and
        // Backspace, are sent as text.
        Send(pressedKey.DisplayValue);
        if (IsUpperCase)
        {
            IsUpperCase = false;
            CreateKeyBindings();
        }

        if (IsAltGrPressed)
        {
            IsAltGrPressed = false;
            CreateKeyBindings();
        }

        if (IsMixActive)
        {
            CreateKeyBindings();
        }
    }

    /// <summary>
    /// These handlers only rebuild the keys. The flags themselves are expected to be set through
    /// the bound properties before the command runs.
    /// </summary>
    private void SetUpperCase() => CreateKeyBindings();

    private void SetCapsLock() => CreateKeyBindings();

    private void SetAltGr() => CreateKeyBindings();

    /// <summary>
    ///     Sends input to windows OS
    /// </summary>
    /// <param name="keys">Array of key values</param>
    private static void Send(params string[] keys)
    {
        if (keys == null)
        {
            return;
        }

        // All keys are queued on one engine and run in a single Execute call, so they are sent in
        // order as one batch.
        var scriptEngine = new JalrotorScriptEngine();
        foreach (var key in keys)
        {
            if (key == "{Enter}")
            {
                scriptEngine.AddEnterEventInputSimulator();
            }
            else if (key == "{Backspace}")
            {
                // Backspace goes out as a key event named after the WPF Key enum, while every
                // other value goes out as literal text.
                scriptEngine.AddKeyEventInputSimulator(Key.Back.ToString());
            }
            else
            {
                scriptEngine.AddTextEntryInputSimulator(key, 0);
            }
        }

        scriptEngine.Execute();
    }

    /// <summary>
    /// This builds a random permutation of positions 0 to 47 by rejection sampling, then maps each
    /// position through the layout arrays for the current modifier state.
    /// </summary>
    private List<string> GetKeyValuesMixed()
    {
        var positions = new List<int>();
        var keys = new List<string>();
        // The seed is only the current millisecond (0 to 999), so at most 1000 distinct shuffles
        // are possible.
        var random = new Random(DateTime.Now.Millisecond);

        do
        {
            var position = random.Next(0, 48);
            if (!positions.Contains(position))
            {
                positions.Add(position);
            }
        } while (positions.Count < 48);

        if (IsAltGrPressed)
        {
            if (IsUpperCase || IsCapsLock)
            {
                keys.AddRange(positions.Select(r => _keyAltGrUpperArray[r]));
            }
        }

        if (!IsAltGrPressed)
        {
            if (IsUpperCase || IsCapsLock)
            {
                keys.AddRange(positions.Select(r => _keyUpperArray[r]));
            }
        }

        if (IsAltGrPressed && !IsUpperCase && !IsCapsLock)
        {
            keys.AddRange(positions.Select(r => _keyAltGrArray[r]));
        }

        // This is always appended, whatever the modifier state. In the plain lowercase case it is
        // the only range added.
        keys.AddRange(positions.Select(r => _keyLowerArray[r]));

        return keys;
    }

    private void SetMixState()
    {
        CreateKeyBindings();
    }

    /// <summary>
    ///     From a given key returns its character value
    /// </summary>
    /// <param name="position">
    ///     The position of the key
    /// </param>
    /// <returns>
    ///     The character value of the given key as string
    /// </returns>
    private string GetKeyValues(int position)
    {
        // Precedence is AltGr+shift, then shift, then AltGr alone, then lower. Caps lock counts
        // the same as upper case.
        if (IsAltGrPressed && (IsUpperCase || IsCapsLock))
        {
            return _keyAltGrUpperArray[position];
        }

        if (!IsAltGrPressed && (IsUpperCase || IsCapsLock))
        {
            return _keyUpperArray[position];
        }

        if (IsAltGrPressed && !IsUpperCase && !IsCapsLock)
        {
            return _keyAltGrArray[position];
        }

        return _keyLowerArray[position];
    }

    /// <summary>
    /// Create an <see cref="ImageSource"/> from an uri
    /// </summary>
    /// <param name="source">
    /// The source <see cref="Uri"/> pointing to the source of the bitmap.
    /// </param>
    /// <returns>
    /// An <see cref="ImageSource"/>
    /// </returns>
    private ImageSource BitmapFromUri(Uri source)
    {
        var bitmap = new System.Windows.Media.Imaging.BitmapImage();
        bitmap.BeginInit();
        bitmap.UriSource = source;
        // OnLoad reads the whole file during EndInit, so the file is not held open after loading.
        bitmap.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
        bitmap.EndInit();
        return bitmap;
    }

    #region DllImport

    [DllImport("user32.dll")]
    private static extern bool GetCursorInfo(out CursorInfo pci);

    [DllImport("user32.dll")]
    private static extern bool DrawIcon(IntPtr hDC, int X, int Y, IntPtr hIcon);

    [DllImport("user32.dll")]
    private static extern int GetSystemMetrics(int smIndex);

    [DllImport("User32.DLL", CharSet = CharSet.Unicode)]
    public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

    [DllImport("USER32.DLL")]
    public static extern bool SetForegroundWindow(IntPtr hWnd);

    #endregion

    #endregion

    #region Public

    /// <summary>
    ///     Shows this keyboard on screen.
    /// </summary>
    public void Show()
    {
        var keyboard = new OnScreenKeyboardWindow { Content = this };
        keyboard.Closed += (sender, args) => { OnWindowClosed?.Invoke(this, EventArgs.Empty); };
        keyboard.Show();
    }

    #endregion

    #endregion

    #region Properties

    public DelegateCommand<OnScreenKeyboardKeyBinding> OnButtonPressedCommand { get; set; }

    public DelegateCommand SetUpperCaseCommand =>
        _setUpperCaseCommand ?? (_setUpperCaseCommand = new DelegateCommand(SetUpperCase));

    public DelegateCommand SetCapsLockCommand =>
        _setCapsLockCommand ?? (_setCapsLockCommand = new DelegateCommand(SetCapsLock));

    public DelegateCommand SetAltGrCommand =>
        _setAltGrCommand ?? (_setAltGrCommand = new DelegateCommand(SetAltGr));

    public DelegateCommand SetMixStateCommand =>
        _setMixStateCommand ?? (_setMixStateCommand = new DelegateCommand(SetMixState));

    public OnScreenKeyboardModel Model { get; }

    public bool IsUpperCase
    {
        get => _isUpperCase;
        set => SetProperty(ref _isUpperCase, value, () => IsUpperCase);
    }

    public bool IsCapsLock
    {
        get => _isCapsLock;
        set => SetProperty(ref _isCapsLock, value, () => IsCapsLock);
    }

    public bool IsAltGrPressed
    {
        get => _isAltGrPressed;
        set => SetProperty(ref _isAltGrPressed, value, () => IsAltGrPressed);
    }

    public bool IsInvisibleMouseActivated
    {
        get => _isInvisibleMouseActivated;
        set
        {
            SetProperty(ref _isInvisibleMouseActivated, value, () => IsInvisibleMouseActivated);
            // The canvas service is resolved on every access and may be null here. Dispose guards
            // against that, but this setter does not.
            CanvasService.AddMouseEvent(value);
            CanvasService.DrawCursor(!value);
        }
    }

    /// <summary>
    /// The field layout must match Win32 CURSORINFO (cbSize, flags, hCursor, POINT) for the
    /// P/Invoke to marshal correctly.
    /// </summary>
    private struct CursorInfo
    {
        public int cbSize;
        public readonly int flags;
        public readonly IntPtr hCursor;
        private readonly Pointapi ptScreenPos;
    }

    private struct Pointapi
    {
        private readonly int x;
        private readonly int y;
    }


    /// <summary>
    /// This is a fixed name in the user temp folder, overwritten by each new keyboard view model.
    /// </summary>
    public static string CursorFilePath => Path.GetTempPath() + "cursorImage.bmp";

    public List<OnScreenKeyboardKeyBinding> KeyList { get; set; }

    public bool IsMixActive
    {
        get => _isMixActive;
        set => SetProperty(ref _isMixActive, value, () => IsMixActive);
    }

    public IOnScreenKeyboardCanvasService CanvasService => GetService<IOnScreenKeyboardCanvasService>();

    public ImageSource ImageSource
    {
        get => _imageSource;
        set => SetProperty(ref _imageSource, value, () => ImageSource);
    }

    private ImageSource _imageSource;

    /// <summary>
    ///     Event triggered occurred when this window was closed
    /// </summary>
    public EventHandler<EventArgs> OnWindowClosed { get; set; }

    public void Dispose()
    {
        // This restores the drawn cursor and removes the mouse hook, the reverse of the
        // invisible-mouse setting.
        CanvasService?.DrawCursor(true);
        CanvasService?.AddMouseEvent(false);
    }

    #endregion
}
