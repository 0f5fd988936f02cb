/*
 * Wraps one JalrotorData search result and computes its display values from it on every read;
 * Create maps a sequence of results to bindings.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using PsrClientLayer.Base;
using PsrClientLayer.Utils;
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects
{
    public class DataSearchBinding : PsrBindableBase
    {
        #region Public Properties

        private JalrotorData _data;
        /* Public property Data */
        public JalrotorData Data
        {
            get => _data;
            set => SetProperty(ref _data, value);
        }

        /// <summary>
        /// These getters have no backing fields and read Data each time, so they need Data to be
        /// non-null; SetProperty notifies only Data itself.
        /// </summary>
        public string DisplayType => Data.GetType().ToString();
        public string DisplayDataDescription => Data.DataTypeName();
        public string DisplayText => Data.ExtendedDataName();
        /// <summary>
        /// The domain is taken from users, groups or roles only, and any other type gives null.
        /// </summary>
        public string ActiveDirectoryDomain => Data is JalrotorOrganisationUnitUser u ? u.ActiveDirectoryDomain :
                Data is JalrotorOrganisationUnitGroup g ? g.ActiveDirectoryDomain :
                Data is JalrotorRole r ? r.ActiveDirectoryDomain : null;
        public ImageSource DisplayImage => ImageResourceHelper.GetImageSource(Data.GetImageName());
        #endregion


        public DataSearchBinding(JalrotorData data)
        {
            Data = data;
        }

        /// <summary>
        /// This returns null, not an empty list, when the input sequence is null.
        /// </summary>
        public static List<DataSearchBinding> Create(IEnumerable<JalrotorData> datas)
        {
            return datas?.Select(data => new DataSearchBinding(data)).ToList();
        }
    }
}
