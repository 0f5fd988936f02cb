/*
 * Base classes for read-only preview view models. The base exposes header and footer view models
 * that subclasses assign, plus a row minimum height that depends on quick view and a footer
 * option; the generic class adds the change-data, initialize and refresh contract.
 */
using PsrWpfClient.Utils;
using PsrWpfClient.ViewModel.Common;

namespace PsrWpfClient.ViewModel.Base
{
    public abstract class PreviewViewModelBase : PsrViewModelBase
    {
        #region Properties

        public DataHeaderViewModel DataHeaderViewModel { get; protected set; }

        public DataFooterViewModel DataFooterViewModel { get; protected set; }

        public bool IsReadonly
        {
            get { return true; }
        }

        protected bool IsQuickView { get; set; }

        public double GridRowMinHeight
        {
            get
            {
                // Zero for a quick view or when the DisplayFooterArea option is off, and the
                // option counts as off when unset; otherwise the reading area minimum height.
                if (IsQuickView ||
                    !OptionWpfHelper.GetBoolOption("DisplayFooterArea", false))
                {
                    return 0;
                }
                return OptionWpfHelper.ReadingAreaMinHeight;
            }
        }

        #endregion Properties
    }

    public abstract class PreviewViewModel<T> : PreviewViewModelBase
    {
        public abstract void ChangeData(T jalrotorData);

        public abstract void Initialize();

        public abstract void Refresh();
    }
}
