/*
 * Defines the gamepad input set on top of InControl's PlayerActionSet, plus a factory that gives
 * it default controller bindings and rebinding rules. The constructor registers named actions,
 * then combines groups of four directional actions into two-axis sticks. CreateWithDefaultBindings
 * must be used instead of the bare constructor when defaults are wanted, because the constructor
 * adds no bindings. Left, Right, Up and Down read both the left stick and the D-pad, while the
 * LS*, RS* and D* actions each read a single source.
 */
using InControl;
using UnityEngine;

public class JoystickPlayerActions : PlayerActionSet {
	public PlayerAction AButton;
	public PlayerAction BButton;
	public PlayerAction XButton;
	public PlayerAction YButton;

	public PlayerAction RBButton;
	public PlayerAction LBButton;
	public PlayerAction RTButton;
	public PlayerAction LTButton;
	
	public PlayerAction Select;
	public PlayerAction Pause;

	public PlayerAction Left;
	public PlayerAction Right;

	public PlayerAction Up;
	public PlayerAction Down;
	
	public PlayerAction DLeft;
	public PlayerAction DRight;

	public PlayerAction DUp;
	public PlayerAction DDown;
	
	public PlayerAction LSLeft;
	public PlayerAction LSRight;

	public PlayerAction LSUp;
	public PlayerAction LSDown;

	public PlayerAction LSButton;

	/// <summary>
	/// Stick-style vectors built from the four matching directional actions in the constructor.
	/// </summary>
	public PlayerTwoAxisAction LSStick;
	/// <summary>
	/// Driven by Left, Right, Up and Down, so it reports left-stick and D-pad input alike.
	/// </summary>
	public PlayerTwoAxisAction NavigationButton;

	public PlayerAction RSLeft;
	public PlayerAction RSRight;

	public PlayerAction RSUp;
	public PlayerAction RSDown;

	public PlayerAction RSButton;

	public PlayerTwoAxisAction RSStick;
	
	/// <summary>
	/// Each directional action must be created before the two-axis action that takes it as an
	/// argument, which is why LSStick follows the LS actions and RSStick comes last.
	/// </summary>
	public JoystickPlayerActions () {
		AButton = CreatePlayerAction("AButton");
		BButton = CreatePlayerAction("BButton");
		XButton = CreatePlayerAction("XButton"); 
		YButton = CreatePlayerAction("YButton");
		
		RBButton = CreatePlayerAction("RButton"); 
		LBButton = CreatePlayerAction("LBButton");
		RTButton = CreatePlayerAction("RTButton");
		LTButton = CreatePlayerAction("LTButton");
		Pause = CreatePlayerAction("Pause");
		Select = CreatePlayerAction("Select");

		Left  = CreatePlayerAction( "Move Left" );
		Right = CreatePlayerAction( "Move Right" );
		Up    = CreatePlayerAction( "Move Up" );
		Down  = CreatePlayerAction( "Move Down" );
		
		DLeft  = CreatePlayerAction( "DLeft" );
		DRight = CreatePlayerAction( "DRight" );
		DUp    = CreatePlayerAction( "DUp" );
		DDown  = CreatePlayerAction( "DDown" );
			
		LSLeft  = CreatePlayerAction( "LSLeft" );
		LSRight = CreatePlayerAction( "LSRight" );
		LSUp    = CreatePlayerAction( "LSUp" );
		LSDown  = CreatePlayerAction( "LSDown" );
		LSButton = CreatePlayerAction("LSButton");
		
		// Arguments go left, right, down, up, so Down feeds the negative Y side and Up the
		// positive side.
		LSStick = CreateTwoAxisPlayerAction( LSLeft, LSRight, LSDown, LSUp );
		NavigationButton = CreateTwoAxisPlayerAction(Left, Right, Down, Up);
		
		RSLeft  = CreatePlayerAction( "RSLeft" );
		RSRight = CreatePlayerAction( "RSRight" );
		RSUp    = CreatePlayerAction( "RSUp" );
		RSDown  = CreatePlayerAction( "RSDown" );
		RSButton = CreatePlayerAction("RSButton");
		RSStick = CreateTwoAxisPlayerAction( RSLeft, RSRight, RSDown, RSUp );
	}
	
