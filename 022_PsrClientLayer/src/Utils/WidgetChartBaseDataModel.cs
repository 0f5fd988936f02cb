/*
 * Abstract base for chart widget models. Subclasses load data in Initialize, rebuild
 * WidgetChartPoints in RefreshWidgetChartPoints and report DataAvailable, and the base raises a
 * change notification whenever the point sequence is replaced. The base also builds localized
 * lookup tables for chart types and time periods, plus gallery items with icons for picking a
 * chart type. Each table is built from every enum value on first access and kept for the life of
 * the instance.
 */
using System;
using System.Collections.Generic;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Base;
using PsrClientLayer.Extensions;
using AlleLio.Language;

namespace PsrClientLayer.Utils
{
    public abstract class WidgetChartBaseDataModel : PsrModelBase
    {
        private IEnumerable<WidgetChartPoint> _widgetChartPoints;

        public IEnumerable<WidgetChartPoint> WidgetChartPoints
        {
            get { return _widgetChartPoints; }
            set
            {
                _widgetChartPoints = value;
                // Only replacing the whole sequence notifies bindings; this setter raises nothing
                // for changes inside an existing sequence.
                OnPropertyChanged("WidgetChartPoints");
            }
        }

        /// <summary>
        /// The finished callback is optional, so callers may omit it; when and with what exception
        /// it is invoked is left to each subclass.
        /// </summary>
        public abstract void Initialize(Action<Exception> finished = null);

        public abstract void RefreshWidgetChartPoints(bool showRest = true);

        public abstract bool DataAvailable();

        public virtual WidgetSettingsChartBase Settings { get; set; }

        private Dictionary<WidgetChartType, string> _widgetChartTypeDictionary;
        public Dictionary<WidgetChartType, string> WidgetChartTypeDictionary
        {
            get
            {
                // Built once per instance. Each enum value maps to the resource string named after
                // it, so WidgetChartTypeGrid is looked up under "WidgetChartTypeGrid" in
                // WidgetOptionsResource.
                if (_widgetChartTypeDictionary != null)
                    return _widgetChartTypeDictionary;

                _widgetChartTypeDictionary = new Dictionary<WidgetChartType, string>();
                foreach (WidgetChartType value in Enum.GetValues(typeof(WidgetChartType)))
                {
                    _widgetChartTypeDictionary.Add(value, LanguageHelper.GetStringResourceByName(value.ToString(), typeof(WidgetOptionsResource)));
                }

                return _widgetChartTypeDictionary;
            }
        }

        private List<BarItemBinding> _widgetChartTypeGalleryItems;
        public virtual List<BarItemBinding> WidgetChartTypeGalleryItems
        {
            get
            {
                if (_widgetChartTypeGalleryItems != null)
                    return _widgetChartTypeGalleryItems;

                _widgetChartTypeGalleryItems = new List<BarItemBinding>();

                foreach (WidgetChartType value in Enum.GetValues(typeof(WidgetChartType)))
                {
                    // Item keeps the enum value itself, so a chosen gallery entry can be mapped
                    // back to its chart type.
                    var newValue = new BarItemBinding
                    {
                        Caption = LanguageHelper.GetStringResourceByName(value.ToString(), typeof(WidgetOptionsResource)),
                        Item = value
                    };
                    // A chart type not listed in this switch still gets a caption and Item, but
                    // its Icon stays unset.
                    switch (value)
                    {
                        case WidgetChartType.WidgetChartTypePieSeries2D:
                            newValue.Icon = ImageResourceHelper.GetImageSource("ImageChartPieMulti");
                            break;
                        case WidgetChartType.WidgetChartTypeXyDiagram2D:
                            newValue.Icon = ImageResourceHelper.GetImageSource("ImageChartBarMulti");
                            break;
                        case WidgetChartType.WidgetChartTypeXyDiagram2DArea:
                            newValue.Icon = ImageResourceHelper.GetImageSource("ImageChartAreaMulti");
                            break;
                        case WidgetChartType.WidgetChartTypeGrid:
                            newValue.Icon = ImageResourceHelper.GetImageSource("ImageChartList");
                            break;
                    }

                    _widgetChartTypeGalleryItems.Add(newValue);
                }

                return _widgetChartTypeGalleryItems;
            }
        }

        private Dictionary<ListFilterTimePeriod, string> _listFilterTimePeriodDictionary;

        public Dictionary<ListFilterTimePeriod, string> ListFilterTimePeriodDictionary
        {
            get
            {
                if (_listFilterTimePeriodDictionary != null)
                    return _listFilterTimePeriodDictionary;

                // Built in the same way as the chart-type table: one resource string per
                // time-period value, looked up by the value's name.
                _listFilterTimePeriodDictionary = new Dictionary<ListFilterTimePeriod, string>();
                foreach (ListFilterTimePeriod value in Enum.GetValues(typeof(ListFilterTimePeriod)))
                {
                    _listFilterTimePeriodDictionary.Add(value, LanguageHelper.GetStringResourceByName(value.ToString(), typeof(WidgetOptionsResource)));
                }

                return _listFilterTimePeriodDictionary;
            }
        }
    }
}
