/*
 * Draws a swarm of cursor images on a Canvas that drift around while the real mouse pointer is
 * over it. AddMouseEvent starts the global mouse hook and routes each reported mouse action to
 * DrawCursor. The first draw with the pointer inside the canvas places 15 images at random points.
 * Later draws move each image by at most one step per axis toward its own random target, held in
 * four parallel lists indexed by child order. Moving the pointer outside the canvas clears the
 * images, so the next move inside creates them again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Mvvm.UI;
using BridaTix.Helpers;
using Cursor = System.Windows.Input.Cursor;
using Image = System.Windows.Controls.Image;
using Point = System.Windows.Point;

namespace BridaTix.Services
{
    public interface IOnScreenKeyboardCanvasService
    {
        Canvas Canvas { get; set; }

        ImageSource CursorSource { get; set; }

        void DrawCursor(bool clear = false);
        void AddMouseEvent(bool add);
    }

    public class OnScreenKeyboardCanvasService : ServiceBase, IOnScreenKeyboardCanvasService
    {
        public static readonly DependencyProperty CanvasProperty =
            DependencyProperty.Register(
                nameof(Canvas),
                typeof(Canvas),
                typeof(OnScreenKeyboardCanvasService),
                new PropertyMetadata());

        public Canvas Canvas
        {
            get => (Canvas)GetValue(CanvasProperty);
            set => SetValue(CanvasProperty, value);
        }

        public static readonly DependencyProperty CursorSourceProperty =
            DependencyProperty.Register(
                nameof(CursorSource),
                typeof(ImageSource),
                typeof(OnScreenKeyboardCanvasService),
                new PropertyMetadata(null));

        public ImageSource CursorSource
        {
            get => (ImageSource)GetValue(CursorSourceProperty);
            set => SetValue(CursorSourceProperty, value);
        }

        /// <summary>
        /// Parallel lists where entry i holds the current or target coordinate of
        /// Canvas.Children[i], in canvas units.
        /// </summary>
        private readonly List<int> _xPosition = new List<int>();
        private readonly List<int> _yPosition = new List<int>();
        private readonly List<int> _xTarget = new List<int>();
        private readonly List<int> _yTarget = new List<int>();

        public void DrawCursor(bool clear = false)
        {
            if (clear)
            {
                Canvas?.Children?.Clear();
                return;
            }

            // PointToScreen throws InvalidOperationException when the canvas is not connected to a
            // PresentationSource, so drawing stops here until the canvas is shown.
            var getPresentationSource = PresentationSource.FromVisual(Canvas);

            if(getPresentationSource == null)
                return;
            
            System.Drawing.Point getMousePositionWinForms = System.Windows.Forms.Cursor.Position;
            Point relativePoint = Canvas.PointToScreen(new Point(0, 0));

            // Compares the screen pointer with the canvas's top-left screen point plus its actual
            // size, and removes all images when the pointer lies outside that box.
            if (getMousePositionWinForms.X > relativePoint.X + Canvas?.ActualWidth || getMousePositionWinForms.Y > relativePoint.Y + Canvas?.ActualHeight ||
                getMousePositionWinForms.X < relativePoint.X || getMousePositionWinForms.Y < relativePoint.Y)
            {
                Canvas.Children.Clear();
                return;
            }

            // An empty canvas means the swarm has not been drawn yet, so this call only creates
            // and places the images without moving them.
            if (Canvas?.Children.Count == 0)
            {
                Random random = new Random(DateTime.Now.Millisecond);

                for (var i = 0; i < 15; i++)
                {
                    Image image = new Image { Source = CursorSource };

                    Canvas.Children.Add(image);

                    _xPosition.Add(random.Next((int)Canvas.ActualWidth));
                    _yPosition.Add(random.Next((int)Canvas.ActualHeight));

                    System.Windows.Controls.Canvas.SetLeft(image, _xPosition[i]);
                    System.Windows.Controls.Canvas.SetTop(image, _yPosition[i]);
                }
                return;
            }

            Random rnd = new Random(DateTime.Now.Millisecond);

            if (Canvas != null)
            {
                for (var i = 0; i < 15; i++)
                {
                    // A target is appended only while its list holds at most 15 entries, which
                    // gives each image its first target on the early draws. After that, MoveMouse
                    // replaces a target once its image reaches it.
                    if (_xTarget.Count <= 15) _xTarget.Add(rnd.Next((int)Canvas.ActualWidth));
                    if (_yTarget.Count <= 15) _yTarget.Add(rnd.Next((int)Canvas.ActualHeight));

                    MoveMouse(i);

                    System.Windows.Controls.Canvas.SetLeft(Canvas.Children[i], _xPosition[i]);
                    System.Windows.Controls.Canvas.SetTop(Canvas.Children[i], _yPosition[i]);

                }
            }
        }

        void CanvasOnMouseMove(object sender, EventArgs e)
        {
            DrawCursor();
        }

        /// <summary>
        /// rnd.Next(2) is drawn again at every loop test, and s &lt; 1 holds only when it returns
        /// 1, so each axis moves by 0 or 1 with even odds and never more. Example: position 40 with
        /// target 43 becomes 41 or stays 40. A target that has been reached is first replaced by a
        /// new random point within the canvas.
        /// </summary>
        private void MoveMouse(int i)
        {
            Random rnd = new Random(DateTime.Now.Millisecond);

            if (_xPosition[i] == _xTarget[i]) _xTarget[i] = rnd.Next((int)Canvas.ActualWidth);
            if (_yPosition[i] == _yTarget[i]) _yTarget[i] = rnd.Next((int)Canvas.ActualHeight);

            for (var s = 0; s < rnd.Next(2); s++)
            {
                if (_xTarget[i] > _xPosition[i]) _xPosition[i]++; else _xPosition[i]--;
            }
            for (var s = 0; s < rnd.Next(2); s++)
            {
                if (_yTarget[i] > _yPosition[i]) _yPosition[i]++; else _yPosition[i]--;
            }
        }

        /// <summary>
        /// Each call with true adds another subscription, so a second true without a false in
        /// between makes DrawCursor run twice per mouse action.
        /// </summary>
        public void AddMouseEvent(bool add)
        {
            if (!add)
            {
                MouseHookHelper.Stop();
                MouseHookHelper.MouseAction -= CanvasOnMouseMove;
            }
            else
            {
                MouseHookHelper.Start();
                MouseHookHelper.MouseAction += CanvasOnMouseMove;
            }
        }
    }
}
