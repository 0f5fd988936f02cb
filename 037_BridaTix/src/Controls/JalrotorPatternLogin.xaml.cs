/*
 * Pattern login drawn on a canvas as a 3×3 grid of circles. Pressing the mouse starts a
 * rubber-band line. While the button is held, entering a circle draws a segment to its centre,
 * adds a ring around it and appends that circle's fixed text fragment to an accumulated string, up
 * to three times per circle. Releasing the mouse removes the rubber band. It then either raises
 * PatternErrorOccurred when fewer hits than MinimumBullets were collected, or prefixes the string
 * with a constant, hashes it through JalrotorStringFunc.GetMd5Hash and raises PatternFinished with
 * the result. Reset clears the collected state and redraws the grid, and every size change calls
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using JalrotorStringLib;

namespace BridaTix.Controls
{
    /// <summary>
    /// Interaction logic for JalrotorPatternLogin.xaml
    /// </summary>
    public partial class JalrotorPatternLogin : UserControl
    {
        /// <summary>
        /// Per-circle state kept in the ellipse's Tag: its centre in canvas coordinates, its
        /// fragment and how many times it has been hit.
        /// </summary>
        private class BulletInformation
        {
            public Point MiddlePoint { get; set; }

            public string PasswordValue { get; set; }

            public int Count { get; set; }

            /// <summary>
            /// A fresh Guid per instance gives each circle an identity for the repeated-hit check.
            /// Redrawing the grid creates new circles and therefore new ids.
            /// </summary>
            public Guid Id { get; set; } = Guid.NewGuid();
        }

        #region Controls

        /// <summary>
        /// Rubber-band line from the press point or the last hit centre to the pointer. It is null
        /// after Reset and after release.
        /// </summary>
        private Line _mouseLine;

        #endregion //Controls

        #region Private Members

        /// <summary>
        /// True between mouse press and release. Entering circles and moving the mouse do nothing
        /// while it is false.
        /// </summary>
        private bool _drawing;

        /// <summary>
        /// Id of the most recently counted circle, so lingering in or re-entering the same circle
        /// without visiting another adds nothing.
        /// </summary>
        private Guid _lastHitBulletId;

        /// <summary>
        /// Total hits across all circles, repeats included. It is compared with MinimumBullets on
        /// release.
        /// </summary>
        private int _completeBulletsCount;
        /// <summary>
        /// Name given to the rubber-band line so StopDrawingPattern can find and remove it among
        /// the canvas children.
        /// </summary>
        private const string MouseLineElementName = @"__MOUSE_Line__";

        /// <summary>
        /// Concatenation of the fragments of every hit, in hit order. Reset empties it.
        /// </summary>
        private string _generatedPassword = @"";

        /// <summary>
        /// Fragments for circles one to nine, row by row from the top left.
        /// </summary>
        private const string PasswordPartOne = @"1aQ!";
        private const string PasswordPartTwo = @"2sW#";
        private const string PasswordPartThree = @"3dE§";
        private const string PasswordPartFour = @"4fR$";
        private const string PasswordPartFive = @"5gT+";
        private const string PasswordPartSix = @"6hZ&";
        private const string PasswordPartSeven = @"7jU/";
        private const string PasswordPartEight = @"8kI(";
        private const string PasswordPartNine = @"9lO)";

        /// <summary>
        /// Prepended to the collected fragments before hashing in StopDrawingPattern.
        /// </summary>
        private const string PasswordMd5Prefix = @"<PATTERN_HASH_PREFIX>";

        #endregion //Private Members

        #region Dependency Properties

        /// <summary>
        /// Registered without metadata, so the default is 0, which disables the minimum-hit check.
        /// </summary>
        public static readonly DependencyProperty MinimumBulletsProperty = DependencyProperty.Register(@"MinimumBullets", typeof(int), typeof(JalrotorPatternLogin));

        #endregion //Dependency Properties

        #region Dependency Properties Wrapper

        public int MinimumBullets
        {
            get => (int)GetValue(MinimumBulletsProperty);
            set => SetValue(MinimumBulletsProperty, value);
        }

        #endregion //Dependency Properties Wrapper

        #region Events

        public event EventHandler<JalrotorPatternErrorEventArgs> PatternErrorOccurred;

        /// <summary>
        /// Carries the hash string computed on release.
        /// </summary>
        public event EventHandler<string> PatternFinished;

        #endregion //Events

        #region Constructors

        public JalrotorPatternLogin()
        {
            this.InitializeComponent();
        }

        #endregion //Constructors

        #region Public Methods

        /// <summary>
        /// Returns to an empty pattern and rebuilds the grid. DrawBullets clears the canvas, so any
        /// drawn segments and rings disappear. Called on every size change and after a too-short
        /// pattern.
        /// </summary>
        public void Reset()
        {
            _generatedPassword = @"";
            _lastHitBulletId = Guid.Empty;
            _completeBulletsCount = 0;
            _drawing = false;
            _mouseLine = null;
            DrawBullets();
        }

        #endregion //Public Methods

        #region Private Methods

        /// <summary>
        /// Rebuilds the nine circles from the current ActualWidth and ActualHeight. Each axis is
        /// split into three equal blocks, and each circle is centred in its block. With a 300×300
        /// control the blocks are 100 wide and the bullet width is 60, so the lefts are 50 - 30 =
        /// 20, 120 and 220, and the centres are 50, 150 and 250. FindResource throws if MainBrush
        /// cannot be resolved.
        /// </summary>
        private void DrawBullets()
        {
            //Clear Canvas on full Resize
            MainCanvas.Children.Clear();

            //Get Canvas Size per "block"
            int widthPerBlock = (int)(ActualWidth / 3);
            // Integer truncation: a 301-wide control still gets 100-wide blocks.
            int heightPerBlock = (int)(ActualHeight / 3);

            //Get Bullet Width
            int bulletWidth = BulletWidthPixels;

            //Get Bullet "Mittelpunkt"
            int nineOneLeft = widthPerBlock / 2 - (bulletWidth / 2);
            // Column two adds one block width and column three adds two. The three tops below
            // follow the same pattern.
            int nineTwoLeft = widthPerBlock / 2 + widthPerBlock - (bulletWidth / 2);
            int nineThreeLeft = widthPerBlock / 2 + widthPerBlock * 2 - (bulletWidth / 2);

            int nineOneTop = heightPerBlock / 2 - (bulletWidth / 2);
            int nineTwoTop = heightPerBlock / 2 + heightPerBlock - (bulletWidth / 2);
            int nineThreeTop = heightPerBlock / 2 + heightPerBlock * 2 - (bulletWidth / 2);

            //Get default color
            var mainBrush = FindResource(@"MainBrush") as SolidColorBrush;

            //Create Bullet #1
            var bulletOne = new Ellipse
            {
                Fill = mainBrush,
                Width = bulletWidth,
                Height = bulletWidth,
                Tag = new BulletInformation
                {
                    MiddlePoint = new Point(nineOneLeft + (bulletWidth / 2), nineOneTop + (bulletWidth / 2)),
                    Count = 0,
                    PasswordValue = PasswordPartOne
                }
            };
            // Canvas positions use the top-left corner, while MiddlePoint holds the centre used
            // for segments and rings.
            Canvas.SetLeft(bulletOne, nineOneLeft);
            Canvas.SetTop(bulletOne, nineOneTop);

            //Create Bullet #2
            var bulletTwo = new Ellipse
            {
                Fill = mainBrush,
                Width = bulletWidth,
                Height = bulletWidth,
                Tag = new BulletInformation
                {
                    MiddlePoint = new Point(nineTwoLeft + (bulletWidth / 2), nineOneTop + (bulletWidth / 2)),
                    Count = 0,
                    PasswordValue = PasswordPartTwo
                }
            };
            Canvas.SetLeft(bulletTwo, nineTwoLeft);
            Canvas.SetTop(bulletTwo, nineOneTop);

            //Create Bullet #3
            var bulletThree = new Ellipse
            {
                Fill = mainBrush,
                Width = bulletWidth,
                Height = bulletWidth,
                Tag = new BulletInformation
                {
                    MiddlePoint = new Point(nineThreeLeft + (bulletWidth / 2), nineOneTop + (bulletWidth / 2)),
                    Count = 0,
                    PasswordValue = PasswordPartThree
                }
            };
            Canvas.SetLeft(bulletThree, nineThreeLeft);
            Canvas.SetTop(bulletThree, nineOneTop);

            //Create Bullet #4
            var bulletFour = new Ellipse
            {
                Fill = mainBrush,
                Width = bulletWidth,
                Height = bulletWidth,
                Tag = new BulletInformation
                {
                    MiddlePoint = new Point(nineOneLeft + (bulletWidth / 2), nineTwoTop + (bulletWidth / 2)),
                    Count = 0,
                    PasswordValue = PasswordPartFour
                }
            };
            Canvas.SetLeft(bulletFour, nineOneLeft);
            Canvas.SetTop(bulletFour, nineTwoTop);

            //Create Bullet #5
            var bulletFive = new Ellipse
            {
                Fill = mainBrush,
                Width = bulletWidth,
                Height = bulletWidth,
                Tag = new BulletInformation
                {
                    MiddlePoint = new Point(nineTwoLeft + (bulletWidth / 2), nineTwoTop + (bulletWidth / 2)),
                    Count = 0,
                    PasswordValue = PasswordPartFive
                }
            };
            Canvas.SetLeft(bulletFive, nineTwoLeft);
            Canvas.SetTop(bulletFive, nineTwoTop);

            //Create Bullet #6
            var bulletSix = new Ellipse
            {
                Fill = mainBrush,
                Width = bulletWidth,
                Height = bulletWidth,
                Tag = new BulletInformation
                {
                    MiddlePoint = new Point(nineThreeLeft + (bulletWidth / 2), nineTwoTop + (bulletWidth / 2)),
                    Count = 0,
                    PasswordValue = PasswordPartSix
                }
            };
            Canvas.SetLeft(bulletSix, nineThreeLeft);
            Canvas.SetTop(bulletSix, nineTwoTop);

            //Create Bullet #7
            var bulletSeven = new Ellipse
            {
                Fill = mainBrush,
                Width = bulletWidth,
                Height = bulletWidth,
                Tag = new BulletInformation
                {
                    MiddlePoint = new Point(nineOneLeft + (bulletWidth / 2), nineThreeTop + (bulletWidth / 2)),
                    Count = 0,
                    PasswordValue = PasswordPartSeven
                }
            };
            Canvas.SetLeft(bulletSeven, nineOneLeft);
            Canvas.SetTop(bulletSeven, nineThreeTop);

            //Create Bullet #8
            var bulletEight = new Ellipse
            {
                Fill = mainBrush,
                Width = bulletWidth,
                Height = bulletWidth,
                Tag = new BulletInformation
                {
                    MiddlePoint = new Point(nineTwoLeft + (bulletWidth / 2), nineThreeTop + (bulletWidth / 2)),
                    Count = 0,
                    PasswordValue = PasswordPartEight
                }
            };
            Canvas.SetLeft(bulletEight, nineTwoLeft);
            Canvas.SetTop(bulletEight, nineThreeTop);

            //Create Bullet #9
            var bulletNine = new Ellipse
            {
                Fill = mainBrush,
                Width = bulletWidth,
                Height = bulletWidth,
                Tag = new BulletInformation
                {
                    MiddlePoint = new Point(nineThreeLeft + (bulletWidth / 2), nineThreeTop + (bulletWidth / 2)),
                    Count = 0,
                    PasswordValue = PasswordPartNine
                }
            };
            Canvas.SetLeft(bulletNine, nineThreeLeft);
            Canvas.SetTop(bulletNine, nineThreeTop);

            //Register For MouseOver
            bulletOne.MouseEnter += Ellipse_MouseEnter;
            bulletTwo.MouseEnter += Ellipse_MouseEnter;
            bulletThree.MouseEnter += Ellipse_MouseEnter;
            bulletFour.MouseEnter += Ellipse_MouseEnter;
            bulletFive.MouseEnter += Ellipse_MouseEnter;
            bulletSix.MouseEnter += Ellipse_MouseEnter;
            bulletSeven.MouseEnter += Ellipse_MouseEnter;
            bulletEight.MouseEnter += Ellipse_MouseEnter;
            bulletNine.MouseEnter += Ellipse_MouseEnter;

            //Add Bullets to Canvas
            MainCanvas.Children.Add(bulletOne);
            MainCanvas.Children.Add(bulletTwo);
            MainCanvas.Children.Add(bulletThree);
            MainCanvas.Children.Add(bulletFour);
            MainCanvas.Children.Add(bulletFive);
            MainCanvas.Children.Add(bulletSix);
            MainCanvas.Children.Add(bulletSeven);
            MainCanvas.Children.Add(bulletEight);
            MainCanvas.Children.Add(bulletNine);
        }

        /// <summary>
        /// Counts a hit on one circle, at most three per circle. Each hit appends the fragment,
        /// raises the total and draws one more ring whose size and opacity depend on the hit
        /// number.
        /// </summary>
        private void HandleBulletHit(BulletInformation info)
        {
            if (info == null)
            {
                return;
            }

            // A fourth hit on the same circle is ignored entirely and adds neither fragment nor
            // count.
            if (info.Count >= 3)
            {
                return;
            }

            info.Count++;
            _generatedPassword += info.PasswordValue;
            _completeBulletsCount++;
            DrawBulletCircle(info.MiddlePoint, info.Count);
        }

        /// <summary>
        /// Draws an unfilled ring around a circle, larger for each hit. With a 60-pixel bullet,
        /// 60/8 = 7 (integer division) times the hit number gives 7, 14 or 21 extra pixels. The
        /// ring is shifted left and up by half of that, for example 7 for the second hit, so it
        /// stays centred.
        /// </summary>
        private void DrawBulletCircle(Point middlePoint, int radiusIndicator)
        {
            if (radiusIndicator > 3)
            {
                return;
            }

            //Get Radius
            int originalSize = BulletWidthPixels;

            //Get Original Bullet Position
            var tmpY = middlePoint.Y - (int)(originalSize / 2d);
            var tmpX = middlePoint.X - (int)(originalSize / 2d);

            //Get default color
            var borderBrush = FindResource(@"MainBrush") as SolidColorBrush;
            // If MainBrush is not a SolidColorBrush, borderBrush stays null and the ring gets no
            // stroke.
            if (borderBrush != null)
            {
                var colorDefinition = borderBrush.Color;
                // Opacity fades with each hit: 255, then 200, then 150.
                colorDefinition.A = radiusIndicator == 1 ? byte.MaxValue : radiusIndicator == 2 ? (byte)200 : (byte)150;
                borderBrush = new SolidColorBrush(colorDefinition);
            }

            //Get Custom Size
            int customSpace = originalSize / 8 * radiusIndicator;
            var circleElement = new Ellipse
            {
                Stroke = borderBrush,
                StrokeThickness = 2,
                Width = originalSize + customSpace,
                Height = originalSize + customSpace
            };

            Canvas.SetLeft(circleElement, tmpX - (int)(customSpace / 2d));
            Canvas.SetTop(circleElement, tmpY - (int)(customSpace / 2d));
            MainCanvas.Children.Add(circleElement);
        }

        /// <summary>
        /// One fifth of the shorter side, truncated: a 300×200 control gives 40.
        /// </summary>
        private int BulletWidthPixels => (int)(Math.Min(ActualWidth, ActualHeight) / 5d);

        #endregion //Private Methods

        #region Event Handler

        /// <summary>
        /// Builds the grid once the control is loaded and has a size. No pattern state is reset
        /// here.
        /// </summary>
        private void JalrotorPatternLogin_OnLoaded(object sender, RoutedEventArgs e)
        {
            DrawBullets();
        }

        /// <summary>
        /// Positions and sizes all derive from the current size, so any size change, even during a
        /// gesture, discards the pattern.
        /// </summary>
        private void JalrotorPatternLogin_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            Reset();
        }

        /// <summary>
        /// While drawing, connects the previous point to the entered circle and counts the hit. The
        /// repeated-circle check runs before the three-hit check, and _lastHitBulletId changes only
        /// after both pass, so a saturated circle leaves the last id as it was.
        /// </summary>
        private void Ellipse_MouseEnter(object sender, MouseEventArgs e)
        {
            if (!(sender is Ellipse ellipse) || !_drawing || !(ellipse.Tag is BulletInformation info))
            {
                return;
            }

            if (_lastHitBulletId == info.Id)
            {
                return;
            }

            // Checked here as well, so no segment is drawn to a circle whose hit will not be
            // counted.
            if (info.Count >= 3)
            {
                return;
            }

            _lastHitBulletId = info.Id;

            //Get default color
            var borderBrush = FindResource(@"MainBrush") as SolidColorBrush;
            if (borderBrush != null)
            {
                var colorDefinition = borderBrush.Color;
                colorDefinition.A = 128;
                borderBrush = new SolidColorBrush(colorDefinition);
            }

            //Draw New Line
            var newLine = new Line
            {
                X1 = _mouseLine.X1,
                Y1 = _mouseLine.Y1,
                X2 = info.MiddlePoint.X,
                Y2 = info.MiddlePoint.Y,
                Stroke = borderBrush,
                StrokeThickness = Math.Max(2, (int)(BulletWidthPixels * 0.1)),
            };
            // The segment starts where the rubber band starts: the press point for the first hit,
            // the previous centre after that. Its thickness is a tenth of the bullet width, but at
            // least 2.
            MainCanvas.Children.Add(newLine);

            //Set beginnig of next line
            if (_mouseLine != null)
            {
                // Moving the rubber band's start makes the next segment begin at this circle's
                // centre.
                _mouseLine.X1 = info.MiddlePoint.X;
                _mouseLine.Y1 = info.MiddlePoint.Y;
            }

            HandleBulletHit(info);
        }

        /// <summary>
        /// Mouse-press handler: starts a rubber band at the press point with a half-transparent
        /// MainBrush stroke (alpha 128). Earlier fragments and counts are kept, so only Reset
        /// starts a pattern from scratch.
        /// </summary>
        private void StartDrawingPattern(object sender, MouseButtonEventArgs e)
        {
            //Get default color
            var borderBrush = FindResource(@"MainBrush") as SolidColorBrush;
            if (borderBrush != null)
            {
                var colorDefinition = borderBrush.Color;
                colorDefinition.A = 128;
                borderBrush = new SolidColorBrush(colorDefinition);
            }

            _mouseLine = new Line()
            {
                Name = MouseLineElementName,
                Stroke = borderBrush,
                StrokeThickness = Math.Max(2, (int)(BulletWidthPixels * 0.1)),
                X1 = e.GetPosition(MainCanvas).X,
                Y1 = e.GetPosition(MainCanvas).Y
            };
            // The end is set one pixel off the start so the line has a nonzero length before the
            // first mouse move.
            _mouseLine.X2 = _mouseLine.X1 + 1;
            _mouseLine.Y2 = _mouseLine.Y1 + 1;
            MainCanvas.Children.Add(_mouseLine);

            _drawing = true;
        }

        /// <summary>
        /// Mouse-release handler: ends the gesture and removes the rubber band. It then either
        /// reports too few hits or hashes the pattern.
        /// </summary>
        private void StopDrawingPattern(object sender, MouseButtonEventArgs e)
        {
            _drawing = false;

            //Remove Old Mouse Line
            if (_mouseLine != null)
            {
                // Finds the line by its name, not by reference. The loop breaks right after the
                // removal, so enumeration does not continue over the changed collection.
                foreach (UIElement element in MainCanvas.Children)
                {
                    if (!(element is Line line))
                    {
                        continue;
                    }

                    if (line.Name != MouseLineElementName)
                    {
                        continue;
                    }

                    MainCanvas.Children.Remove(line);
                    break;
                }

                _mouseLine = null;
            }

            //Check for Minimum Count
            if (MinimumBullets > 0)
            {
                // Hits count repeats: with MinimumBullets 4, the path 1→2→1→2 passes. The path
                // 1→2→3 fails, and the control is reset before the error is raised.
                if (_completeBulletsCount < MinimumBullets)
                {
                    //Reset Everything
                    Reset();
                    PatternErrorOccurred?.Invoke(this, new JalrotorPatternErrorEventArgs(JalrotorPatternErrorCode.TooFewPointsSelected));
                    return;
                }
            }

            //Get "unique signature" for later use
            _generatedPassword = PasswordMd5Prefix + _generatedPassword;
            // The prefix is written into the field itself, so it stays there until Reset. With no
            // hits and MinimumBullets 0, only the prefix is hashed.
            var md5StringHash = JalrotorStringFunc.GetMd5Hash(_generatedPassword);

            // Listeners receive the hash; the fragment string itself is not passed out.
            PatternFinished?.Invoke(this, md5StringHash);
        }

        /// <summary>
        /// Mouse-move handler: while drawing, moves the rubber band's free end to the pointer.
        /// </summary>
        private void DrawMouseLine(object sender, MouseEventArgs e)
        {
            if (!_drawing)
            {
                return;
            }

            if (_mouseLine != null)
            {
                _mouseLine.X2 = e.GetPosition(MainCanvas).X;
                _mouseLine.Y2 = e.GetPosition(MainCanvas).Y;
            }
        }

        #endregion //Event Handler

        #region Helper Classes

        /// <summary>
        /// The exception-only constructor sets UnknownError. A short pattern raises
        /// TooFewPointsSelected.
        /// </summary>
        public enum JalrotorPatternErrorCode
        {
            UnknownError,
            TooFewPointsSelected,
            Close
        }

        public class JalrotorPatternErrorEventArgs
        {
            /// <summary>
            /// Wraps an exception under UnknownError.
            /// </summary>
            public JalrotorPatternErrorEventArgs(Exception exception)
            {
                ErrorCode = JalrotorPatternErrorCode.UnknownError;
                Exception = exception;
            }

            /// <summary>
            /// Error code with an optional exception, null by default.
            /// </summary>
            public JalrotorPatternErrorEventArgs(JalrotorPatternErrorCode errorCode, Exception exception = null)
            {
                ErrorCode = errorCode;
                Exception = exception;
            }

            public JalrotorPatternErrorCode ErrorCode { get; set; }

            public Exception Exception { get; set; }
        }

        #endregion //Helper Classes
    }
}
