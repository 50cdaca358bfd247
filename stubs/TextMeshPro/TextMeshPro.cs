// Stand-in for TextMesh Pro's 3D text component (TMPro.TextMeshPro): keeps text, color and font size
// and works out a preferred width from the visible characters (rich-text tags such as <color=...>
// don't count): each character is fontSize * 0.6 wide.
using System;
using System.Text.RegularExpressions;
using UnityEngine;

namespace TMPro
{
	public class TextMeshPro : MonoBehaviour
	{
		string m_text = "";

		public string text { get { return m_text; } set { m_text = value ?? ""; } }
		public Color color { get; set; } = Color.white;
		public float fontSize { get; set; } = 36f;

		// Width of the longest line, with tags removed.
		public float preferredWidth
		{
			get
			{
				int longest = 0;
				foreach (string line in Regex.Replace(m_text, "<[^<>]*>", "").Split('\n')) longest = Math.Max(longest, line.Length);
				return longest * fontSize * 0.6f;
			}
		}
	}
}
