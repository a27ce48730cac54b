/*
 * Draws one achievement row: title, body, progress bar and two value labels, all rebuilt from
 * achievement_state whenever Refresh runs. Dictionary completion rows use a fractional completion
 * shown as percentages, and every other row uses integer counts. The debug buttons change the
 * matching tracker stat, make the manager check again and then redraw the row.
 */
using UnityEngine;

public class AchievementsScreenItem_Simple : AchievementsScreenItem
{
    #region Editor Public Fields

    public bool is_dictionary_completion;

    #endregion

    #region

    public override void Populate()
    {

    }

	public override void Refresh()
	{
		SetTierCommon();
		SetNewBadgeCommon();

		UnityEngine.UI.Text value_0 = transform.Find("ValueHolder/Value1").gameObject.GetComponent<UnityEngine.UI.Text>();
		UnityEngine.UI.Text value_1 = transform.Find("ValueHolder/Value2").gameObject.GetComponent<UnityEngine.UI.Text>();

		if (is_dictionary_completion)
		{
			float progress_points = achievement_state.CompletionFraction;
			// integer_data holds a whole percentage, so dividing by 100 gives the same scale as
			// CompletionFraction. For example, 75 becomes 0.75, and progress 0.3 fills the bar to
			// 0.3 / 0.75 = 0.4.
			float maximum_points = achievement_state.achievement_data.integer_data / 100.0f;

			string achievement_string = achievement_state.IsComplete() ? achievement_state.achievement_data.complete_string_id : achievement_state.achievement_data.incomplete_string_id;

			// SetAchievementTextCommon() only works with integer data
			UILocalise title_text = transform.Find("Title").gameObject.GetComponent<UILocalise>();

			// A tier of 1 or less passes an empty tier argument into the name string, and higher
			// tiers pass their number.
			if (achievement_state.achievement_data.tier <= 1)
			{
				title_text.SetKeyWithArgs(achievement_state.achievement_data.name_string_id, string.Empty);
			}
			else
			{
				title_text.SetKeyWithArgs(achievement_state.achievement_data.name_string_id, achievement_state.achievement_data.tier.ToString());
			}

			UILocalise body_text = transform.Find("Body").gameObject.GetComponent<UILocalise>();
			body_text.SetKeyWithArgs(achievement_string, maximum_points);
			
			SetBarCommon(progress_points / maximum_points);

			if (achievement_state.IsComplete())
			{
				// Complete rows show no value labels.
				value_0.text = string.Empty;
				value_1.text = string.Empty;
			}
			else
			{
				value_0.text = string.Format("{0:P2}", progress_points);
				value_1.text = string.Format("/{0:P2}", maximum_points);
			}
		}
		else
		{
			// For example, CompletionCount 40 against integer_data 100 gives a bar of 0.4 and
			// labels "40" and "/100". The float cast below keeps the division from being an
			// integer division that would give 0.
			int progress_points = achievement_state.CompletionCount;
			int maximum_points = achievement_state.achievement_data.integer_data;

			if (achievement_state.achievement_data.type == AchievementsManager.AchievementType.AverageScore)
			{
				// AverageScore rows pass a fixed second text argument of "5", and all other types
				// pass an empty one.
				SetAchievementTextCommon(maximum_points.ToString(), 5.ToString());
			}
			else
			{
				SetAchievementTextCommon(maximum_points.ToString(), string.Empty);
			}
			
			SetBarCommon((float)progress_points / maximum_points);

			if (achievement_state.IsComplete())
			{
				value_0.text = string.Empty;
				value_1.text = string.Empty;
			}
			else
			{
				value_0.text = progress_points.ToString();
				value_1.text = string.Format("/{0}", maximum_points.ToString());
			}
		}

		// The debug panel shows only in debug mode, only for incomplete rows, and only for the
		// four types the debug handlers change.
		if (Singleton<UIController>.Instance.IsAchievementDebugModeEnabled() && !achievement_state.IsComplete() && (achievement_state.achievement_data.type == AchievementsManager.AchievementType.SpellSpeed || achievement_state.achievement_data.type == AchievementsManager.AchievementType.TotalWords || achievement_state.achievement_data.type == AchievementsManager.AchievementType.AverageScore || achievement_state.achievement_data.type == AchievementsManager.AchievementType.ConsecutiveDays))
		{
			transform.Find("Debug").gameObject.SetActive(true);
		}
		else
		{
			transform.Find("Debug").gameObject.SetActive(false);
		}	
	}

	/// <summary>
	/// Adds amount to the stat that matches the type; any other type changes nothing but is still
	/// checked and redrawn. The rolling average is cut to an int before adding, so 7.6 with amount
	/// 1 becomes 8.
	/// </summary>
	public void OnDebugButtonPress_Increment(int amount)
	{
		switch (achievement_state.achievement_data.type)
		{
		case AchievementsManager.AchievementType.SpellSpeed:
			Singleton<OverallStatsTracker>.Instance.StatTotalWordsSpelledUnderOneSecCount += amount;
			break;
		case AchievementsManager.AchievementType.TotalWords:
			Singleton<OverallStatsTracker>.Instance.StatTotalWordsMadeCount += amount;
			break;
		case AchievementsManager.AchievementType.AverageScore:
			float average = Singleton<OverallStatsTracker>.Instance.GetRollingAverageScore();
			Singleton<OverallStatsTracker>.Instance.DebugOverrideRollingAverageScore((int)average + amount);
			break;
		case AchievementsManager.AchievementType.ConsecutiveDays:
			Singleton<OverallStatsTracker>.Instance.DebugOverrideDaysInARow(Singleton<OverallStatsTracker>.Instance.StatDaysInARowBest + amount);
			break;
		}

		// The manager check runs before Refresh, so the redraw comes after it.
		Singleton<AchievementsManager>.Instance.DebugForceCheck();
		Refresh();
	}

	/// <summary>
	/// Subtracts only when the current value is at least amount, so a count of 3 with amount 5
	/// stays at 3 instead of going below zero.
	/// </summary>
	public void OnDebugButtonPress_Decrement(int amount)
	{
		switch (achievement_state.achievement_data.type)
		{
		case AchievementsManager.AchievementType.SpellSpeed:
			if (Singleton<OverallStatsTracker>.Instance.StatTotalWordsSpelledUnderOneSecCount >= amount) Singleton<OverallStatsTracker>.Instance.StatTotalWordsSpelledUnderOneSecCount -= amount;
			break;
		case AchievementsManager.AchievementType.TotalWords:
			if (Singleton<OverallStatsTracker>.Instance.StatTotalWordsMadeCount >= amount) Singleton<OverallStatsTracker>.Instance.StatTotalWordsMadeCount -= amount;
			break;
		case AchievementsManager.AchievementType.AverageScore:
			float average = Singleton<OverallStatsTracker>.Instance.GetRollingAverageScore();
			// The comparison uses the float average, but the override uses the truncated value: an
			// average of 4.5 with amount 4 sets 0.
			if (average >= amount) Singleton<OverallStatsTracker>.Instance.DebugOverrideRollingAverageScore((int)average - amount);
			break;
		case AchievementsManager.AchievementType.ConsecutiveDays:
			if (Singleton<OverallStatsTracker>.Instance.StatDaysInARowBest >= amount) Singleton<OverallStatsTracker>.Instance.DebugOverrideDaysInARow(Singleton<OverallStatsTracker>.Instance.StatDaysInARowBest - amount);
			break;
		}

		Singleton<AchievementsManager>.Instance.DebugForceCheck();
		Refresh();
	}

    #endregion
}
