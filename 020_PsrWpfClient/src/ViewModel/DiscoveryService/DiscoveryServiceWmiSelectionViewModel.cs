using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using AlleRo;
using PsrClientLayer.Models;
using QuaveVia.PsrService;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.Wpf.Commands;

namespace PsrWpfClient.ViewModel.DiscoveryService
{
    /// <summary>
    /// Dialog content to pick the WMI classes a discovery task reads; selectionFinished gets one
    /// instruction per chosen class, or null when cancelled.
    /// </summary>
    public class DiscoveryServiceWmiSelectionViewModel : PsrViewModelBase
    {
        private readonly Action<IList<WmiInstruction>> _selectionFinished;

        public DiscoveryServiceWmiSelectionViewModel(Action<IList<WmiInstruction>> selectionFinished)
        {
            _selectionFinished = selectionFinished;
            WmiClasses = new ObservableCollection<WmiClass>(Enum.GetValues(typeof(WmiClass)).Cast<WmiClass>());
            OkCommand = new PsrDelegateCommand(() => _selectionFinished?.Invoke(SelectedWmiClasses
                .Select(c => new WmiInstruction { WmiClass = c, DisplayName = DiscoveryServiceListModel.GetDisplayTextOfWmiClass(c), SelectedFields = new List<string>() })
                .ToList()));
            CancelCommand = new PsrDelegateCommand(() => _selectionFinished?.Invoke(null));
        }

        public ObservableCollection<WmiClass> WmiClasses { get; }

        public ObservableCollection<WmiClass> SelectedWmiClasses { get; } = new ObservableCollection<WmiClass>();

        public PsrDelegateCommand OkCommand { get; }

        public PsrDelegateCommand CancelCommand { get; }
    }
}
