/*
 * Renders a set of data tags as one row of colored Border elements in a single-row UniformGrid.
 * Assigning DataTags triggers CreateTags, which clears the items and resolves the tags against the
 * session's tag list through FillDataTags, up to TagElementCount of them. It then builds one
 * Border per resolved tag with CreateTagElement. With ShowTagName each Border holds the tag name
 * over its color, with a darker outline; otherwise it is a plain color swatch whose tooltip is the
 * name. The constructor subscribes to tag edit events, so that editing a tag this control shows
 * rebuilds the row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using PsrBaseTheme;
using PsrClientLayer;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Singletons;
using QuaveVia.PsrService;
using PsrWpfClient.Wpf.Converter;

namespace PsrWpfClient.Wpf.Controls
{
    public class TagListUserControl : ItemsControl
    {
        private const int DefaultTagElementCount = 3;
        private const int DefaultTagElementMargin = 4;
        private const bool DefaultShowTagName = false;
        private const int ShowTagNameLeftBoder = 1;
        private const int ShowTagNameRightBoder = 1;

        public static readonly DependencyProperty DataTagsProperty = DependencyProperty.Register(
            nameof(DataTags),
            typeof(List<JalrotorDataTag>),
            typeof(TagListUserControl),
            new UIPropertyMetadata(DataTagsChanged));

        public static readonly DependencyProperty TagElementCountProperty = DependencyProperty.Register(
            nameof(TagElementCount),
            typeof(int),
            typeof(TagListUserControl),
            new UIPropertyMetadata(DefaultTagElementCount));
            
        public static readonly DependencyProperty TagElementMarginProperty = DependencyProperty.Register(
            nameof(TagElementMargin),
            typeof(int),
            typeof(TagListUserControl),
            new UIPropertyMetadata(DefaultTagElementMargin));

        public static readonly DependencyProperty ShowTagNameProperty = DependencyProperty.Register(
            nameof(ShowTagName),
            typeof(bool),
            typeof(TagListUserControl),
            new UIPropertyMetadata(DefaultShowTagName));

        public TagListUserControl()
        {
            // A single-row UniformGrid gives every tag element an equal share of the width.
            var factory = new FrameworkElementFactory(typeof(UniformGrid));
            factory.SetValue(Panel.IsItemsHostProperty, true);
            factory.SetValue(UniformGrid.RowsProperty, 1);
            var panelTemplate = new ItemsPanelTemplate(factory);
            ItemsPanel = panelTemplate;
            // If the session has no aggregator, nothing is subscribed and tag edits do not refresh
            // this control.
            PsrClientLayer.CurrentSession.Aggregators?.SubscribeEditEvent<JalrotorTag>(OnTagChanged);
        }

        public List<JalrotorDataTag> DataTags
        {
            get => (List<JalrotorDataTag>)GetValue(DataTagsProperty);
            set => SetValue(DataTagsProperty, value);
        }
        public int TagElementCount
        {
            get => (int)GetValue(TagElementCountProperty);
            set => SetValue(TagElementCountProperty, value);
        }
        public int TagElementMargin
        {
            get => (int)GetValue(TagElementMarginProperty);
            set => SetValue(TagElementMarginProperty, value);
        }
        public bool ShowTagName
        {
            get => (bool)GetValue(ShowTagNameProperty);
            set => SetValue(ShowTagNameProperty, value);
        }

        private static void DataTagsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TagListUserControl)d).CreateTags();
        }

        /// <summary>
        /// Keeps only tags whose TagId exists in the session tag list and writes the resolved Tag
        /// onto the caller's objects. For example, with maxCount 3 and five tags of which the
        /// second is unknown, it returns the 1st, 3rd and 4th and stops there.
        /// </summary>
        private static List<JalrotorDataTag> FillDataTags(IReadOnlyCollection<JalrotorDataTag> dataTags, int maxCount)
        {
            if (dataTags == null || dataTags.Count == 0)
            {
                return new List<JalrotorDataTag>();
            }
            var tagsList = SingletonTagsList.GetInstance(App.Client.SessionId);
            var items = new List<JalrotorDataTag>();

            TagBinding binding;

            foreach (var item in dataTags)
            {
                // TryGetValue leaves binding null for an unknown id, so the check below skips that
                // tag.
                tagsList.TagsList.TryGetValue(item.TagId, out binding);
                if (binding != null)
                {
                    item.Tag = binding.Tag;
                    items.Add(item);

                    if (items.Count == maxCount)
                    {
                        break;
                    }
                }
            }
            return items;
        }

        private void CreateTags()
        {
            var dataTags = DataTags;

            Items.Clear();
            if (dataTags != null && dataTags.Count > 0)
            {
                // NaN is the unset (Auto) width, so tags are built unless an explicit width of
                // zero leaves no room.
                if (double.IsNaN(Width) || double.IsInfinity(Width) || Width > 0.0)
                {
                    var filledTags = FillDataTags(dataTags, TagElementCount);
                    if (filledTags.Count > 0)
                    {
                        for (var i = 0; i < filledTags.Count; i++)
                        {
                            var tagElement = CreateTagElement(filledTags[i]);

                            // Only gaps between neighbours get a right margin. With three tags and
                            // the default margin of 4, the first two get 4 and the last gets 0.
                            if (ShowTagName && i < filledTags.Count - 1)
                            {
                                tagElement.Margin = new Thickness(0, 0, TagElementMargin, 0);
                            }
                            // A tag that CreateTagElement rejects is still added here as a null
                            // item.
                            Items.Add(tagElement);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when the tag is unresolved or its color cannot be turned into a
        /// SolidColorBrush.
        /// </summary>
        private Border CreateTagElement(JalrotorDataTag tag)
        {
            if (tag?.Tag == null)
            {
                return null;
            }

            SolidColorBrush brush;
            // When names are shown, color 0 gets Gray, which keeps the null check below from
            // dropping the tag. The Background is only set further down for non-zero colors.
            if (ShowTagName && tag.Tag.Color == 0)
            {
                brush = Brushes.Gray;
            }
            else
            {
                brush = new IntegerToBrushConverter().Convert(tag.Tag.Color, null, null, null) as SolidColorBrush;
            }

            if (brush == null)
            {
                return null;
            }

            var borderElement = new Border()
            {
                BorderThickness = new Thickness(0),
                ToolTip = tag.Tag.Name
            };

            if (ShowTagName)
            {
                var converter = new StringToStringWithoutTrailingBreaksConverter();
                var convertedDescription = converter.Convert(tag.Tag.Description, null, null, null);
                // When names are shown, the tooltip becomes the description with trailing breaks
                // removed, or nothing if the description is blank.
                borderElement.ToolTip = string.IsNullOrWhiteSpace(tag.Tag.Description) ? null : convertedDescription;
                var textBlock = new TextBlock
                {
                    Text = tag.Tag.Name,
                    TextTrimming = TextTrimming.CharacterEllipsis,
                    VerticalAlignment = VerticalAlignment.Center,
                    HorizontalAlignment = HorizontalAlignment.Left,
                    Padding = new Thickness(5, 0, 0, 0)
                };
                var border = System.Drawing.Color.FromArgb(tag.Tag.Color);
                // ControlPaint.Dark produces a darker shade of the tag color for the outline.
                border = System.Windows.Forms.ControlPaint.Dark(border);//darker border color
                var borderBrush = (new IntegerToBrushConverter().Convert
                    (border.ToArgb(), null, null, null) as SolidColorBrush);
                borderElement.BorderBrush = borderBrush;
                borderElement.BorderThickness = new Thickness(1, 1, 1, 1);

                //gray background(compatibility with old tags)
                if (tag.Tag.Color != 0)
                {
                    //color contrast measured by luminousity
                    //https://www.w3.org/TR/WCAG20-TECHS/G17.html#G17-tests
                    var luminousity = (0.2126 * brush.Color.ScR) + (0.7152 * brush.Color.ScG) + (0.0722 * brush.Color.ScB);
                    // ScR, ScG and ScB are linear channels from 0 to 1. Pure yellow gives 0.2126 +
                    // 0.7152 = 0.93, so the text is Black; pure blue gives 0.07, so it is
                    // GhostWhite.
                    textBlock.Foreground = luminousity < 0.5 ? Brushes.GhostWhite : Brushes.Black;
                    borderElement.Background = brush;
                }
                borderElement.Child = textBlock;
                BorderThickness = new Thickness(0);

                return borderElement;
            }
            borderElement.Background = brush;
            return borderElement;
        }

        private void OnTagChanged(JalrotorTag changedTag)
        {
            var dataTags = DataTags;
            if (dataTags == null) return;
            // Rebuilds only when the edited tag's Id matches one of the shown tags. FillDataTags
            // then fetches the current Tag again.
            if (dataTags.Any(d=> d.TagId == changedTag.Id))
            {
                CreateTags();
            }
        }
    }

}
