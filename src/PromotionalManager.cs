using System.Collections.Generic;
using UnityEngine;

public class PromotionalManager : MonoBehaviour
{
	// Delegate
	public delegate void CodeUsed(string value);
	/// <summary>
	/// Carries the message for each outcome: code not found, already claimed, or used.
	/// </summary>
	public static event CodeUsed _CodeUsed;

	// Instance
	public static PromotionalManager instance;

	public List<CodeReward> _availableCodes;

	// Codes
	CodeReward _selectedCodeReward;

	/// <summary>
	/// Each Awake overwrites instance, so the last one loaded wins.
	/// </summary>
	private void Awake()
	{
		instance = this;
	}

	// Enter Promo Code
	public void EnterPromoCode(string value)
	{
		// Confirm Valid Code
		bool _codeIsValid = false;
		// There is no break, so if two available codes share a string, the last match is selected.
		foreach (CodeReward codeReward in _availableCodes)
		{
			if (codeReward._code == value)
			{
				// Set Selected Codes
				_selectedCodeReward = codeReward;

				// Code Valid
				_codeIsValid = true;
			}
		}

		if (_codeIsValid)
		{
			// Confirm Code used status
			ConfirmCodeUsedStatus(value);
		}
		else
		{
			string message = string.Format("{0} does not exist", value);
			if (_CodeUsed != null)
				_CodeUsed(message);
		}
	}

	// Confirm Code Used Status
	void ConfirmCodeUsedStatus(string value)
	{
		// Check Code Used status
		bool _codeUsed = false;
		// Claimed status is checked by code string against the in-memory list only.
		foreach (CodeReward reward in PromotionalData.control._usedCodes)
		{
			if (reward._code == value)
			{
				_codeUsed = true;
			}
		}

		if (_codeUsed)
		{
			// Code Already Used
			CodeAlreadyUsed(value);
		}
		else
		{
			// Use Code
			UseCode(value);
		}
	}

	// Code Already Used
	void CodeAlreadyUsed(string value)
	{
		string message = string.Format("{0} has already been claimed", value);
		if (_CodeUsed != null)
			_CodeUsed(message);
	}

	// Use Code
	void UseCode(string value)
	{
		// Final Code Confirm
		PromotionalData.control.UseCode(_selectedCodeReward);

		// Message
		string message = string.Format("{0} successfully used", value);
		if (_CodeUsed != null)
			_CodeUsed(message);
	}
}
