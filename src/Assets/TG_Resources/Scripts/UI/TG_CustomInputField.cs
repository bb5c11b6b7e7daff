using System;

using UnityEngine;

using UnityEngine.EventSystems;

using UnityEngine.UI;



public class TG_CustomInputField : InputField

{

    // Add a variable to track the focus state

    private bool _isSelected;



    // Create custom events for OnSelect and OnDeselect

    public event Action<BaseEventData> OnSelectEvents;

    public event Action<BaseEventData> OnDeselectEvents;



    // Property to get the focus state

    public bool IsSelected => _isSelected;



    // Override the OnSelect method

    public override void OnSelect(BaseEventData eventData)

    {

        base.OnSelect(eventData);

        _isSelected = true; // Set focus state to true

        OnSelectEvents?.Invoke(eventData); // Invoke the OnSelect event

    }



    // Override the OnDeselect method

    public override void OnDeselect(BaseEventData eventData)

    {

        base.OnDeselect(eventData);

        _isSelected = false; // Set focus state to false

        OnDeselectEvents?.Invoke(eventData); // Invoke the OnDeselect event

    }

}
