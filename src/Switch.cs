/*
 * A button that toggles between two state objects: each click flips isOn, activates onState or
 * offState to match, and raises onValueChanged with the new value.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class Switch : MonoBehaviour
{
	[Serializable]
	public class SwitchEvent : UnityEvent<bool>
	{
	}

	public GameObject onState;
	public GameObject offState;

	public SwitchEvent onValueChanged = new SwitchEvent();

	private bool m_IsOn;

	public bool isOn
	{
		get { return m_IsOn; }
		set
		{
			// Setting the same value only refreshes the visuals and raises no event.
			if (m_IsOn == value)
			{
				Refresh();
				return;
			}

			m_IsOn = value;
			Refresh();
			onValueChanged.Invoke(m_IsOn);
		}
	}

	void Awake()
	{
		GetComponent<Button>().onClick.AddListener(Toggle);
		Refresh();
	}

	void Toggle()
	{
		isOn = !isOn;
	}

	void Refresh()
	{
		if (onState != null)
		{
			onState.SetActive(m_IsOn);
		}

		if (offState != null)
		{
			offState.SetActive(!m_IsOn);
		}
	}
}
