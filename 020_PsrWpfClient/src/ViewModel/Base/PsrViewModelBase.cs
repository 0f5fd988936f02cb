using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using DevExpress.Mvvm;
using PsrClientLayer.Base;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Enums;
using PsrClientLayer.Singletons;
using AlleLio.Language;
using BridaTix.Helpers;
using PsrWpfClient.Utils;

namespace PsrWpfClient.ViewModel.Base
{
    /// <summary>
    /// Base of the client's view models; each one is disposed by whoever closes its view.
    /// </summary>
    public abstract class PsrViewModelBase : ViewModelBase, IDisposable
    {
        protected PsrViewModelBase()
        {
        }

        /// <summary>
        /// All callers pass no id.
        /// </summary>
        protected PsrViewModelBase(Guid? id) : this()
        {
        }

        /// <summary>
        /// How the tab of this view model is built again when the last tabs are restored (see
        /// DocumentOptionWpfHelper); null for view models that are not restored.
        /// </summary>
        public DocumentOption Option { get; private set; }

        /// <summary>
        /// Records the constructor arguments of this view model so that its tab can be restored.
        /// </summary>
        protected void AddTabDocumentOptions(params object[] constructorParameters)
        {
            Option = new DocumentOption
            {
                ViewModel = GetType().FullName,
                ConstructorParameters = constructorParameters.ToList(),
                ConstructorTypes = constructorParameters.Select(p => p?.GetType()).ToList()
            };
        }

        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            return base.SetProperty(ref storage, value, propertyName);
        }

        /// <summary>
        /// Asks whether the changes of the edited document may be discarded.
        /// </summary>
        protected bool AskIfDocumentClosingIsAllowed()
        {
            var isAllowed = false;
            JalrotorMessageBoxHelper.ShowDialog(BaseModuleViewModelResource.CloseEditedDocumentMessage, BaseModuleViewModelResource.CloseEditedDocumentTitle,
                MessageBoxButton.YesNo, MessageBoxImage.Question, OptionWpfHelper.ApplicationUiScale, () => isAllowed = true);
            return isAllowed;
        }

        protected static void RunOnUiThread(Action action)
        {
            PsrBindableBase.RunOnUiThread(action);
        }

        protected Task RunProgressTask(string taskName, PsrAction psrAction, PsrActionType psrActionType, Action<ProgressTask> action, ProgressBehaviour progressBehaviour = null, int progressMaxValue = 0)
            => SingletonTaskManager.Instance.RunProgressTask(taskName, psrAction, psrActionType, action, progressBehaviour, progressMaxValue);

        protected Task RunMultiProgressTask<T>(string taskName, PsrAction psrAction, PsrActionType psrActionType, IList<T> dataList,
            Action<T, ILoopHandle<T>> loopAction, ProgressMultiTaskBehaviour<T> progressMultiTaskBehaviour = null)
            => SingletonTaskManager.Instance.RunMultiProgressTask(taskName, psrAction, psrActionType, dataList, loopAction, progressMultiTaskBehaviour);

        /// <summary>
        /// Called by the main window when options have changed; changedOptions holds their names.
        /// </summary>
        internal virtual void OnOptionsChanged(List<string> changedOptions)
        {
        }

        /// <summary>
        /// Called periodically for view models that refresh their data.
        /// </summary>
        internal virtual void OnRefreshTimer()
        {
        }

        public virtual void Dispose()
        {
        }
    }
}
