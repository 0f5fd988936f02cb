using System;
using System.Collections.ObjectModel;
using PsrClientLayer.Base;
using PsrClientLayer.Handler;
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects
{
    /// <summary>
    /// Binds one option of the option list.
    /// </summary>
    public class OptionsBinding : PsrBindableBase
    {
        public OptionsBinding(JalrotorOption option)
        {
            Option = option;
        }

        private JalrotorOption _option;
        public JalrotorOption Option
        {
            get => _option;
            set => SetProperty(ref _option, value);
        }
    }
}
