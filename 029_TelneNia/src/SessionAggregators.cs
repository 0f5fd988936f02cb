/*
 * Offers four independent event channels (add, edit, remove, right-changed), each backed by its
 * own JalrotorEventAggregator, through one shared static holder. OfflineSession.CreateAggregators
 * must run before anything subscribes, because Aggregators is null until then. Any code can
 * subscribe or unsubscribe typed handlers, but only code in this assembly can publish, because the
 * Publish methods are internal.
 */
using AlleRo;
using System;

namespace TelneNia
{
    public static class OfflineSession
    {

        #region Public Properties

        /// <summary>
        /// Shared by every caller; it is null until CreateAggregators runs.
        /// </summary>
        public static SessionAggregators Aggregators;

        #endregion

        #region Public Methods

        /// <summary>
        /// Each call builds a fresh instance, so handlers registered on the previous instance stay
        /// with that object and no longer receive events published through Aggregators.
        /// </summary>
        public static void CreateAggregators()
        {
            Aggregators = new SessionAggregators();
        }

        #endregion
    }
    public class SessionAggregators
    {
        #region Fields

        /// <summary>
        /// Each channel has its own aggregator, so a publish on one channel only reaches handlers
        /// registered on that same channel.
        /// </summary>
        private readonly JalrotorEventAggregator _addEventAggregator;
        private readonly JalrotorEventAggregator _editEventAggregator;
        private readonly JalrotorEventAggregator _removeEventAggregator;
        private readonly JalrotorEventAggregator _rightChangedEventAggregator;

        #endregion

        #region Constructor

        /// <summary>
        /// The constructor is internal, so code outside this assembly gets an instance only through
        /// OfflineSession.Aggregators.
        /// </summary>
        internal SessionAggregators()
        {
            _addEventAggregator = new JalrotorEventAggregator();
            _editEventAggregator = new JalrotorEventAggregator();
            _removeEventAggregator = new JalrotorEventAggregator();
            _rightChangedEventAggregator = new JalrotorEventAggregator();
        }

        #endregion

        #region Subscribe
        /// <summary>
        /// The handler's TEvent type is passed through to the add aggregator; the other Subscribe
        /// methods differ only in which aggregator they use.
        /// </summary>
        public void SubscribeAddEvent<TEvent>(Action<TEvent> action)
        {
            _addEventAggregator.Subscribe(action);
        }
        public void SubscribeEditEvent<TEvent>(Action<TEvent> action)
        {
            _editEventAggregator.Subscribe(action);
        }
        public void SubscribeRemoveEvent<TEvent>(Action<TEvent> action)
        {
            _removeEventAggregator.Subscribe(action);
        }
        public void SubscribeRightChangedEvent<TEvent>(Action<TEvent> action)
        {
            _rightChangedEventAggregator.Subscribe(action);
        }

        #endregion

        #region UnSubscribe
        /// <summary>
        /// Removes the handler from the add channel only; a handler registered on several channels
        /// must be removed from each one.
        /// </summary>
        public void UnSubscribeAddEvent<TEvent>(Action<TEvent> action)
        {
            _addEventAggregator.UnSubscribe(action);
        }
        public void UnSubscribeEditEvent<TEvent>(Action<TEvent> action)
        {
            _editEventAggregator.UnSubscribe(action);
        }
        public void UnSubscribeRemoveEvent<TEvent>(Action<TEvent> action)
        {
            _removeEventAggregator.UnSubscribe(action);
        }
        public void UnSubscribeRightChangedEvent<TEvent>(Action<TEvent> action)
        {
            _rightChangedEventAggregator.UnSubscribe(action);
        }
        #endregion

        #region Publish
        /// <summary>
        /// Takes an untyped object; the add aggregator decides which subscribed handlers receive
        /// it.
        /// </summary>
        internal void PublishAddEvent(object publishObject)
        {
            _addEventAggregator.Publish(publishObject);
        }

        internal void PublishRemoveEvent(object publishObject)
        {
            _removeEventAggregator.Publish(publishObject);
        }

        internal void PublishEditEvent(object publishObject)
        {
            _editEventAggregator.Publish(publishObject);
        }

        internal void PublishRightChangedEvent(object publishObject)
        {
            _rightChangedEventAggregator.Publish(publishObject);
        }

        #endregion

    }
}
