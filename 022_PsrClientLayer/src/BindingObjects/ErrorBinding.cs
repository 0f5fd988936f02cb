/*
 * Holds one error record as bindable state: an optional data identifier and name, an optional
 * exception code and a custom text, each stored through the base class's SetProperty.
 */
using System;
using PsrClientLayer.Base;
using JalrotorExceptionLib;

namespace PsrClientLayer.BindingObjects
{
    public class ErrorBinding : PsrBindableBase
    {
		/// <summary>
		/// Nullable so a record can exist without naming the data it concerns.
		/// </summary>
		private Guid? _dataId;
		private string _dataName;
		private JalrotorExceptionCode? _exceptionCode;
		private string _customErrorText;

		public Guid? DataId { 
			get { return _dataId; }
			set { SetProperty(ref _dataId, value); }
		}

		public string DataName { 
			get { return _dataName; }
			set { SetProperty(ref _dataName, value); }
		}

		public JalrotorExceptionCode? ExceptionCode { 
			get { return _exceptionCode; }
			set { SetProperty(ref _exceptionCode, value); }
		}

		public string CustomErrorText { 
			get { return _customErrorText; }
			set { SetProperty(ref _customErrorText, value); }
		}

		public ErrorBinding()
        {
        }
    }
}
