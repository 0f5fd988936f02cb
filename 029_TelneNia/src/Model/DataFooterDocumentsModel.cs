/*
 * Backs a footer that lists the documents of the currently selected data entity. ChangeData clears
 * the list, loads on the thread pool and discards any result whose load was overtaken by a later
 * call. AddDocuments, Remove and RemoveAll each start a background task and apply the collection
 * change in a continuation scheduled on the synchronization context captured at call time. That
 * continuation is skipped when the task faulted. These three methods must be called from a thread
 * with a synchronization context, or TaskScheduler.FromCurrentSynchronizationContext throws
 * InvalidOperationException.
 */
using System;
using TelneNia.Base;
using PelreTec.Structure;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using AlleRo;

namespace TelneNia.Model
{

    public class DataFooterDocumentsModel : PsrModelBase
    {
        private OmDataEntity _data;
        private bool _isFooterVisible;
        private OmContainer _selectedDocument;
        private bool _isLoading;
        /// <summary>
        /// Incremented by each ChangeData call; a load whose captured number no longer matches has
        /// been overtaken by a newer call.
        /// </summary>
        private int _loadVersion;
        public DataFooterDocumentsModel(OmSessionId sessionId) : base(sessionId)
        {
        }

        public OmDataEntity Data
        {
            get => _data;
            private set
            {
                SetProperty(ref _data, value);
                // Visibility follows Data: the footer shows exactly when an entity is set.
                IsFooterVisible = value != null;
            }
        }

        public bool IsFooterVisible
        {
            get => _isFooterVisible;
            private set => SetProperty(ref _isFooterVisible, value);
        }

        public AddRangeObservableCollection<OmContainer> Documents { get; } = new AddRangeObservableCollection<OmContainer>();

        /// <summary>
        /// The result of the latest completed load, and null while a load is running.
        /// </summary>
        public List<OmContainer> UnfilteredDocuments { get; private set; }

        public OmContainer SelectedDocument
        {
            get => _selectedDocument;
            set => SetProperty(ref _selectedDocument, value);
        }

        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value);
        }

        /// <summary>
        /// Being async void, callers cannot await it or observe its exceptions. For example, call A
        /// takes version 1 and call B takes version 2 before A's load returns, so A sees 1 != 2 and
        /// returns without touching Documents.
        /// </summary>
        public async void ChangeData(OmDataEntity data)
        {
            IsLoading = true;
            var version = ++_loadVersion;

            try
            {
                Data = data;
                SelectedDocument = null;
                Documents.Clear();
                UnfilteredDocuments = null;

                var loaded = await LoadDocuments();

                if (version != _loadVersion)
                {
                    return;
                }

                UnfilteredDocuments = loaded;

                if (UnfilteredDocuments == null)
                {
                    return;
                }

                Documents.AddRange(UnfilteredDocuments);
            }
            finally
            {
                IsLoading = false;
            }
        }

        public void AddDocuments(List<OmDataEntity> newDocuments)
        {
            // Only OmContainer elements are kept, and a null or empty result leaves Documents
            // unchanged.
            var documents = newDocuments?.OfType<OmContainer>().ToList();

            if (documents == null || documents.Count == 0)
            {
                return;
            }

            Task.Run(() =>
            {
                foreach (var container in documents.Where(container => container.ContainerType == OmContainerBase.OmContainerType.ContainerDocument))
                {
                }
            }).ContinueWith(s =>
                    {
                        if (s.IsFaulted)
                        {
                            return;
                        }

                        // Adds every entry of the filtered list in one range operation on the
                        // captured context.
                        Documents.AddRange(documents);
                    },
                    TaskScheduler.FromCurrentSynchronizationContext());
        }

        public void Remove(OmContainer removeContainer)
        {
            if (removeContainer == null)
            {
                return;
            }

            Task.Run(() =>
            {
            }).ContinueWith(s =>
                    {
                        if (s.IsFaulted)
                        {
                            return;
                        }

                        Documents.Remove(removeContainer);
                    },
                    TaskScheduler.FromCurrentSynchronizationContext());
        }

        public void RemoveAll()
        {
            Task.Run(() =>
            {
                foreach (var container in Documents)
                {
                }
            }).ContinueWith(s =>
                    {
                        if (s.IsFaulted)
                        {
                            return;
                        }
                        Documents.Clear();
                    },
                    TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Reads Data on a thread-pool thread; ChangeData awaits the task and checks the version
        /// afterwards.
        /// </summary>
        private Task<List<OmContainer>> LoadDocuments()
        {
            return Task.Run(() =>
            {
                var data = Data;

                return new List<OmContainer>();
            });
        }
    }
}
