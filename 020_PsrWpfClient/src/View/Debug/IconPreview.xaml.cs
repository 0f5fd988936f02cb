/*
 * Shows every image key from the shared XAML image dictionary as a tile of five preview sizes,
 * filters the tiles by search text, and exports single images or all shown images as PNG or SVG
 * files. CreateView fills Panel and _currentDisplayImageNames together, and the search handler
 * clears Panel and calls it again. The menu handlers take an image key from their MenuItem Tag and
 * call CreatePng or CreateSvg. The string overload of CreatePng resolves the key with
 * ImageResourceHelper and hands off to the ImageSource overload, which does the rendering.
 * CreateSvg writes the SVG header and then recurses through the image's DrawingGroup with
 * CreateSvgDrawingGroup, which shares one id counter across the recursion.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using Microsoft.Win32;
using PsrClientLayer.Utils;
using BridaTix.Dialogs;
using BridaTix.Helpers;
using Application = System.Windows.Application;
using Brush = System.Windows.Media.Brush;
using Brushes = System.Windows.Media.Brushes;
using Button = System.Windows.Controls.Button;
using CheckBox = System.Windows.Controls.CheckBox;
using Image = System.Windows.Controls.Image;
using ImageSource = System.Windows.Media.ImageSource;
using Label = System.Windows.Controls.Label;
using Panel = System.Windows.Controls.Panel;
using RadioButton = System.Windows.Controls.RadioButton;
using TextBox = System.Windows.Controls.TextBox;
using ToolTip = System.Windows.Controls.ToolTip;

namespace PsrWpfClient.View.Debug
{
    /// <summary>
    ///     Interaction logic for IconPreview.xaml
    /// </summary>
    public partial class IconPreview : DXWindow
    {
        /// <summary>
        /// Keys of the tiles on screen, in display order. CreateView rebuilds it and the export-all
        /// handlers read it, so bulk exports cover only what the current search filter shows.
        /// </summary>
        private readonly List<string> _currentDisplayImageNames;

        public IconPreview()
        {
            InitializeComponent();
            _currentDisplayImageNames = new List<string>();
            // An empty filter matches every key, so the window opens with the full unfiltered
            // list.
            CreateView(string.Empty);
            ExportAllButton.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Adds one tile per matching key. It clears only the name list, not Panel, so callers must
        /// clear Panel first or tiles are duplicated. The filter is a case-insensitive substring
        /// match. Each key must be a string, because of the cast. FindResource resolves the key
        /// through this window's resource lookup, not through the dictionary loaded here.
        /// </summary>
        private void CreateView(string filter)
        {
            _currentDisplayImageNames?.Clear();
            // Loads the dictionary from another assembly by a relative pack URI. A result that is
            // not a ResourceDictionary leaves the view empty.
            var resources = Application.LoadComponent(new Uri("/PsrBaseTheme;component/XamlImages/XamlImagesDictionary.xaml", UriKind.Relative)) as ResourceDictionary;
            if (resources == null) return;

            // Walks exactly two levels of merged dictionaries below the root, so keys on the root
            // itself or nested deeper are not listed.
            foreach (ResourceDictionary dictionary in resources.MergedDictionaries)
            foreach (ResourceDictionary innerDictionary in dictionary.MergedDictionaries)
            foreach (var key in innerDictionary.Keys)
                if (string.IsNullOrEmpty(filter) || ((string) key).ToLower().Contains(filter.ToLower()))
                {
                    _currentDisplayImageNames?.Add(key as string);
                    // The key is stored in the Border and each Image Tag so the mouse handlers can
                    // recover which resource a tile shows.
                    var resource = new Border {BorderThickness = new Thickness(1), BorderBrush = Brushes.DarkGray, Margin = new Thickness(5), Tag = key};

                    resource.MouseLeftButtonDown += OnMouseLeftButtonDown;
                    resource.MouseRightButtonDown += OnMouseRightButtonDown;

                    var v = new StackPanel {Margin = new Thickness(5)};
                    resource.Child = v;

                    var h = new StackPanel {Orientation = Orientation.Horizontal};
                    // The same source is shown at 12, 16, 32, 64 and 128 pixels so scaling can be
                    // compared side by side.
                    h.Children.Add(new Image {Source = (ImageSource) FindResource(key), Width = 12, Height = 12, Tag = key});
                    h.Children.Add(new Image {Source = (ImageSource) FindResource(key), Width = 16, Height = 16, Tag = key});
                    h.Children.Add(new Image {Source = (ImageSource) FindResource(key), Width = 32, Height = 32, Tag = key});
                    h.Children.Add(new Image {Source = (ImageSource) FindResource(key), Width = 64, Height = 64, Tag = key});
                    h.Children.Add(new Image {Source = (ImageSource) FindResource(key), Width = 128, Height = 128, Tag = key});

                    v.Children.Add(new TextBlock {Text = key.ToString()});
                    v.Children.Add(h);
                    Panel.Children.Add(resource);
                }
        }

        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Reacts only to a double click; single clicks fall through without effect.
            if (e.ClickCount != 2) return;
            var border = sender as UIElement;
            // Takes the first Image under the tile, which is the 12-pixel preview, because its Tag
            // carries the resource key for the detail window.
            var image = border.FindVisualChildren<Image>().FirstOrDefault();
            if (image == null) return;

            var details = new IconPreviewDetail();
            details.Owner = this;
            details.BaseRecource = image.Tag as string;
            details.Owner = this;
            // Show is non-modal, so several detail windows can be open at once.
            details.Show();
        }

        private void OnMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void SearchBox_OnEditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            // Panel is cleared here because CreateView only appends tiles.
            Panel.Children.Clear();
            CreateView(SearchBox.Text);
        }

        private void ItemCreatePng12OnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            // Each fixed-size handler reads the key from the MenuItem Tag and ignores clicks
            // without a string Tag. With no folder given, CreatePng prompts for the target file.
            var imageName = (sender as MenuItem)?.Tag as string;
            if (imageName == null) return;
            CreatePng(12, 12, imageName);
        }

        private void ItemCreatePng16OnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            var imageName = (sender as MenuItem)?.Tag as string;
            if (imageName == null) return;
            CreatePng(16, 16, imageName);
        }

        private void ItemCreatePng24OnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            var imageName = (sender as MenuItem)?.Tag as string;
            if (imageName == null) return;
            CreatePng(24, 24, imageName);
        }

        private void ItemCreatePng32OnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            var imageName = (sender as MenuItem)?.Tag as string;
            if (imageName == null) return;
            CreatePng(32, 32, imageName);
        }

        private void ItemCreatePng48OnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            var imageName = (sender as MenuItem)?.Tag as string;
            if (imageName == null) return;
            CreatePng(48, 48, imageName);
        }

        private void ItemCreatePng64OnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            var imageName = (sender as MenuItem)?.Tag as string;
            if (imageName == null) return;
            CreatePng(64, 64, imageName);
        }

        private void ItemCreatePng128OnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            var imageName = (sender as MenuItem)?.Tag as string;
            if (imageName == null) return;
            CreatePng(128, 128, imageName);
        }
        
        
        private void ItemCreateSvgOnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            var imageName = (sender as MenuItem)?.Tag as string;
            if (imageName == null) return;
            CreateSvg(imageName);
        }

        private void ItemCreatePngCustomOnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            var imageName = (sender as MenuItem)?.Tag as string;
            if (imageName == null) return;

            // The size prompt is shown only after a valid key is found; a cancelled or rejected
            // size ends the export.
            var size = GetCustomImageSize();
            if (size == null) return;
            CreatePng(size.Value, size.Value, imageName);
        }

        private void ItemCreateMobileAppOnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            // Here the size prompt comes before the key check, so a missing key is noticed only
            // after the user has entered a size.
            var baseSize = GetCustomImageSize();
            if (baseSize == null) return;
            var b = baseSize.Value;

            var imageName = (sender as MenuItem)?.Tag as string;
            if (string.IsNullOrWhiteSpace(imageName)) return;

            // Android density sizes from base b, with 1.5x truncated by the int cast. For example,
            // b=24 gives 36, 48, 72 and 96, and b=25 gives 37 for hdpi.
            var andSizes = new Dictionary<string, int>
            {
                {"hdpi", (int) (b * 1.5)},
                {"xhdpi", b * 2},
                {"xxhdpi", b * 3},
                {"xxxhdpi", b * 4},
            };

            var iosSizes = new Dictionary<string, int>
            {
                {"", b},
                {"@2x", b * 2},
                {"@3x", b * 3}
            };

            var dialog = new System.Windows.Forms.FolderBrowserDialog();
            dialog.Description = "Select a destination folder.";
            string folderPath;
            using (var result = dialog)
            {
                // The dialog result itself is not inspected; an empty or nonexistent selected path
                // stops the export at the check below.
                result.ShowDialog();
                folderPath = result.SelectedPath;
            }
            if (string.IsNullOrWhiteSpace(folderPath) || !Directory.Exists(folderPath)) return;

            // The image is resolved once and reused for all seven outputs. These calls use the
            // ImageSource overload, so file names carry no size suffix, unlike the string
            // overload.
            var imageSource = ImageResourceHelper.GetImageSource(imageName);
            foreach (var andSize in andSizes)
            {
                var andFolderPath = Path.Combine(folderPath, "Android", "drawable-" + andSize.Key);
                // CreateDirectory also creates the intermediate Android folder when it is missing.
                if (!Directory.Exists(andFolderPath)) Directory.CreateDirectory(andFolderPath);

                CreatePng(andSize.Value, andSize.Value, imageSource, Path.Combine(andFolderPath, imageName + ".png"));
            }

            foreach (var iosSize in iosSizes)
            {
                var iosFolderPath = Path.Combine(folderPath, "iOS");
                if (!Directory.Exists(iosFolderPath)) Directory.CreateDirectory(iosFolderPath);

                CreatePng(iosSize.Value, iosSize.Value, imageSource, Path.Combine(iosFolderPath, imageName + iosSize.Key + ".png"));
            }
        }

        /// <summary>
        /// Without folderPath, prompts with a default name of key_WxH.png; a cancel leaves the name
        /// empty and returns. With folderPath, it writes there without asking and overwrites any
        /// file of that name. For example, key "Save" at 32 gives Save_32x32.png.
        /// </summary>
        private static void CreatePng(int desiredWidth, int desiredHeight, string imageName, string folderPath = null)
        {
            var outputFilename = "";
            if (folderPath == null)
            {
                var dialog = new SaveFileDialog {Filter = "PNG images (*.png)|*.png", DefaultExt = ".png", FileName = $"{imageName}_{desiredWidth}x{desiredHeight}.png"};

                var result = dialog.ShowDialog();
                if (result == true) outputFilename = dialog.FileName;
            }
            else
            {
                outputFilename = Path.Combine(folderPath, $"{imageName}_{desiredWidth}x{desiredHeight}.png");
            }

            // Checked before resolving the image, so a cancelled dialog does no rendering work.
            if (String.IsNullOrWhiteSpace(outputFilename)) return;
            var imageSource = ImageResourceHelper.GetImageSource(imageName);
            CreatePng(desiredWidth, desiredHeight, imageSource, outputFilename);
        }

        /// <summary>
        /// Same prompt-or-folder rule as CreatePng, writing key.svg. The header width, height and
        /// viewBox come from the DrawingImage size, formatted with the invariant culture so
        /// decimals use a dot. The body comes from the image's DrawingGroup.
        /// </summary>
        private static void CreateSvg(string imageName, string folderPath = null)
        {
            var outputFilename = "";
            if (folderPath == null)
            {
                var dialog = new SaveFileDialog {Filter = "SVG images (*.svg)|*.svg", DefaultExt = ".svg", FileName = imageName + ".svg"};
                var result = dialog.ShowDialog();
                if (result == true) outputFilename = dialog.FileName;
            }
            else
            {
                outputFilename = Path.Combine(folderPath, imageName + ".svg");
            }

            if (String.IsNullOrWhiteSpace(outputFilename)) return;
            // The output file is created before the type check below, so returning there still
            // leaves it on disk, empty.
            using (StreamWriter file = new StreamWriter(outputFilename))
            {
                var d = ImageResourceHelper.GetImageSource(imageName) as DrawingImage;
                // Only DrawingImage sources can be converted; bitmap-based images produce no SVG
                // content.
                if (d == null) return;

                string height = d.Height.ToString(CultureInfo.InvariantCulture);
                string width = d.Width.ToString(CultureInfo.InvariantCulture);
                file.WriteLine
                (
                    "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?>\r\n" +
                    "<svg\r\n" +
                    " xmlns:dc=\"http://purl.org/dc/elements/1.1/\"\r\n" +
                    " xmlns:cc=\"http://creativecommons.org/ns#\"\r\n" +
                    " xmlns:rdf=\"http://www.w3.org/1999/02/22-rdf-syntax-ns#\"\r\n" +
                    " xmlns:svg=\"http://www.w3.org/2000/svg\"\r\n" +
                    " xmlns=\"http://www.w3.org/2000/svg\"\r\n" +
                    " id=\"svg\"\r\n" +
                    " version=\"1.1\"\r\n" +
                    " overflow=\"visible\""
                );
                file.WriteLine(" width=\"" + width + "\"");
                file.WriteLine(" height=\"" + height + "\"");
                file.WriteLine(" viewBox=\"0 0 " + width + " " + height + "\" >");
                file.WriteLine
                (
                    "  <metadata\r\n" +
                    "    id=\"metadata29\">\r\n" +
                    "    <rdf:RDF>\r\n" +
                    "      <cc:Work\r\n" +
                    "        rdf:about=\"\">\r\n" +
                    "        <dc:format>image/svg+xml</dc:format>\r\n" +
                    "        <dc:type\r\n" +
                    "          rdf:resource=\"http://purl.org/dc/dcmitype/StillImage\" />\r\n" +
                    "      </cc:Work>\r\n" +
                    "    </rdf:RDF>\r\n" +
                    "  </metadata>\r\n  "
                );
                var group = d.Drawing as DrawingGroup;
                // The counter starts at 1 and is passed by ref through the whole recursion, so
                // path, group and gradient ids stay distinct across the document.
                var i = 1;
                CreateSvgDrawingGroup(file, group, ref i);
                file.WriteLine("</svg>");
            }
        }

        /// <summary>
        /// Writes each child in order: nested groups recurse, ImageDrawings become nested svg
        /// elements, and GeometryDrawings become paths. width, height and length are local to each
        /// call, so the first ImageDrawing in a group sets the reference frame for the later images
        /// in that same group.
        /// </summary>
        private static void CreateSvgDrawingGroup(StreamWriter file, DrawingGroup group, ref int i)
        {
            // A null group ends the call quietly; CreateSvg can pass null when the image's Drawing
            // is not a DrawingGroup.
            if (group?.Children == null) return;
            double width = 0;
            double height = 0;
            double length = 0;
            foreach (var drawing in group.Children)
            {
                if (drawing is DrawingGroup)
                {
                    CreateSvgDrawingGroup(file, drawing as DrawingGroup, ref i);
                }
                else if (drawing is ImageDrawing)
                {
                    var id = drawing as ImageDrawing;
                    var idImageSource = id.ImageSource as DrawingImage;
                    var idImageGroup = idImageSource?.Drawing as DrawingGroup;
                    // Only image drawings whose source is itself a vector DrawingGroup are
                    // exported; others are skipped without using an id.
                    if (idImageGroup == null) continue;

                    var imageWidth = idImageSource.Width.ToString(CultureInfo.InvariantCulture);
                    var imageHeight = idImageSource.Height.ToString(CultureInfo.InvariantCulture);

                    var rect = id.Rect;
                    string viewBox;
                    if (width == 0 && height == 0)
                    {
                        // The first image becomes the reference: its rect size is remembered,
                        // length is its longer side, and its own viewBox spans the full image.
                        width = rect.Width;
                        height = rect.Height;
                        length = Math.Max(rect.Width, rect.Height);
                        viewBox = "0 0 " + imageWidth + ", " + imageHeight;
                    }
                    else
                    {
                        var diffWidth = 0.0;
                        var diffHeight = 0.0;

                        // For a non-square reference, the shorter axis is offset to center it. For
                        // example, a reference of 100x50 gives length 100 and diffHeight 25.
                        if (width < height) diffWidth = (height - width) / 2;
                        if (height < width) diffHeight = (width - height) / 2;

                        // Positions and sizes are normalized by length, then the viewBox is scaled
                        // and shifted so the image lands at its rect. For example, with a 100x100
                        // reference, rect (50,50,50,50) and a 16x16 source: point 0.5,0.5 and size
                        // 0.5 give viewBox "-16 -16 32 32", which puts the image in the
                        // lower-right quarter.
                        var pointX = (rect.Left + diffWidth) / length;
                        var pointY = (rect.Top + diffHeight) / length;
                        var sizeWidth = rect.Width / length;
                        var sizeHeight = rect.Height / length;

                        var viewWidth = idImageSource.Width / sizeWidth;
                        var viewHeight = idImageSource.Height / sizeHeight;
                        var viewX = viewWidth * pointX * -1;
                        var viewY = viewHeight * pointY * -1;

                        viewBox = viewX.ToString(CultureInfo.InvariantCulture) + " " + viewY.ToString(CultureInfo.InvariantCulture) + " " + viewWidth.ToString(CultureInfo.InvariantCulture) + " " + viewHeight.ToString(CultureInfo.InvariantCulture);
                    }

                    // Opens three nested svg elements. The image's own drawing is written inside
                    // them, and the three are closed below.
                    file.WriteLine("  <svg viewBox=\"" + viewBox + "\"><svg width=\"" + imageWidth + "\" height=\"" + imageHeight + "\"><svg>");
                    CreateSvgDrawingGroup(file, idImageGroup, ref i);


                    file.WriteLine("  </svg></svg></svg>");

                    // One id is used per exported image drawing.
                    i++;
                }
                else
                {
                    var g = drawing as GeometryDrawing;
                    if (g != null)
                    {
                        var solidColorBrush = g.Brush as SolidColorBrush;
                        if (solidColorBrush != null)
                        {
                            // Color.ToString gives #AARRGGBB, so removing "#FF" drops the alpha
                            // only for opaque colors: #FF1A2B3C becomes #1A2B3C, while #801A2B3C
                            // stays as it is. The F1 fill-rule prefix of the geometry's path
                            // markup is removed because the path already states fill-rule.
                            file.WriteLine(String.Format("  <path id=\"path{0}\" fill=\"{1}\" fill-rule=\"nonzero\" d=\"{2}\" />", i, solidColorBrush.Color.ToString().Replace("#FF", "#"),
                                g.Geometry.ToString(CultureInfo.InvariantCulture).Replace("F1", "")));
                        }


                        var gradientBrush = g.Brush as LinearGradientBrush;
                        if (gradientBrush != null)
                        {
                            var matrix = gradientBrush.Transform as MatrixTransform;
                            // Gradients are exported only with a MatrixTransform and exactly two
                            // stops. Otherwise continue skips the drawing, and the id increment as
                            // well.
                            if (matrix == null) continue;
                            var offsets = gradientBrush.GradientStops;
                            if (offsets == null || offsets.Count != 2) continue;

                            // Matrix.ToString with the invariant culture yields
                            // "m11,m12,m21,m22,offsetX,offsetY", the same a,b,c,d,e,f order as SVG
                            // matrix(). Both stops take their opacity from the brush Opacity, not
                            // from their colors.
                            file.WriteLine(String.Format("  <g id=\"g{0}\"><defs id=\"defs{1}\"><linearGradient gradientTransform=\"matrix({2})\" y2=\"{3}\" x2=\"{4}\" y1=\"{5}\" x1=\"{6}\" gradientUnits=\"userSpaceOnUse\" id=\"id_idm{7}\"><stop id=\"stop{8}1\" stop-color=\"{9}\" stop-opacity=\"{10}\" offset=\"{11}\"/><stop id=\"stop{12}2\" stop-color=\"{13}\" stop-opacity=\"{14}\" offset=\"{15}\"/></linearGradient></defs>",
                                i,
                                i,
                                matrix.Value.ToString(CultureInfo.InvariantCulture),
                                gradientBrush.EndPoint.Y.ToString(CultureInfo.InvariantCulture),
                                gradientBrush.EndPoint.X.ToString(CultureInfo.InvariantCulture),
                                gradientBrush.StartPoint.Y.ToString(CultureInfo.InvariantCulture),
                                gradientBrush.StartPoint.X.ToString(CultureInfo.InvariantCulture),
                                i,
                                i,
                                offsets[0].Color.ToString().Replace("#FF", "#"),
                                gradientBrush.Opacity.ToString(CultureInfo.InvariantCulture),
                                offsets[0].Offset.ToString(CultureInfo.InvariantCulture),

                                i,
                                offsets[1].Color.ToString().Replace("#FF", "#"),
                                gradientBrush.Opacity.ToString(CultureInfo.InvariantCulture),
                                offsets[1].Offset.ToString(CultureInfo.InvariantCulture))
                            );

                            file.WriteLine(String.Format("    <path id=\"path{0}\" fill=\"url(#id_idm{1})\" fill-rule=\"nonzero\" d=\"{2}\" /></g>", i, i,
                                g.Geometry.ToString(CultureInfo.InvariantCulture).Replace("F1", "")));
                        }

                        // Incremented for every GeometryDrawing, including ones whose brush type
                        // wrote nothing.
                        i++;
                    }
                }
            }
        }

        /// <summary>
        /// Fits the source into the target box while keeping its aspect ratio, centers it, and
        /// renders at 96 DPI into a Pbgra32 bitmap, so unused areas stay transparent. For example,
        /// a 200x100 source into 64x64 gives h=32, drawn at (0,16). FileMode.Create overwrites any
        /// existing file.
        /// </summary>
        public static void CreatePng(int desiredWidth, int desiredHeight, ImageSource imgSrc, string outputFilename)
        {
            if (imgSrc == null)
            {
                MessageBox.Show("Image could not be loaded");
                return;
            }

            double w = desiredWidth;
            double h = desiredHeight;

            //for non square bitmaps determine the size that is for sure in the aviable rectangle
            if (imgSrc.Width > imgSrc.Height)
            {
                var heightFactor = imgSrc.Height / imgSrc.Width;
                h *= heightFactor;
            }
            else if (imgSrc.Width < imgSrc.Height)
            {
                var widthFactor = imgSrc.Width / imgSrc.Height;
                w *= widthFactor;
            }

            // This Image only carries the source for DrawImage. Drawing uses the unrounded w and
            // h, while the offset point is rounded to whole pixels.
            var image = new Image
            {
                Width = Math.Round(w),
                Height = Math.Round(h),
                Source = imgSrc
            };

            var stream = new FileStream(outputFilename, FileMode.Create);
            var drawingVisual = new DrawingVisual();
            var drawingContext = drawingVisual.RenderOpen();
            var point = new Point((int) Math.Round((desiredWidth - w) / 2), (int) Math.Round((desiredHeight - h) / 2));
            drawingContext.DrawImage(image.Source, new Rect(point, new Size(w, h)));
            drawingContext.Close();
            var bmp = new System.Windows.Media.Imaging.RenderTargetBitmap(desiredWidth, desiredHeight, 96, 96, PixelFormats.Pbgra32);
            bmp.Render(drawingVisual);
            var encoder = new System.Windows.Media.Imaging.PngBitmapEncoder();
            encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(bmp));
            encoder.Save(stream);
            stream.Close();
        }

        private void ExportAll_ButtonClick(object sender, RoutedEventArgs e)
        {
        }

        private void ExportAllClicked(object sender, RoutedEventArgs routedEventArgs)
        {
            // The Tag must be a boxed int; a Tag set as text in XAML is a string, becomes null
            // here and ends the handler. A Tag of 0 is ignored, and -1337 selects the custom size
            // prompt.
            var clickedSize = (sender as MenuItem)?.Tag as int?;
            if (clickedSize == null || clickedSize.Value == 0) return;

            int size;
            if (clickedSize.Value == -1337)
            {
                var result = GetCustomImageSize();
                if (result == null) return;
                size = result.Value;
            }
            else
            {
                size = clickedSize.Value;
            }


            var folderPath = new System.Windows.Forms.FolderBrowserDialog();
            if (folderPath.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;

            ExportImagesRunning.Visibility = Visibility.Visible;
            var path = folderPath.SelectedPath;

            // Writes key_SxS.png for each shown key into the chosen folder, overwriting files of
            // the same name without asking.
            foreach (var imageName in _currentDisplayImageNames) CreatePng(size, size, imageName, path);
            ExportImagesRunning.Visibility = Visibility.Hidden;
        }

        private void ExportAllSvgClicked(object sender, RoutedEventArgs routedEventArgs)
        {
            var folderPath = new System.Windows.Forms.FolderBrowserDialog();
            if (folderPath.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;

            ExportImagesRunning.Visibility = Visibility.Visible;
            var path = folderPath.SelectedPath;

            // Writes key.svg for each shown key and an icons.html index showing each one at 64px.
            // The index uses relative src paths, so it works only next to the SVG files.
            using (StreamWriter file = new StreamWriter(Path.Combine(path, "icons.html")))
            {
                foreach (var imageName in _currentDisplayImageNames)
                {
                    CreateSvg(imageName, path);
                    file.WriteLine("<img width=\"64px\" height=\"64px\" src=\"" + imageName + ".svg\" title=\"" + imageName + "\" alt=\"" + imageName + "\" />");
                }
            }

            ExportImagesRunning.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Prefills 64 and returns the entered number only when the dialog is confirmed and the
        /// value is at least 16. Cancel returns null. Unparsable text sets size to 0 and also
        /// returns null. For example, "48" gives 48, while "10" or "abc" give null.
        /// </summary>
        private int? GetCustomImageSize()
        {
            var size = 64;
            var sizeWindow = new InputWindow {ResponseText = size.ToString()};
            var result = sizeWindow.ShowDialog();
            if (result == true)
            {
                int.TryParse(sizeWindow.ResponseText, out size);
                if (size >= 16) return size;
            }

            return null;
        }
    }
}