	/// <summary>
	/// Creates a fresh set, attaches the default controls to each action, and sets the
	/// ListenOptions that govern later rebinding.
	/// </summary>
	public static JoystickPlayerActions CreateWithDefaultBindings() {
		var p = new JoystickPlayerActions();
		// Sets the threshold of 0.5 that the left stick's value is measured against to give its
		// on/off state.
		p.LSStick.StateThreshold = 0.5f;
		
		p.AButton.AddDefaultBinding( InputControlType.Action1 );
		p.BButton.AddDefaultBinding( InputControlType.Action2 );
		p.XButton.AddDefaultBinding( InputControlType.Action3 );
		p.YButton.AddDefaultBinding( InputControlType.Action4 );

		// Left, Right, Up and Down get both stick and D-pad defaults, so either source drives them
		// and NavigationButton.
		p.Left.AddDefaultBinding( InputControlType.LeftStickLeft );
		p.Right.AddDefaultBinding( InputControlType.LeftStickRight );

		p.Up.AddDefaultBinding( InputControlType.LeftStickUp );
		p.Down.AddDefaultBinding( InputControlType.LeftStickDown );

		p.Left.AddDefaultBinding( InputControlType.DPadLeft );
		p.Right.AddDefaultBinding( InputControlType.DPadRight );
		p.Up.AddDefaultBinding( InputControlType.DPadUp );
		p.Down.AddDefaultBinding( InputControlType.DPadDown );
		
		p.LSLeft.AddDefaultBinding( InputControlType.LeftStickLeft );
		p.LSRight.AddDefaultBinding( InputControlType.LeftStickRight );
		p.LSUp.AddDefaultBinding( InputControlType.LeftStickUp );
		p.LSDown.AddDefaultBinding( InputControlType.LeftStickDown );
		
		p.RSLeft.AddDefaultBinding( InputControlType.RightStickLeft );
		p.RSRight.AddDefaultBinding( InputControlType.RightStickRight );
		p.RSUp.AddDefaultBinding( InputControlType.RightStickUp );
		p.RSDown.AddDefaultBinding( InputControlType.RightStickDown );
		
		p.DLeft.AddDefaultBinding( InputControlType.DPadLeft );
		p.DRight.AddDefaultBinding( InputControlType.DPadRight );
		p.DUp.AddDefaultBinding( InputControlType.DPadUp );
		p.DDown.AddDefaultBinding( InputControlType.DPadDown );
		
		p.RTButton.AddDefaultBinding( InputControlType.RightTrigger );
		p.LTButton.AddDefaultBinding( InputControlType.LeftTrigger );
		p.RBButton.AddDefaultBinding( InputControlType.RightBumper );
		p.LBButton.AddDefaultBinding( InputControlType.LeftBumper );
		
		// E and Q give the bumper actions keyboard defaults as well as their controller buttons.
		p.RBButton.AddDefaultBinding( Key.E );
		p.LBButton.AddDefaultBinding( Key.Q );
		
		p.LSButton.AddDefaultBinding( InputControlType.LeftStickButton );
		p.RSButton.AddDefaultBinding( InputControlType.RightStickButton );
		
		// Several buttons are bound to Pause so it maps to whichever menu button the connected
		// controller has.
		p.Pause.AddDefaultBinding( InputControlType.Menu );
		p.Pause.AddDefaultBinding( InputControlType.Start );
		p.Pause.AddDefaultBinding( InputControlType.Pause );
		p.Pause.AddDefaultBinding( InputControlType.Plus );
		p.Pause.AddDefaultBinding( InputControlType.Options );
		
		// Select takes five defaults, the same count as MaxAllowedBindings below.
		p.Select.AddDefaultBinding( InputControlType.LeftSL );
		p.Select.AddDefaultBinding( InputControlType.Minus );
		p.Select.AddDefaultBinding( InputControlType.View );
		p.Select.AddDefaultBinding( InputControlType.Select );
		p.Select.AddDefaultBinding( InputControlType.Back );

		p.ListenOptions.IncludeUnknownControllers = true;
		// Limits each action to five bindings while listening for new ones.
		p.ListenOptions.MaxAllowedBindings = 5;
		// When a newly captured binding is already used by another action in this set, that other
		// use is removed, so one control never drives two actions here.
		p.ListenOptions.UnsetDuplicateBindingsOnSet = true;
		// Returning true accepts the captured binding. The Escape key instead stops listening and
		// returns false, so Escape cancels a rebind and can never be assigned this way.
		p.ListenOptions.OnBindingFound = delegate( PlayerAction action, BindingSource binding ) {
			if (binding != new KeyBindingSource(Key.Escape))
			{
				return true;
			}
			action.StopListeningForBinding();

			return false;
		};
		p.ListenOptions.OnBindingAdded += delegate (PlayerAction action, BindingSource binding) {
			Debug.Log( "Binding added... " + binding.DeviceName + ": " + binding.Name );
		};
		p.ListenOptions.OnBindingRejected += delegate( PlayerAction action, BindingSource binding, BindingSourceRejectionType reason) {
			Debug.Log( "Binding rejected... " + reason );
		};

		return p;
	}
}
