// Stand-in for TextMesh Pro's 3D text component (TMPro.TextMeshPro): keeps text, color and font size
// and works out a preferred size from the visible characters (rich-text tags such as <color=...>
// don't count): each character is fontSize * 0.6 wide, each line fontSize tall.
using System;
using System.Text.RegularExpressions;
using UnityEngine;

namespace TMPro
{
	public enum TextAlignmentOptions
	{
		TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight,
		Justified, Midline, Baseline
	}

	public class TextMeshPro : MonoBehaviour
	{
		public const float CharWidthPerFontSize = 0.6f;
		static readonly Regex Tags = new Regex("<[^<>]*>");

		[SerializeField] string m_text = "";
		[SerializeField] Color m_color = new Color(1f, 1f, 1f, 1f);
		[SerializeField] float m_fontSize = 36f;
		public TextAlignmentOptions alignment = TextAlignmentOptions.Center;
		public bool enableWordWrapping = true;

		public string text { get { return m_text; } set { m_text = value ?? ""; } }
		public Color color { get { return m_color; } set { m_color = value; } }
		public float fontSize { get { return m_fontSize; } set { m_fontSize = value; } }

		public float preferredWidth { get { return GetPreferredValues(m_text).x; } }
		public float preferredHeight { get { return GetPreferredValues(m_text).y; } }

		public Vector2 GetPreferredValues() { return GetPreferredValues(m_text); }

		// Width of the longest line and height of all lines, with tags removed.
		public Vector2 GetPreferredValues(string someText)
		{
			string[] lines = VisibleText(someText).Split('\n');
			int longest = 0;
			foreach (string line in lines) longest = Math.Max(longest, line.Length);
			return new Vector2(longest * m_fontSize * CharWidthPerFontSize, lines.Length * m_fontSize);
		}

		// The text as shown: rich-text tags removed.
		public static string VisibleText(string someText)
		{
			return someText == null ? "" : Tags.Replace(someText, "");
		}
	}
}
