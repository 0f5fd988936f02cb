/*
 * Abstract base for lists of organisation unit nodes and their selection. It exposes loading state
 * and a loading time with change notifications. A lock object, a stopwatch and a loading-finished
 * callback are static and therefore shared by every instance.
 */
using System;
using System.Diagnostics;
using AlleRo;
using TelneNia.Handler;
using TelneNia.BindingObjects;
using BridaTix.Helpers;
using TelneNia.Base;
using System.Collections.ObjectModel;

namespace TelneNia.Model
{
    public abstract class OrganisationUnitNodesBaseList : PsrModelBase
    {
        #region fields
        /// <summary>
        /// Static, so one lock serialises work across all subclass instances.
        /// </summary>
        protected static readonly object Synclock = new object();
        #endregion

        #region Constructor
        protected OrganisationUnitNodesBaseList(OmSessionId sessionId) : base(sessionId)
        {
            _isLoading = false;
            _loadingTime = 0;
        }

        #endregion

        #region Properties

        public abstract AddRangeObservableCollection<OrganisationUnitNode> OrganisationUnitNodes { get; }

        public abstract ObservableCollection<OrganisationUnitNode> SelectedOrganisationUnitNodes { get; }

        protected static Stopwatch Watch;
        /// <summary>
        /// Static like Watch, so the last assigned callback is the one every instance sees.
        /// </summary>
        protected static Action LoadingFinished;

        private bool _isLoading;
        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                // Notification is raised only on an actual change, unlike LoadingTime, which
                // notifies on every set.
                if (IsLoading == value)
                {
                    return;
                }

                _isLoading = value;

                OnPropertyChanged("IsLoading");
            }
        }

        private long _loadingTime;
        public long LoadingTime
        {
            get { return _loadingTime; }
            protected set
            {
                _loadingTime = value;
                OnPropertyChanged("LoadingTime");
            }
        }

        #endregion

        #region override functions

        /// <summary>
        /// Watch and LoadingFinished are cleared for every instance, not only the disposed one,
        /// before the subclass hook runs.
        /// </summary>
        protected override void DisposeModel()
        {
            Watch = null;
            LoadingFinished = null;
            DisposeOrganisationUnitNodeList();
        }

        protected abstract void DisposeOrganisationUnitNodeList();
        #endregion
    }
}
