/*
 * Builds composite icons for debugging. The constructor lists every image resource found two
 * levels deep in the shared image dictionary. Double-clicking one places it on the AllImages
 * canvas over the base image. Dragging, the mouse wheel and the number-pad keys then move, resize
 * or rotate the last clicked image. After each such change MakePreview rebuilds a DrawingGroup
 * from the base resource and the canvas images. It shows that group at four sizes, next to XAML
 * text describing the same DrawingImage. The wheel, key and size handlers act on _lastImage, which
 * only a mouse press on a canvas image sets; _draggedImage is non-null only while a drag is in
 * progress.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Linq;
using DevExpress.Xpf.Core;
using JalrotorStringLib;
using PsrClientLayer.Annotations;

namespace PsrWpfClient.View.Debug
{
    /// <summary>
    /// Interaction logic for IconPreviewDetail.xaml
    /// </summary>
    public partial class IconPreviewDetail : DXWindow, INotifyPropertyChanged
    {
        /// <summary>
        /// Set only through BaseImage; MakePreview does not read it and instead resolves the base
        /// drawing again from _baseResource.
        /// </summary>
        private ImageSource _baseImage;
        /// <summary>
        /// Resource key of the background image; MakePreview uses it both for the live drawing and
        /// as the StaticResource name in the generated XAML.
        /// </summary>
        private string _baseResource;
        /// <summary>
        /// Image being dragged, non-null only between a left press on a canvas image and the
        /// release.
        /// </summary>
        private Image _draggedImage;
        /// <summary>
        /// Target of wheel, key and size handlers; it stays set after the drag ends, so later edits
        /// keep applying to the last clicked image.
        /// </summary>
        private Image _lastImage;
        /// <summary>
        /// Last pointer position in AllImages coordinates; each mouse move measures its delta from
        /// here.
        /// </summary>
        private Point _mousePosition;

        public IconPreviewDetail()
        {
            InitializeComponent();
            DataContext = this;

            // Only keys in the dictionaries merged into the top-level dictionary's merged
            // dictionaries are listed; keys defined directly at the first or second level are not.
            if (Application.LoadComponent(new Uri("/PsrBaseTheme;component/XamlImages/XamlImagesDictionary.xaml", UriKind.Relative)) is ResourceDictionary dict)
            {
                foreach (ResourceDictionary dictItem in dict.MergedDictionaries)
                {
                    foreach (ResourceDictionary itemItem in dictItem.MergedDictionaries)
                    {
                        foreach (var key in itemItem.Keys)
                        {
                            // Tag keeps the resource key so later placed copies can be resolved
                            // with FindResource and named in the generated StaticResource text.
                            IconList.Items.Add(new Image{Source = FindResource(key) as ImageSource, Tag = key, Height = 48, Width = 48});
                        }
                    }
                }
            }
        }

        public string BaseRecource 
        { 
            get => _baseResource;
            set
            {
               _baseResource = value;
               // FindResource throws if the key is missing; assigning BaseImage raises
               // PropertyChanged and rebuilds the preview.
               BaseImage = (ImageSource) FindResource(_baseResource);
            }
        }

        public ImageSource BaseImage 
        {
            get => _baseImage;
            set
            {
                _baseImage = value; 
                Console.WriteLine("baseImage: w: {0} h: {1}", _baseImage.Height, _baseImage.Width);
                OnPropertyChanged();
                MakePreview();
            }
        }

        /// <summary>
        /// Rebuilds the preview from scratch. It uses BackImage's rendered size as the base
        /// rectangle and maps each canvas image into that space. It builds the live DrawingGroup
        /// and the XAML text in step, so both describe the same geometry.
        /// </summary>
        private void MakePreview()
        {
            Preview.Children.Clear();
            double width = BackImage.ActualWidth;
            double height = BackImage.ActualHeight;
            // Before layout the rendered height is zero; the preview is then left empty rather
            // than built with a zero-sized base.
            if (height <= 0 ){return;}
            Border border = new Border{BorderThickness = new Thickness(1), BorderBrush = Brushes.DarkGray, Margin = new Thickness(5), HorizontalAlignment = HorizontalAlignment.Left};
            StackPanel sp = new StackPanel{Margin = new Thickness(5)};
            border.Child = sp;
            var butt = new StackPanel{Orientation = Orientation.Horizontal};
            string newImage = "<DrawingImage po:Freeze=\"True\" x:Key=\"" + "NewImage" + "\">\n" + "  <DrawingImage.Drawing>\n" + "    <DrawingGroup>\n";
            // ToString follows the current culture, so a decimal comma is turned into the dot that
            // XAML attribute parsing expects, e.g. "12,5" becomes "12.5".
            newImage = newImage + "      <ImageDrawing Rect=\"0,0," + width.ToString().Replace(",", ".") + "," + height.ToString().Replace(",", ".") + "\" ImageSource=\"{StaticResource " + _baseResource + "}\"/>\n";
            //regular Drawing
            var drawingGroup = new DrawingGroup();
            drawingGroup.Children.Add(new ImageDrawing { Rect = new Rect(0, 0, width, height), ImageSource = (ImageSource)FindResource(_baseResource) });
            // Half of the gap between BackImage's declared and rendered size. Canvas positions
            // count from the declared box, while the drawing starts at the rendered image. For
            // example, Width 512 and ActualWidth 480 give xOffset 16.
            double xOffset = (BackImage.Width - BackImage.ActualWidth) / 2;
            double yOffset = (BackImage.Height - BackImage.ActualHeight) / 2;
            foreach (var item in AllImages.Children)
            {
                if (item is Image image)
                {
                    // Canvas position moved into drawing space, plus the centring gap inside the
                    // image's own box. With left 100, xOffset 16, Width 256 and ActualWidth 240,
                    // the result is 100 - 16 + 8 = 92.
                    double left = Canvas.GetLeft(image) - xOffset + (image.Width - image.ActualWidth) / 2;
                    double top = Canvas.GetTop(image) - yOffset + (image.Height - image.ActualHeight) / 2;
                    double iWidth = image.ActualWidth;
                    double iHeight = image.ActualHeight;
                    var id = new ImageDrawing { Rect = new Rect(left, top, iWidth, iHeight), ImageSource = (ImageSource)FindResource(image.Tag) };
                    // A zero angle, or any non-rotate transform, takes the plain path below.
                    if (image.RenderTransform is RotateTransform rt && Math.Abs(rt.Angle) > 0)
                    {
                        // The canvas image rotates about its own centre (RenderTransformOrigin
                        // 0.5,0.5), so the drawing rotates about the same centre in drawing
                        // coordinates.
                        double centerX = left + iWidth / 2;
                        double centerY = top + iHeight / 2;
                        var transformGroup = new TransformGroup();
                        transformGroup.Children.Add(new RotateTransform(rt.Angle, centerX, centerY));

                        var transformedGroup = new DrawingGroup {Transform = transformGroup};
                        var scaledImage = new GeometryGroup();
                        scaledImage.Children.Add(new RectangleGeometry { Rect = new Rect(left, top, iWidth, iHeight)});
                        // A transparent rectangle of the unrotated image bounds, drawn inside the
                        // rotated group next to the image.
                        var boundingbox = new GeometryDrawing { Brush = Brushes.Transparent, Geometry = scaledImage};

                        transformedGroup.Children.Add(id);
                        transformedGroup.Children.Add(boundingbox);
                        drawingGroup.Children.Add(transformedGroup);

                        // Mirrors the rotated group just built, so the text can be pasted as a
                        // resource that draws the same result.
                        newImage = newImage + "      <DrawingGroup>\n";
                        newImage = newImage + "        <DrawingGroup.Transform>\n";
                        newImage = newImage + "          <RotateTransform Angle=\"" + rt.Angle.ToString() + "\" CenterX=\"" + (centerX).ToString().Replace(",", ".") + "\" CenterY=\"" + (centerY).ToString().Replace(",", ".") + "\" />\n";
                        newImage = newImage + "        </DrawingGroup.Transform>\n";
                        newImage = newImage + "        <ImageDrawing Rect=\"" + left.ToString().Replace(",", ".") + "," + top.ToString().Replace(",", ".") + "," + iWidth.ToString().Replace(",", ".") + "," + iHeight.ToString().Replace(",", ".") + "\" ImageSource=\"{StaticResource " + image.Tag + "}\"/>\n";
                        newImage = newImage + "        <GeometryDrawing Brush=\"Transparent\">\n";
                        newImage = newImage + "          <GeometryDrawing.Geometry>\n";
                        newImage = newImage + "            <GeometryGroup>\n";
                        newImage = newImage + "              <RectangleGeometry Rect=\"" + left.ToString().Replace(",", ".") + "," + top.ToString().Replace(",", ".") + "," + iWidth.ToString().Replace(",", ".") + "," + iHeight.ToString().Replace(",", ".") + "\" />\n";
                        newImage = newImage + "            </GeometryGroup>\n";
                        newImage = newImage + "          </GeometryDrawing.Geometry>\n";
                        newImage = newImage + "        </GeometryDrawing>\n";
                        newImage = newImage + "      </DrawingGroup>\n";
                    }
                    else
                    {
                        drawingGroup.Children.Add(id);
                        newImage = newImage + "      <ImageDrawing Rect=\"" + left.ToString().Replace(",", ".") + "," + top.ToString().Replace(",", ".") + "," + iWidth.ToString().Replace(",", ".") + "," + iHeight.ToString().Replace(",", ".") + "\" ImageSource=\"{StaticResource " + image.Tag + "}\"/>\n";
                    }
                }
            }
            newImage = newImage + "    </DrawingGroup>\n  </DrawingImage.Drawing>\n" + "</DrawingImage>";
            // A single DrawingImage is shared by all four preview sizes, so each size scales the
            // same drawing.
            var di = new DrawingImage{Drawing = drawingGroup};
            butt.Children.Add(new Image{Source = di, Width = 16, Height = 16});
            butt.Children.Add(new Image { Source = di, Width = 32, Height = 32 });
            butt.Children.Add(new Image { Source = di, Width = 64, Height = 64 });
            butt.Children.Add(new Image{Source = di, Width = 128, Height = 128});
            sp.Children.Add(new TextBlock{Text = "NewImage"});
            sp.Children.Add(butt);
            Preview.Children.Add(border);
            var textBox = new TextBox { Text = newImage, Margin = new Thickness(0,5,5,5), HorizontalScrollBarVisibility = ScrollBarVisibility.Auto, VerticalScrollBarVisibility = ScrollBarVisibility.Auto, Height = 200, Width = 480};
            Preview.Children.Add(textBox);
        }

        private void CanvasMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // e.Source is an Image only when the press lands on a placed image; presses on empty
            // canvas start no drag.
            if (e.Source is Image image)
            {
                // Capturing the mouse keeps move and up events arriving even when the pointer
                // leaves the canvas during a fast drag.
                if (AllImages.CaptureMouse())
                {
                    _mousePosition = e.GetPosition(AllImages);
                    _draggedImage = image;
                    // Raises the dragged image above its siblings while it moves; the release
                    // handler resets it to 0.
                    Panel.SetZIndex(_draggedImage, 1);
                    _lastImage = _draggedImage;
                }
            }
        }

        private void CanvasMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The preview is rebuilt once on release rather than on every move.
            if (_draggedImage != null)
            {
                (sender as Canvas)?.ReleaseMouseCapture();
                Panel.SetZIndex(_draggedImage, 0);
                _draggedImage = null;
                MakePreview();
            }
        }

        private void CanvasMouseMove(object sender, MouseEventArgs e)
        {
            if (_draggedImage != null)
            {
                Point positionInBlock = e.GetPosition(AllImages);
                // The delta is measured from the previous move, not from the press, because the
                // position is stored again each time. Pressing at (10,10) and moving to (15,12)
                // shifts the image by (5,2).
                Vector delta = positionInBlock - _mousePosition;
                _mousePosition = positionInBlock;
                Canvas.SetLeft(_draggedImage, Canvas.GetLeft(_draggedImage) + delta.X);
                Canvas.SetTop(_draggedImage, Canvas.GetTop(_draggedImage) + delta.Y);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void IconPreviewDetail_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Makes the last image a square half the smaller side of the new size, anchored at the
            // top-left. A new size of 600x400 gives 200x200. The preview is not rebuilt here.
            if (_lastImage == null){return;}
            if (e.NewSize.Width < e.NewSize.Height)
            {
                _lastImage.Width = e.NewSize.Width /2;
                _lastImage.Height = _lastImage.Width;
            }
            else
            {
                _lastImage.Height = e.NewSize.Height / 2;
                _lastImage.Width = _lastImage.Height;
            }
            Canvas.SetLeft(_lastImage, 0);
            Canvas.SetTop(_lastImage, 0);
        }

        private void IconPreviewDetail_OnMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (_lastImage == null){return;}
            
            // Holding Control makes each wheel notch change the size or angle by 10 instead of 1.
            bool isControlPressed = (Keyboard.Modifiers & ModifierKeys.Control) > 0;
            int factor = 1;
            if (isControlPressed)
            {
                factor = 10;
            }

            // With Alt held the wheel rotates the image instead of resizing it.
            if ((Keyboard.Modifiers & ModifierKeys.Alt) > 0)
            {
                if (_lastImage.RenderTransform is RotateTransform rt)
                {
                    double angle = rt.Angle;
                    if (e.Delta > 0)
                    {
                        angle += factor;
                    }
                    else
                    {
                        angle -= factor;
                    }

                    var transfrom = new RotateTransform(angle);
                    _lastImage.RenderTransform = transfrom;
                }
                else
                {
                    // The first rotation always starts at +factor degrees, whichever way the wheel
                    // turned.
                    _lastImage.RenderTransform = new RotateTransform(factor);
                }

                MakePreview();
                return;
            }

            var w = _lastImage.Width;
            var h = _lastImage.Height;
            if (e.Delta > 0)
            {
                w += factor;
                h += factor;
            }
            else
            {
                w -= factor;
                h -= factor;
            }
            // Size is clamped at 8; for example, 256 with Control and wheel down becomes 246.
            _lastImage.Width = Math.Max(w, 8);
            _lastImage.Height = Math.Max(h, 8);
            // Forces layout so that ActualWidth and ActualHeight already reflect the new size when
            // MakePreview reads them.
            AllImages.UpdateLayout();
            MakePreview();
        }

        private void IconPreviewDetail_OnKeyDown(object sender, KeyEventArgs e)
        {
            // F12 toggles the Rectangle fill between magenta and transparent.
            if (e.Key == Key.F12)
            {
                Rectangle.Fill = Equals(Rectangle.Fill, Brushes.Magenta) ? Brushes.Transparent : Brushes.Magenta;
            }

            // The number-pad keys snap the last image to a 256 square: 7 top-left, 9 top-right, 1
            // bottom-left, 3 bottom-right, and 5 at (128,128). The guard's return ends the whole
            // handler, so later key checks are skipped too.
            if (e.Key == Key.NumPad7)
            {
                if (_lastImage == null){return;}
                _lastImage.Width = 256;
                _lastImage.Height = 256;
                Canvas.SetLeft(_lastImage, 0);
                Canvas.SetTop(_lastImage, 0);
                AllImages.UpdateLayout();
                MakePreview();
            }
            if (e.Key == Key.NumPad9)
            {
                if (_lastImage == null){return;}
                _lastImage.Width = 256;
                _lastImage.Height = 256;
                Canvas.SetLeft(_lastImage, 256);
                Canvas.SetTop(_lastImage, 0);
                AllImages.UpdateLayout();
                    MakePreview();
            }
            if (e.Key == Key.NumPad1)
            {
                if (_lastImage == null){return;}
                _lastImage.Width = 256;
                _lastImage.Height = 256;
                Canvas.SetLeft(_lastImage, 0);
                Canvas.SetTop(_lastImage, 256);
                AllImages.UpdateLayout();
                MakePreview();
            }
            if (e.Key == Key.NumPad3)
            {
                if (_lastImage == null){return;}
                _lastImage.Width = 256;
                _lastImage.Height = 256;
                Canvas.SetLeft(_lastImage, 256);
                Canvas.SetTop(_lastImage, 256);
                AllImages.UpdateLayout();
                MakePreview();
            }
            if (e.Key == Key.NumPad5)
            {
                if (_lastImage == null){return;}
                _lastImage.Width = 256;
                _lastImage.Height = 256;
                Canvas.SetLeft(_lastImage, 128);
                Canvas.SetTop(_lastImage, 128);
                AllImages.UpdateLayout();
                MakePreview();
            }

            if (e.Key == Key.F11)
            {
                VerticalLine.Visibility = VerticalLine.Visibility == Visibility.Collapsed ? Visibility.Visible : Visibility.Collapsed;
                // Copies the vertical line's new state so both guide lines are always shown or
                // hidden together.
                Horizontalline.Visibility = VerticalLine.Visibility;
            }

            if (e.Key == Key.Delete)
            {
                if (_lastImage == null){return;}
                AllImages.Children.Remove(_lastImage);
                MakePreview();
            }
        }

        private void IconList_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (!(IconList.SelectedItem is Image image) ) { return; }

            // The copy shares the source and resource key with the list entry. The centre origin
            // makes on-screen rotation match the centre that MakePreview uses. It is placed at
            // (256,256), the same spot that NumPad3 uses.
            var i = new Image { Source = image.Source, Width = 256, Height = 256, Tag = image.Tag, RenderTransformOrigin = new Point(0.5,0.5)};
            Canvas.SetLeft(i, 256);
            Canvas.SetTop(i, 256);
            AllImages.Children.Add(i);
            AllImages.UpdateLayout();
            MakePreview();
        }

        private void CompleteImage_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
        }
    }
}
