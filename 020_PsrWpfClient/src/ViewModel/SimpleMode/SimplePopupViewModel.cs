using DevExpress.Mvvm;
using BridaTix.Helpers;
using BridaTix.Interfaces;
using System;
using System.ComponentModel.DataAnnotations;

namespace PsrWpfClient.ViewModel.SimpleMode
{
    /// <summary>
    /// Hosts another view model in a popup. When the content implements IMessageBoxCustomContent,
    /// action assignments and closing go to the content instead of being handled here.
    /// </summary>
    public class SimplePopupViewModel : ViewModelBase, IMessageBoxCustomContent
    {
        private ViewModelBase _content;
        private string _title;
        private DelegateCommand _closeCommand;
        private Action _confirmAction = null;
        private Action _cancelAction = null;
        private Action _declineAction = null;
        private Action _closeAction = null;
        private double _popupMinWidth = double.NaN;
        private double _popupMinHeight = double.NaN;
        private double _popupMaxWidth = double.NaN;
        private double _popupMaxHeight = double.NaN;

        /// <summary>
        /// Content is set first so that action setters called after construction can forward to it.
        /// By default the minimum width is NaN, the minimum height is 100 and both maximums are
        /// unbounded.
        /// </summary>
        public SimplePopupViewModel(ViewModelBase content, string title, double minWidth = double.NaN , double minHeight = 100.0, double maxWidth = double.PositiveInfinity, double maxHeight = double.PositiveInfinity)
        {
            Content = content;
            Title = title;
            PopupMinWidth = minWidth;
            PopupMinHeight = minHeight;
            PopupMaxWidth = maxWidth;
            PopupMaxHeight = maxHeight;
        }

        /// <summary>
        /// Content that implements the interface closes itself through its own CloseAction, which
        /// can differ from ours if the content reassigned it. In either branch a null action makes
        /// closing do nothing.
        /// </summary>
        private void Close()
        {
            if(Content is IMessageBoxCustomContent)
            {
                (Content as IMessageBoxCustomContent).CloseAction?.Invoke();
            }
            else
            {
                CloseAction?.Invoke();
            }
        }

        public ViewModelBase Content
        {
            get
            {
                return _content;
            }
            set
            {
                SetProperty(ref _content, value, () => Content);
            }
        }

        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                SetProperty(ref _title, value, () => Title);
            }
        }

        public double PopupMinWidth
        {
            get
            {
                return _popupMinWidth;
            }
            set
            {
                SetProperty(ref _popupMinWidth, value, () => PopupMinWidth);
            }
        }

        public double PopupMinHeight
        {
            get
            {
                return _popupMinHeight;
            }
            set
            {
                SetProperty(ref _popupMinHeight, value, () => PopupMinHeight);
            }
        }

        public double PopupMaxWidth
        {
            get
            {
                return _popupMaxWidth;
            }
            set
            {
                SetProperty(ref _popupMaxWidth, value, () => PopupMaxWidth);
            }
        }

        public double PopupMaxHeight
        {
            get
            {
                return _popupMaxHeight;
            }
            set
            {
                SetProperty(ref _popupMaxHeight, value, () => PopupMaxHeight);
            }
        }

        public DelegateCommand CloseCommand
        {
            get
            {
                // Created on first access and reused afterwards, so every binding gets the same
                // command instance.
                return _closeCommand ?? (_closeCommand = new DelegateCommand(Close));
            }
        }

        public Action ConfirmAction
        {
            get
            {
                return _confirmAction;
            }
            set
            {
                // Forwarding happens only at assignment, so content swapped in later does not
                // receive actions set earlier. Null is forwarded as well and clears the content's
                // action.
                SetProperty(ref _confirmAction, value, () => ConfirmAction);
                if (Content is IMessageBoxCustomContent)
                {
                    (Content as IMessageBoxCustomContent).ConfirmAction = ConfirmAction;
                }
            }
        }

        public Action CancelAction
        {
            get
            {
                return _cancelAction;
            }
            set
            {
                SetProperty(ref _cancelAction, value, () => CancelAction);
                if (Content is IMessageBoxCustomContent)
                {
                    (Content as IMessageBoxCustomContent).CancelAction = CancelAction;
                }
            }
        }

        public Action DeclineAction
        {
            get
            {
                return _declineAction;
            }
            set
            {
                SetProperty(ref _declineAction, value, () => DeclineAction);
                if (Content is IMessageBoxCustomContent)
                {
                    (Content as IMessageBoxCustomContent).DeclineAction = DeclineAction;
                }
            }
        }

        public Action CloseAction
        {
            get
            {
                return _closeAction;
            }
            set
            {
                // Close depends on this forwarding to reach the content's CloseAction.
                SetProperty(ref _closeAction, value, () => CloseAction);
                if (Content is IMessageBoxCustomContent)
                {
                    (Content as IMessageBoxCustomContent).CloseAction = CloseAction;
                }
            }
        }
    }
}
