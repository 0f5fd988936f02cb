/*
 * Connects a pattern-entry control to caller callbacks inside a dialog. ShowPatternInput creates a
 * dialog service, builds the view model with the service's Close as its close action, and shows
 * it. The control's error and finished events reach the view model through two commands. An error
 * is passed to the caller while the dialog stays open; a finished pattern is passed on and then
 * closes the dialog.
 */
using System;
using DevExpress.Mvvm;
using AlleLio.Language;
using static BridaTix.Controls.JalrotorPatternLogin;
using BridaTix.Dialogs;

namespace BridaTix.ViewModel {
    public class PatternInputViewModel : ViewModelBase, IDisposable {
        private Action<JalrotorPatternErrorEventArgs> _patternErrorOccurred;
        private Action<string> _patternFinished;
        private Action _closeAction;
        private DelegateCommand<JalrotorPatternErrorEventArgs> _patternErrorCommand;
        private DelegateCommand<string> _patternFinishedCommand;

        public DelegateCommand<JalrotorPatternErrorEventArgs> PatternErrorCommand => _patternErrorCommand ??
                                                                                (_patternErrorCommand = new DelegateCommand<JalrotorPatternErrorEventArgs>(PatternError));

        public DelegateCommand<string> PatternFinishedCommand => _patternFinishedCommand ??
                                                                 (_patternFinishedCommand = new DelegateCommand<string>(PatternFinished));

        public PatternInputViewModel(Action<JalrotorPatternErrorEventArgs> patternErrorOccurred, Action<string> patternFinished, Action closeAction) {
            _patternErrorOccurred = patternErrorOccurred;
            _patternFinished = patternFinished;
            _closeAction = closeAction;
        }

        private void PatternError(JalrotorPatternErrorEventArgs args) {
            _patternErrorOccurred?.Invoke(args);
        }

        private void PatternFinished(string newPassword) {
            // The callback runs before closing, so the caller gets the pattern while the dialog
            // still exists; a null callback is skipped and the dialog still closes.
            _patternFinished?.Invoke(newPassword);
            _closeAction?.Invoke();
        }

        public void Dispose() { }

        public static void ShowPatternInput(Action<JalrotorPatternErrorEventArgs> patternErrorOccurred, Action<string> patternFinished, double scale = 1) {
            // The using blocks dispose the service and the view model after ShowDialog returns;
            // the view model's Dispose does nothing.
            using (var wpfUiWindowDialogService = new WpfUiWindowDialogService()) {
                using (var patternInputViewModel = new PatternInputViewModel(patternErrorOccurred, patternFinished, wpfUiWindowDialogService.Close)) {
                    // The title comes from a resource, the dialog options are fixed at 400 and
                    // 440, and the caller's scale, 1 by default, is passed straight to the
                    // service.
                    wpfUiWindowDialogService.ShowDialog(OldMobileSyncWizardViewResource.EnterPatternTitle, patternInputViewModel, scale,
                        new DialogOptions(400, 440));
                }
            }
        }
    }
}
