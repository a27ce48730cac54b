using System.Collections.Generic;
using UnityEngine;

// The letter tiles' palette: each new set of letters takes the next colour.
public class LetterColours : MonoBehaviour
{
	public class LetterColour
	{
		public Color colour_main;
		public Color colour_detail;
		public Color colour_shadow;
	}

	List<LetterColour> colours = new List<LetterColour>
	{
		MakeColour(42, 157, 143),	// teal
		MakeColour(231, 111, 81),	// coral
		MakeColour(70, 139, 201),	// blue
		MakeColour(142, 68, 173),	// purple
		MakeColour(116, 168, 19),	// green
		MakeColour(233, 156, 36),	// amber
	};

	int current_index;

	public void RandomiseStartingColour()
	{
		current_index = Random.Range(0, colours.Count);
	}

	public LetterColour GetNextColour()
	{
		current_index = (current_index + 1) % colours.Count;
		return colours[current_index];
	}

	public LetterColour GetCurrentColour()
	{
		return colours[current_index];
	}

	// The main colour, a lighter detail and a darker shadow from one 0-255 RGB colour.
	static LetterColour MakeColour(int r, int g, int b)
	{
		LetterColour colour = new LetterColour();
		colour.colour_main = new Color(r / 255f, g / 255f, b / 255f);
		colour.colour_detail = new Color((r + 255) / 510f, (g + 255) / 510f, (b + 255) / 510f);
		colour.colour_shadow = new Color(r * 0.7f / 255f, g * 0.7f / 255f, b * 0.7f / 255f);
		return colour;
	}
}
