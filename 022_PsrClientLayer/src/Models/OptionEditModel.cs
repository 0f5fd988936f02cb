/*
 * Edits one option. The constructor copies the option's value and group, derives numeric bounds
 * from the option's type and validates the value. Every later Value assignment revalidates it and
 * records an error against Value when it falls outside the bounds. Confirm writes the edited value
 * and group back, using the encrypted field for globally encrypted options.
 */
namespace PsrClientLayer.Models;

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Base;
using BindingObjects;
using AlleLio.Language;
using QuaveVia.PsrService;

public class OptionEditModel : BaseErrorCheckedModel
{
	public const string TimeMaskConstant = "############## \\";

	private object? _value;
	private JalrotorOptionGroup? _group;
	private double _minValue;
	private double _maxValue;

	public OptionEditModel(JalrotorData? data, OptionsBinding option, List<JalrotorOptionGroup> optionGroups)
	{
		Data = data;
		Option = option;
		AllGroups = new ObservableCollection<JalrotorOptionGroup?>(optionGroups.Select(g => (JalrotorOptionGroup?)g));

		// Encrypted options keep their value in EncryptedValue, and Confirm writes back to that
		// same field.
		Value = Option.OptionType == typeof(MtoOptionGlobalEncrypted) ? Option.EncryptedValue : Option.Value;

		Group = Option.Group;

		Initialize();
		// Setting Value above already ran a check while both bounds were still 0, so the check
		// repeats now that Initialize has set them.
		CheckPlausibility();
	}

	
	private void Initialize()
	{
		if (Option.Option is MtoOptionIntegerExt jalrotorOptionIntegerExt)
		{
			MinValue = jalrotorOptionIntegerExt.ValueMinInteger;
			MaxValue = jalrotorOptionIntegerExt.ValueMaxInteger;
		}
		else if (Option.Option is MtoOptionDoubleExt jalrotorOptionDoubleExt)
		{
			MinValue = jalrotorOptionDoubleExt.ValueDoubleMin;
			MaxValue = jalrotorOptionDoubleExt.ValueDoubleMax;
		}
		else if (Option.Option is MtoOptionTime or MtoOptionInteger)
		{
			// Plain integer, time and double options get only a lower bound. MaxValue stays 0,
			// which the range check reads as no upper limit.
			MinValue = 0;
		}
		else if (Option.Option is MtoOptionDouble)
		{
			MinValue = 0;
		}
	}

	private void CheckNumericOptionPlausibility()
	{
		// Earlier errors are dropped first, so a corrected value leaves no stale message.
		ClearErrors(nameof(Value));
		AddError(GetErrorForValueOutOfRange(), nameof(Value));
	}

	private string? GetErrorForValueOutOfRange()
	{
		// Value is dynamic, so these comparisons are resolved at run time. Example: with bounds 1
		// and 10, a value of 12 or 0 gives the range message. With bounds 0 and 0, a value of -5
		// gives the minimum message and 5 gives null.
		if (MaxValue != 0d && Value > MaxValue)
		{
			return string.Format(ExceptionResource.OptionValueOutOfRange, MinValue, MaxValue);
		}

		if (Value < MinValue)
		{
			return MaxValue == 0d ? string.Format(ExceptionResource.OptionValueSmallerThanMinValue, MinValue)
				: string.Format(ExceptionResource.OptionValueOutOfRange, MinValue, MaxValue);
		}

		return null;
	}

	private void CheckPlausibility()
	{
		// Only these five numeric option kinds are range-checked; other kinds get no check here.
		if (Option.Option is MtoOptionIntegerExt)
		{
			CheckNumericOptionPlausibility();
		}
		else if (Option.Option is MtoOptionDoubleExt)
		{
			CheckNumericOptionPlausibility();
		}
		else if (Option.Option is MtoOptionTime)
		{
			CheckNumericOptionPlausibility();
		}
		else if (Option.Option is MtoOptionInteger)
		{
			CheckNumericOptionPlausibility();
		}
		else if (Option.Option is MtoOptionDouble)
		{
			CheckNumericOptionPlausibility();
		}
	}

	public void Confirm()
	{
		if (Option.OptionType == typeof(MtoOptionGlobalEncrypted))
		{
			Option.EncryptedValue = (string?)Value;
		}
		else
		{
			Option.Value = Value;
		}

		if (Data != null)
		{
			Option.DataId = Data.Id;
		}

		// The group, and the data id with it, is written only when a different group was picked.
		if (Group != Option.Group)
		{
			Option.Group = Group.Value;
			if (Data != null)
			{
				Option.DataId = Data.Id;
			}
		}
	}

	public bool IsSmtpConfigured()
	{
		return Session.EmailHandler.IsSmtpConfigured();
	}

	public JalrotorData? Data { get; }
	
	public OptionsBinding Option { get; }

	public dynamic? Value
	{
		get => _value;
		set
		{
			SetProperty(ref _value, value);
			CheckPlausibility();
		}
	}

	public JalrotorOptionGroup? Group
	{
		get => _group;
		set => SetProperty(ref _group, value);
	}
	
	public ObservableCollection<JalrotorOptionGroup?> AllGroups { get; }

	public double MinValue
	{
		get => _minValue;
		set => SetProperty(ref _minValue, value);
	}

	public double MaxValue
	{
		get => _maxValue;
		set => SetProperty(ref _maxValue, value);
	}

	/// <summary>
	/// The edit mask is the constant followed by the resource text for seconds.
	/// </summary>
	public string TimeMask => TimeMaskConstant + OptionEditViewResource.Seconds;
}
