/*
 * Holds the two footer lines: a first line that can be marked as emphasized and an optional second
 * line. Each property raises a change notification on every assignment, even when the value is
 * unchanged.
 */
using TelneNia.Base;
using TelneNia.Handler;

namespace TelneNia.Model
{
    public class DataFooterTextBinding : PsrBindableBase
    {
        #region fields

        private string _firstText;
        private bool _isFirstTextStrong;
        private string _secondText;

        #endregion

        #region constructor

        /// <summary>
        /// IsFirstTextStrong is not a constructor argument. It starts false, and the footer model
        /// sets it through an object initializer. The footer passes null as second text except in
        /// its single-unit rights case.
        /// </summary>
        public DataFooterTextBinding(OmSessionId sessionId, string firstText, string secondText) : base(sessionId)
        {
            this.FirstText = firstText;
            this.SecondText = secondText;
        }

        #endregion

        #region properties

        public string FirstText
        {
            get => this._firstText;
            set
            {
                this._firstText = value;
                this.OnPropertyChanged(nameof(this.FirstText));
            }
        }

        public bool IsFirstTextStrong
        {
            get => this._isFirstTextStrong;
            set
            {
                this._isFirstTextStrong = value;
                this.OnPropertyChanged(nameof(this.IsFirstTextStrong));
            }
        }

        public string SecondText
        {
            get => this._secondText;
            set
            {
                this._secondText = value;
                this.OnPropertyChanged(nameof(this.SecondText));
            }
        }

        #endregion
    }
}
