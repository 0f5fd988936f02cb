/*
 * Keeps an in-memory list of (data id, parent data id) pairs in which each pair appears at most
 * once. Single adds, range adds and the pairs from an awaited task all check whether the pair is
 * already present before adding it. Removal matches either both ids or the data id alone. The list
 * is created on first access to DataBindings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using PelreTec.Structure;
using BridaTix.Annotations;

namespace TelneNia.Caches
{
    public class DataBindingCache : INotifyPropertyChanged
    {
        private static DataBindingCache _instance;
        private static readonly object Synclock = new object();

        private List<Tuple<Guid, Guid>> _dataBindings;

        public List<Tuple<Guid, Guid>> DataBindings
        {
            get
            {
                // The outer check skips the lock once the list exists, and the inner check stops
                // two threads that both saw null from each creating a list.
                if (_dataBindings == null)
                {
                    lock (Synclock)
                    {
                        if (_dataBindings == null)
                        {
                            _dataBindings = new List<Tuple<Guid, Guid>>();
                        }
                    }
                }
                return _dataBindings;
            }
        }

        /// <summary>
        /// Each pair is checked against the list as it grows, so duplicates within the task's own
        /// result are also added only once.
        /// </summary>
        public async void UpdateCacheAsync(Task<List<OmDataBinding>> dataBindingsListTask)
        {
            var dataBindings = await dataBindingsListTask;
            foreach (var dataBinding in dataBindings)
            {
                if (DataBindingExistsInCache(dataBinding.DataId, dataBinding.ParentDataId)) continue;

                DataBindings.Add(new Tuple<Guid, Guid>(dataBinding.DataId, dataBinding.ParentDataId));
            }
        }

        public void AddDataBinding(Guid dataId, Guid parentDataId)
        {
            if (DataBindingExistsInCache(dataId, parentDataId)) return;

            DataBindings.Add(new Tuple<Guid, Guid>(dataId, parentDataId));
        }

        public void AddDataBindingsRange(IList<OmDataBinding> newDataBindings)
        {
            // A null argument is treated as nothing to add.
            if (newDataBindings == null) return;
            
            foreach (var newDataBinding in newDataBindings)
            {
                AddDataBinding(newDataBinding.DataId, newDataBinding.ParentDataId);
            }
        }

        public void RemoveDataBinding(Guid dataId, Guid parentDataId)
        {
            // Matches are copied out first, because removing from DataBindings while Where is
            // still enumerating it would throw; Remove finds each pair by value through Tuple
            // equality.
            var dataBindingToRemove = DataBindings.Where(d => d.Item1 == dataId && d.Item2 == parentDataId).ToList();
            for (var i = dataBindingToRemove.Count - 1; i >= 0; i--)
            {
                DataBindings.Remove(dataBindingToRemove[i]);
            }
        }

        public void RemoveAllDataBindingsOfData(Guid dataId)
        {
            // Ignores the parent id: given (A,P1), (A,P2) and (B,P1), a dataId of A leaves only
            // (B,P1).
            var dataBindingToRemove = DataBindings.Where(d => d.Item1 == dataId).ToList();
            for (var i = dataBindingToRemove.Count - 1; i >= 0; i--)
            {
                DataBindings.Remove(dataBindingToRemove[i]);
            }
        }

        public bool DataBindingExistsInCache(Guid dataId, Guid parentDataId)
        {
            var currentDataBindings = DataBindings.ToList();
            return currentDataBindings.Any(d => d.Item1 == dataId && d.Item2 == parentDataId);
        }

        public static void DisposeInstance()
        {
            // Returns without taking the lock when no instance is set.
            if (_instance == null) return;
            lock (Synclock)
            {
                _instance = null;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // When no name is passed, the caller's member name is used, and nothing happens if no
            // handler is attached.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
