/*
 * Drives a radial timer made of stacked Images whose fillAmount is set together. When the timer
 * rises with a transition, the change image jumps to the target at once. The main, bonus and wrong
 * images then ease up to the target over 0.6 seconds in Update. Decreases, and calls without a
 * transition, apply at once. Image handles are fetched lazily, so SetTimer works even if it is
 * called before Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimerController : MonoBehaviour {

	//Private Variables
	private Image timer_change_image;
	private Image timer_image;
	private Image timer_bonus_image;
	private Image timer_wrong_image;
	
	/// <summary>
	/// Length in seconds of the rising animation; transition_timer counts down from this value.
	/// </summary>
	private const float m_TransitionPeriod = 0.6f;
	private float transition_initial_value;
	private float transition_timer;
	
	void Start()
	{
		SetTimer(1.0f, false);
		timer_change_image.gameObject.SetActive(false);

	}

	void GetObjectHandles()
	{
		timer_change_image = transform.Find ("TimerChange").gameObject.GetComponent<Image>();
		timer_image = transform.Find ("Timer").gameObject.GetComponent<Image>();
		timer_bonus_image = transform.Find ("TimerBonus").gameObject.GetComponent<Image>();
		timer_wrong_image = transform.Find ("TimerWrong").gameObject.GetComponent<Image>();
	}
	
	void Update ()
	{
		if(transition_timer>0f)
		{
			transition_timer-=Time.deltaTime;
			float newValue = timer_change_image.fillAmount;
			// The animation ends when its time runs out, or when a later SetTimer has lowered the
			// target below the start value. The images then snap to the target and the change
			// image is hidden.
			if(transition_timer<=0f || newValue<transition_initial_value)
			{
				timer_image.fillAmount = newValue;
				timer_bonus_image.fillAmount = newValue;
				timer_wrong_image.fillAmount = newValue;
				timer_change_image.gameObject.SetActive(false);
			}
			else
			{
				// Linear interpolation. Starting at 0.4 with a target of 0.8 and 0.3 s left, scale
				// is 0.5 and the fill is 0.6.
				float scale = 1.0f-(transition_timer/m_TransitionPeriod);
				float fillAmount = transition_initial_value + (newValue-transition_initial_value)*scale;
				timer_image.fillAmount = fillAmount;
				timer_bonus_image.fillAmount = fillAmount;
				timer_wrong_image.fillAmount = fillAmount;
			}
		}
	}

	public void SetBonusColour(Color bonus_color)
	{
		timer_bonus_image.color=bonus_color;
	}

	public void SetTimer(float fraction, bool transition)
	{
		if (timer_image==null)
		{
			GetObjectHandles();
		}

		if(transition)
		{
			// The change image's fill holds the last target, so it serves as the starting point of
			// the animation.
			transition_initial_value = timer_change_image.fillAmount;
			if(transition_initial_value > fraction)
			{
				timer_image.fillAmount = fraction;
				timer_bonus_image.fillAmount = fraction;
				timer_wrong_image.fillAmount = fraction;
				timer_change_image.fillAmount = fraction;
			}
			else
			{
				timer_change_image.gameObject.SetActive(true);
				timer_change_image.fillAmount = fraction;
				transition_timer = m_TransitionPeriod;
			}
		}
		else
		{
			// While an animation runs, only the target is moved, and Update carries the other
			// images to it.
			if(transition_timer>0f)
			{
				timer_change_image.fillAmount = fraction;
			}
			else
			{
				timer_image.fillAmount = fraction;
				timer_change_image.fillAmount = fraction;
				timer_bonus_image.fillAmount = fraction;
				timer_wrong_image.fillAmount = fraction;
			}
		}
	}
}
