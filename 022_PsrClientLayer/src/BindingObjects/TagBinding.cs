using System;
using System.Collections.ObjectModel;
using PsrClientLayer.Base;
using PsrClientLayer.Handler;
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects
{
    /// <summary>
    /// Binds one tag, with its global usage (last use and number of assignments), counted on while it is loaded.
    /// </summary>
    public class TagBinding : PsrBindableBase
    {
        public TagBinding(JalrotorTag tag)
        {
            Tag = tag;
        }

        public TagBinding(JalrotorTag tag, DateTime lastGlobalUsage, int globalUsageCount) : this(tag)
        {
            _lastGlobalUsage = lastGlobalUsage;
            _globalUsageCount = globalUsageCount;
            _usagesLoaded = true;
        }

        private bool _usagesLoaded;

        private DateTime _lastGlobalUsage;
        public DateTime LastGlobalUsage { get { LoadUsages(); return _lastGlobalUsage; } private set => SetProperty(ref _lastGlobalUsage, value); }

        private int _globalUsageCount;
        public int GlobalUsageCount { get { LoadUsages(); return _globalUsageCount; } private set => SetProperty(ref _globalUsageCount, value); }

        /// <summary>
        /// The usage is read from the server on first use, and again after this.
        /// </summary>
        public void ResetUsagesLoaded()
        {
            _usagesLoaded = false;
            OnPropertyChanged(nameof(LastGlobalUsage));
            OnPropertyChanged(nameof(GlobalUsageCount));
        }

        private void LoadUsages()
        {
            if (_usagesLoaded)
            {
                return;
            }

            _usagesLoaded = true;
            var usage = Session.TagHandler.GetTagGlobalUsageInfo(Tag.Id);
            _lastGlobalUsage = usage?.LastUsage ?? DateTime.MinValue;
            _globalUsageCount = usage?.Count ?? 0;
        }

        public void IncremetUsage()
        {
            GlobalUsageCount++;
            LastGlobalUsage = DateTime.Now;
        }

        public void DecremetUsage() => GlobalUsageCount--;

        private JalrotorTag _tag;
        public JalrotorTag Tag
        {
            get => _tag;
            set => SetProperty(ref _tag, value);
        }
    }
}
