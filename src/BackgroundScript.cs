/*
 * Fades a UI Image between six fixed colours over a quarter of a second. The public TransitionTo
 * methods set a target colour and restart the timer. Update counts the timer down each frame,
 * blending from the current colour toward the target, and snaps to the target when time runs out.
 * Start must run first to cache the Image and show red.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackgroundScript : MonoBehaviour
{
	public static Color bg_colour_red    = new Color( 200f / 255f, 66f  / 255f, 53f  / 255f );
	public static Color bg_colour_beige  = new Color( 231f / 255f, 227f / 255f, 215f / 255f );
	public static Color bg_colour_yellow = new Color( 209f / 255f, 146f / 255f, 35f  / 255f );
	public static Color bg_colour_blue   = new Color( 70f  / 255f, 139f / 255f, 201f / 255f );
	public static Color bg_colour_green  = new Color( 116f / 255f, 168f / 255f, 19f  / 255f );
	public static Color bg_colour_purple = new Color( 107f / 255f, 26f  / 255f, 159f / 255f );


	private enum BackgroundColour
	{
		Red,
		Beige,
		Yellow,
		Blue,
		Green,
		Purple,
	}


	private Image bg_image;

	private const float TransitionTimerPeriod = 0.25f;
	/// <summary>
	/// Seconds left in the running fade; zero or less means no fade is in progress.
	/// </summary>
	private float transition_timer;
	private BackgroundColour current_background_colour;
	private BackgroundColour target_background_colour;


	private static Color GetColor( BackgroundColour colour )
	{
		switch( colour )
		{
			case BackgroundColour.Red:    return bg_colour_red;
			case BackgroundColour.Beige:  return bg_colour_beige;
			case BackgroundColour.Yellow: return bg_colour_yellow;
			case BackgroundColour.Blue:   return bg_colour_blue;
			case BackgroundColour.Green:  return bg_colour_green;
			case BackgroundColour.Purple: return bg_colour_purple;
		}

		// Fallback for any enum value not matched above.
		return bg_colour_red;
	}


	private void Start()
	{
		// Set the default colour.
		bg_image = GetComponent< Image >();
		// Both enum fields default to Red, so this matches the starting state.
		bg_image.color = GetColor( BackgroundColour.Red );
	}

	private void Update()
	{
		if( transition_timer > 0f )
		{
			// Time.deltaTime is the length of the last frame, so the fade lasts about
			// TransitionTimerPeriod seconds whatever the frame rate.
			transition_timer = transition_timer - Time.deltaTime;

			if( transition_timer <= 0f )
			{
				// The current colour changes only here, when the fade finishes, so the next fade
				// starts from this colour.
				current_background_colour = target_background_colour;
				bg_image.color = GetColor( current_background_colour );
			}
			else
			{
				// With 0.1 seconds left of 0.25, the factor is 1 - 0.4 = 0.6, so the colour is 60%
				// of the way to the target.
				var blend_factor = 1.0f - ( transition_timer / TransitionTimerPeriod );
				var interpolated_colour = new Color();

				var current_colour = GetColor( current_background_colour );
				var target_colour = GetColor( target_background_colour );

				interpolated_colour.r = Mathf.Lerp( current_colour.r, target_colour.r, blend_factor );
				interpolated_colour.g = Mathf.Lerp( current_colour.g, target_colour.g, blend_factor );
				interpolated_colour.b = Mathf.Lerp( current_colour.b, target_colour.b, blend_factor );
				// A default-constructed Color has zero alpha, so opacity is set explicitly.
				interpolated_colour.a = 1f;

				bg_image.color = interpolated_colour;
			}
		}
	}


	private void TransitionToColour( BackgroundColour colour )
	{
		// If we're already transitioning...
		if( transition_timer > 0f )
		{
			// If we're already transitioning to this colour, no need to do anything.
			if( target_background_colour == colour )
				return;
			// Otherwise, ignoring whether we've changed our mind, just effectively start the current transition again from the beginning.
			else
				current_background_colour = target_background_colour;
		}

		target_background_colour = colour;
		transition_timer = TransitionTimerPeriod;
	}


	public void TransitionToRed()    { TransitionToColour( BackgroundColour.Red ); }
	public void TransitionToBeige()  { TransitionToColour( BackgroundColour.Beige ); }
	public void TransitionToYellow() { TransitionToColour( BackgroundColour.Yellow ); }
	public void TransitionToBlue()   { TransitionToColour( BackgroundColour.Blue ); }
	public void TransitionToGreen()  { TransitionToColour( BackgroundColour.Green ); }
	public void TransitionToPurple() { TransitionToColour( BackgroundColour.Purple ); }
}
