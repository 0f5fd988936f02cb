using System;
using System.Collections.Generic;
using DevExpress.Mvvm;
using PsrClientLayer.Models;
using QuaveVia.PsrService;
using PsrWpfClient.ViewModel.Base;

namespace PsrWpfClient.ViewModel.Formulars
{
    /// <summary>
    /// Lets the user pick one formular; selected gets (formular, save as default, option group),
    /// with a null formular when cancelled.
    /// </summary>
    public class FormularSelectionViewModel : PsrViewModelBase
    {
        private readonly Action<JalrotorContainer, bool, JalrotorOptionGroup> _selected;
        private bool _saveAsDefault;
        private JalrotorOptionGroup _optionGroup;

        public FormularSelectionViewModel(List<JalrotorContainer> formulars, Action<JalrotorContainer, bool, JalrotorOptionGroup> selected)
        {
            _selected = selected;
            Model = new FormularSelectionModel(formulars);
            SelectCommand = new DelegateCommand(() => _selected?.Invoke(Model.SelectedFormular?.Container, SaveAsDefault, OptionGroup), () => Model.SelectedFormular != null);
            CancelCommand = new DelegateCommand(() => _selected?.Invoke(null, false, OptionGroup));
        }

        public FormularSelectionModel Model { get; }

        public bool SaveAsDefault { get => _saveAsDefault; set => SetProperty(ref _saveAsDefault, value); }

        public JalrotorOptionGroup OptionGroup { get => _optionGroup; set => SetProperty(ref _optionGroup, value); }

        public DelegateCommand SelectCommand { get; }

        public DelegateCommand CancelCommand { get; }

        public override void Dispose()
        {
            base.Dispose();
            Model.Dispose();
        }
    }
}
