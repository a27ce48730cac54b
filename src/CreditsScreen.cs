/*
 * Builds and runs a self-scrolling credits list. On the first screen entry, OnScreenEntry parses a
 * tab-separated text asset into typed entries, then instantiates one prefab row per entry between
 * a start row and an end row; both steps are guarded so re-entry reuses them. Each entry also
 * snaps the scroll to the top and refreshes the footer with the user ID. Update then scrolls
 * steadily downward and wraps back to the top.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using MelriLor.Core;


public class CreditsScreen : UISceneBase
{
	[SerializeField]
	private GameObject m_titleElement;
	[SerializeField]
	private GameObject m_entryElement;
	[SerializeField]
	private GameObject m_spaceElement;
	[SerializeField]
	private GameObject m_startElement;
	[SerializeField]
	private GameObject m_endElement;
	[SerializeField]
	private GameObject m_copyrightElement;

	[SerializeField]
	private TextAsset m_creditsAsset;

	[SerializeField]
	private Transform m_creditsEntryParent;

	[SerializeField]
	private GameObject m_pCubedFooter;

	/// <summary>
	/// Content units per second; Update divides by the content height to turn this into a
	/// normalized scroll step.
	/// </summary>
	[SerializeField]
	private float m_scrollSpeed =100f;

	private GameObject m_creditsScrollObject;
	private Transform m_creditsScrollTransform;

	private struct CreditsEntry
	{
		public CreditsEntryType Type;
		public string Text;

		public CreditsEntry(string text, CreditsEntryType type)
		{
			this.Text = text;
			this.Type = type;
		}
	}

	private enum CreditsEntryType : int
	{
		Heading = 0,
		Entry = 1,
		Space = 2,
		Copyright = 3,
	}

	private List<CreditsEntry> m_credits;

	private bool m_creditsCreated = false;

	public void OnScreenEntry()
	{
		if(m_credits == null)
		{
			InitialiseCreditsFromData();
		}

		// Rows are spawned only once, so entering the screen again does not duplicate them under
		// the parent.
		if(m_creditsCreated == false)
		{
			m_creditsScrollTransform = transform.Find("ScrollRect");
			m_creditsScrollObject = m_creditsScrollTransform.gameObject;

			SpawnCreditsRows();

			m_creditsCreated = true;
		}

		// A normalized position of 1 is the top of a ScrollRect, so each entry starts the credits
		// from the beginning.
		m_creditsScrollObject.GetComponent<ScrollRect>().verticalNormalizedPosition = 1f;

		if(m_pCubedFooter != null)
		{
			long userID = Singleton<ProfileManager>.Instance.GetUserID();
			// The footer only appears for a positive user ID, but its text is still updated while
			// hidden.
			m_pCubedFooter.SetActive(userID > 0);
			UILocalise userIDText = m_pCubedFooter.transform.Find("Text").gameObject.GetComponent<UILocalise>();
			if(userIDText != null)
			{
				userIDText.SetKeyWithArgs(userIDText.Key, new object[]{userID});
				userIDText.OnLocalize();
			}
		}
	}

	public override void Update()
	{
		if(m_creditsScrollObject != null)
		{
			ScrollRect scrollRect = m_creditsScrollObject.GetComponent<ScrollRect>();
			// With content 2000 tall and speed 100, each second moves 100/2000 = 0.05, so a full
			// pass takes 20 seconds.
			float scrollRectPageProportion = 1f/scrollRect.content.sizeDelta.y;

			m_creditsScrollObject.GetComponent<ScrollRect>().verticalNormalizedPosition -= Time.deltaTime * scrollRectPageProportion * m_scrollSpeed;

			// On reaching the bottom (0), jump back to the top so the credits loop.
			if(m_creditsScrollObject.GetComponent<ScrollRect>().verticalNormalizedPosition <= 0f)
			{
				m_creditsScrollObject.GetComponent<ScrollRect>().verticalNormalizedPosition = 1f;
			}
		}
		
		base.Update();
	}

	private void InitialiseCreditsFromData()
	{
		if(m_creditsAsset != null)
		{
			m_credits = new List<CreditsEntry>();
			// Parse the credits data.
			var reader = new Data.TSVFileReader(m_creditsAsset.text, true);
			for(int i = 0; i < reader.NumRows; ++i)
			{
				// Column 0 holds the display text and column 1 holds the row type.
				string text = reader.GetString(i, 0);
				string type = reader.GetString(i, 1);

				CreditsEntryType entryType = CreditsEntryType.Space;
				switch(type)
				{
				case "Entry":
					entryType = CreditsEntryType.Entry;
					break;
				case "Header":
					entryType = CreditsEntryType.Heading;
					break;
				case "Copyright":
					entryType = CreditsEntryType.Copyright;
					break;
				// Any unrecognised type, including an empty one, becomes a Space row, and its text
				// is then never shown.
				default:
					entryType = CreditsEntryType.Space;
					break;
				}

				// Create the new credits entry.
				CreditsEntry credit = new CreditsEntry(text, entryType);
				m_credits.Add(credit);
				
			}	

			// The version line is added last, and only when the version is known.
			if(Parameters.AppVersion != Parameters.UnknownParamString)
			{
				m_credits.Add(new CreditsEntry("v" + Parameters.AppVersion, CreditsEntryType.Entry));
			}
		}
	}


	private void SpawnCreditsRows()
	{
		GameObject startRow = GameObject.Instantiate(m_startElement);
		startRow.transform.SetParent(m_creditsEntryParent);
		// SetParent keeps the world transform by default, so the scale is reset to stop the
		// parent's scale from changing the row.
		startRow.transform.localScale = Vector3.one;
		
		for(int iRow = 0; iRow < m_credits.Count; iRow++)
		{
			GameObject elementPrefab = null;
			switch(m_credits[iRow].Type)
			{
			case CreditsEntryType.Entry:
				elementPrefab = m_entryElement;
				break;
			case CreditsEntryType.Heading:
				elementPrefab = m_titleElement;
				break;
			case CreditsEntryType.Space:
				elementPrefab = m_spaceElement;
				break;
			case CreditsEntryType.Copyright:
				elementPrefab = m_copyrightElement;
				break;
			}
			
			if(elementPrefab != null)
			{
				GameObject row = GameObject.Instantiate(elementPrefab);
				row.transform.SetParent(m_creditsEntryParent);
				row.transform.localScale = Vector3.one;
				if(m_credits[iRow].Type != CreditsEntryType.Space)
				{
					Text txtCreditsText = row.transform.Find("Text").GetComponent<Text>();
					// Every non-space prefab needs a child named "Text" with a Text component.
					// Literal backslash-n pairs from the file become real line breaks.
					txtCreditsText.text = m_credits[iRow].Text.Replace("\\n","\n");
				}
			}
		}

		GameObject endRow = GameObject.Instantiate(m_endElement);
		endRow.transform.SetParent(m_creditsEntryParent);
		endRow.transform.localScale = Vector3.one;
	}
}
