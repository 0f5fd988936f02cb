using System;
using System.Collections.ObjectModel;
using PsrClientLayer.Base;
using PsrClientLayer.Handler;
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects
{
    /// <summary>
    /// Binds one data right of a legitimate.
    /// </summary>
    public class DataRightBinding : PsrBindableBase
    {
        public DataRightBinding(JalrotorDataRight dataRight)
        {
            DataRight = dataRight;
        }

        private JalrotorDataRight _dataRight;
        public JalrotorDataRight DataRight
        {
            get => _dataRight;
            set => SetProperty(ref _dataRight, value);
        }
    }
}
